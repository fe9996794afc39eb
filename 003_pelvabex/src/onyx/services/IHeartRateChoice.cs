/*
 * Selectable heart rate option identified by its name.
 */
namespace onyx.services
{
	public interface IHeartRateChoice
	{
		string getName();
	}
}
