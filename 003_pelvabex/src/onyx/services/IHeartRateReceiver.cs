/*
 * Receives heart rate state with error info, timestamped samples, and choices, with a flag marking
 * the last choice.
 */
namespace onyx.services
{
	public interface IHeartRateReceiver
	{
		void onHeartRateStateChanged(bool ok, string errorInfo);
		void onHeartRateSampleReceived(long estTimestamp, int heartRate);
		void onHeartRateAddingChoice(IHeartRateChoice choice, bool isLast);
	}
}
