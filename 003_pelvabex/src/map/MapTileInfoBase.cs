/*
 * Builds the tile source for a map from a comma-separated parameter string. An "OSM" first field
 * yields a MapTileInfoOsm built from the second field and the third field read as an integer, and
 * any other string yields a MapTileInfoApemap. Subclasses map a tile column and row to an image
 * name or URL.
 */
using java.lang;
using pelvabex.io;
using java.io;
using pelvabex.util;
namespace pelvabex.map {
	public abstract class MapTileInfoBase:ObjectJava
	{
        public abstract string getImageName(string path, int col, int row, bool addExt);
        
        public abstract string getImageUrl(int col, int row);
		
        public static MapTileInfoBase create(MapDescriptor parent, string parameters_str)
		{
			string[] parameters = StringHelper.split(parameters_str, (char) ',', '\u0063');
			
			if (checkType("OSM", parameters, 3))
			{
				return new MapTileInfoOsm(parent, parameters[1], System.IntegerEx.intValue(IntegerJava.valueOf(parameters[2])));
			}
			
            return new MapTileInfoApemap(parent);
		}
		
        /// <summary>
        /// Empty input or a different first field gives false. A matching first field with fewer
        /// than parameterCount fields throws instead of falling back.
        /// </summary>
        public static bool checkType(string typeName, string[] parameters, int parameterCount)
		{
			if (parameters.Length < 1)
			{
				return false;
			}
			
			if (typeName.Equals(parameters[0]))
			{
				if (parameters.Length < parameterCount)
				{
					throw new System.Exception("checkType: " + typeName + " Not enought parameters passed! expected: " + parameterCount + " actual: " + parameters.Length);
				}
				return true;
			}
			else
			{
				return false;
			}
		}
		
        public MapTileInfoBase()
		{
		}
	}
}
