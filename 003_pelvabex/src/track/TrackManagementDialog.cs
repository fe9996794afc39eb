/*
 * Drives the track menu: a selection index, either read from the list or forced by one of the
 * simulate methods, is dispatched in commandAction to creating, opening, appending, closing or
 * editing a track, adding a point or showing track properties. Opening or appending runs as a
 * chain: TrackFileSelectDialog picks a file, LoadTrackTask builds the Track in the background,
 * then an append resumes recording while an open lets TrackMapList pick a map that
 * OpenTrackOnMapTask opens before showing the track. Subclasses supply the recording, map and
 * display operations through the abstract methods. Static state includes a waypoint counter and a
 * flag that lets track property registration run once until initStatic resets it.
 */
using System;
using javax.microedition.lcdui;
using pelvabex.util;
using pelvabex.lang;
using pelvabex.gui;
using pelvabex.map;
using pelvabex.apps.common;
using pelvabex.track.importexport;
using pelvabex.location;
using pelvabex.io;

namespace pelvabex.track
{
public abstract class TrackManagementDialog : java.lang.ObjectJava
{
	//////////////////////////////////////////////////
	// DATA:

	public int mStartTrackIdx = 1;
	/// <summary>
	/// Together with mStartTrackIdx these indices are compared with getSelectedIndex in
	/// commandAction; none of them equals -1, which getSelectedIndex returns when no override is
	/// pending, so such a selection matches no branch here.
	/// </summary>
	public int mStopTrackIdx = 2;
	public int mOpenTrackIdx = 3;
	public int mCloseTrackIdx = 4;
	public int mAppendTrackIdx = 5;
	public int mAddPointIdx = 6;
	public int mPropertiesIdx = 7;
	public int mNewTrackIdx = 8;
	public int mEditTrackIdx = 9;

	public static Command mBackCommand = GuiMaster.BACK_CMD;
	public static Command mSelCommand = new Command(StringTable.mSelect, Command.OK, 2);
	/// <summary>
	/// Extra commands handed to every TrackFileSelectDialog; onCommandAction tells them apart by
	/// reference.
	/// </summary>
	public static Command CMD_ADJUST_ALT = new Command(StringTable.mTrackDlg_SRTMAdjust, Command.ITEM, 10);
	public static Command CMD_SAVE_GPX = new Command(StringTable.mTrackDlg_StoreAsGPX, Command.ITEM, 11);
	public static Command CMD_MIRROR_TRACK = new Command(StringTable.mTrackDlg_MirrorTrack, Command.ITEM, 12);

	public IApplication mApp;
	/// <summary>
	/// When true, commandAction ignores the select command; each simulate method clears it before
	/// dispatching.
	/// </summary>
	public bool mLockUI = false;

	public TrackManagementDialog This;

	public ITrackDrawingSettingsHost mTrackDrawingSettingsHost;

	public MenuItems mMenuItems;

	/// <summary>
	/// When false, the simulate methods call fillItems before forcing a selection.
	/// </summary>
	public bool mItemsFilled;
	/// <summary>
	/// Set to true only by simulateOpenTrack and simulateReOpenTrack.
	/// </summary>
	public bool mHideToplevel;

    /// <summary>
    /// Static and shared by all instances; getNextWaypointNr pre-increments it, so the first number
    /// handed out is 1.
    /// </summary>
    public static int mPointCount = 0;

    /// <summary>
    /// A value of -1 means no override; any other value is returned once by getSelectedIndex and
    /// then cleared.
    /// </summary>
    public int mManualOverrideIndex = -1;

    /// <summary>
    /// Created on the first getTrackDrawingSettings call and reused afterwards, so it keeps the
    /// track name passed on that first call.
    /// </summary>
    public TrackDrawingSettings mTrackDrawingSettings;

    /////////////////////////////////////////////////
    // ABSTRACT METHODS

