/*
 * Runs a file synchronisation from a form and shows its progress. showDisplayable remembers the
 * screen it replaces, clears the form and calls startSync, which loads stored login data and
 * either asks for credentials through LoginDataDialog__1 or starts a FileSyncClient__1 on
 * pelvabex.util.Executor. The client reports progress through progressCurrentItem, which wraps
 * each report in a Runnable__1 handed to GuiMaster.callSerially, and that runnable edits the
 * form's items. mCurrentFileSync is set when a client starts and cleared on its level 3 report,
 * and the Back command uses it to choose between a cancel prompt and hiding the form.
 * mLocalFileChanges, set on completion, is passed to onHide.
 */
namespace pelvabex.plugins.FileSync {
    public class FileSyncDialog : javax.microedition.lcdui.Form, javax.microedition.lcdui.CommandListener, javax.microedition.lcdui.ItemStateListener, java.lang.Runnable {
        public const string FileSyncServerUrl = "https://lic.mapsync.example/app";

        public const int LEVEL_PERCENT = 5;

        public int mOffset = 0;

        public static object mResItem = null;

        public static javax.microedition.lcdui.Command CMD_BACK = pelvabex.gui.GuiMaster.BACK_CMD;

        public static javax.microedition.lcdui.Command CmdLogin = new javax.microedition.lcdui.Command("Anmelden", javax.microedition.lcdui.Command.ITEM, 2);

        public javax.microedition.lcdui.StringItem mText = null;
        public javax.microedition.lcdui.StringItem mTextCurrent = null;

        /// <summary>
        /// Set to this at the end of the constructor. The nested classes reach the form through
        /// outerInstance.mThis, so it must keep pointing at the same object as outerInstance.
        /// </summary>
        public FileSyncDialog mThis;

        /// <summary>
        /// Read on each startSync(LoginData) call, so a change only affects clients started
        /// afterwards.
        /// </summary>
        public string mServerUrl = FileSyncServerUrl;

        /// <summary>
        /// Passed unchanged as the fifth constructor argument of FileSyncClient. The parameterless
        /// constructor uses 11.
        /// </summary>
        public int mSyncMode = 0;

        public javax.microedition.lcdui.Displayable mPreviousDisplayable = null;

        public string mLastText;

        public string mLastTextOk;

        public string mLastPercent;

        public int mLastPercentInt;

        /// <summary>
        /// Called from the constructor before mSyncMode is assigned, so it leaves the mode alone.
        /// </summary>
        private void initMembers() {
            mOffset = 0;
            mServerUrl = FileSyncServerUrl;
            mCurrentFileSync = null;
        }

        public virtual void showDisplayable() {
            // Captured before setCurrent(this) so that hide can restore it. If the form is already
            // current, this records the form itself.
            mPreviousDisplayable = pelvabex.gui.GuiMaster.getDefaultDisplay().getCurrent();
            this.deleteAll();
            pelvabex.gui.GuiMaster.getDefaultDisplay().setCurrent(this);
            try {
                // Exceptions from startSync, such as the one for invalid login data, are logged
                // here, and the form stays on screen.
                startSync();
            } catch (System.Exception e) {
                global::System.ExceptionEx.printStackTrace(e);
                pelvabex.util.Log.logError("Daten Abgleich fehlgeschlagen!" + e, e);
            }
        }

        /// <summary>
        /// The ticker is cleared, the remembered screen comes back, and onHide receives the flag
        /// from the last completed sync.
        /// </summary>
        public override void hide() {
            this.setTicker(null);
            pelvabex.gui.GuiMaster.getDefaultDisplay().setCurrent(mPreviousDisplayable);
            this.onHide(this.hadLocalChanges());
        }

        /// <summary>
        /// Empty hook for subclasses, called by hide with whether the last sync reported locally
        /// modified files.
        /// </summary>
        public virtual void onHide(bool localfileModifications) {
        }

        public FileSyncDialog() : this(11) {
        }

        public FileSyncDialog(int syncSteps) : base("Synchronisieren") {
            this.initMembers();
            mSyncMode = syncSteps;
            this.setTicker(null);
            this.addCommand(CMD_BACK);
            this.addCommand(CmdLogin);
            this.setCommandListener(this);
            this.setItemStateListener(this);
            this.mThis = this;
        }

        public virtual void itemStateChanged(javax.microedition.lcdui.Item item) {
        }

        public virtual int getPriority() {
            return 1;
        }

        public virtual string getPluginDir() {
            return pelvabex.util.StringHelper.ensureSlashAtTheEnd(FileSync.mApp.getDirectory("app")) + pelvabex.plugins.FileSync.FileSync.getPluginName();
        }

