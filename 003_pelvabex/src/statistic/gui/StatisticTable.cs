using pelvabex.gui.widget;
using pelvabex.util;
using AStatisticValue = pelvabex.statistic.AStatisticValue;

namespace pelvabex.statistic.gui
{
	/// <summary>
	/// Table of statistic rows that rebuilds itself on the GUI thread when the set of values
	/// changes.
	/// </summary>
	public class StatisticTable:DynamicTable, IStatisticListener, java.lang.Runnable
	{
		public IStatisticProvider mProvider;
		public StatisticTable(IStatisticProvider provider)
		{
			mProvider = provider;
			layout();
			
			mProvider.addListener(this); //add me as a listener
		}
		
		public override void  layout()
		{
			// Takes the values for filter 1; each row wraps one value.
			System.Object[] sv = mProvider.getStatistcValues(1);
			
			//clear the table
			removeItems();
			
			for (int i = 0; i < sv.Length; i++)
			{
				AStatisticValue statisticValue = (AStatisticValue) sv[i];
				
				StatisticTableItem item = new StatisticTableItem(statisticValue, this);
				addItem(item);
			}
			
			relayoutTable();
		}
		
		public virtual void  run()
		{
			layout();
		}
		
		public virtual void  relayoutTable()
		{
			base.layout(); //many changes have occurd need a layout
		}
		
		public virtual void  notifyStatisticValueChange(int reason)
		{
			//in there is a change in the content
			if (1 == reason)
			{
				// Reason 1 means the content changed; the relayout is sent to the GUI thread with
				// callSerially, and other reasons are ignored.
				pelvabex.gui.GuiMaster.callSerially(this);
			}
		}
	}
}
