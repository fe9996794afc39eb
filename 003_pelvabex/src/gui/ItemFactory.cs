/*
 * Creates lcdui form items whose labels sit on their own line. On phones with PhoneInfo flag 8
 * set, choice groups get fixed-width items, a "+" label prefix and layout 5. append recognises
 * that layout 5 and splits the label into a separate StringItem placed before the group.
 */
using System;
using javax.microedition.lcdui;
using pelvabex.apps.common;
using pelvabex.util;
using java.lang;
using String = System.String;
namespace pelvabex.gui
{
	public class ItemFactory : ObjectJava
	{
		
		public static ChoiceGroup createChoiceGroupWithLineBreak(String label, int mode, String[] items, Image[] items_images)
		{
			if (PhoneInfo.getPhone().IsFlagSet(8))
			{
				return createChoiceGroupWithLineBreakSamsungTouch(label, mode, items, items_images);
			}
			return new ChoiceGroup(label, mode, items, items_images);
		}
		
		public static void  append(Form form, Item item)
		{
			String label = item.getLabel();
			// Only labelled choice groups with layout 5, as set by
			// createChoiceGroupWithLineBreakSamsungTouch, are split; every other item is appended
			// unchanged.
			if (label != null && item is ChoiceGroup)
			{
				if (((ChoiceGroup) item).getLayout() == 5)
				{
					form.append(new StringItem(label, ""));
					item.setLayout(2);
					item.setLabel("");
				}
			}
			form.append(item);
		}
		
		public static TextField createTextFieldWithLineBreak(String label, String txt, int len, int mode)
		{
			// A null label stays null instead of becoming "null\n".
			return new TextField(label != null?label + "\n":label, txt, len, mode);
		}
		
		/// <summary>
		/// Each item is padded with spaces and cut to exactly 20 chars, e.g. "On" becomes "On" plus
		/// 18 spaces. Items longer than 20 chars lose their tail.
		/// </summary>
		public static ChoiceGroup createChoiceGroupWithLineBreakSamsungTouch(String label, int mode, String[] items, Image[] items_images)
		{
			// add additional space to each item for resize purposes
			String[] items_2 = new String[items.Length];
			
			for (int i = 0; i < items_2.Length; i++)
			{
				items_2[i] = items[i] + "                     ";
				items_2[i] = StringEx.substring(items_2[i], 0, 20);
			}
			
			ChoiceGroup c = new ChoiceGroup("+" + label, mode, items_2, items_images);
			c.setLayout(5);
			return c;
		}
	}
}
