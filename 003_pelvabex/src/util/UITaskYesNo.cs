/*
 * A UI task that asks a yes/no question before continuing: shouldExecute shows the alert, and the
 * listener either calls manualNext or the canceled hook, then restores the screen shown before.
 */
using pelvabex.gui;
using pelvabex.util;
using pelvabex.lang;

namespace pelvabex.util
{
	public class UITaskYesNo: UITask
	{
		public string mAlertTitle;
		public string mAlertMessage;
		
		public UITaskYesNo(bool manualNext, string title, string question)
			: base(manualNext)
		{
			mAlertTitle = title;
			mAlertMessage = question;
		}
		
		/// <summary>
		/// Override to react to a refusal; does nothing by default.
		/// </summary>
		public virtual void canceled() {}
		
		public override bool shouldExecute(int executorId) // Executor
		{
			UITaskYesNo This = this;
			// When mRunState is nonzero the task reports true at once, without asking again.
			if (mRunState != 0)
				return true;
			base.shouldExecute(executorId);
			// The current screen is captured so the listener can return to it.
			javax.microedition.lcdui.Displayable prev = GuiMaster.getDefaultDisplay().getCurrent();
			javax.microedition.lcdui.CommandListener yesno = new CommandListener__1(prev, This);
			if(mAlertMessage != null)
			{
				pelvabex.gui.AlertBox.showYesNo(mAlertTitle, mAlertMessage, yesno);
			}
			else
			{
				// With no message the question is skipped and the task moves on directly.
				manualNext();
			}
			// False is returned both after showing the alert and after skipping it.
			return false;
		}

        public class CommandListener__1 : javax.microedition.lcdui.CommandListener {
	        private javax.microedition.lcdui.Displayable prev;
	        private pelvabex.util.UITaskYesNo outerInstance;
	        public CommandListener__1(javax.microedition.lcdui.Displayable prev, pelvabex.util.UITaskYesNo outerInstance) {
		        this.prev = prev;
		        this.outerInstance = outerInstance;
	        }
	        public virtual void commandAction(javax.microedition.lcdui.Command c, javax.microedition.lcdui.Displayable d) {
		        // Any command other than YES counts as a refusal.
		        if (c == pelvabex.gui.AlertBox.YES) {
			        this.outerInstance.manualNext();
		        } else {
			        this.outerInstance.canceled();
		        }
		        pelvabex.gui.GuiMaster.getDefaultDisplay().setCurrent((javax.microedition.lcdui.Displayable)this.prev);
	        }
        }
	}
}