    public abstract void hide();
	public abstract void startTrack(string track_name, Track track);

	public abstract void startTrack(string track_name, Track t, bool add_spur);
	public abstract void stopTrack();
	public abstract void openTrack(Track track);
	public abstract void newTrack(string track_name);
	public abstract void editTrack();
	public abstract void closeTrack();
	public abstract Coordinate getLocation();
	public abstract void setMapAltitude(Track track);
	public abstract Track getRecordingTrack();
	public abstract bool isTrackOpened();
	public abstract bool openMap(MapDescriptorBase map, Coordinate point);
	public abstract MapDescriptorBase getOpenedMap();


	//////////////////////////////////////////////////
	// MEMBERS

	public virtual void hideInternal() {
		// Returns the display to the layer canvas; the dialog flows below leave through here.
		GuiMaster.setLayerCanvasDisplay();
	}

	public TrackManagementDialog(MenuItems menu_items, IApplication app, ITrackDrawingSettingsHost trackDrawingSettingsHost)
	{
		mMenuItems = menu_items;
		This = this;
		mApp = app;
		mTrackDrawingSettingsHost = trackDrawingSettingsHost;
	}

	public static string getTracksDir()
	{
		// Asks the application for its directory named "tracks"; commandAction catches anything
		// this throws.
		return pelvabex.apps.common.Application.getInstance().getDirectory("tracks");
	}

	public static void initStatic()
	{
		// Clears the flag so the next initProperties call registers the track properties again.
		mPropertiesInitialized = false;
	}

	public virtual void showProgress() {

	}

	/// <summary>
	/// Runs the open-track path without a list choice: the override index is read back by
	/// getSelectedIndex inside commandAction, so it must be set before commandAction is called.
	/// </summary>
	public virtual void simulateOpenTrack()
	{
		mHideToplevel = true;
		mLockUI = false;
		if(!mItemsFilled)
		{
			fillItems();
		}
		mManualOverrideIndex = mOpenTrackIdx;
		commandAction(mSelCommand, this);
	}

	/// <summary>
	/// Same pattern with mAppendTrackIdx, which makes the later LoadTrackTask append to recording
	/// instead of displaying the track.
	/// </summary>
	public virtual void simulateReOpenTrack()
	{
		mHideToplevel = true;
		mLockUI = false;
		if(!mItemsFilled)
		{
			fillItems();
		}
		mManualOverrideIndex = mAppendTrackIdx;
		commandAction(mSelCommand, this);
	}

	/// <summary>
	/// Forces the new-track branch; unlike the open simulations it leaves mHideToplevel unchanged.
	/// </summary>
	public virtual void simulateDrawTrack()
	{
		mLockUI = false;
		if(!mItemsFilled)
		{
			fillItems();
		}
		mManualOverrideIndex = mNewTrackIdx;
		commandAction(mSelCommand, this);
	}

	/// <summary>
	/// Same pattern with mStartTrackIdx; in commandAction that index is handled only if
	/// mMenuItems.processItem claims it.
	/// </summary>
	public virtual void simulateStartTrack()
	{
		mLockUI = false;
		if(!mItemsFilled)
		{
			fillItems();
		}
		mManualOverrideIndex = mStartTrackIdx;
		commandAction(mSelCommand, this);
	}

	
	/// <summary>
	/// Returns the pending override and resets it, so it is consumed once: after simulateOpenTrack
	/// sets 3, the first call yields 3 and the next yields -1.
	/// </summary>
	public virtual int getSelectedIndex()
	{
		int sel_idx = -1;
		if(mManualOverrideIndex >= 0)
		{
			sel_idx = mManualOverrideIndex;
			mManualOverrideIndex = -1;
		}
		return sel_idx;
	}

	public virtual TrackDrawingSettings getTrackDrawingSettings(string trackName) {
    	if(mTrackDrawingSettings == null) {
    		mTrackDrawingSettings = new TrackDrawingSettings(trackName, mTrackDrawingSettingsHost);
    	}
    	return mTrackDrawingSettings;
	}
	
