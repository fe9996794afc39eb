/*
 * Console test that lists every root from WpdFileAccessImplementation and prints the full path of
 * each entry below it, walking folders depth first.
 */
using System;
using onyx.fileaccess;

namespace PortableDevices
{
    /// <summary>
    /// Console program to test the PortableDevice library.
    /// </summary>
    class Program
    {

        /// <summary>
        /// Builds each child path by joining the folder path and the entry name, so the path keeps
        /// the root as its first segment, e.g. "/Phone", then "/Phone\DCIM"; the backslash that
        /// Path.Combine may insert works because path lookup turns backslashes into slashes.
        /// </summary>
        static void showFiles(WpdFileAccessImplementation wpd, string idention, string folder)
        {
            wpd.getFiles(folder).ForEach(f =>
            {
                Console.WriteLine(f.FullPathName);
                if(f.IsDirectory)
                {
                    var path = System.IO.Path.Combine(folder, f.Name);
                    showFiles(wpd, idention + "  ", path);
                }
            });
        }

        public static void logErrorNoUi(string str)
        {
        }

        /// <summary>
        /// Main entry point of the application.
        /// </summary>
        /// <param name="args">Array of passed arguments.</param>
        static void Main(string[] args)
        {
            Console.Clear();
            Console.Title = "Portable Device Test";
            // The handler passed here is empty, so errors sent to logError print nothing.
            var wpd = new WpdFileAccessImplementation(logErrorNoUi);
            wpd.getRoots().ForEach(root =>
            {
                Console.WriteLine("Root: " + root.Name);
                var folders = wpd.getFiles(root.Name);
                showFiles(wpd, "  ", root.Name);
            });
        }

        public static void DisplayObject(PortableDevice device, PortableDeviceObject portableDeviceObject)
        {
            if (portableDeviceObject is PortableDeviceFolder)
            {
                
            }
        }

        /// <summary>
        /// Walks the PortableDeviceObject children directly instead of using the path API, adding
        /// two spaces of indent per level.
        /// </summary>
        public static void DisplayAll(string indention, PortableDevice device, PortableDeviceFolder folder)
        {
            foreach (var obj in folder.Childs)
            {
                Console.WriteLine(indention + obj.Name);
                if(obj is PortableDeviceFolder)
                {
                    DisplayAll("  " + indention, device, (PortableDeviceFolder)obj);
                }
            }
        }

        
    }
}
