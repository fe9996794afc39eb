// Replaces java.lang.Class: one object per .NET type, found by Java's dotted name among the loaded assemblies.
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;

namespace java.lang
{
    public sealed class Class : ObjectJava
    {
        private static readonly ConcurrentDictionary<System.Type, Class> sClasses = new ConcurrentDictionary<System.Type, Class>();

        private readonly System.Type mType;

        private Class(System.Type type)
        {
            mType = type;
        }

        /// <summary>The one Class object of a .NET type (the code locks on it).</summary>
        public static Class of(System.Type type)
        {
            return sClasses.GetOrAdd(type, t => new Class(t));
        }

        /// <summary>Finds the type by its full name ('$' for nested types, as Java writes them).</summary>
        public static Class forName(string className)
        {
            if (className == null)
                throw new NullPointerException();
            string name = className.Replace('$', '+');
            foreach (Assembly asm in System.AppDomain.CurrentDomain.GetAssemblies())
            {
                System.Type t = asm.GetType(name, false);
                if (t != null)
                    return of(t);
            }
            throw new ClassNotFoundException(className);
        }

        public string getName()
        {
            return mType.FullName.Replace('+', '$');
        }

        /// <summary>Calls the public no-argument constructor.</summary>
        public object newInstance()
        {
            return System.Activator.CreateInstance(mType);
        }

        /// <summary>
        /// A resource of the type's assembly: an embedded resource named like the path (with '.' for '/'),
        /// else a file of that path under the program's folder. A name without a leading '/' is relative to
        /// the type's namespace, as in Java. Null when there is none.
        /// </summary>
        public java.io.InputStream getResourceAsStream(string name)
        {
            if (name == null)
                throw new NullPointerException();
            string path;
            if (name.StartsWith("/", System.StringComparison.Ordinal))
                path = name.Substring(1);
            else if (!string.IsNullOrEmpty(mType.Namespace))
                path = mType.Namespace.Replace('.', '/') + "/" + name;
            else
                path = name;
            Assembly asm = mType.Assembly;
            string resName = path.Replace('/', '.');
            foreach (string res in asm.GetManifestResourceNames())
            {
                if (res == resName || res.EndsWith("." + resName, System.StringComparison.Ordinal))
                {
                    using (Stream s = asm.GetManifestResourceStream(res))
                    {
                        var ms = new MemoryStream();
                        s.CopyTo(ms);
                        return new java.io.ByteArrayInputStream(ms.ToArray());
                    }
                }
            }
            string file = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, path.Replace('/', Path.DirectorySeparatorChar));
            if (File.Exists(file))
                return new java.io.ByteArrayInputStream(File.ReadAllBytes(file));
            return null;
        }

        public override string ToString()
        {
            return (mType.IsInterface ? "interface " : "class ") + getName();
        }
    }
}
