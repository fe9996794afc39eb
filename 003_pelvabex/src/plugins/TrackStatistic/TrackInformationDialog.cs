/*
 * Shows statistics for the opened and the recording track as a stack of labelled rows, offers the
 * tour search from the search menu, and packs a file-sync server invitation into a property table.
 * TrackInformationDialog builds its rows in updateFields, stacking each new one above the last
 * from the bottom bar upwards, and onLocationChanged then rewrites their values from
 * TrackStatistic on every location update it receives. TrackSearch registers one search-menu item
 * and one Document callback, telling them apart by an Integer context, and opens TrackSearchDialog
 * or asks, through LicenseChoiceListener, whether to activate the tour service first.
 * FileSyncServerInvitation turns a "type", "ip" and "port" table into bytes and back.
 */
using System;
namespace pelvabex.plugins.TrackStatistic{
	
	
	
	
	
	
	
	
	
	
	
	
	
	
	using pelvabex.apps.common;
	using pelvabex.gui;
	using pelvabex.gui.doc;
	using pelvabex.lang;
	using pelvabex.license;
	using pelvabex.location;
	using pelvabex.map;
	using pelvabex.track;
	using pelvabex.util;
	
	using onyx.services;
	using java.io;
	
	using javax.microedition.lcdui;
	/// <summary>
	/// Rows are placed bottom-up: mPosY is the top of the row added last, and mPaintedHeight is the
	/// height from there to the bottom of the dialog.
	/// </summary>
	public class TrackInformationDialog:WmList,CommandListener,ILocationListener,IMenuCallback{
		public Command mBackCommand;
		public Command mGraphCommand;
		public TrackStatistic mInfo;
		public WmRenderObjectCollection mItems;
		public int mPosY;
		public int mPaintedHeight;
		public TrackInfoItem mTrackLength;
		public TrackInfoItem mTrackHeightmeters;
		public TrackInfoItem mRecordingTrackLengthHeight;
		public TrackInfoItem mDuration;
		public TrackInfoItem mSpeed;
		public TrackInfoItem mTime;
		public TrackGraphItem mGraph;
		/// <summary>
		/// When true, the opened track shows only its totals, and the recording, time and speed
		/// rows are left out.
		/// </summary>
		public bool mTrackFieldsOnly;
		/// <summary>
		/// Last received location and its arrival time; they give a speed when a location reports a
		/// negative one.
		/// </summary>
		public ILocation mPrevLocation;
		public long mPrevLocationTimeStamp;
		private void  initMembers(){
			mBackCommand=GuiMaster.BACK_CMD;
			mGraphCommand=new Command(StringTable.mTrackStatistic_AltName,Command.OK,2);
			mItems=new WmRenderObjectCollection();
		}
		/// <summary>
		/// The graph command is only offered when the opened track has points, altitude data and an
		/// altitude range; commandAction checks this again because the opened track may change
		/// meanwhile.
		/// </summary>
		public TrackInformationDialog(TrackStatistic info,bool track_fields_only){
			initMembers();
			addCommand(mBackCommand);
			requestAttachNativePainter();
			Track track = TrackStatistic.mApp.getTrack().getOpenedTrackApp();
			if (track!=null && track.getTrackPointCount()>0 && track.containsAltitudeInfo() && track.hasAltRange()) {
				addCommand(mGraphCommand);
			}
			mInfo=info;
			mTrackFieldsOnly=track_fields_only;
			setCommandListener(this);
		}
		/// <summary>
		/// Resets the stacking start to just above the bottom bar, so the next row added sits
		/// lowest.
		/// </summary>
		public override void  removeAll(){
			mPosY=getHeight() - WmList.getBottomBarHeight();
			mItems.removeAll();
		}
		/// <summary>
		/// The first info row reporting a change consumes the press; otherwise the list handles it.
		/// </summary>
		public override bool pointerPressed(int x,int y){
			int count =mItems.size();
			for (int i = 0; i < count; i++) {
				WmRenderObject wr = mItems.getChild(i);
				if (wr is TrackInfoItem) {
					bool changed = ((TrackInfoItem)wr).pointerPressed(x,y);
					if (changed==true) {
						repaint();
						return true;
					}
				}
			}
			return base.pointerPressed(x,y);
		}
		public override bool pointerReleased(int x,int y){
			int count = mItems.size();
			for (int i = 0; i < count; i++) {
				WmRenderObject wr = mItems.getChild(i);
				if (wr is TrackInfoItem) {
					bool changed = ((TrackInfoItem)wr).pointerReleased(x,y);
					if (changed==true) {
						repaint();
						return true;
					}
				}
			}
			// Repaints even when no row changed, so a pressed look set on press is cleared.
			repaint();
			return base.pointerReleased(x,y);
		}
		/// <summary>
		/// Builds the rows before showing. On touch devices no listener is added, so the values are
		/// filled only here and are not refreshed by location updates.
		/// </summary>
		public override void  showDisplayable(){
			onLocationChanged(true, null);
			if (!GuiMaster.TOUCH_SUPPORT) {
				TrackStatistic.mApp.getProvider().addLocationListener(this);
			}
			base.showDisplayable();
		}
		public override void  hide(){
			TrackStatistic.mApp.getProvider().removeLocationListener(this);
			// Clears flag 2 of GuiLayer.mHotStat and plays a click, but only while mHotStat is
			// alive.
			if (GuiLayer.mHotStat.isAlive()) {
				GuiLayer.mHotStat.clearFlag(2);
				GraphicsEx.click();
			}
			base.hide();
		}
		/// <summary>
		/// A size change closes the dialog instead of moving the rows, whose positions were
		/// computed from the old height.
		/// </summary>
		public override void  initSize(){
			hide();
		}
		/// <summary>
		/// Updates are ignored unless the provider exists, reports AVAILABLE and delivers a
		/// location.
		/// </summary>
		public virtual void  locationUpdated(LocationProvider provider,ILocation location){
			if (provider!=null && provider.getState()==LocationProvider.AVAILABLE && location!=null) {
				onLocationChanged(false,location);
			}
		}
		public virtual int getPriority(){
			return 1;
		}
		/// <summary>
		/// Order of the addItem calls is the order from bottom to top, so the Name row ends lowest
		/// and the navigation button, added only when a navigation service exists, ends highest.
		/// The duration row is shared: it comes from the opened track when that has timestamps,
		/// otherwise from the recording track.
		/// </summary>
		public virtual void  updateFields(Track opened_track,Track recording_track){
			removeAll();
			mTrackLength=null; mTrackHeightmeters=null; mRecordingTrackLengthHeight=null; mDuration=null; mSpeed=null; mTime=null; mGraph=null;
			if (opened_track!=null) {
				addItem("Name",opened_track.getPrintName());
				mTrackLength=addItem(StringTable.mTrackStatistic_Length,"0.00 / 0.00 km");
				if ((opened_track.containsAltitudeInfo() == true)) {
					mTrackHeightmeters=addItem(StringTable.mTrackStatistic_Heightmeters,"0 / 0 m");
				}
				if ((opened_track.containsTimestampInfo() == true)) {
					mDuration=addItem(StringTable.mTrackStatistic_Duration,"00:00:00");
				}
			}
			if (!mTrackFieldsOnly && recording_track!=null) {
				mRecordingTrackLengthHeight=addItem(StringTable.mTrackStatistic_RecordingTrackLengthAlt,"0.00 km / 0 m");
				if (mDuration==null) {
					mDuration=addItem(StringTable.mTrackStatistic_Duration,"00:00:00");
				}
			}
			if (!mTrackFieldsOnly && PropertyManagerMe.getInstance().getPropertyBool("trackstatistic.show.time")) {
				mTime=addItem(StringTable.mTrackStatistic_Time,"00:00:00");
			}
			if (!mTrackFieldsOnly && PropertyManagerMe.getInstance().getPropertyBool("trackstatistic.show.speed")) {
				mSpeed=addItem(StringTable.mTrackStatistic_Speed,"0.00 km/h");
			}
			if (ServiceManager.me().getNaviService() != null) {
				addtem(new NavigateToStartButton(),null,StringTable.mCmdNavigateToStart);
			}
			// Gives all info rows the same label width once every row exists.
			doItemAutoSize();
		}
		public class NavigateToStartButton : TrackInfoItemButton{
			public NavigateToStartButton()
			{
			}
			/// <summary>
			/// A null or empty opened track makes getTrackPoint throw; the catch logs it without a
			/// UI message.
			/// </summary>
			public override void buttonClicked(){
				try {
					GraphicsEx.click();
					Coordinate mylocation = TrackStatistic.mApp.getMap().getLocation();
					Track track = TrackStatistic.mApp.getTrack().getOpenedTrackApp();
					TrackPoint firstPoint = track.getTrackPoint(0);
					AlertBox.showIntentGeo(mylocation, firstPoint);
				}
				catch (System.Exception e) {
					pelvabex.util.Log.logErrorNoUi("Fehlerhafter Track",e);
					;
				}
			}
		}
		/// <summary>
		/// With first set, the rows are rebuilt before values are written; a rebuild failure is
		/// printed and the update still goes on with whichever row fields remain. The current
		/// position on the opened track is its point nearest the map location.
		/// </summary>
		public virtual void  onLocationChanged(bool first,ILocation location){
			try {
				Track opened_track = TrackStatistic.mApp.getTrack().getOpenedTrackApp();
				Track recording_track = TrackStatistic.mApp.getTrack().getRecordingTrackApp();
				try {
					if (first) {
						updateFields(opened_track,recording_track);
					}
				}
				catch (System.Exception e) {
					System.ExceptionEx.printStackTrace(e);
				}
				string line1=null;
				string line2=null;
				if (opened_track!=null) {
					int position=opened_track.getNearestPoint(TrackStatistic.mApp.getMap().getLocation());
					mInfo.updateTrack(opened_track,position);
					if (mTrackLength!=null) {
						if (mTrackFieldsOnly == false) {
							// Shows length up to the current position before the total length.
							mTrackLength.setValue(mInfo.mTrackInformationCurPos.getLength() + " / " + mInfo.mTrackInformation.getLength() + "km");
						}
						else {
							mTrackLength.setValue(mInfo.mTrackInformation.getLength() + "km");
						}
					}
					if (mTrackHeightmeters!=null) {
						if (mTrackFieldsOnly == false) {
							mTrackHeightmeters.setValue(mInfo.mTrackInformationCurPos.mAltitude + " / " + (int)(opened_track.mTrackStatistic.mAltitudeGain) + "m");
						}
						else {
							mTrackHeightmeters.setValue(mInfo.mTrackInformation.mAltitude + "m");
						}
					}
					if (mDuration!=null && (opened_track.containsTimestampInfo() == true)) {
						line1=mInfo.mTrackInformation.getDuration();
					}
				}
				if (mTrackFieldsOnly == false && recording_track!=null) {
					mInfo.updateRecordingTrack(recording_track);
					if (mRecordingTrackLengthHeight!=null) {
						mRecordingTrackLengthHeight.setValue(mInfo.mRecordingTrackInformation.getLength() + "km/" + mInfo.mRecordingTrackInformation.mAltitude + "m");
					}
					if (mDuration!=null) {
						line2=mInfo.mRecordingTrackInformation.getDuration();
					}
				}
				// Recording duration comes first, then the opened track's, e.g. "00:10:00 /
				// 01:30:00"; with only one of them known it stands alone.
				if (mDuration!=null) {
					System.Text.StringBuilder sb=new System.Text.StringBuilder();
					if (line2!=null) {
						sb.Append(line2);
					}
					if (line1!=null) {
						if (line2!=null) {
							sb.Append(" / ");
						}
						sb.Append(line1);
					}
					mDuration.setValue(sb.ToString());
				}
				if (mTime!=null) {
					mTime.setValue(TrackInformation.getCurrentTimeString());
				}
				// A negative reported speed is replaced by distance times 1000 over elapsed
				// milliseconds, e.g. 50 over 10000 ms gives 5, shown as (int)(5 * 3.6) = 18 km/h.
				// The previous location is stored on every update, whichever speed was used.
				if (mSpeed!=null && location!=null) {
					double meter_per_sec=location.getSpeed();
					long current=System.SystemJava.currentTimeMillis();
					if (meter_per_sec < 0 && mPrevLocation!=null) {
						int millis=(int)(current-mPrevLocationTimeStamp);
						double dist=mPrevLocation.getLocation().distance(location.getLocation());
						meter_per_sec=((dist * 1000) / millis);
					}
					mPrevLocation=location;
					mPrevLocationTimeStamp=current;
					mSpeed.setValue(java.lang.StringJava.valueOf((int)(meter_per_sec * 3.6)) + " km/h");
				}
				// The graph marker only moves when the opened track's altitude gain is above 6.
				if (mGraph!=null && opened_track!=null && location!=null && opened_track.mTrackStatistic.mAltitudeGain > 6) {
					mGraph.setValue(opened_track.mTrackStatistic.getTrackLength(location.getLocation()));
				}
				repaint();
			}
			catch (System.Exception e) {
				Log.logErrorNoUi("TrackStatistic.onLocationChanged",e);
			}
		}
		/// <summary>
		/// Graph height is a third of the dialog height, or, when less room is left, mPosY - 20, or
		/// no graph when mPosY is under 60. For a height of 300 and mPosY 80 the graph is 60 high;
		/// for mPosY 50 none is added.
		/// </summary>
		public virtual TrackGraphItem addItem(Track track){
			if (track==null || track.containsAltitudeInfo() == false || track.mGraph.size() == 0) {
				return null;
			}
			TrackGraphItem graph=null;
			int maxheight=this.getHeight() / 3;
			if (mPosY < maxheight) {
				maxheight=mPosY < 60 ? 0 : mPosY - 20;
			}
			if (maxheight > 0 && track.hasAltRange()) {
				graph=new TrackGraphItem(getWidth() - 10,maxheight,track);
				mPosY-=graph.mHeight + 2;
				graph.mX=5;
				graph.mY=mPosY;
				mItems.add(graph);
				mPaintedHeight=this.getHeight() - mPosY;
			}
			if (graph!=null) {
				// Marks the graph at the last received location, or at the map location when none
				// has arrived yet.
				Coordinate c=(mPrevLocation == null)	? TrackStatistic.mApp.getMap().getLocation() : mPrevLocation.getLocation();
				graph.setValue(track.mTrackStatistic.getTrackLength(c));
			}
			return graph;
		}
		/// <summary>
		/// Places the item 5 pixels from the left, 10 narrower than the dialog, with a 2-pixel gap
		/// above the row below it.
		/// </summary>
		public virtual TrackInfoItem addtem(TrackInfoItem item,string label,string value){
			item.setupItem(getWidth() - 10,label,value);
			mPosY-=item.mHeight + 2;
			item.mX=5;
			item.mY=mPosY;
			mItems.add(item);
			mPaintedHeight=this.getHeight() - mPosY;
			return item;
		}
		public virtual TrackInfoItem addItem(string label,string value){
			return addtem(new TrackInfoItem(),label,value);
		}
		public override int getPaintedHeight(){
			return mPaintedHeight;
		}
		/// <summary>
		/// Two passes: the first finds the widest label, the second gives that width to every info
		/// row so their values line up.
		/// </summary>
		public virtual void  doItemAutoSize(){
			int count =mItems.size();
			int labelw=0;
			int infoh=0;
			for (int i = 0; i < count; i++) {
				WmRenderObject wr = mItems.getChild(i);
				if (wr is TrackInfoItem) {
					int lw=((TrackInfoItem)wr).mLabelWidth;
					if (lw > labelw) {
						labelw=lw;
					}
				}
			}
			for (int i = 0; i < count; i++) {
				WmRenderObject wr = mItems.getChild(i);
				if (wr is TrackInfoItem) {
					((TrackInfoItem)wr).mLabelWidth=labelw;
				}
				infoh+=wr.mHeight;
			}
			mItems.setMaxHeight(getHeight());
		}
		/// <summary>
		/// Items are drawn shifted by the list's scroll offset mOffsetY.
		/// </summary>
		public override void  paintClientArea(Graphics g){
			mItems.draw(0,mOffsetY,g);
		}
		public virtual void  commandAction(Command cmd,Displayable d){
			if (cmd==mBackCommand) {
				hide();
				return ;
			}
			// Opens the track's altitude view when the track still qualifies; in every case this
			// dialog is hidden.
			if (cmd==mGraphCommand) {
				Track track = TrackStatistic.mApp.getTrack().getOpenedTrackApp();
				if (track!=null && track.getTrackPointCount()>0 && track.containsAltitudeInfo() && track.hasAltRange()) {
					pelvabex.track.TrackInfo ti=TrackInfoBuilder.createInstance(track);
					hide();
					GuiMaster.getDefaultDisplay().setCurrent(ti);
				}
				else {
					hide();
				}
			}
		}
		/// <summary>
		/// Menu selection rebuilds the rows and refreshes the values.
		/// </summary>
		public virtual void  onMenuItemSelected(object context){
			onLocationChanged(true,null);
		}
		/// <summary>
		/// Only the game action MapBase.KEY_UP is handled here: it closes the dialog.
		/// </summary>
		public virtual void  keyPressedUnhandled(int k){
			int game_action=getGameAction(k);
			if (game_action==MapBase.KEY_UP) {
				hide();
				return ;
			}
		}
		public override bool keyReleased(int keyCode){
			return base.keyReleased(keyCode);
		}
	}
}
namespace pelvabex.plugins.TrackSearch{
	
	
	
