/*
 * Form-based widget that drives track recording through start/pause, stop and add-waypoint
 * buttons, a name field, mSpurCheckBox and a filter checkbox. The button handlers call
 * startRecording, pauseRecording, stopRecording and addPoiToRecording, which work on the
 * application's ITrack and on StatisticProvider under a lock on the form. Statistic notifications
 * and application change callbacks never change items directly. Instead they queue runnables
 * through GuiMaster.callSerially, which rewrite the duration text or reapply enabled states, texts
 * and colours for the current record state. The filter choice is stored as the "use filter"
 * property and read back on every state refresh.
 */
using System;
using javax.microedition.lcdui;
using pelvabex.gui;
using pelvabex.gui.widget;
using pelvabex.io;
using pelvabex.location;
using pelvabex.util;
using pelvabex.statistic;
using pelvabex.apps.common;
using onyx.microedition.lcdui;
using pelvabex.lang;
using pelvabex.track;

namespace pelvabex.gui.widget
{

    public class TrackRecordingCrossPlatform : RichForm, IStatisticListener, IApplicationCallback, ItemStateListener
	{
		// -----------------------------------------------------------------
		// Constants
		// -----------------------------------------------------------------
		public const int ColorAppleGreen = unchecked((int)0xFF5BC236);
		public const int ColorAppleRed = unchecked((int)0xFFFF0800);
		public const int ColorAppleOrange = unchecked((int)0xFFFFCC00);

		/// <summary>
		/// Same text as the literal that is appended to the duration label when no statistic is
		/// running.
		/// </summary>
		public const string mEmptyDuration = "00:00:00";

		/// <summary>
		/// Passed once from the constructor to notifyStatisticValueChange, which ignores the
		/// reason.
		/// </summary>
		private const int cReasonInitial = 0;
		/// <summary>
		/// Compared with ITrack.getRecordTrackStateApp in updateItemStatesSync and StartButtonItem;
		/// any other value leaves the buttons unchanged on a refresh.
		/// </summary>
		private const int cRecordStateInactive = 1;
		private const int cRecordStatePaused = 2;
		private const int cRecordStateActive = 3;

		// -----------------------------------------------------------------
		// Member
		// -----------------------------------------------------------------

		public StringItem mCurrentTrackDuration;
		public ButtonItem mStartButton;
		public ButtonItem mStopButton;
		public ButtonItem mPoiButton;
		public TrackNameTextField mNameEdit;
		public CheckBoxItem mSpurCheckBox;
		public StringItem mSpurCheckBoxLabel;
		public CheckBoxItem mFilterCheckBox;

		// pause a recording
		public long mPauseTime;
	
		/// <summary>
		/// Builds the items in display order. It then registers for statistic and application
		/// callbacks and queues an initial duration and state refresh, so the form reflects a
		/// recording that is already running.
		/// </summary>
		public TrackRecordingCrossPlatform() : base (StringTable.mCmdRecordTrack,
			VisualisationMode.DisplayAsWidget)
		{
			TrackRecordingCrossPlatform self = this;
			
			// The form is its own item listener; itemStateChanged acts only on mFilterCheckBox.
			setItemStateListener (this);

			// current track duration
			mCurrentTrackDuration = new StringItem("", "");							
			append (mCurrentTrackDuration);			
			
			// recording buttons
			mStartButton = new StartButtonItem(null, StringTable.mTrackRecording_RecordStart, self);
			// Each button subclass keeps a reference to this form and forwards its command to the
			// matching recording method.
			mStopButton = new StopButtonItem(null, StringTable.mTrackRecording_RecordStop, self);
			mPoiButton = new PoiButtonItem(null, StringTable.mTrackRecording_AddWaypoint, self);
			// Only the stop button has a fixed colour; the start button colour is set again on
			// every state refresh.
			mStopButton.setItemBackgroundColor(ColorAppleRed);
			// build container
			new HorizontalGrouper(new GrouperItem[] {
			                        	new GrouperItem(mStartButton, 1),
			                        	new GrouperItem(mStopButton, 1),
			                        	new GrouperItem(mPoiButton, 1)
			                        }
			     ).appendToForm(this);

			// edit track name
			mNameEdit = new TrackNameTextField ("", "");
			mNameEdit.setHint(StringTable.mTrackRecording_AddTrackNameHint);
			append(mNameEdit);

			// Spur datan hinzufügen?
			mSpurCheckBox = new CheckBoxItem(null);
			mSpurCheckBoxLabel = new StringItem(null, StringTable.mTrackRecordAddSpurData);
			
			mFilterCheckBox = new CheckBoxItem(null);
			
			new HorizontalGrouper(new GrouperItem[] {
				new GrouperItem(mSpurCheckBox, 1), 
				new GrouperItem(mSpurCheckBoxLabel, 999), 
				new GrouperItem(mFilterCheckBox, 1),
				new GrouperItem(new StringItem(null, StringTable.mTrackRecording_WithFilter), 30)}
			).appendToForm(this);

			// Statistic updates arrive through notifyStatisticValueChange.
			StatisticProvider.getInstance().addListener(this);
			try
			{
				// A failure here is only logged, so the form is still built but receives no
				// onApplicationChanged refreshes.
				Application.addApplicationListener(this);
			}
			catch (System.Exception e)
			{
				Log.logError("#Application.addApplicationListener", e);
			}
			
			// Neither call changes items immediately; both queue work through
			// GuiMaster.callSerially.
			notifyStatisticValueChange(cReasonInitial);
			updateItemStates();
		}
		
