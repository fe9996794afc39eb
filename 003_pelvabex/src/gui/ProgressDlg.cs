using System;

using javax.microedition.lcdui;
using pelvabex.lang;
using pelvabex.util;

namespace pelvabex.gui {
	/// <summary>
	/// This class provides the interface of a progress dialog.
	/// </summary>
	public class ProgressDlg: Form, IModalDisplayable {
	
		/// <summary>
		/// Single shared instance handed out by getInstance; initStatic clears it so the next call
		/// builds a fresh dialog.
		/// </summary>
		public static ProgressDlg This = null;
		public ModalDisplayableHelperMe mModalHelper = null;
		public static myCommandMe CMD_CANCEL = new myCommandMe(StringTable.mCancel, Command.CANCEL, 1, -1); // Cancel	

		public String mTitle = null;
		public String[] mAnimationCharacters;
		public CharacterAnimation mAnimation = null;
		
		public ThreadLight mAnimationThread = null;
		
		public bool mVisible = false;

		/// <summary>
		/// Does member inits
		/// </summary>
		private void initMembers() {
			mModalHelper = null;
			mTitle = null;
			// Twenty frames that grow the arrow to full width and shrink it back; each frame is
			// padded to the same length so the title does not jump while animating.
			mAnimationCharacters = new String[] {"<->          ", "<-->         ", "<--->        ", "<---->       ", "<----->      ", "<------>     ", "<------->    ", "<-------->   ", "<--------->  ", "<----------> ", "<----------->", "<----------> ", "<--------->  ", "<-------->   ", "<------->    ", "<------>     ", "<----->      ", "<---->       ", "<--->        ", "<-->         "};
			mAnimation = null;
			mAnimationThread = null;
			mVisible = false;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public ProgressDlg(): base("") {

			initMembers();
			setTicker(null);

			// create the modal helper
			mModalHelper = new ModalDisplayableHelperMe(this, true);

			// add the cancel button
			addCommand(CMD_CANCEL);

			// this dialog controls its own visible state
			mModalHelper.setAutoHide(false);

			// statistics animation
			mAnimation = new CharacterAnimation(mAnimationCharacters);
		}
		
		/// <summary>
		/// Resets the static context.
		/// </summary>
		public static void initStatic() {
			This = null;
		}

		/// <summary>
		/// Hook for starting the animation thread; the thread is not started.
		/// </summary>
		public virtual void startAnimationThread() {
		}

		/// <summary>
		/// Converts between command ids and command objects.
		/// </summary>
		/// <param name="cmd">the command object</param>
		/// <returns>the commands id</returns>
		public virtual int convertCommand2Id(Command cmd) {
			// Returns the same value for every command; mapping to ids is done through the ids
			// carried by the command objects.
			return -98;
		}

		/// <summary>
		/// Sets the title of the dialog and remembers it.
		/// </summary>
		/// <param name="title">the title to set</param>
		public override void setTitle(string title) {
			// The plain title is remembered so animateTitle can rebuild it with a new frame each
			// time.
			mTitle = title;
			base.setTitle(title);
		}
		
		/// <summary>
		/// Shows the remembered title followed by the next animation characters.
		/// </summary>
		public virtual void animateTitle() {
			// Built from mTitle rather than the current form title, so repeated calls replace the
			// animation frame instead of appending to it.
			String title = mTitle + " " + mAnimation.getNextChar();
			base.setTitle(title);
		}
		
		/// <summary>
		/// Deletes all components in the dialog and inserts the
		/// passed string.
		/// </summary>
		/// <param name="info">info text to display</param>
		public virtual void setInfo(String info) {
			deleteAll();
			append(info);
		}

		/// <summary>
		/// Shows the dialog.
		/// </summary>
		/// <param name="title">the title of the form</param>
		public virtual void show(String title) {
			// mVisible is set before the helper shows the form, so code polling it sees the dialog
			// as visible once showing begins.
			startAnimationThread();
			mVisible = true;
			setTitle(title);
			mModalHelper.showDisplayable();
		}
		
		/// <summary>
		/// Shows the dialog.
		/// </summary>
		public virtual void showDisplayable() {
			startAnimationThread();
			mVisible = true;
			mModalHelper.showDisplayable();
		}

		/// <summary>
		/// Hides the dialog.
		/// </summary>
		public override void hide() {
			mVisible = false;
			mModalHelper.hide();
		}

		/// <summary>
		/// Shows the form modal. This does not make much sense so 
		/// a RuntimeException gets thrown.
		/// </summary>
		/// <returns>the id of the executed command</returns>
		public virtual int showModal() {
			// This dialog only reports progress and cancellation, so blocking on it for a command
			// result is refused.
			throw new java.lang.RuntimeException("It does not make much sense to display a ProgressDlg modal.");
		}

		/// <summary>
		/// Returns whether the cancel button is pressed
		/// or not.
		/// </summary>
		/// <returns>if the cancel button is pressed</returns>
		public virtual bool isCanceled() {
			// The helper records -1 when the cancel command runs, since CMD_CANCEL carries id -1
			// as its last constructor argument, so any command with that id counts as a cancel.
			return mModalHelper.getLastExecutedCommandId()==-1;
		}

		/// <summary>
		/// Used to ensure a singleton.
		/// </summary>
		public static ProgressDlg getInstance() {
			// Not synchronized; two threads calling this at once could each create a dialog.
			if (This==null)
				This = new ProgressDlg();
			return This;
		}
	}
}
