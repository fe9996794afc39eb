using System;
using System.IO;

namespace pelvabex
{
	/// <summary>
	/// The program's start: the MIDlet stand-in creates NavBrowser with the application properties
	/// and runs its window until the MIDlet ends. The phone's storage defaults to the folder javame
	/// beside the program.
	/// </summary>
	public static class Program
	{
		public const string PROPERTIES_FILE = "pelvabex.properties";

		public static void Main(string[] args)
		{
			if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("JAVAME_ROOT")))
			{
				Environment.SetEnvironmentVariable("JAVAME_ROOT", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "javame"));
			}
			javax.microedition.midlet.MIDlet.run(typeof(pelvabex.apps.navBrowser.NavBrowser), PROPERTIES_FILE);
		}
	}
}
