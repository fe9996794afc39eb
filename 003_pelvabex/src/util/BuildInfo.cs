using System;

namespace pelvabex.util
{
	/// <summary>
	/// Version information of the program, for the about box, the error log and the info file.
	/// </summary>
	public class BuildInfo : java.lang.ObjectJava
	{
		/// <summary>
		/// The program's version, as GuiLayer and ApemapAnalytics give it.
		/// </summary>
		public const string VERSION = "1.5.0";

		/// <summary>
		/// Lines "version" (the program's), "build" (the assembly's) and "platform", each with its
		/// value.
		/// </summary>
		public static string getInfo()
		{
			return getInfoProperties("\n");
		}

		/// <summary>
		/// The same values as key=value pairs, each ended by sep.
		/// </summary>
		public static string getInfoProperties(string sep)
		{
			return "version=" + VERSION + sep
				+ "build=" + typeof(BuildInfo).Assembly.GetName().Version + sep
				+ "platform=" + onyx.platform.Platform.getProperty("microedition.platform") + sep;
		}

		public static void about()
		{
			pelvabex.gui.AlertBox.showInfo(pelvabex.lang.StringTable.mHelpAbout, getInfo());
		}
	}
}