		/// <summary>
		/// The choice is stored as the string "true" or "false" under "use filter" and applied to
		/// the track being recorded, if there is one. With no recording track only the property
		/// changes; startRecording applies the checkbox state to the next track anyway.
		/// </summary>
		public virtual void itemStateChanged(Item item)
		{
			if (item == mFilterCheckBox)
			{
				try
				{
					bool selected = mFilterCheckBox.isSelected();
					ITrack it = Application.getInstance().getTrack();
					PropertyManagerMe.getInstance().setProperty("use filter", selected ? "true" : "false");
					if (it != null)
					{
						Track t = it.getRecordingTrackApp();
						if (t != null)
						{
							t.setFilter(selected);
						}
					}
				}
				catch (System.Exception e)
				{
					Log.logErrorNoUi("#mFilterCheckBox.onCheckedChanged", e);
				}
			}
		}
		
		
		/// <summary>
		/// Queues updateItemStatesSync through GuiMaster.callSerially instead of changing items
		/// directly in the caller.
		/// </summary>
		public virtual void updateItemStates()
		{
			TrackRecordingCrossPlatform self = this;
            GuiMaster.callSerially(new UpdateItemStatesRunnable(self));
		}
		
		private class UpdateItemStatesRunnable : java.lang.Runnable
		{
			TrackRecordingCrossPlatform o;
			public UpdateItemStatesRunnable(TrackRecordingCrossPlatform o)
			{
				this.o = o;
			}
			public virtual void run()
			{
				
				this.o.updateItemStatesSync();
			}
		}
		/// <summary>CAlling this methods syncs</summary>
		
		public virtual void  updateItemStatesSync()
		{
			// Maps the record state to item states. Inactive clears and unlocks the name and
			// mSpurCheckBox and disables stop and waypoint. Paused and active lock the name and
			// mSpurCheckBox and enable stop. Only active enables the waypoint button. Any
			// exception, such as a NullReferenceException when getTrack returns null, is logged
			// and skips the rest, including the filter checkbox sync.
			try
			{
				int trackRecordState = Application.getInstance().getTrack().getRecordTrackStateApp();
				
				switch (trackRecordState)
				{
					
					
					case cRecordStateInactive: 
						mNameEdit.setEnabled(true);
						// Clearing the field lets updateNameEditTrackName fill in the recording
						// track's name on the next paused or active refresh.
						mNameEdit.setString("");
						mSpurCheckBox.setEnabled(true);
						mSpurCheckBoxLabel.setEnabled(true);
						mStartButton.setItemBackgroundColor(ColorAppleGreen);
						mStartButton.setText(StringTable.mTrackRecording_RecordStart);
						mStopButton.setEnabled(false);
						mPoiButton.setEnabled(false);
												
						break;
					
					
					case cRecordStatePaused: 
						mNameEdit.setEnabled(false);
						// Fills the field only when it is empty, so a name already shown is kept.
						updateNameEditTrackName();
						mSpurCheckBox.setEnabled(false);
						mSpurCheckBoxLabel.setEnabled(false);
						mStartButton.setItemBackgroundColor(ColorAppleGreen);
						// The start button resumes here, because StartButtonItem calls
						// startRecording for every non-active state.
						mStartButton.setText(StringTable.mTrackRecording_RecordResume);
						mStopButton.setEnabled(true);
						mPoiButton.setEnabled(false);					
						break;
					
					
					case cRecordStateActive: 
						mNameEdit.setEnabled(false);
						updateNameEditTrackName();
						mSpurCheckBox.setEnabled(false);
						mSpurCheckBoxLabel.setEnabled(false);

						mStartButton.setItemBackgroundColor(ColorAppleOrange);
						// Pressing the start button while active pauses, which matches this text
						// and the orange colour.
						mStartButton.setText(StringTable.mTrackRecording_RecordPause);
						mStopButton.setEnabled(true);
						mPoiButton.setEnabled(true);
						break;
					

				}
				
				// Synced from the stored property on every successful refresh, whatever the record
				// state.
				mFilterCheckBox.setSelectedIndex(PropertyManagerMe.getInstance().getPropertyBool("use filter"));
			}
			catch (System.Exception e)
			{
				Log.logErrorNoUi("#updateItemStates", e);
			}
		}
		
		
		/// <summary>
		/// Fills an empty name field with the file part of the recording track's name, taken
		/// through FileIo.getFileFromPath. A non-empty field or a missing recording track leaves it
		/// unchanged.
		/// </summary>
		public virtual void  updateNameEditTrackName()
		{
			string trackName = mNameEdit.getString();
			
			if (StringHelper.isNullOrEmpty(trackName))
			{
				Track track = Application.getInstance().getTrack().getRecordingTrackApp();
				if (track != null)
				{
					trackName = FileIo.getFileFromPath(track.getName());
					mNameEdit.setString(trackName);
				}
			}
		}
		
