using System;
using System.Collections.Generic;
using javax.microedition.lcdui;

namespace pelvabex.util
{
	/// <summary>
	/// The program's images by file name ("track.png"), read from the folder "res" beside the
	/// program and kept once loaded. A name prefixed with "a" is the selected look of an icon,
	/// with "d_" its disabled look, with "e_"/"d_"/"ae_"/"ad_" a menu bar state; where such a
	/// variant does not ship, the plain icon is used.
	/// </summary>
	public class Icons : java.lang.ObjectJava
	{
		/// <summary>
		/// Icon shown while something loads.
		/// </summary>
		public static string LOAD = "hourglass.png";

		public static Dictionary<string, Image> mCache = new Dictionary<string, Image>();

		/// <summary>
		/// Folder the images are read from.
		/// </summary>
		public static string getResourceDirectory()
		{
			return System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "res");
		}

		public static byte[] getIconBytes(string name, bool logMissing)
		{
			if (name == null)
			{
				return null;
			}
			string file = System.IO.Path.Combine(getResourceDirectory(), name.TrimStart('/'));
			if (!System.IO.File.Exists(file))
			{
				if (logMissing)
				{
					Log.logErrorNoUi("Icon not found: " + name);
				}
				return null;
			}
			return System.IO.File.ReadAllBytes(file);
		}

		public static Image getIcon(string name)
		{
			return getIcon(name, true);
		}

		/// <summary>
		/// Null when no image of that name ships; logMissing logs that case.
		/// </summary>
		public static Image getIcon(string name, bool logMissing)
		{
			return getIcon(name, logMissing, true, false);
		}

		/// <summary>
		/// cache keeps the image for the next call; disabled asks for the disabled look ("d_" + name).
		/// </summary>
		public static Image getIcon(string name, bool logMissing, bool cache, bool disabled)
		{
			if (name == null)
			{
				return null;
			}
			if (disabled)
			{
				Image d = load("d_" + name, false, cache);
				if (d != null)
				{
					return d;
				}
			}
			return load(name, logMissing, cache);
		}

		private static Image load(string name, bool logMissing, bool cache)
		{
			lock (mCache)
			{
				Image img;
				if (mCache.TryGetValue(name, out img))
				{
					return img;
				}
			}
			byte[] data = getIconBytes(name, logMissing && getPlainName(name) == null);
			if (data == null)
			{
				string plain = getPlainName(name);
				return plain != null ? load(plain, logMissing, cache) : null;
			}
			Image res = Image.createImage(data, 0, data.Length);
			if (cache)
			{
				lock (mCache)
				{
					mCache[name] = res;
				}
			}
			return res;
		}

		/// <summary>
		/// The plain icon of a state variant ("e_", "d_", "ae_", "ad_" + name, as MenuBarItem
		/// builds them), else null.
		/// </summary>
		private static string getPlainName(string name)
		{
			int pos = name.IndexOf('_');
			if (pos > 0)
			{
				string prefix = name.Substring(0, pos);
				if (prefix == "e" || prefix == "d" || prefix == "ae" || prefix == "ad")
				{
					return name.Substring(pos + 1);
				}
			}
			return null;
		}

		public static Image getDialogIcon(string name)
		{
			return getIcon(name);
		}

		/// <summary>
		/// The selected look ("a" + name) when selected is set and it ships, else the icon itself.
		/// </summary>
		public static Image getIconSelected(string name, bool selected)
		{
			if (selected && name != null)
			{
				Image a = getIcon("a" + name, false);
				if (a != null)
				{
					return a;
				}
			}
			return getIcon(name);
		}

		/// <summary>
		/// Icons of the map lists: a folder for a group of maps, otherwise a map that is light when
		/// it contains the position (or the group is active) and dim when not; selected gives the
		/// selected look.
		/// </summary>
		public static Image getMapDialogIcon(bool group, bool contains, bool selected)
		{
			string name = group ? "directory.png" : (contains ? "l_map.png" : "d_map.png");
			return getIconSelected(name, selected);
		}
	}
}