	using pelvabex.apps.common;
	using pelvabex.gui;
	using pelvabex.gui.doc;
	using pelvabex.lang;
	using pelvabex.license;
	using pelvabex.map;
	using pelvabex.track;
	using pelvabex.util;
	
	
	using java.lang;
	using java.util;
	
	using javax.microedition.io;
	using javax.microedition.lcdui;
	using onyx.microedition.lcdui;
	/// <summary>
	/// Plugin entry for the tour search; init must run first, since the static mApp is used by
	/// every other method.
	/// </summary>
	public class TrackSearch:ObjectJava,IMenuCallback{
		
		public const int MinAllowedFreeZoomLevel=2;
		public const int MENU_ID_START=1;
		public const int MENU_ID_RES=2;
		
		public const int PREV=1;
		public const int CUR=2;
		public const int NEXT=3;
		public static IApplication mApp;
		public static TrackSearch mThis;
		public bool mBusy;
		/// <summary>
		/// Read once, when the class is loaded, from the phone's mMaxListSize.
		/// </summary>
		public static int DISP_LIST_SIZE= PhoneInfo.getPhone().mMaxListSize;
		public RichList mResultsList;
		internal TrackSearch(){
		}
		public static string getPluginName(){
			return "TrackSearch";
		}
		/// <summary>
		/// Both callbacks go to the same instance; the Integer context tells onMenuItemSelected
		/// whether the search was started or the last result was asked for.
		/// </summary>
		public static void  init(IApplication app){
			mApp=app;
			mThis=new TrackSearch();
			mApp.getSearchMenu().addMenuItem(HelpInfo.HelpSearch_Touren,mThis,new Integer(MENU_ID_START));
			mApp.getSearchMenu().updateItems();
			Document.setCallback(mThis,new Integer(MENU_ID_RES));
		}
		public static void  uninit(IApplication app){
			mApp=null;
			mThis=null;
		}
		public static string getAbsolutePathFromUrl(string url){
			string appdir=mApp.getDirectory("app");
			if (url.StartsWith("http://")) {
				throw new RuntimeException("URL based: Not implemented!");
			}
			if (url.EndsWith(".pk")) {
				throw new RuntimeException("PK based: Not implemented!");
			}
			// Joins a relative name to the app directory, adding the slash only when it is
			// missing, e.g. "tours/a.trk" becomes the app directory plus "/tours/a.trk".
			return StringHelper.ensureSlashAtTheEnd(appdir) + url;
		}
		/// <summary>
		/// The dialog gets argument 1 when Application.hasNet() is true, else 2.
		/// </summary>
		public static void  askOnOffline(){
			if (Application.hasNet()) {
				GuiMaster.getDefaultDisplay().setCurrent(new TrackSearchDialog(1));
			}
			else {
				GuiMaster.getDefaultDisplay().setCurrent(new TrackSearchDialog(2));
			}
		}
		public virtual void  onMenuItemSelected(object context){
			if (context is Integer) {
				int cmd =((Integer)context).intValue();
				
				TrackSearchDialog dlg;
				switch (cmd) {
					case MENU_ID_START:
						// Without map properties the net maps are loaded first, and
						// TrackSearchDialog(1) is handed to MapLoader.loadNetMaps.
						if (pelvabex.map.MapLoader.hasMapProperties()) {
							askOnOffline();
						}
						else {
							pelvabex.map.MapLoader.loadNetMaps(new TrackSearchDialog(1),null);
						}
						break;
					
					// Does nothing when no earlier search result exists; otherwise a dialog
					// created with 0 refills the result and mResultsList is shown.
					case MENU_ID_RES:
						if (TrackSearchDialog.hasLastSearchResult()) {
							dlg=new TrackSearchDialog(0);
							dlg.fillLastSearchResult();
							pelvabex.gui.GuiMaster.getDefaultDisplay().setCurrent(mResultsList);
						}
						break;
					
				}
			}
		}
		/// <summary>
		/// The second choice, activation, is preselected; the listener reads the selection when
		/// CONTINUING is chosen.
		/// </summary>
		public static void  showTourLicenseDialog(UITask task){
			
			CommandListener commandListener=new LicenseChoiceListener(task);
			
			
			ChoiceGroup choice=new ChoiceGroup("",ChoiceGroup.EXCLUSIVE);
			choice.append(StringTable.mTourenServiceWOActivation,Icons.getIcon("reload.png"));
			choice.append(StringTable.mTourenServiceWActivation,Icons.getIcon("reload.png"));
			choice.setSelectedIndex(1,true);
			
			Item[] items=new Item[]{new StringItem(null,StringTable.mTourenServiceActivateHint),choice,new ImageItem(StringTable.mHint + " " + StringTable.mSecLicActivation,Icons.getIcon("trust.png"),ImageItem.LAYOUT_LEFT,null)};
			AlertBox.showChoice(StringTable.mTourenServiceActivate,items,null,commandListener,null,new Command[]{GuiMaster.BACK_CMD,AlertBox.CONTINUING});
		}
		/// <summary>
		/// Built before AlertBox.showChoice runs, so prev captures the screen shown before the
		/// license choice appears.
		/// </summary>
		public class LicenseChoiceListener:CommandListener{
			public LicenseChoiceListener(pelvabex.util.UITask task){
				this.task=task;
				initMembers();
			}
			private void  initMembers(){
				prev=GuiMaster.getDefaultDisplay().getCurrent();
			}
			private UITask task;
			public Displayable prev;
			/// <summary>
			/// The selection of the last ChoiceGroup in the form counts. Index 1 requests the
			/// tour-service license, and the task is not run on that path; index 0 returns to the
			/// earlier screen and runs the task. Back or any other command only returns.
			/// </summary>
			public virtual void  commandAction(Command c,Displayable d){
				if (c==AlertBox.CONTINUING) {
					Form f=(Form)d;
					int count=f.size();
					int sel=0;
					for (int i=0; i < count; i++) {
						Item item=f.get(i);
						if (item is ChoiceGroup) {
							sel=((ChoiceGroup)item).getSelectedIndex();
						}
					}
					if (sel==1) {
						LicenseManager.me().requestLicenseForContentUi(ILicenseManagerImpl.ContentIdTourenService);
					}
					else {
						GuiMaster.getDefaultDisplay().setCurrent(prev);
						Executor.exec(task);
					}
				}
				else {
					GuiMaster.getDefaultDisplay().setCurrent(prev);
				}
			}
		}
	}
	
}
namespace pelvabex.plugins.FileSync{
	
	
	using pelvabex.util;
	