        /// <summary>
        /// Only acts when mLastText is set. It then creates mText lazily at index 0 and shows
        /// mLastText as its label and mLastPercent as its text. Otherwise it only removes the
        /// ticker.
        /// </summary>
        public virtual void run() {
            if (mLastText != null) {
                if (mText == null) {
                    mText = new javax.microedition.lcdui.StringItem(null, null);
                    insert(0, mText);
                    this.mTextCurrent = mText;
                }
                mTextCurrent.setLabel(mLastText);
                mTextCurrent.setText(mLastPercent);
            } else {
                this.setTicker(null);
            }
        }

        public virtual bool hadLocalChanges() {
            return mLocalFileChanges;
        }

        /// <summary>
        /// Both locals are this. The login dialog gets one to show again and one to start the sync
        /// on.
        /// </summary>
        public virtual void startSyncWithLogin() {
            FileSyncDialog dlg = this;
            FileSyncDialog that = this;
            LoginDataDialog loginDlg = new LoginDataDialog__1(that, dlg);
            loginDlg.showDisplayable();
        }

        /// <summary>
        /// A missing or invalid stored login leads to the credentials prompt instead of a sync.
        /// </summary>
        public virtual void startSync() {
            LoginData login = LoginData.load();
            if (login == null || !(login.isValid())) {
                startSyncWithLogin();
            } else {
                startSync(login);
            }
        }

        public virtual void startSync(LoginData loginData) {
            FileSyncDialog that = this;
            string serverUrl = this.mServerUrl;
            // The form is cleared and the ticker started before validation. For null or invalid
            // data the exception is thrown to the caller, which in the shown callers is caught and
            // logged.
            this.deleteAll();
            this.setTicker(new javax.microedition.lcdui.Ticker("Synchronisiere"));

            if (loginData == null || !(loginData.isValid()))
                throw new System.Exception("Invalid LoginData!");
            string user = loginData.getUsername();
            string password = loginData.getPassword();
            // Storing the client in mCurrentFileSync before exec means the Back command offers
            // cancellation from this point on.
            mCurrentFileSync = new FileSyncClient__1(serverUrl, pelvabex.apps.common.Application.getInstance().getDirectory("app"), user, password, this.mSyncMode, that);
            pelvabex.util.Executor.exec(mCurrentFileSync);
        }

        public class LoginDataDialog__1 : pelvabex.plugins.FileSync.LoginDataDialog {

            private FileSyncDialog localThis;

            private FileSyncDialog outerInstance;

            public LoginDataDialog__1(FileSyncDialog localThis, FileSyncDialog outerInstance) {
                this.localThis = localThis;
                this.outerInstance = outerInstance;
            }

            /// <summary>
            /// For valid data the sync form is shown again and the sync starts. Otherwise only this
            /// login dialog is hidden.
            /// </summary>
            public override void hideDisplayable(LoginData login) {
                LoginDataDialog__1 that = this;
                if (login != null && login.isValid()) {
                    pelvabex.gui.GuiMaster.getDefaultDisplay().setCurrent(this.localThis);
                    try {
                        this.outerInstance.startSync(login);
                    } catch (System.Exception e) {
                        pelvabex.util.Log.logError("#startSync failed!", e);
                    }
                } else {
                    that.hide();
                }
            }
        }

        public class FileSyncClient__1 : FileSyncClient {

            private FileSyncDialog outerInstance;

            public FileSyncClient__1(string p0, string p1, string p2, string p3, int p4, FileSyncDialog outerInstance) : base(p0, p1, p2, p3, p4) {
                this.outerInstance = outerInstance;
            }

            /// <summary>
            /// Form changes happen inside the Runnable__1 passed to GuiMaster.callSerially, not
            /// here. It captures this client, the item text and the level.
            /// </summary>
            public override void progressCurrentItem(int level, string item) {
                FileSyncClient that = this;
                pelvabex.gui.GuiMaster.callSerially(new Runnable__1(that, item, level, outerInstance));
            }

            public class Runnable__1 : java.lang.Runnable {

                private FileSyncClient client;

                private string item;

                private int level;

                private FileSyncDialog outerInstance;

                public Runnable__1(FileSyncClient client, string item, int level, FileSyncDialog outerInstance) {
                    this.client = client;
                    this.item = item;
                    this.level = level;
                    this.outerInstance = outerInstance;
                }

