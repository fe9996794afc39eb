/*
 * Shows a login form that loads the stored username and password, or uses empty strings when
 * nothing is stored, and places them in two text fields. On save it stores the entered values. On
 * any command it returns to the screen that was current when the form was shown. showDisplayable
 * must run first, because it records that screen for hideDisplayable. A failed save is logged, and
 * the form still closes.
 */
using System;
using pelvabex.gui;
using pelvabex.lang;
using pelvabex.util;
using javax.microedition.lcdui;
namespace pelvabex.plugins.FileSync
{
	
	public class LoginDataDialog:Form, CommandListener
	{

		public TextField mUsername;
		public TextField mPassword;

        public Displayable mPreviousDisplayable;
        public static Command CmdSave = new Command(StringTable.mSave, Command.OK, 2);
	

        /// <summary>
        /// Create a LogingDataDialog.
        /// </summary>
        public LoginDataDialog():base("Anmeldung")
		{
            // Get LoginData object:
            LoginData loginData = LoginData.load();
            // LoginData.load may return null, and empty strings give the text fields valid initial
            // contents.
            if (loginData == null)
            {
                // Use empty data object:
                loginData = new LoginData("", "");
            }
      

			// Add Cmds:
            this.addCommand(GuiMaster.BACK_CMD);
			this.addCommand(CmdSave);
			// The form handles its own commands in commandAction.
			this.setCommandListener (this);
            
            // Create Textfields:
            this.mUsername = new TextField("Benutzername", loginData.getUsername(), 50, TextField.ANY);
            this.append(this.mUsername);
            this.mPassword = new TextField("Passwort", loginData.getPassword(), 50, TextField.PASSWORD);
            this.append(this.mPassword);
       

        }


		public virtual void  showDisplayable()
		{
            Log.println("show-1");
            // This is recorded so that hideDisplayable can return to this screen.
            this.mPreviousDisplayable = GuiMaster.getDefaultDisplay().getCurrent();
            Log.println("show-2");
            GuiMaster.getDefaultDisplay().setCurrent(this);
            Log.println("show-3");
		}

		
		public virtual void  commandAction(Command c, Displayable d)
		{
            // Any other command, including back, closes the form without saving.
            if (c == CmdSave)
            {
                // Update LoginData object:
                try
                {
                    LoginData loginData = new LoginData(this.mUsername.getString(), this.mPassword.getString());
                    LoginData.save(loginData);
                    hideDisplayable(loginData);
                }
                catch (System.Exception e)
                {
                    Log.logError("#Storing LoginData failed!", e);
                    hideDisplayable(null);
                }
            }
            else
            {
                hideDisplayable(null);
            }
		}

		
		public virtual void  hideDisplayable(LoginData loginData)
		{
            // This restores the screen captured in showDisplayable, whether or not saving
            // succeeded.
            GuiMaster.getDefaultDisplay().setCurrent(this.mPreviousDisplayable);
		}
	}
}