	/// <summary>
	/// Does nothing without a settings host; otherwise the widget change is posted to run serially
	/// on the GUI side.
	/// </summary>
	public virtual void onTrackEditingEnabled(Track track, bool en)
	{
		if(mTrackDrawingSettingsHost==null)return;
		GuiMaster.callSerially(new EditingEnabledRunnable(track, en, this));
	}

	/// <summary>
	/// The menu items get the first chance at a selection; only when processItem returns false are
	/// the built-in indices compared in order.
	/// </summary>
	public virtual void commandAction(Command c, object d)
	{
		if(c == mSelCommand)
		{
			if(mLockUI)return;
			int sel_idx = getSelectedIndex();
			if(mMenuItems != null && mMenuItems.processItem(sel_idx))
			{}
			else if(sel_idx == mNewTrackIdx)
			{
				try
				{
				  // The new track file is the default track name plus ".trk", combined with the
				  // tracks directory; failures are logged and nothing else happens.
				  This.newTrack(FileIo.combinePath(getTracksDir(), TrackUtil.getDefaultTrackName()+".trk"));
				}
				catch(Exception e)
				{
					Log.logError(StringTable.mError_0094, e);
				}
			}
			else if(sel_idx == mStartTrackIdx)
			{
			}
			else if(sel_idx == mStopTrackIdx)
			{
			}
			else if(sel_idx == mOpenTrackIdx || sel_idx == mAppendTrackIdx)
			{
				string fullpath = null;

				// Without a tracks directory no file dialog is shown.
				try {
					fullpath = getTracksDir();
				}catch(Exception e) {
					Log.logError("#getTracksDir failed! " + e);
					return;
				}

				int idx = sel_idx;

				// The selected index travels with the dialog so that onFileSelected and
				// LoadTrackTask can tell open from append.
				TrackSelectDialog fileSelectDlg = new TrackFileSelectDialog(fullpath, new Command[]{CMD_ADJUST_ALT, CMD_SAVE_GPX, CMD_MIRROR_TRACK}, idx, this);

				fileSelectDlg.showDisplayable();
			}
			else if(sel_idx == mCloseTrackIdx)
			{
				// The track is closed before the dialog hides itself.
				closeTrack();
				This.hideInternal();
			}
			else if(sel_idx == mAddPointIdx)
			{
				// Passing this dialog makes AddPointDialog leave through hideInternal instead of
				// restoring a saved displayable.
				addTrackPoint(This, null);
			}
			else if(sel_idx == mPropertiesIdx)
			{
				// Property setup runs through the executor; TrackPropertiesTask shows the viewer
				// afterwards.
				Executor.exec(new TrackPropertiesTask());
			}
			else if(sel_idx == mEditTrackIdx)
			{
				editTrack();
				This.hideInternal();
			}
		}
		else if(c == mBackCommand)
		{
			hideInternal();
		}
	}

	/// <summary>
	/// Used without a dialog, AddPointDialog restores whatever displayable was current when it
	/// opened.
	/// </summary>
	public static void addTrackPoint() {
		addTrackPoint(null, null);
	}
	public static void addTrackPoint(TrackManagementDialog my_this, java.lang.Runnable afterFinished)
	{
		// The map's current location is the starting coordinate for the new point.
		Coordinate pos = Application.getInstance().getMap().getLocation();
		// Captured before the new dialog replaces it, so AddPointDialog can go back to it.
		Displayable curDisp = GuiMaster.getDefaultDisplay().getCurrent();
		CoordinateDialog cDlg = new AddPointDialog(StringTable.mTrackDlg_AddPoint, pos, 1, afterFinished, curDisp, my_this);
		// Adds a free-text description entry of up to 99 characters; its value becomes the point's
		// name.
		cDlg.addEntry(StringTable.mTrackDlg_AddPointDesc, null, 99, TextField.ANY);
		cDlg.showDisplayable();
	}
	
