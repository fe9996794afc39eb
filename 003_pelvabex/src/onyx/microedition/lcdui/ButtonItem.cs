using java.lang;
using javax.microedition.lcdui;

namespace onyx.microedition.lcdui
{
	public class ButtonItem : StringItem , ItemCommandListener
	{
		public ButtonItem(string buttonText) : this("", buttonText)
		{
		}
		
		/// <summary>
		/// Appearance mode BUTTON is passed to StringItem; the select command makes the item
		/// activatable.
		/// </summary>
		public ButtonItem(string labelBeforeButton, string buttonText) : base(labelBeforeButton, buttonText, Item.BUTTON)
		{
			this.addCommand(List.SELECT_COMMAND);
			this.setItemCommandListener(this);
		}
		
		public virtual void  setButtonText(string txt)
		{
			setText(txt);
		}
		
		/// <summary>
		/// Does nothing here; subclasses override it to react to a press.
		/// </summary>
		public virtual void  commandAction(Command c, Item item)
		{
		}
	}
}
