/*
 * Builds the file path of a map tile image from its column and row, nesting it in two directory
 * levels when a tile delimiter is set; no URL is offered.
 */
using System.Text;


namespace pelvabex.map
{
	using StringEx = System.StringEx;


	public class MapTileInfoApemap : MapTileInfoBase
	{

		public int mTiledDelimiter;
		public string mMapPath;

		public MapTileInfoApemap(MapDescriptor parent)
		{
			mTiledDelimiter = parent.getDetail().mTiledDelimiter;
			mMapPath = parent.getDetail().mMapPath;
		}

		public override string getImageName(string path, int col, int row, bool addExt)
		{
			StringBuilder ret = new StringBuilder();
			int del1 = mTiledDelimiter * 5;
			int del2 = mTiledDelimiter;
			if (path == null)
			{
				path = mMapPath;
			}
			ret.Append(path);
			if (!StringEx.endsWith(path, "/"))
			{
				ret.Append("/");
			}
			// With addExt, delimiter 10, col 123 and row 47 give "path/2_0/12_4/map_123_47.npg";
			// delimiter 0 drops both folders.
			if (del1 != 0)
			{
				ret.Append((col / del1) + "_" + (row / del1) + "/");
				ret.Append((col / del2) + "_" + (row / del2) + "/");
			}
			ret.Append("map_");
			ret.Append(col);
			ret.Append("_");
			ret.Append(row);
			if (addExt)
			{
				ret.Append(".npg");
			}
			return ret.ToString();
		}

		public override string getImageUrl(int col, int row)
		{
			return null;
		}
	}

}