	public virtual void fillItems()
	{
	}
	
	public virtual void show(bool update)
	{
	}

	public virtual void showDisplayable() {
		show(true);
	}

	//////////////////////////////////////////////////
	// STATIC MEMBERS

	public static bool mPropertiesInitialized = false;

	/// <summary>
	/// Registers the four track properties with their default strings. The flag is set only after
	/// all of them succeed, so an exception leaves it false and the next call tries all four again.
	/// </summary>
	public static void initProperties()
	{
		if(mPropertiesInitialized)return;

		try
		{
            // The range 10 to 100000 is shared by the record interval (default "20") and the auto
            // track length (default "50").
            PropertyValidatorInteger validatorIntMetersXSmall = new PropertyValidatorInteger(10,100000, false);
            PropertyManagerMe.getInstance().setPropertyTypeInfo("use filter", "false", 
                                 new PropertyTypeInfo(PropertyTypeInfo.GRP_TRACK, PropertyTypeInfo.TYPE_BOOLEAN, 10, 
                                 					  StringTable.mPropTrackFilter,
                                 					  StringTable.mPropTrackFilterInfo));
			PropertyManagerMe.getInstance().setPropertyTypeInfo("record intervall meters", "20", 
					 new PropertyTypeInfo(PropertyTypeInfo.GRP_TRACK, PropertyTypeInfo.TYPE_INTEGER, 
					 					  2, StringTable.mPropTrackRecordIntervallMeters, StringTable.mPropTrackRecordIntervallMetersInfo,
					 					  validatorIntMetersXSmall));
			
			PropertyManagerMe.getInstance().setPropertyTypeInfo("auto track length", "50", 
					 new PropertyTypeInfo(PropertyTypeInfo.GRP_TRACK, PropertyTypeInfo.TYPE_INTEGER, 
	 					  10, StringTable.mPropAutoTrackLength, StringTable.mPropAutoTrackLengthInfo,
	 					  validatorIntMetersXSmall));

			// The mode is limited to the choices in mPropAutoTrackMode_Modes, with default "1".
			PropertyManagerMe.getInstance().setPropertyTypeInfo("auto track mode", "1", 
					 new PropertyTypeInfo(PropertyTypeInfo.GRP_TRACK, PropertyTypeInfo.TYPE_INTEGER, 
	 					  10, StringTable.mPropAutoTrackMode, StringTable.mPropAutoTrackModeInfo,
	 					  new PropertyValidatorChoice(StringTable.mPropAutoTrackMode_Modes)));
			
            mPropertiesInitialized = true;
		}catch(Exception e)
		{
			Log.logError(StringTable.mError_0100+e);
		}
	}

	public override string ToString()
	{
		return "TrackManagementDialog(" + base.ToString() + ")";
	}

    public static int getNextWaypointNr()
    {
        // Pre-increment: with mPointCount at 0 this returns 1 and leaves 1 stored.
        return ++mPointCount;
    }
    
    /// <summary>
    /// Asks for a track name prefilled with the default name, at most 128 characters;
    /// StartTrackDialog restores the captured displayable once a command arrives.
    /// </summary>
    public virtual void startRecordTrack() {
		Displayable curDisp = GuiMaster.getDefaultDisplay().getCurrent();
		MyGetValueDialog getValDlg = new StartTrackDialog(StringTable.mTrackDlg_StartTrack, StringTable.mTrackDlg_StartTrackName, TrackUtil.getDefaultTrackName(),
								StringTable.mCmdContinueTrack, 128, TextField.ANY, curDisp, this);
		getValDlg.showDisplayable();
	    
    }

	//////////////////////////////////////////////////
	// NESTED TYPES

