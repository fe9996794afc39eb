using System;

namespace pelvabex.util
{
	/// <summary>
	/// Key matching of the sorted record stores.
	/// </summary>
	public class Utils : java.lang.ObjectJava
	{
		/// <summary>
		/// 0 if key starts with searchKey (a hit), otherwise the sign of the ordinal comparison:
		/// negative when key sorts before searchKey, positive after it.
		/// </summary>
		public static int matches(string key, string searchKey)
		{
			if (key.StartsWith(searchKey, StringComparison.Ordinal))
			{
				return 0;
			}
			int c = string.CompareOrdinal(key, searchKey);
			return c < 0 ? -1 : 1;
		}
	}
}