		// -----------------------------------------------------------------
		// IApplicationCallback Implementation
		// -----------------------------------------------------------------
		
		/// <summary>IApplicationCallback.Changed implementation</summary>
		public virtual void  onApplicationChanged(int reason, System.Object context)
		{
			// Reasons 3, 4 and 6 queue a state refresh; every other reason is ignored.
			switch (reason)
			{
				
				
				// Auftrag 72, Problem Canvas->Track->Stop->GPS Ab->Track->Display Buttons Aktiv
				case 3: 
					updateItemStates();
					break;
				
				
				// Auftrag 72, Problem Canvas->Track->Stop->GPS Ab->Track->Display Buttons Aktiv
				case 6: 
					updateItemStates();
					break;
				
				
				// Auftrag 72, Problem Canvas->Track->Stop->GPS Ab->Track->Display Buttons Aktiv
				case 4: 
					updateItemStates();
					break;
			}
		}
		
		// -----------------------------------------------------------------
		// Statistic implementation
		// -----------------------------------------------------------------
		
		/// <summary>
		/// IStatisticListener.NotifyChange implementation
		/// </summary>
		public virtual void  notifyStatisticValueChange (int reason)
		{
			// The reason is ignored; every notification queues a full rewrite of the duration
			// text.
			TrackRecordingCrossPlatform self = this;
            GuiMaster.callSerially (new UpdateDurationRunnable (self));
		}
		