	public class EditingEnabledRunnable : java.lang.Runnable
	{
		private Track track;
		private bool en;
		private TrackManagementDialog my_this;

		public EditingEnabledRunnable(Track track, bool en, TrackManagementDialog my_this)
		{
			this.track = track;
			this.en = en;
			this.my_this = my_this;
		}

	    /// <summary>
	    /// When editing is enabled the drawing settings widget is shown, keyed by the track name
	    /// reduced through getFileFromPath and removeExt; when disabled the widget is hidden if it
	    /// was ever created and TRACK_OPENED is fired for the track.
	    /// </summary>
	    public virtual void run()
	    {
			if(en) {
	    		GuiMaster.requestShowAsWidget(my_this.getTrackDrawingSettings(FileIo.removeExt(FileIo.getFileFromPath(track.getName()))));
	    	} else {
	    		if(my_this.mTrackDrawingSettings != null) {
	    			GuiMaster.requestHideWidget(my_this.mTrackDrawingSettings);
	    		}
	    		
	    		Application.fireApplicationCallback(Application.TRACK_OPENED, track);
	    	}
	    }
	}

	public class TrackFileSelectDialog : TrackSelectDialog
	{
		private int idx;
		private TrackManagementDialog my_this;
		public bool mirrorTrack=false;

		public TrackFileSelectDialog(string path, Command[] commands, int idx, TrackManagementDialog my_this) : base(path, commands)
		{
			this.idx = idx;
			this.my_this = my_this;
		}
		
		/// <summary>
		/// Append is decided from the index stored at construction, not from any dialog state.
		/// </summary>
		public override void onFileSelected(string file_name)
		{
			bool append = idx == my_this.mAppendTrackIdx;
			
			Executor.exec(new LoadTrackTask(append, file_name, idx, my_this, this));
		}
		
		/// <summary>
		/// GPX export and altitude adjustment run only for names ending in ".trk", with a progress
		/// message first. Mirror sets the flag and then behaves like a normal selection; any other
		/// command clears the flag.
		/// </summary>
		public override void onCommandAction(Command c, string file_name) {
			if(c == CMD_SAVE_GPX) {
				string fn = file_name;
				if(file_name.EndsWith(".trk", StringComparison.Ordinal)) {
					this.showProgress(StringTable.mTrackDlg_StoreAsGPXProg);
					
					Executor.exec(new SaveGpxTask(fn, this));
				}
				
			}
			else if(c == CMD_ADJUST_ALT) {
				string fn = file_name;
				if(file_name.EndsWith(".trk", StringComparison.Ordinal)) {
					this.showProgress(StringTable.mTrackDlg_ProcessProg);
					
					Executor.exec(new AdjustAltitudeTask(fn, this, my_this));
				}
			}
			else if(c == CMD_MIRROR_TRACK)
			{
				string fn = file_name;
				mirrorTrack = true;
				onFileSelected(fn);
			}
			else mirrorTrack = false;
		}

		public override void hide()
		{
			GuiMaster.setLayerCanvasDisplay();
		}
	}

	public class LoadTrackTask : UITask
	{
		private bool append;
		private string file_name;
		private int idx;
		private TrackManagementDialog my_this;
		private TrackFileSelectDialog selectDlg;
		public Track track;

		public LoadTrackTask(bool append, string file_name, int idx, TrackManagementDialog my_this, TrackFileSelectDialog selectDlg)
		{
			this.append = append;
			this.file_name = file_name;
			this.idx = idx;
			this.my_this = my_this;
			this.selectDlg = selectDlg;
		}

		/// <summary>
		/// A name ending in ".pk" is read through its contained "tour.trk", so "trip.pk" loads
		/// "trip.pk/tour.trk", and the track is marked with mNeedLic. Append and open build the
		/// Track with different constructor arguments.
		/// </summary>
		public override void init() {
			bool imp = false;
			string fn = file_name;
			if(file_name.EndsWith(".pk", StringComparison.Ordinal)) {
				fn += "/tour.trk";
				imp = true;
			}
			track = append ? new Track(append, fn, false) : new Track(false, fn, true);
			track.mNeedLic = imp;
		}
		
