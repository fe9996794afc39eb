namespace pelvabex.io
{
	/// <summary>
	/// States of the location provider as the tour search compares them with getState().
	/// </summary>
	public class ELocationProviderState : java.lang.ObjectJava
	{
		/// <summary>
		/// The provider delivers positions.
		/// </summary>
		public const int ACTIVE = pelvabex.location.LocationProvider.AVAILABLE;
	}
}
