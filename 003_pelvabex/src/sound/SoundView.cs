/*
 * Edits one Sound's settings on a form and writes each change through SoundManager.me.save() at
 * once. Which controls appear depends on the sound service: the source field with play or record
 * support, the vibrate toggle with vibration, a file chooser with play support and a recorder with
 * record support. The play button is always present. Choosing a file, finishing a recording and
 * resetting all end in updateSoundFile, which stores the new file, shows its short name, and adds
 * or removes the reset button. The file dialog and the record view are each created on first use
 * and reused afterward.
 */
namespace pelvabex.sound {
    using System;
    using java.util;
    using javax.microedition.lcdui;
    using pelvabex.lang;
    using onyx.microedition.io;
    using pelvabex.gui;
    using pelvabex.util;
    using onyx.microedition.lcdui;
    using onyx.services;
    using pelvabex.apps.common;
    
    public class SoundView:Form, ItemStateListener, CommandListener {
        public static Command CmdSelect = new Command("Auswahl", Command.HELP, 1);

        public Hashtable mItem2SoundHash;
        public Displayable mPreviousDisplayable;
        public Sound mSound;
        public ChoiceGroup mEnabled;
        public TextField mSoundFile;
        public ChoiceGroup mVibrate;
        /// <summary>
        /// Form index of the reset button, or -1 while it is not shown.
        /// </summary>
        public int mButtonDefaultIndex;
        public FileDialog mFileSelection;
        public SoundRecordView mRecordView;

        private void initMembers() {
            mItem2SoundHash = new Hashtable();
            mButtonDefaultIndex = -1;
        }
		
        public SoundView(Displayable previousDisplayable, Sound sound)
            : base(sound.mName) {
            initMembers();
            mSound = sound;
            mPreviousDisplayable = previousDisplayable;
            addCommand(GuiMaster.BACK_CMD);
            setCommandListener(this);
            setItemStateListener(this);
            ISoundService ss = ServiceManager.me().getSoundService();
            // A missing sound service counts as no support for any feature.
            bool canRecord = ss != null && ss.canRecordFiles();
            bool canPlay = ss != null && ss.canPlayFiles();
            bool canVibrate = ss != null && ss.canVibrate();
            if (canPlay || canRecord) {
                // Read-only; it shows the current source and changes only through updateSoundFile.
                mSoundFile = new TextField("Quelle", "", 100, TextField.UNEDITABLE);
                append(mSoundFile);
            }

            if (canVibrate) {
                // A single MULTIPLE entry works as a toggle, and itemStateChanged saves it at
                // once.
                mVibrate = new ChoiceGroup("", ChoiceGroup.MULTIPLE,
                    new string[]{"Vibrieren"}, null);
                mVibrate.setSelectedIndex(0, sound.mVibrate);
                append(mVibrate);
            }
            if (canPlay) {
                append(new AnonymousSimpleButton(this, "Auswählen"));
            }
            if (canRecord) {
                append(new AnonymousSimpleButton1(this, "Aufnehmen"));
            }

            append(new AnonymousSimpleButton2(this, "Abspielen"));
            if (canPlay || canRecord) {
                // Also decides from the start whether the reset button is shown, and saves through
                // SoundManager.
                updateSoundFile(sound.mSoundFile);
            }
        }
        public virtual void commandAction(Command c, Displayable disp) {
            if (ReferenceEquals(c, GuiMaster.BACK_CMD)) {
                GuiMaster.getDefaultDisplay().setCurrent(mPreviousDisplayable);
            }
        }
        // ItemStateListener
        public virtual void itemStateChanged(Item item) {
            if (ReferenceEquals(item, mVibrate)) {
                mSound.mVibrate = mVibrate.isSelected(0);
                // Each toggle is saved immediately, with no separate confirm step.
                SoundManager.me.save();
            }
        }

