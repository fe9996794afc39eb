/*
 * Saves and restores a ChoiceGroup's selection as one string property through PropertyManagerMe.
 * getFlagsPropertys encodes it as "F" plus one '0' or '1' per item when any flag is set, or
 * otherwise "I" plus the selected index. setFlagsPropertys decodes that form back onto the group.
 */
using System;
using onyx.microedition.lcdui;
using pelvabex.util;
using ChoiceGroup = javax.microedition.lcdui.ChoiceGroup;

using Exception = System.Exception;
using java.lang;

namespace onyx.microedition.lcdui
{
	public class ChoiceGroupUtility : ObjectJava
	{
		/// <summary>
		/// Exact, case-sensitive match; the first match wins and -1 means none.
		/// </summary>
		public static int getIndexFromString(ChoiceGroup cg, string str)
		{
			int size = cg.size();
			
			for (int i = 0; i < size; i++)
			{
				string iStr = cg.getString(i);
				if (iStr.Equals(str))
				{
					return i;
				}
			}
			return - 1;
		}
		
		
		/// <summary>
		/// An empty group encodes to null, so nothing is stored.
		/// </summary>
		public static void  storePropertys(ChoiceGroup cg, string property)
		{
			
			string strParam = getFlagsPropertys(cg);
			if (strParam != null)
			{
				try
				{
					pelvabex.util.PropertyManagerMe.getInstance().setProperty(property, strParam);
				}
				catch (Exception t)
				{
					t.printStackTrace();
				}
			}
		}
		
		public static void  loadPropertys(ChoiceGroup cg, string property)
		{
			try
			{
				string strParam = pelvabex.util.PropertyManagerMe.getInstance().getProperty(property);
				if (strParam != null)
				{
					setFlagsPropertys(cg, strParam);
				}
			}
			catch (Exception t)
			{
				t.printStackTrace();
			}
		}
		
		/// <summary>
		/// Input under two characters is ignored. Flags past the group's size are dropped, missing
		/// positions stay unset, and any character but '1' means unselected: "F101" on two items
		/// gives true, false.
		/// </summary>
		public static void  setFlagsPropertys(ChoiceGroup cg, string bool_params)
		{
			if (bool_params.Length >= 2)
			{
				char mode = bool_params.charAt(0);
				if (mode == 'F')
				{
					if (cg.size() > 0)
					{
						bool[] f = new bool[cg.size()];
						for (int i = 1; i < bool_params.Length; i++)
						{
							int idx = (i - 1);
							if (idx < cg.size())
							{
								char c = bool_params.charAt(i);
								f[idx] = c == '1';
							}
						}
						cg.setSelectedFlags(f);
					}
				}
				else if (mode == 'I')
				{
					int idx = StringHelper.str2int(bool_params.substring(1));
					cg.setSelectedIndex(idx, true);
				}
			}
		}
		
		/// <summary>
		/// Three items with the first and third selected give "F101"; no flags set gives e.g. "I2".
		/// </summary>
		public static string getFlagsPropertys(ChoiceGroup cg)
		{
			if (cg.size() > 0)
			{
				bool[] fls = new bool[cg.size()];
				int count = cg.getSelectedFlags(fls);
				StringBuffer strParam = new StringBuffer();
				//multi iselect
				if (count > 0)
				{
					strParam.append('F');
					for (int i = 0; i < cg.size(); i++)
					{
						strParam.append(fls[i] ? '1' : '0');
					}
				}
				else
				{
					//simple select
					strParam.append("I" + cg.getSelectedIndex());
				}
				return strParam.ToString();
			}
			return null;
		}
	}
}
