/*
 * Only declares a static ICoordinateConverter field, NoCoordinateConversion, which this class
 * never assigns.
 */
using java.lang;
using java.io;
using pelvabex.location;

namespace pelvabex.location
{	
	public class ICoordinateConverterImpl
	{
		#region class members
		static public ICoordinateConverter NoCoordinateConversion;
		#endregion
	}
}