		/// <summary>
		/// An append hides the dialog, starts a new segment and hands the loaded track to
		/// startTrack with no name so recording continues in it; an open instead prepares a map
		/// list for the track in the background.
		/// </summary>
		public override void show()
		{
			if(mErr == null) {
				if(idx == my_this.mAppendTrackIdx) {
					//add to recorded track
					my_this.This.hideInternal();
	    			track.startSegment(false);
	    			my_this.startTrack(null, track);
				}
				else if(idx == my_this.mOpenTrackIdx) {
					my_this.This.hideInternal();
					//it is a new displayed track
					MapList maps = new TrackMapList(my_this, this, selectDlg);
					Executor.exec(new InitMapsTask(maps, my_this, this));
				}
			}
			else
			{
				Log.logError(StringTable.mError_0094, mErr);
			}
		}
	}

	public class TrackMapList : MapList
	{
		private TrackManagementDialog my_this;
		private LoadTrackTask loadTask;
		private TrackFileSelectDialog selectDlg;

		public TrackMapList(TrackManagementDialog my_this, LoadTrackTask loadTask, TrackFileSelectDialog selectDlg)
		{
			this.my_this = my_this;
			this.loadTask = loadTask;
			this.selectDlg = selectDlg;
		}

		/// <summary>
		/// A null map means no map was chosen and only hides; otherwise progress is shown and the
		/// track is opened on the map in the background.
		/// </summary>
		public override void selected(int idx, MapDescriptorBase map)
		{
            try
            {
            	if(map != null)
            	{
            		my_this.This.showProgress();
            		Executor.exec(new OpenTrackOnMapTask(map, my_this, loadTask, selectDlg));
            	}
            	else
            		hide();
            }catch(Exception e)
            {
				Log.logError(StringTable.mError_0096, e);
            }
		}
	
		public override void hide()
		{
			GuiMaster.setLayerCanvasDisplay();
		}
	}

	public class OpenTrackOnMapTask : UITask
	{
		private MapDescriptorBase map;
		private TrackManagementDialog my_this;
		private LoadTrackTask loadTask;
		private TrackFileSelectDialog selectDlg;

		public OpenTrackOnMapTask(MapDescriptorBase map, TrackManagementDialog my_this, LoadTrackTask loadTask, TrackFileSelectDialog selectDlg)
		{
			this.map = map;
			this.my_this = my_this;
			this.loadTask = loadTask;
			this.selectDlg = selectDlg;
		}

		/// <summary>
		/// The view position is the map's matched position or, without one, the first track point;
		/// it becomes the current view point only if it is a TrackPoint. An atlas picks its sub-map
		/// for that position, and the map is opened only when it differs from the one already open.
		/// The mirror flag must be applied before openTrack.
		/// </summary>
		public override void init()
		{
			GuiMaster.startProgressAnimation(true);
	    	GuiMaster.setProgressAnimationText(StringTable.mLoadTrack);
			//now open map and match track
			
			Coordinate p = map.mMatchedPosition == null ? loadTask.track.getTrackPoint(0) : map.mMatchedPosition;

			if(p is TrackPoint)
				loadTask.track.mCurrentViewTrackPoint = (TrackPoint)p;
				
			if(map is MapAtlas)
				((MapAtlas)map).setMapIndex(p);
			
			if(my_this.getOpenedMap() != map)
			{
				my_this.This.openMap(map, p);
			}

			loadTask.track.setMirror(selectDlg.mirrorTrack);
			
			my_this.This.openTrack(loadTask.track);
			// The track is renamed using its details after it has been opened; the history then
			// names the file as it is called now.
			string opened = loadTask.track.getName();
			TrackUtil.renameTrackWithDetail(loadTask.track, false);
			if (!opened.Equals(loadTask.track.getName()))
				pelvabex.history.HistoryManager.mInstance.add(new pelvabex.history.TrackEntry(loadTask.track.getName()));
		}
		
