namespace pelvabex.io
{
	/// <summary>
	/// Position text format of the older map screen (map/MapCanvas.cs keeps a field of it that it
	/// never sets).
	/// </summary>
	public class LocationFormat : java.lang.ObjectJava
	{
	}
}
