using java.lang;
using javax.microedition.lcdui;

namespace onyx.microedition.lcdui
{
	/// <summary>
	/// Single-entry choice group; MULTIPLE with one appended item acts as a checkbox.
	/// </summary>
	public class CheckBoxItem : ChoiceGroup
	{
		public object mTag;
		
		public CheckBoxItem(string text):this(text, null)
		{
		}
		public CheckBoxItem(string text, object tag):base("",MULTIPLE)
		{
			append(text, null);
			mTag = tag;
		}
		public virtual void  setSelectedIndex(bool f)
		{
			setSelectedIndex(0, f);
		}
		public virtual bool isSelected()
		{
			return isSelected(0);
		}
	}
}
