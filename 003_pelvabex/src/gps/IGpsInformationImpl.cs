/*
 * Constants for GPS fix quality levels and sentinel values marking undefined velocity, height and
 * other values.
 */
namespace pelvabex.gps
{
	public class IGpsInformationImpl
	{
		public const int QUALITY_UNDEFINED = - 1;
		public const int QUALITY_INVALID = 0;
		public const int QUALITY_LOW = 1;
		public const int QUALITY_NORMAL = 2;
		public const int QUALITY_HIGH = 3;
		public const float VELOCITY_UNDEFINED = - 1f;
		public const float HEIGHT_UNDEFINDED = - 100000.0f;
		public const int UNDEFINED = - 1;
	}
}
