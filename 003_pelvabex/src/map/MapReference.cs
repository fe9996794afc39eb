using java.lang;


namespace pelvabex.map
{
	/// <summary>
	/// each map hold by MapAtlas will be referenced through such a MapReference
	/// </summary>
	public class MapReference : java.lang.ObjectJava
	{
		public string mMapType;
		public string mMapName;
		public MapDescriptor mMap;
		public MapAtlas mAtlas;
		public MapReference(MapAtlas atlas, string type, string name)
		{
			mAtlas = atlas;
			mMapType = type;
			mMapName = name;
		}
		
		public override string ToString()
		{
			return "type=" + mMapType + ";name=" + mMapName;
		}
		
		public virtual MapDescriptor getMap()
		{
			return mMap;
		}
		/// <summary>
		/// Gives a non-null map this reference's atlas, so a map set here always points back to it.
		/// </summary>
		public virtual void setMap(MapDescriptor map)
		{
			mMap = map;
			if(mMap != null)
			{
				mMap.setAtlas(mAtlas);
			}
		}
	}
}
