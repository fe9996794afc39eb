using System;

namespace onyx.platform
{
	/// <summary>
	/// What the program asks of the platform it runs on: the user's language, system
	/// properties, the device id and the platform's path form.
	/// </summary>
	public class Platform : java.lang.ObjectJava
	{
		/// <summary>
		/// Two-letter code of the user's language in capitals ("DE", "EN").
		/// </summary>
		public static string getCurrentLanguage()
		{
			return System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.ToUpperInvariant();
		}

		/// <summary>
		/// "microedition.platform" (the operating system) and "microedition.locale" (the user's
		/// culture); null for any other name.
		/// </summary>
		public static string getProperty(string name)
		{
			if (name == "microedition.platform")
			{
				return Environment.OSVersion.ToString();
			}
			if (name == "microedition.locale")
			{
				return System.Globalization.CultureInfo.CurrentCulture.Name;
			}
			return null;
		}

		/// <summary>
		/// The platform's own id of this device under the given key; this platform has none, so
		/// the stored id stays in use.
		/// </summary>
		public static string getDeviceId(string key)
		{
			return null;
		}

		/// <summary>
		/// Paths in the program's form, with '/' as the separator.
		/// </summary>
		public static string correctPath(string path)
		{
			return path == null ? null : path.Replace('\\', '/');
		}
	}
}
