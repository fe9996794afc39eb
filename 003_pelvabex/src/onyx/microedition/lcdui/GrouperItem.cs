using Item = javax.microedition.lcdui.Item;

namespace onyx.microedition.lcdui
{
	/// <summary>
	/// One item of a HorizontalGrouper with its weight (its share of the row).
	/// </summary>
	public class GrouperItem : java.lang.ObjectJava
	{
		public Item mItem;
		public int mWeight;

		public GrouperItem(object item, int weight)
		{
			mItem = (Item)item;
			mWeight = weight;
		}
	}
}
