using javax.microedition.lcdui;

namespace onyx.microedition.lcdui
{
	/// <summary>
	/// A button item of a Form: pressing it (its select command) calls onClick. Other commands
	/// added to the item reach commandAction and are left to subclasses.
	/// </summary>
	public class SimpleButton : ButtonItem
	{
		public SimpleButton(string buttonText) : base(buttonText)
		{
		}

		public SimpleButton(string labelBeforeButton, string buttonText) : base(labelBeforeButton, buttonText)
		{
		}

		public override void commandAction(Command c, Item item)
		{
			if (c == List.SELECT_COMMAND)
			{
				onClick();
			}
		}

		/// <summary>
		/// Does nothing here; subclasses override it to react to a press.
		/// </summary>
		public virtual void onClick()
		{
		}
	}
}