                /// <summary>
                /// Level 2 detaches mText so the next level 0 or 1 report inserts a fresh item at
                /// the top, and older items stay as history. For example, the reports 0 "a", 2, 0
                /// "b" leave "b" shown above "a". Level 3 ends the run. Levels 0 and 1 set the
                /// text, and other levels only make sure the item exists.
                /// </summary>
                public virtual void run() {
                    if (this.level == 2 && outerInstance.mThis.mText != null) {
                        this.outerInstance.mThis.mText = null;
                    } else if (this.level == 3) {
                        ((javax.microedition.lcdui.Displayable)this.outerInstance.mThis).setTicker(null);
                        string txt = "Erfolgreich abgeschlossen.";
                        // A non-null mLastAsyncResult on the client marks the run as failed. It is
                        // logged, and the failure text is shown instead of the success text.
                        if (this.client.mLastAsyncResult != null) {
                            pelvabex.util.Log.logError("Fehler beim Daten Abgleichen.\n\n", client.mLastAsyncResult);
                            txt = "Fehler, Vorgang abgebrochen!";
                        }
                        this.outerInstance.mThis.insert(0, new javax.microedition.lcdui.StringItem(null, txt));
                        // True when the client counts at least one locally modified file. hide
                        // later hands this to onHide.
                        this.outerInstance.mLocalFileChanges = (this.client.getLocalModifiedFileCount() > 0);
                        // The identity check keeps a client that finishes late from clearing a
                        // newer client started through the login command.
                        if (this.outerInstance.mCurrentFileSync == this.client) {
                            this.outerInstance.mCurrentFileSync = null;
                        }
                    } else {
                        if (this.outerInstance.mThis.mText == null) {
                            this.outerInstance.mThis.mText = new javax.microedition.lcdui.StringItem(null, null);
                            this.outerInstance.mThis.insert(0, this.outerInstance.mThis.mText);
                        }
                        if (this.level == 0) {
                            this.outerInstance.mThis.mText.setText(item);
                        } else if (this.level == 1) {
                            this.outerInstance.mThis.mText.setText(item);
                        }
                    }
                }

            } //Runnable__1

            /// <summary>
            /// Finishing an item is reported as level 2 with an empty item, which detaches the
            /// current text item.
            /// </summary>
            public override void progressCurrentItemFinished() {
                FileSyncClient that = this;
                that.progressCurrentItem(2, "");
            }
        } // FileSyncClient__1

        /// <summary>
        /// Back asks for confirmation while a client is running. Otherwise it hides the form at
        /// once. The login command always starts a new credentials prompt.
        /// </summary>
        public virtual void commandAction(javax.microedition.lcdui.Command c, javax.microedition.lcdui.Displayable d) {
            FileSyncDialog that = this;
            FileSyncDialog that2 = this;
            try {
                if (c == CMD_BACK) {
                    if (mCurrentFileSync != null) {
                        pelvabex.gui.AlertBox.showYesNo("Frage", "Daten Abgleich läuft, willst du wirklich abbrechen?", new CommandListener__1(that2, that));
                    } else {
                        this.hide();
                        this.setTicker(null);
                    }
                } else if (c == CmdLogin) {
                    this.startSyncWithLogin();
                }
            } catch (System.Exception e) {
                global::System.ExceptionEx.printStackTrace(e);
            }
        }

        public class CommandListener__1 : javax.microedition.lcdui.CommandListener {

            private FileSyncDialog This;

            private FileSyncDialog outerInstance;

            public CommandListener__1(FileSyncDialog This, FileSyncDialog outerInstance) {
                this.This = This;
                this.outerInstance = outerInstance;
            }

            /// <summary>
            /// YES cancels the running client. Either answer returns to the sync form.
            /// mCurrentFileSync stays set until the client's level 3 report clears it.
            /// </summary>
            public virtual void commandAction(javax.microedition.lcdui.Command c, javax.microedition.lcdui.Displayable d) {
                if (c == pelvabex.gui.AlertBox.YES) {
                    if (this.outerInstance.mCurrentFileSync != null) {
                        this.outerInstance.mCurrentFileSync.cancel();
                    }
                }
                pelvabex.gui.GuiMaster.getDefaultDisplay().setCurrent(this.This);
            }

        }


        /// <summary>
        /// Non-null while a sync client started by startSync has not yet delivered its level 3
        /// report.
        /// </summary>
        public FileSyncClient mCurrentFileSync = null;
        /// <summary>
        /// Updated only on a level 3 report and read by hadLocalChanges.
        /// </summary>
        public bool mLocalFileChanges = false;

    } //class FileSyncDialog
} //namespace pelvabex.plugins.FileSync;