        /// <summary>
        /// Shortens a file URL for display. Both strings lose their URL prefix. If the file then
        /// starts with the app directory, ignoring case, that part is cut, followed by a leading
        /// "/sounds/" (8 characters) or "sounds/" (7 characters). For example, if they read "a/app"
        /// and "A/App/sounds/bell.wav" after prefix removal, the result is "bell.wav". Other paths
        /// come back without only their URL prefix, and on an exception whatever was shortened by
        /// then is returned.
        /// </summary>
        public static string removeFolderFromFile(string fileUrl) {
            try {
                string prefixToRemove = StringHelper.removeFileUrlPrefix(
                    Application.getInstance().getDirectory("app")).ToLower();
                fileUrl = StringHelper.removeFileUrlPrefix(fileUrl);

                string lower = fileUrl.ToLower();
                if (lower.StartsWith(prefixToRemove)) {
                    // Cuts by the lowercased prefix length from the original string, so the rest
                    // keeps its case.
                    fileUrl = fileUrl.Substring(prefixToRemove.Length);
                    if (fileUrl.StartsWith("/sounds/")) {
                        fileUrl = fileUrl.Substring(8);
                    }
                    else if (fileUrl.StartsWith("sounds/")) {
                        fileUrl = fileUrl.Substring(7);
                    }
                }
            }
            catch (Exception ex) {
                Log.logErrorNoUi("removeFolderFromFile " + ex);
            }

            return fileUrl;
        }

        /// <summary>
        /// Releases the current sound before switching files. It then shows the shortened name but
        /// stores the full path, shows the reset button only when the path differs from
        /// mDefaultSoundFile, and saves.
        /// </summary>
        public virtual void updateSoundFile(string file_name) {
            mSound.dispose();
            mSoundFile.setString(removeFolderFromFile(file_name));
            mSound.mSoundFile = file_name;
            enabledButtonDefault(!mSound.mSoundFile.Equals(mSound.mDefaultSoundFile));
            SoundManager.me.save();
        }
        /// <summary>
        /// Keeps at most one reset button: it is appended only while none is shown and is removed
        /// by its stored index.
        /// </summary>
        public virtual void enabledButtonDefault(bool f) {
            if (f) {
                if (mButtonDefaultIndex < 0) {
                    mButtonDefaultIndex = append(new AnonymousSimpleButton3(this, "Zurücksetzen"));
                }
            }
            else if (mButtonDefaultIndex >= 0) {
                delete(mButtonDefaultIndex);
                mButtonDefaultIndex = -1;
            }
        }
        /// <summary>
        /// The record view is built once, so its default file name comes from the sound name at the
        /// first call. This form is passed as the previous displayable so the back command returns
        /// here.
        /// </summary>
        public virtual void recordSoundFile() {
            mSound.dispose();

            string defaultFileName = StringHelper.createFileNameFromStringCamelcased(mSound.mName);
            if (mRecordView == null) {
                mRecordView = new AnonymousSoundRecordView(this, defaultFileName, this);
            }
            GuiMaster.getDefaultDisplay().setCurrent(mRecordView);
        }

        public class AnonymousSoundRecordView:SoundRecordView {
            private SoundView mView;
            public AnonymousSoundRecordView(Displayable previousDisplayable, string defaultFileName, SoundView view)
                : base(previousDisplayable, defaultFileName) {
                this.mView = view;
            }
            /// <summary>
            /// Posts the update via callSerially, so updateSoundFile runs in the UI's serial queue
            /// rather than directly inside stopRecord.
            /// </summary>
            public override void onFileRecorded(string recordedFile) {
                GuiMaster.callSerially(new AnonymousRunnable1(this, recordedFile));
            }
            public class AnonymousRunnable1:java.lang.Runnable {
                private AnonymousSoundRecordView mRecordView;
                private string recordedFile;
                public AnonymousRunnable1(AnonymousSoundRecordView recordView, string recordedFile) {
                    this.mRecordView = recordView;
                    this.recordedFile = recordedFile;
                }
                public virtual void run() {
                    // Reaches the outer record view's mView to update the SoundView that opened
                    // it.
                    mRecordView.mView.updateSoundFile(recordedFile);
                }
            }
        }

