/*
 * Toggles magnetic and pressure features and queries GPS system state, app permission and error
 * state.
 */
namespace onyx.microedition.location
{
	public interface ILocationProviderEx
	{
		bool enableMagnetic(bool en);
		bool enablePressure(bool en);
		bool isGpsEnabledSystem();
		bool isGpsAllowedForApp();
		bool hasGpsError();
	}
}
