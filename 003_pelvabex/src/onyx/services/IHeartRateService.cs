/*
 * Heart rate source that streams to a receiver starting from a restored choice, stops, selects
 * choices and converts them to and from strings.
 */
namespace onyx.services
{
	public interface IHeartRateService
	{
		void startReceive(IHeartRateReceiver receiver, IHeartRateChoice restoredChoice);
		void stopReceive();
		string getName();
		bool selectChoice(IHeartRateChoice choice);
		string serializeChoice(IHeartRateChoice choice);
		IHeartRateChoice deserializeChoice(string data);
	}
}
