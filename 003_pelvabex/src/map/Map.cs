/*
 * Map type that adds nothing to MapBase and only forwards its constructor arguments.
 */
using pelvabex.gui;
namespace pelvabex.map
{
	public class Map:MapBase
	{
		public Map(IMapComponentHost mapComponentHost, MapDescriptor desc, Component comp):base(mapComponentHost, desc, comp)
		{
		}
	}
}