        public virtual void chooseSoundFile() {
            mSound.dispose();

            Displayable disp = this;
            if (mFileSelection == null) {
                try {
                    // Accepts mp3, wav and whatever extension the recorder writes, so fresh
                    // recordings are listed.
                    string[] soundExtensions = {"mp3", "wav",
                        ServiceManager.me().getSoundService().getDefaultRecordingFileExtension()};

                    string appDir = Application.getInstance().getDirectory("sounds");
                    // Built once and reused afterward; a failure during construction is logged.
                    mFileSelection = new AnonymousFileDialog(this, "Audio Datei wählen", appDir, 
                        31, soundExtensions, disp);
                    mFileSelection.setAdditionalEntries(new string[]{"Keine"});
                }
                catch (Exception ex) {
                    Log.logError("Datei wählen", ex);
                }
            }
            mFileSelection.showDisplayable();
        }
        public class AnonymousFileDialog:FileDialog {
            private Displayable mReturnDisplayable;
            private SoundView mView;
            public AnonymousFileDialog(SoundView view, string title, string directory, Displayable returnDisplayable)
                : base(title, directory) {
                this.mReturnDisplayable = returnDisplayable;
                this.mView = view;
            }
            public AnonymousFileDialog(SoundView view, string title, string directory, int mode, string[] extensions, Displayable returnDisplayable)
                : base(title, directory, mode, extensions) {
                this.mReturnDisplayable = returnDisplayable;
                this.mView = view;
            }
            public AnonymousFileDialog(SoundView view, string title, string directory, int mode, string[] extensions, FileDetailView detailView, Command[] commands, Displayable returnDisplayable)
                : base(title, directory, mode, extensions, detailView, commands) {
                this.mReturnDisplayable = returnDisplayable;
                this.mView = view;
            }
            /// <summary>
            /// Hiding returns to the displayable given at construction, which here is the
            /// SoundView.
            /// </summary>
            public override void hide() {
                GuiMaster.getDefaultDisplay().setCurrent(mReturnDisplayable);
            }
            public override void onFileSelected(string file_name) {
                AnonymousFileDialog fd = this;

                // The file is applied before the dialog closes, so the form already shows the new
                // source when it reappears.
                mView.updateSoundFile(file_name);
                fd.hide();
            }
            public override void onCommandAction(Command c, string file_name) {
            } 
        }

        public class AnonymousSimpleButton:onyx.microedition.lcdui.SimpleButton {
            private SoundView mView;
            public AnonymousSimpleButton(SoundView view, string label)
                : base(label) {
                this.mView = view;
            }
            public AnonymousSimpleButton(SoundView view, string label, string detail)
                : base(label, detail) {
                this.mView = view;
            }
            public override void onClick() {
                mView.chooseSoundFile();
            }
        }

        public class AnonymousSimpleButton1:onyx.microedition.lcdui.SimpleButton {
            private SoundView mView;
            public AnonymousSimpleButton1(SoundView view, string label)
                : base(label) {
                this.mView = view;
            }
            public AnonymousSimpleButton1(SoundView view, string label, string detail)
                : base(label, detail) {
                this.mView = view;
            }
            public override void onClick() {
                mView.recordSoundFile();
            }
        }


        public class AnonymousSimpleButton2:onyx.microedition.lcdui.SimpleButton {
            private SoundView mView;
            public AnonymousSimpleButton2(SoundView view, string label)
                : base(label) {
                this.mView = view;
            }
            public AnonymousSimpleButton2(SoundView view, string label, string detail)
                : base(label, detail) {
                this.mView = view;
            }
            public override void onClick() {
                // Playback is forced on for this one call, and the previous mEnabled value is put
                // back afterwards without saving.
                bool enabled = mView.mSound.mEnabled;
                mView.mSound.mEnabled = true;
                mView.mSound.play();
                mView.mSound.mEnabled = enabled;
            }
        }

        public class AnonymousSimpleButton3:onyx.microedition.lcdui.SimpleButton {
            private SoundView mView;
            public AnonymousSimpleButton3(SoundView view, string label)
                : base(label) {
                this.mView = view;
            }
            public AnonymousSimpleButton3(SoundView view, string label, string detail)
                : base(label, detail) {
                this.mView = view;
            }
            public override void onClick() {
                // Goes through updateSoundFile, which finds the path equal to the default and so
                // removes this button.
                mView.updateSoundFile(mView.mSound.mDefaultSoundFile);
            }
        }

    }
}