		/// <summary>
		/// Stops the progress animation started in init whether or not an error was recorded.
		/// </summary>
		public override void show()
		{
	    	GuiMaster.startProgressAnimation(false);
			if(mErr != null)
			{
				System.ExceptionEx.printStackTrace(mErr);
		    	Log.logError(StringTable.mError_0096, mErr);
		    }
		}
	}

	public class InitMapsTask : UITask
	{
		private MapList maps;
		private TrackManagementDialog my_this;
		private LoadTrackTask loadTask;

		public InitMapsTask(MapList maps, TrackManagementDialog my_this, LoadTrackTask loadTask)
		{
			this.maps = maps;
			this.my_this = my_this;
			this.loadTask = loadTask;
		}

		/// <summary>
		/// The list is prepared from the track's points and the currently opened map; show displays
		/// it only on success.
		/// </summary>
		public override void init()
		{
			maps.initMaps(loadTask.track.getTrackPoints(), my_this.getOpenedMap());
		}
		
		public override void show()
		{
			if(mErr == null)
				maps.showDisplayable();
			else
			{
				System.ExceptionEx.printStackTrace(mErr);
				Log.logError(StringTable.mError_0096, mErr);
			}
		}
	}

	public class SaveGpxTask : UITask
	{
		private string fn;
		private TrackSelectDialog dlg;

		public SaveGpxTask(string fn, TrackSelectDialog dlg)
		{
			this.fn = fn;
			this.dlg = dlg;
		}

		/// <summary>
		/// Loads the track file and exports it as GPX; show returns to the file dialog without
		/// checking mErr.
		/// </summary>
		public override void init() {
			Track t = new Track(fn, true);
			TrackExporterGpx exp = new TrackExporterGpx();
			exp.saveGPX(t);
		}
		public override void show() {
			dlg.showDisplayable();
		}
	}

	public class AdjustAltitudeTask : UITask
	{
		private string fn;
		private TrackSelectDialog dlg;
		private TrackManagementDialog my_this;

		public AdjustAltitudeTask(string fn, TrackSelectDialog dlg, TrackManagementDialog my_this)
		{
			this.fn = fn;
			this.dlg = dlg;
			this.my_this = my_this;
		}

		/// <summary>
		/// Loads the track, lets the subclass set its altitudes, then saves it with the argument 4.
		/// </summary>
		public override void init() {
			Track t = new Track(fn);
			my_this.setMapAltitude(t);
			t.save(4);
		}
		public override void show() {
			dlg.showDisplayable();
		}
	}

	public class TrackPropertiesTask : UITask
	{
		public PropertyViewerMe dlg = new PropertyViewerMe();
		/// <summary>
		/// The property manager is prepared in the background; show displays only the track group.
		/// </summary>
		public override void init() {
			dlg.initPropertyManager();
		}
		
		public override void show() {
        	if(mErr == null)
        	{
        		dlg.show(PropertyTypeInfo.GRP_TRACK, false, StringTable.mPropertiesTrack);
			}
        	else
        		Log.logError(StringTable.mError_0099, mErr);
		}
	}

	public class AddPointDialog : CoordinateDialog
	{
		private java.lang.Runnable afterFinished;
		private Displayable curDisp;
		private TrackManagementDialog my_this;

		public AddPointDialog(string title, Coordinate pos, int mode, java.lang.Runnable afterFinished, Displayable curDisp, TrackManagementDialog my_this) : base(title, pos, mode)
		{
			this.afterFinished = afterFinished;
			this.curDisp = curDisp;
			this.my_this = my_this;
		}

