/*
 * Declares a single hook for refreshing displayed statistic values.
 */
namespace pelvabex.statistic.gui
{
	public interface IStatisticProperty
	{
		void updateStatisticValues();
	}

}
