using System;

using javax.microedition.lcdui;
using pelvabex.lang;

namespace pelvabex.gui {

	/// <summary>
	/// This class provides creation and handling of a message box object.
	/// It consists of a title, the text and the buttons selected by
	/// the passed type.
	/// </summary>
	public class MessageBoxMe : Form, IModalDisplayable {

		public const int MB_OK = 0;
		public const int MB_OKCANCEL = 1;
		public const int MB_YESNO = 2;
		public const int MB_EMPTY = 99;

		public ModalDisplayableHelperMe mModalHelper = null;
	
		static public myCommandMe CMD_CANCEL = new myCommandMe(StringTable.mCancel, Command.CANCEL, 1, -1); // Cancel
		static public myCommandMe CMD_OK = new myCommandMe(StringTable.mOk, Command.OK, 1, 1); // Ok
		static public myCommandMe CMD_YES = new myCommandMe(StringTable.mYes, Command.SCREEN, 1, 2); // Yes
		static public myCommandMe CMD_NO = new myCommandMe(StringTable.mNo, Command.SCREEN, 1, 3); // No
	
		/// <summary>
		/// Set up attributes of class MessageBoxMe.
		/// </summary>
		private void initMembers() {
			mModalHelper = null;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="text">Content of the dialog.</param>
		/// <param name="title">Name of the dialog box</param>
		/// <param name="type">What buttons are to be used</param>
		public MessageBoxMe(String text, String title, int type): base(title) {

			initMembers();
			
			append(text);
		
			// The order in which commands are added may decide their order on screen.
			switch (type) {
				case MB_OK:
					addCommand(CMD_OK);
					break;
				case MB_OKCANCEL:
					addCommand(CMD_CANCEL);
					addCommand(CMD_OK);
					break;
				case MB_YESNO:
					addCommand(CMD_YES);
					addCommand(CMD_NO);
					break;
				case MB_EMPTY:
					break;
				default:
					// Only the four MB_ types are accepted; any other value fails in the
					// constructor before the helper is created.
					throw new java.lang.RuntimeException("Unkown type " + type);
			}
			
			// Created after the commands are added.
			mModalHelper = new ModalDisplayableHelperMe(this, true);
		}
		
		/// <summary>
		/// Conversion method between command objects and command ids.
		/// </summary>
		/// <param name="cmd">the command object</param>
		/// <returns>the commands id</returns>
		public virtual int convertCommand2Id(Command cmd) {
			// Same fixed value for every command; results come from the ids in the command
			// objects.
			return -98;
		}
        
		
		/// <summary>
		/// Shows the dialog.
		/// </summary>
		public virtual void showDisplayable() {
			mModalHelper.showDisplayable();
		}
		
		/// <summary>
		/// Hides the dialog.
		/// </summary>
		public override void hide() {
			mModalHelper.hide();
		}

		/// <summary>
		/// Shows the dialog modal.
		/// </summary>
		/// <returns>Id of the command that was executed. -1 for cancel, 1 for Ok</returns>
        public virtual int showModal() {
			// Blocks until a command runs and returns its id: -1 Cancel, 1 Ok, 2 Yes, 3 No.
			return mModalHelper.showModal();
		}
		
		/// <summary>
		/// Prints a given text in a Messagebox with Ok and titled Information.
		/// </summary>
		/// <param name="text">The text to be described.</param>
		static public int  showInfoBox(String text) {
			MessageBoxMe mb = new MessageBoxMe(text, StringTable.mInformation, MessageBoxMe.MB_OK);
			return mb.showModal();
		}

		/// <summary>
		/// Shows an error in a message box with the ok button.
		/// </summary>
		/// <param name="text">the error text</param>
		static public int  showErrorBox(String text) {
			MessageBoxMe mb = new MessageBoxMe(text, StringTable.mError, MessageBoxMe.MB_OK);
			return mb.showModal();
		}
	
		/// <summary>
		/// Shows an error in a message box with the ok button
		/// without waiting for it to be closed.
		/// </summary>
		/// <param name="text">the error text</param>
		static public int  showErrorBoxDb(String text) {
			MessageBoxMe mb = new MessageBoxMe(text, StringTable.mError, MessageBoxMe.MB_OK);
			mb.showDisplayable();
			// Returns at once without a command id, since the box is only shown and not waited on.
			return 0;
		}

		/// <summary>
		/// Prints a given text in a messagebox with yes/no as buttons and a given title.
		/// </summary>
		/// <param name="text">the text</param>
		/// <param name="title">the title</param>
		/// <returns>yes or no</returns>
		static public int  showYesNoBox(String text, String title) {
			MessageBoxMe mb = new MessageBoxMe(text, title, MessageBoxMe.MB_YESNO);
			return mb.showModal();
		}
		
		/// <summary>
		/// Shows a messagebox with an Ok and a Cancel button.
		/// </summary>
		/// <param name="text">the message</param>
		/// <param name="title">the title</param>
		/// <returns>ok or cancel</returns>
		static public int showOkCancelBox(String text, String title) {
			MessageBoxMe mb = new MessageBoxMe(text, title, MessageBoxMe.MB_OKCANCEL);
			return mb.showModal();
		}
	}

}
