/*
 * Records a sound file from a form. The start/stop button toggles a recording through the media
 * recorder service, and a timer refreshes the elapsed time and gauge once per second. A recording
 * ends by the button, by the back command, or on reaching MaxRecordDuration. mRecordStartTime
 * doubles as the running flag, with zero meaning idle, and the button handler, stopRecord and the
 * timer runnable all check it before acting. Subclasses receive the finished file path through
 * onFileRecorded, which is called after the recorder has been stopped and disposed.
 */
namespace pelvabex.sound {
    using System;
    using java.util;
    using javax.microedition.lcdui;
    using pelvabex.lang;
    using onyx.microedition.io;
    using pelvabex.gui;
    using pelvabex.util;
    using onyx.services;
    using pelvabex.apps.common;
    using onyx.microedition.lcdui;

    public abstract partial class SoundRecordView:Form, CommandListener 
    {
        /// <summary>
        /// Upper bound in milliseconds. The timer divides by it for the gauge, so 15000 ms elapsed
        /// gives 100 * 15000 / 30000 = 50 percent.
        /// </summary>
        public const int MaxRecordDuration = 30000; //30 seconds
        public static Command CmdSelect = new Command("Auswahl", Command.HELP, 1);

        public Displayable mPreviousDisplayable;
        public TextField mSoundFile;
        public SimpleButton mButtonStartStop;

        public StringItem mDurationInfo;
        public Gauge mDurationProgress;
        /// <summary>
        /// Millisecond timestamp of the running recording, or zero when none runs.
        /// startStopButtonPressed, stopRecord and the timer runnable all branch on it.
        /// </summary>
        public long mRecordStartTime;
        /// <summary>
        /// One timer serves the view's whole lifetime. Each recording schedules a fresh TimerTask
        /// on it, and stopRecord cancels only that task.
        /// </summary>
        public Timer mTimer;
        public TimerTask mTimerTask;
        public ISoundPlayer mRecorder;
        public string mRecorderFile;


        private void initMembers() {
            mTimer = new Timer();
        }
        public SoundRecordView(Displayable previousDisplayable, string defaultFileName)
            : base("Aufnehmen") {
            initMembers();
            mPreviousDisplayable = previousDisplayable;
            addCommand(GuiMaster.BACK_CMD);
            setCommandListener(this);

            mSoundFile = new TextField("Dateiname", defaultFileName, 100, TextField.ANY);
            append(mSoundFile);

            mDurationInfo = new StringItem(null, "Max. Aufnahmezeit 30 Sekunden");
            append(mDurationInfo);

            mDurationProgress = new Gauge(null, false, 100, 0);
            append(mDurationProgress);

            mButtonStartStop = new AnonymousSimpleButton(this, StringTable.SoundRecordStart);
            append(mButtonStartStop);
        }

        /// <summary>
        /// Any failure while starting or stopping is logged rather than passed on to the button.
        /// </summary>
        public virtual void startStopButtonPressed() {
            try {
                if (mRecordStartTime == 0) {
                    startRecord();
                }
                else {
                    stopRecord();
                }
            }
            catch(Exception ex) {
                Log.logError("Aufnehmen", ex);
            }
        }

        public abstract void onFileRecorded(string fileName);

        /// <summary>
        /// Records into the sounds folder under the typed name, with the recorder's own extension;
        /// the timer task shows the progress every second.
        /// </summary>
        public virtual void startRecord() {
            IMediaRecorderService recorder = ServiceManager.me().getMediaRecorderService();
            // The path is built by plain concatenation: directory, typed name, a dot and the
            // extension, with no separator added between the directory and the name.
            mRecorderFile = Application.getInstance().getDirectory(Application.DIR_SOUNDS) + mSoundFile.getString()
                + "." + ServiceManager.me().getSoundService().getDefaultRecordingFileExtension();
            recorder.prepareRecording(mRecorderFile);
            recorder.play();
            mRecorder = recorder;
            // Set only after the recorder has started, so a failure in prepareRecording or play
            // leaves the view idle and the next press tries to start again.
            mRecordStartTime = SystemJava.currentTimeMillis();
            mTimerTask = new TimerTaskAnonymous(this);
            // The first tick comes after one second, then one every second.
            mTimer.schedule(mTimerTask, 1000, 1000);
            mButtonStartStop.setText(StringTable.SoundRecordStop);
        }

        /// <summary>
        /// Does nothing when no recording runs; otherwise ends it and hands on the recorded file.
        /// </summary>
        public virtual void stopRecord() {
            if (mRecordStartTime == 0) {
                return;
            }
            // Cleared before the task is cancelled, so a tick already queued through callSerially
            // sees zero and does nothing.
            mRecordStartTime = 0;
            mTimerTask.cancel();
            mRecorder.stop();
            mRecorder.dispose();
            mRecorder = null;
            mButtonStartStop.setText(StringTable.SoundRecordStart);
            // Called last, when the button already shows its start label again.
            onFileRecorded(mRecorderFile);
        }

        // CommandListener
        public virtual void commandAction(Command c, Displayable disp) {
            if (ReferenceEquals(c, GuiMaster.BACK_CMD)) {
                try {
                    // Leaving the form ends a running recording first, so the file still reaches
                    // onFileRecorded.
                    stopRecord();
                    GuiMaster.getDefaultDisplay().setCurrent(mPreviousDisplayable);
                }
                catch(Exception ex) {
                    Log.logErrorNoUi("SoundRecordView - Back " + ex);
                }
            }
        }

        public class AnonymousSimpleButton:onyx.microedition.lcdui.SimpleButton {
            private SoundRecordView mView;
            public AnonymousSimpleButton(SoundRecordView view, string label)
                : base(label) {
                this.mView = view;
            }
            public AnonymousSimpleButton(SoundRecordView view, string label, string detail)
                : base(label, detail) {
                this.mView = view;
            }
            public override void onClick() {
                mView.startStopButtonPressed();
            }
        }

        
        public class TimerTaskAnonymous:TimerTask {
            private SoundRecordView mView;
            public TimerTaskAnonymous(SoundRecordView view) {
                this.mView = view;
            }
            public override void run() {
                // The timer thread only posts the work; the gauge and text updates run through
                // GuiMaster.callSerially.
                GuiMaster.callSerially(new AnonymousRunnable1(mView));
            }
            public class AnonymousRunnable1:java.lang.Runnable {
                private SoundRecordView mView;
                public AnonymousRunnable1(SoundRecordView view) {
                    this.mView = view;
                }
                public virtual void run() {
                    if (mView.mRecordStartTime > 0) {
                        long now = SystemJava.currentTimeMillis();
                        long duration = now - mView.mRecordStartTime;
                        // Multiplied before dividing so integer division keeps precision. At 30000
                        // ms or more the value reaches 100 and the stop below fires.
                        int percentage = (int)(100 * duration / SoundRecordView.MaxRecordDuration);
                        mView.mDurationProgress.setValue(percentage);
                        // Shows elapsed whole seconds, so 12500 ms appears as 12s.
                        mView.mDurationInfo.setText("Max. Aufnahmezeit 30 Sekunden, bisher: " + (duration / 1000) + "s");

                        //if user has reached the max. duration, stop record.
                        if (duration >= SoundRecordView.MaxRecordDuration) {
                            try {
                                mView.stopRecord();
                            }
                            catch (Exception ex) {
                                Log.logErrorNoUi("SoundRecordView - Stop max.Time " + ex);
                            }
                        }
                    }
                }
            }
        }
    }
}
