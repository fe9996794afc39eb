using java.lang;
using javax.microedition.lcdui;
using pelvabex.lang;
using pelvabex.util;
using pelvabex.location;
using pelvabex.gps;

namespace pelvabex.gui
{
	/**
	 * A Dialog to get a multiline string.
	 */
	public abstract class MyGetValueDialog : Form , CommandListener, ItemCommandListener
	{
		/// <summary>
		/// The commands are static and shared by every dialog instance.
		/// </summary>
		public static Command CMD_BACK = GuiMaster.BACK_CMD;
		public static Command CMD_OK = new Command(StringTable.mOk, Command.OK, 0);
		/** TextField */
		public TextField mTextField;
		
		/** Previous Displayable */
		public Displayable previous;
		
		private void initMembers()
		{
			mTextField = null;
		}
		
		/** Constructor */
		public MyGetValueDialog(string titel, string label, string preset_txt, int max_len, int constraints) : this(titel, label, preset_txt, null, max_len, constraints)
		{
		}
		
		/** Constructor */
		public MyGetValueDialog(string titel, string label, string preset_txt, string buttonTxt, int max_len, int constraints) : base(titel)
		{
			initMembers();
			this.addCommand(CMD_BACK);
			this.addCommand(CMD_OK);
			// max_len and constraints are passed straight to the LCDUI TextField; the short
			// constructors use 128 characters and TextField.ANY.
			mTextField = new TextField(label, preset_txt, max_len, constraints);
			append(mTextField);
			if (buttonTxt != null)
			{
				// The optional button forwards its command to onButton() of this dialog.
				append(new ButtonItem__1(buttonTxt, this));
			}
			this.setCommandListener(this);
		}
		
		/** Constructor */
		public MyGetValueDialog(string titel, string label, string preset_txt) : this(titel, label, preset_txt, null, 128, TextField.ANY)
		{
		}
		
		/** Constructor */
		public MyGetValueDialog(string titel, string label) : this(titel, label, "")
		{ }
		
		/** Displayable anzeigen, Displayable vorher wird gespeichert */
		public virtual void showDisplayable()
		{
			// The current screen is remembered so hideDisplayable() can return to it. Calling show
			// twice without hiding makes the dialog its own previous screen.
			previous = GuiMaster.getDefaultDisplay().getCurrent();
			GuiMaster.getDefaultDisplay().setCurrent(this);
		}
		
		/** Displayable anzeigen, Displayable vorher wird gespeichert */
		public virtual void hideDisplayable()
		{
			if (previous != null)
			{
				GuiMaster.getDefaultDisplay().setCurrent(previous);
				// Cleared so that a second hide does nothing.
				previous = null;
			}
		}
		
		/**
		 * Get selected value or null.
		 */
		public virtual string getResult()
		{
			return mTextField.getString();
		}
		
		/** Fetch result; (read member variables) */
		public virtual void fetchResult()
		{
		}
		
		/**
		 * Command action, called for the dialog command (ok, cancel)
		 */
		public abstract void commandAction(Command cmd, Displayable displayable);
		
		/**
		 * Wird ausgeführt, wenn der Button gedrückt wird.
		 */
		public virtual void commandAction(Command c, Item item)
		{
			onButton();
		}
		
		/**
		 * Wird ausgeführt, wenn der Button gedrückt wird.
		 */
		public virtual void onButton()
		{
		}
		
		/// <summary>
		/// Nested button that keeps a reference to the dialog that owns it, so presses reach
		/// onButton() of that instance.
		/// </summary>
		public class ButtonItem__1 : onyx.microedition.lcdui.ButtonItem
		{
			public ButtonItem__1(string p0, MyGetValueDialog enclosing_instance) : base(p0)
			{
				this.enclosing_instance = enclosing_instance;
			}
			
			public ButtonItem__1(string p0, string p1, MyGetValueDialog enclosing_instance) : base(p0, p1)
			{
				this.enclosing_instance = enclosing_instance;
			}
			
			public override void  commandAction(Command c, Item item)
			{
				enclosing_instance.onButton();
			}
			
			private MyGetValueDialog enclosing_instance;
		}
	}
}