		private class UpdateDurationRunnable : java.lang.Runnable
		{
			TrackRecordingCrossPlatform o;
			public UpdateDurationRunnable(TrackRecordingCrossPlatform o)
			{
				this.o = o;
			}
			public virtual void run()
			{
				
				// While the statistic is started, the text shows the formatted StatisticValueTime
				// value; otherwise it shows a zero duration.
				if (StatisticProvider.getInstance().isStarted())
				{
					this.o.mCurrentTrackDuration.setText(StringTable.mTrackStatistic_Duration + " " + StatisticProvider.getInstance().getStatistcValue(pelvabex.statistic.values.StatisticValueTime.KEY).getFromatedValue());
				}
				else
				{
					this.o.mCurrentTrackDuration.setText(StringTable.mTrackStatistic_Duration + " 00:00:00");
				}
			}
		}
		
		
		
		
		// -----------------------------------------------------------------
		// Recording
		// -----------------------------------------------------------------
		public virtual void  stopRecording()
		{
			// Locks on the form like startRecording and pauseRecording, so these three never run
			// at the same time on one form. The statistic is stopped with the current recording
			// track before stopRecordTrackApp(true) is called. Unlike startRecording, this method
			// does not call updateItemStates.
			lock (this)
			{
				try
				{									
					// stop track statistic
					StatisticProvider.getInstance().stop(pelvabex.apps.common.Application.getInstance().getTrack().getRecordingTrackApp());
					
					// stop recording track
					Application.getInstance().getTrack().stopRecordTrackApp(true);
				}
				catch (System.Exception throwable)
				{
					// Errors are logged without UI; because the calls share one try, a failure
					// while stopping the statistic also skips stopping the recording.
					Log.logErrorNoUi(throwable.ToString());
				}
			}
		}
		
		
		public virtual void  startRecording()
		{
			// Creates a new track when nothing is recording, or continues the paused one. It then
			// starts recording and statistics for that track and refreshes the items.
			lock (this)
			{
				try
				{

					pelvabex.apps.common.ITrack aRecordTrack = pelvabex.apps.common.Application.getInstance().getTrack();

					Track aRunningTrack = aRecordTrack.getRecordingTrackApp();
					
					bool spur = false;
					long now = SystemJava.currentTimeMillis();
					
					if (aRunningTrack == null)
					{
						// New track: an empty or blank name is replaced with
						// TrackUtil.getDefaultTrackName, which is also shown in the field.
						string trackName = mNameEdit.getString();
						if (StringEx.Length(StringEx.trim(trackName)) == 0)
						{
							trackName = TrackUtil.getDefaultTrackName();
							mNameEdit.setString(trackName);
						}
					
						// No separator is inserted: for a directory result D and the name Walk,
						// the file is D + "Walk.trk".
						string filename = Application.getInstance().getDirectory("tracks") + trackName + ".trk";
						
						aRunningTrack = new Track(true, filename);
						// mSpurCheckBox is read only for a new track; on resume spur stays false.
						spur = mSpurCheckBox.isSelected();
					}
					else
					{
						// is the pause longer than the configured time then start a new segment
						if (now - mPauseTime > 3000L)
						{
							// Example: a pause at 10000 ms and a resume at 14500 ms give 4500 >
							// 3000, so a new segment opens; a resume at 12000 ms continues the
							// current segment. mPauseTime is overwritten with the start time
							// below, so only a later pauseRecording sets the value this check
							// uses.
							aRunningTrack.startSegment(true);
						}
					}

					// Applied to both new and resumed tracks, so the filter follows the checkbox
					// at every start.
					aRunningTrack.setFilter(mFilterCheckBox.isSelected());

					// start recording track
					aRecordTrack.startRecordTrackApp(aRunningTrack, spur);
					
					// start statistic
					StatisticProvider.getInstance().start(aRunningTrack);
					
					// remember pause time
					mPauseTime = now;
					
					// Refreshes the buttons immediately; stopRecording and pauseRecording do not.
					updateItemStates();
				}
				catch (System.Exception throwable)
				{
					Log.logErrorNoUi(throwable.ToString());
				}
			}
		}
		
		
		public virtual void  addPoiToRecording ()
		{
			// Delegates to the static TrackManagementDialog.addTrackPoint without taking the lock
			// or using form state.
			TrackManagementDialog.addTrackPoint ();
		}
		
		public virtual void  pauseRecording()
		{
			// Stores the pause time first so the next startRecording can measure the pause length,
			// then pauses recording and statistics. Buttons are not refreshed here.
			lock (this)
			{
				try
				{
					// remember pause time
					mPauseTime = SystemJava.currentTimeMillis();
					pelvabex.apps.common.Application.getInstance().getTrack().pauseRecordTrackApp();
					
					StatisticProvider.getInstance().pause();
				}
				catch (System.Exception throwable)
				{
					Log.logErrorNoUi(throwable.ToString());
				}
			}
		}

		private class StartButtonItem : ButtonItem
		{
			TrackRecordingCrossPlatform o;
			public StartButtonItem(string label, TrackRecordingCrossPlatform o) : base(label)
			{
				this.o = o;
			}
			public StartButtonItem(string label, string text, TrackRecordingCrossPlatform o) : base(label, text)
			{
				this.o = o;
			}
			public override void commandAction (Command c, Item item)
			{
				// Toggle: any state other than active starts or resumes, and active pauses.
				if (pelvabex.apps.common.Application.getInstance().getTrack().getRecordTrackStateApp() != cRecordStateActive)
				{
					this.o.startRecording();					
				}
				else
				{
					this.o.pauseRecording();
				}
			}
		}

		private class StopButtonItem : ButtonItem
		{
			TrackRecordingCrossPlatform o;
			public StopButtonItem(string label, TrackRecordingCrossPlatform o) : base(label)
			{
				this.o = o;
			}
			public StopButtonItem(string label, string text, TrackRecordingCrossPlatform o) : base(label, text)
			{
				this.o = o;
			}
			public override void commandAction (Command c, Item item)
			{
				// Stops regardless of the current record state.
				this.o.stopRecording();	
			}
		}

		private class PoiButtonItem : ButtonItem
		{
			TrackRecordingCrossPlatform o;
			public PoiButtonItem(string label, TrackRecordingCrossPlatform o) : base(label)
			{
				this.o = o;
			}
			public PoiButtonItem(string label, string text, TrackRecordingCrossPlatform o) : base(label, text)
			{
				this.o = o;
			}
			public override void commandAction (Command c, Item item)
			{
				// This button is enabled only while the record state is active.
				this.o.addPoiToRecording();
			}
		}
	}
}
