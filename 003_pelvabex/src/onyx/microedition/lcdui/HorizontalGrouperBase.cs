using javax.microedition.lcdui;

namespace onyx.microedition.lcdui
{
	/// <summary>
	/// Items meant to stand side by side in one row of a Form.
	/// </summary>
	public class HorizontalGrouperBase : java.lang.ObjectJava
	{
		public GrouperItem[] mGroupedItems;

		public HorizontalGrouperBase(GrouperItem[] groupedItems)
		{
			mGroupedItems = groupedItems;
		}

		public static HorizontalGrouper create(Item[] items)
		{
			GrouperItem[] grouped = new GrouperItem[items.Length];
			for (int i = 0; i < items.Length; i++)
			{
				grouped[i] = new GrouperItem(items[i], 1);
			}
			return new HorizontalGrouper(grouped);
		}

		/// <summary>
		/// Appends the items in order, laid out as one row: the first starts it, the last ends it.
		/// </summary>
		public virtual void appendToForm(Form form)
		{
			for (int i = 0; i < mGroupedItems.Length; i++)
			{
				Item item = mGroupedItems[i].mItem;
				int layout = item.getLayout() | Item.LAYOUT_2;
				if (i == 0)
				{
					layout |= Item.LAYOUT_NEWLINE_BEFORE;
				}
				if (i == mGroupedItems.Length - 1)
				{
					layout |= Item.LAYOUT_NEWLINE_AFTER;
				}
				item.setLayout(layout);
				form.append(item);
			}
		}
	}
}