	using java.io;
	using java.lang;
	/// <summary>
	/// An invitation is a property table whose "type" must equal PacketType, with the server
	/// address under "ip" and the port under "port".
	/// </summary>
	public class FileSyncServerInvitation:ObjectJava{
		public const string PacketType = "filesync.invitation";
		public MyHashtable mProperties;
		public string mServerIp;
		public int mServerPort;
		private void  initMembers(){
			mProperties=null;
		}
		public FileSyncServerInvitation(){
			initMembers();
		}
		/// <summary>
		/// Rejects a table of another type; getThrow and getIntThrow make a table lacking "ip" or
		/// "port" fail here too.
		/// </summary>
		public FileSyncServerInvitation(MyHashtable hashtable){
			initMembers();
			mProperties=hashtable;
			string type=mProperties.getString("type");
			if (!type.Equals(PacketType)) {
				throw new System.Exception("Invalid type \"" + type + "\", ecpected: \"filesync.invitation\"!");
			}
			mServerIp=mProperties.getThrow("ip");
			mServerPort=mProperties.getIntThrow("port");
		}
		public virtual string[] getIpAddresses(){
			string tmp = mServerIp;
			return StringHelper.split(tmp, 64, 99);
		}
		/// <summary>
		/// Reuses the table a parsed invitation came with, so any other entries it held are written
		/// out again alongside the three refreshed ones, the port stored as text.
		/// </summary>
		public virtual byte[] toBytes(){
			if (mProperties==null) {
				mProperties=new MyHashtable();
			}
			mProperties.put("type",PacketType);
			mProperties.put("ip",mServerIp);
			mProperties.put("port","" + mServerPort);
			ByteArrayOutputStream baos = new ByteArrayOutputStream();
			
			OutputStreamWriter w=new OutputStreamWriter(baos);
			mProperties.save(w);
			w.flush();
			return baos.toByteArray();
		}
		public override string ToString(){
			return "filesync.invitation(" + mServerIp + ":" + mServerPort + ")";
		}
		/// <summary>
		/// Parses only the first datalen bytes, so the rest of a larger receive buffer is ignored.
		/// </summary>
		public static FileSyncServerInvitation create(byte[] data,int datalen){
			MyHashtable mhash=new MyHashtable();
			mhash.load(new ByteArrayInputStream(data,0,datalen));
			return new FileSyncServerInvitation(mhash);
		}
	}
}