		/// <summary>
		/// Back and OK leave the same way: through hideInternal when a dialog was given, else by
		/// restoring the captured displayable.
		/// </summary>
		public override void commandAction(Command c, Displayable d)
		{
			if(c == CMD_BACK)
			{
				if(my_this != null)
					my_this.hideInternal();
				else
					GuiMaster.getDefaultDisplay().setCurrent(curDisp);
			}
			else if(c == CMD_OK)
			{
				// A failed value check or a missing coordinate returns early and keeps this dialog
				// on screen.
				if(!onValueEnteredInt())
					return ;
				
				if(getCoordinate() == null)
					return ;
				
				string[] v = getValues();
				// The first entered value is the name; a missing or empty value gives a null name.
				string name = v.Length > 0 && v[0].Length > 0 ? v[0] : null;
				Coordinate p = getCoordinate();
				if(my_this != null)
					my_this.hideInternal();
				else
					GuiMaster.getDefaultDisplay().setCurrent(curDisp);
				// Stored after the dialog has gone, with afterFinished passed on to storePoi.
				Application.getInstance().getPois().storePoi(new TrackPoint(p,name,null), afterFinished);
			}
		}
	}

	public class StartTrackDialog : MyGetValueDialog
	{
		private Displayable curDisp;
		private TrackManagementDialog my_this;
		public string track_path;

		public StartTrackDialog(string title, string prompt, string defaultValue, string buttonText, int maxSize, int constraints, Displayable curDisp, TrackManagementDialog my_this)
			: base(title, prompt, defaultValue, buttonText, maxSize, constraints)
		{
			this.curDisp = curDisp;
			this.my_this = my_this;
		}

		/// <summary>
		/// The captured displayable is restored for every command before the result is looked at;
		/// an empty or null name does nothing further.
		/// </summary>
		public override void commandAction(Command c, Displayable d)
		{
			GuiMaster.getDefaultDisplay().setCurrent(curDisp);
			if(c != GuiMaster.BACK_CMD)
			{
				try
				{
		  			string res = ((MyGetValueDialog)d).getResult();
		  			if(res != null && res.Length>0)
		  			{
		  				// The path is the tracks directory string, the name and ".trk" joined
		  				// directly; an existing file first asks through OverwriteListener.
		  				track_path = Application.getInstance().getDirectory("tracks")+res+".trk";

		  				if(DirectoryManager.doesFileExist(track_path)) {

							AlertBox.showYesNo(StringTable.mTrackDlg_Overwrite, res, new OverwriteListener(curDisp, this));
						}
						else
						{
							fetchResult();
						}
		  			}
		  		}
		  		catch(Exception e)
		  		{
		  			Log.logError(StringTable.mError_0092, e);
		  		}
		  	}
	  	}
	  	
		/// <summary>
		/// Starts recording only when commandAction has produced a path.
		/// </summary>
		public override void fetchResult()
		{
	  		if(track_path != null)
				my_this.startTrack(track_path, null);
		}
		/// <summary>
		/// The continue button hides the dialog and reopens the application's track GUI.
		/// </summary>
		public override void onButton()
		{
			my_this.This.hideInternal();
			Application.getInstance().getTrack().reopenTrackGuiApp();
		}
	}

	public class OverwriteListener : CommandListener
	{
		private Displayable curDisp;
		private StartTrackDialog dlg;

		public OverwriteListener(Displayable curDisp, StartTrackDialog dlg)
		{
			this.curDisp = curDisp;
			this.dlg = dlg;
		}

		/// <summary>
		/// Anything but YES returns to the captured displayable; YES starts the track at the path
		/// computed by the dialog.
		/// </summary>
		public virtual void commandAction(Command c2, Displayable d) {
			if(c2 != AlertBox.YES)
			{
				GuiMaster.getDefaultDisplay().setCurrent(curDisp);
				return;
			}

			dlg.fetchResult();
		}
	}
}
}
