/*
 * A location search form: the user types a name and picks a location database directory, and a
 * background task opens a record enumeration for that key. Results are shown 16 records at a time
 * in a RichList, with extra Previous and Next rows for paging. Choosing a record parses its
 * coordinate bytes and calls gotoLocation. That adds a history entry, then either opens the
 * default map or lists the maps around the coordinate so one can be opened. load must run before
 * search, because the selected directory is looked up in mDbEntries, which load fills. The paging
 * methods and commandAction share currentEnumeration, mResult, mOffset and lockUI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using pelvabex.db;
using pelvabex.lang;
using java.lang;
using javax.microedition.lcdui;
using pelvabex.util;
using onyx.microedition.lcdui;
using pelvabex.gui;
using pelvabex.map;

namespace pelvabex.location
{
	/// <summary>
	/// Subclasses supply hide, getOpenedMap and openMap. The form itself holds the search field, a
	/// spacer and the directory choice group, and one commandAction serves both this form and the
	/// results list.
	/// </summary>
	public abstract class LocationSearchDialog : Form, CommandListener
	{
		// Constants
		//
		public const int MAXDISPLAY_RECORD_NUM= 16;
		
		// Flags
		public static int FLAG_NO_MAP_SELECTION= 0x01;
		/// <summary>
		/// Both flags are bit masks tested against mFlags. NO_MAP_SELECTION makes gotoLocation open
		/// the default map directly. AUTO_CHOOSE makes appendNext jump straight to the location
		/// when a page holds exactly one record.
		/// </summary>
		public static int FLAG_AUTO_CHOOSE_IF_ONE_ENTRY = 0x02;
		
		
		// Singleton instance
		public static LocationSearchDialog Instance= null;
		
		
		// Properties
		//
		public const string PROPERTY_LASTSEARCH_STATE= "prop_lastsearch_state";
		
		
		// Commands
		//
		public static Command CMD_SEARCH= new Command(StringTable.mLocSearchDlg_Search, Command.OK, 1);
		/// <summary>
		/// Next and Previous are added both as commands and as list rows. commandAction recognises
		/// such a row by comparing the row's string with these labels.
		/// </summary>
		public static Command CMD_NEXT= new Command(StringTable.mLocSearchDlg_Next, Command.SCREEN, 1);
		public static Command CMD_PREVIOUS= new Command(StringTable.mLocSearchDlg_Prev, Command.SCREEN, 1);
		/// <summary>
		/// The same Back command serves both displayables, so commandAction tells them apart by the
		/// Displayable argument.
		/// </summary>
		public static Command CMD_BACK= GuiMaster.BACK_CMD;
		
		
		// These fields are kept accessible to external subclasses
		// to allow for more advanced stuff!!
		//
		// Outer window components
		public TextField mLocationSearchField;
		/// <summary>
		/// Replaced by initResultsList on every page change, not only on a new search.
		/// </summary>
		public RichList mResultsList;	// Newly created upon every search
		
		// Fields containing current search session information
		public java.util.Vector mResult= new java.util.Vector();	//Vector containing all hits
		/// <summary>
		/// Set to this in the constructor after initMembers clears it. The nested task and dialog
		/// classes reach the dialog through outerInstance.This.
		/// </summary>
		public LocationSearchDialog This= null;
		/// <summary>
		/// Cursor over the current hits, created in UITask__1.init. appendNext walks it forward and
		/// appendPrevious walks it backward.
		/// </summary>
		public FileRecordEnumeration currentEnumeration;
		/// <summary>
		/// Holds the original directory strings in the same order as the mDBList choices, so a
		/// selected index in one addresses the other.
		/// </summary>
		public VectorNS mDbEntries= null;	// cache Vector
		/// <summary>
		/// Set by showProgress while a map opens. commandAction then ignores everything except
		/// Back. It is cleared by showDisplayable, getResultsList and after CMD_SEARCH.
		/// </summary>
		public bool lockUI= false;
		/// <summary>
		/// Count of rows in mResultsList that come before the first record: 1 when a Previous row
		/// is at index 0, otherwise 0. Example: with a Previous row, selecting row 3 reads mResult
		/// element 2.
		/// </summary>
		public int mOffset= 0;
		
		public ChoiceGroup mDBList= null;
		
		
		/// <summary>
		/// When non-null, every result row gets a distance suffix measured from this point.
		/// </summary>
		public Coordinate mCurCoordinate= null;
		
		
		/// <summary>
		/// Directory selection index saved when the form is left with Back.
		/// </summary>
		public static int mLastPos;
		
		// Combination of FLAG_*
		public int mFlags= 0;
		
		
		// Title for list window
		public string mResultListTitle;
		
		
		// If set on top of the iPhone UI, this string will be searched directly on commandAction
		public string mSearchDirectString= null;		// directly start a search with the given string
		
		
		/// <summary>
		/// hide is called to leave the dialog. getOpenedMap supplies the current map to the map
		/// list, and openMap shows the coordinate on the chosen map, or on the default map when the
		/// map argument is null.
		/// </summary>
		public abstract override void hide();
		public abstract MapDescriptorBase getOpenedMap();
		public abstract bool openMap(MapDescriptorBase map, Coordinate point);
		
		/// <summary>
		/// Resets the per-session fields. The constructor calls it first, so the fields it clears
		/// are set again afterwards.
		/// </summary>
		private void  initMembers()
		{
			mResult = new java.util.Vector();
			This = null;
			
			mDbEntries = null;
			lockUI = false;
		
			mDBList = null;
			mOffset = 0;
		}
		
		
		public static void initStatic()
		{
            Instance = null;
		}
		
		public static LocationSearchDialog getInstance()
		{
			return Instance;
		}
		
		/// <summary>
		/// Returns the results list only when it has more than one row, so a single "no results"
		/// row yields null. It also clears lockUI as a side effect.
		/// </summary>
		public static List getResultsList()
		{
			if (Instance != null && Instance.mResultsList != null && Instance.mResultsList.size() > 1)
			{
				Instance.lockUI = false;
				return Instance.mResultsList;
			}
			return null;
		}
		
		// Load the DBs into the DB selection list.
		// This is an external call by the parent MapSearch Dialog, done at its initialization.
		public virtual void  load(VectorNS db_entries)
		{
			// Rebuilds the directory choices. Entries ending in ".mf" are skipped in both mDBList
			// and mDbEntries, which keeps the two aligned by index.
			mDBList.deleteAll();
			VectorNS vec = new VectorNS();
			int maxCount = db_entries.size();
			for (int i = 0; i < maxCount; i++)
			{
				string dir = (string) db_entries.elementAt(i);
				
				if (dir.endsWith(".mf")) continue;
				if (dir.endsWith("/"))
				{
					dir = dir.substring(0,dir.Length - 1);
				} 
				// Example: "maps/cities/" loses its trailing slash to become "maps/cities".
				// lastIndexOf returns 4, so the shown name is "/cities", because the substring
				// keeps the slash.
				int slash = dir.lastIndexOf('/');
				string name = dir.substring(slash < 0 ? 0 : slash) ;
				mDBList.append(name, null);
				// The unstripped entry is stored, so UITask__1 later sees the trailing slash
				// again.
				vec.addElement(db_entries.elementAt(i));
			}
			
			mDbEntries = vec;
			if (mDBList.size() > 0)
				mDBList.setSelectedIndex(0, true);
			// Loads the saved state into the same controls that search stores from, after the
			// choices have been filled.
			ItemPersistor.loadStateFromProperty(PROPERTY_LASTSEARCH_STATE, getControlsForStoringState());
		}
		
		
		/// <summary>
		/// Only this parameterless constructor registers the singleton Instance.
		/// </summary>
		public LocationSearchDialog(): this(0, StringTable.mLocSearchDlg_List)
		{
            LocationSearchDialog.Instance = this;
		}
		
		/// <summary>
		/// Builds the form: a text field limited to 32 characters, a spacer and an exclusive
		/// directory choice group, then creates the first, empty results list.
		/// </summary>
		public LocationSearchDialog(int flags, string result_list_titel):base(pelvabex.lang.StringTable.mCmdSearch)
		{
			initMembers();
			setTicker(null);
			mFlags = flags;
			mResultListTitle = result_list_titel;
			
			This = this;

			mLocationSearchField = new TextField(pelvabex.lang.StringTable.mLocSearchDlg_Location, "", 32, TextField.ANY);

			addCommand(CMD_SEARCH);
			
			append(mLocationSearchField);
			append(new Spacer(5, 5));

			mDBList = new ChoiceGroup(pelvabex.lang.StringTable.mLocSearchDlg_Dir, Choice.EXCLUSIVE);
			append(mDBList);
			
			initResultsList();
			
			addCommand(CMD_BACK);
			
			setCommandListener(this);
		}


        /// <summary>
        /// Setting mSearchDirectString changes Back on the results list to hide the whole dialog
        /// instead of returning to the form. Null text starts no search.
        /// </summary>
        public virtual void searchDirect(string search_text)
        {
            if (search_text != null)
            {
                mSearchDirectString = search_text;
                search(search_text);
            }
        }


		public virtual void showDisplayable()
		{
			pelvabex.gui.GuiMaster.getDefaultDisplay().setCurrent(this);
			lockUI = false;
		}
		
		public virtual void  setLocation(Coordinate c)
		{
			mCurCoordinate = c;
		}
		
		//Neue Resultlist
		public virtual void  initResultsList()
		{
			// The old list is emptied before it is replaced. On vendor 5 the list is IMPLICIT, so
			// a selection reaches commandAction as a command on mResultsList.
			if (mResultsList != null)
				mResultsList.deleteAll();
			
//			type list könnte für iphone nötig sein
			mResultsList = new RichList(mResultListTitle, pelvabex.apps.common.PhoneInfo.isVendor(5) ? Choice.IMPLICIT : Choice.EXCLUSIVE);
			mResultsList.setCommandListener(this);
			
			// Test to provide calculated byte distance
			mResultsList.setFitPolicy(1);
			
			mResultsList.addCommand(CMD_BACK);
		}


        /// <summary>
        /// The state is stored before the search starts. The ticker doubles as a busy marker:
        /// commandAction returns early while a ticker is set, until UITask__1.show clears it.
        /// </summary>
        public virtual void search(string key)
        {
            var This = this;

            // Store last session state
            ItemPersistor.storeStateInProperty(PROPERTY_LASTSEARCH_STATE, getControlsForStoringState());

            this.setTicker(new Ticker(StringTable.mLocSearchDlg_Search + "..."));

            Executor.exec(new UITask__1(key, This));
        }

        public class UITask__1 : UITask
        {
            string key;
            LocationSearchDialog outerInstance;
            public string path;


            public UITask__1(string key, LocationSearchDialog outerInstance) : base()
            {
                this.key = key;
                this.outerInstance = outerInstance;
            }
            public UITask__1(bool p0, string key, LocationSearchDialog outerInstance) : base(p0)
            {
                this.key = key;
                this.outerInstance = outerInstance;
            }

            public override void init()
            {
                {
                    // Uses the selected directory index into mDbEntries, so load must have run
                    // first. Example: "data/places" becomes "data/places/", while "data/places.pk"
                    // is left unchanged.
                    string tmp_path = (string)outerInstance.mDbEntries.elementAt(outerInstance.mDBList.getSelectedIndex());
                    path = tmp_path.endsWith("/") || tmp_path.endsWith("pk") || tmp_path.endsWith("PK") ? tmp_path : tmp_path + "/";

                }
                // Get index directly from current set
                {
                    outerInstance.currentEnumeration = FileRecordEnumerationFactory.create(path, key);
                }
            }
            public override void show()
            {
                // The ticker is cleared first, so commands are accepted again whatever the
                // outcome.
                outerInstance.setTicker(null);
                if (mErr == null)
                {
                    // With no hits, the list gets a single message row that names the key, and
                    // mResult is not touched here.
                    if (!outerInstance.currentEnumeration.hasNextElement())
                    {
                        outerInstance.mResultsList.deleteAll();
                        outerInstance.mResultsList.append(pelvabex.lang.StringTable.mLocSearchDlg_NoResults + "'" + key + "'", null);
                        GuiMaster.getDefaultDisplay().setCurrent(outerInstance.mResultsList);
                    }
                    else
                    {
                        try
                        {
                            // Errors while filling the first page go into mErr, so they are
                            // handled by the same error branch below.
                            outerInstance.appendNext(true);
                    
                        }
                        catch (Exception e)
                        {
                            mErr = e;
                        }
                    }
                }
                
                if (mErr != null)
                {
                    outerInstance.hide();
                    
                    // Paths containing "net" are logged with a network/connection message; all
                    // other failures use the generic error string.
                    if (path != null && path.indexOf("net") != -1)
                    {
                        Log.logError("Netz/Verbindungsfehler:", mErr);
                    }
                    else
                    {
                        Log.logError(pelvabex.lang.StringTable.mError_0176, mErr);
                    }
                }
            }
        }


		//Append the next MAXDISPLAY_RECORD_NUM elements to the Liste
		public virtual void  appendNext(bool first)//true if first time called after a new search
		{
			// Each call builds a fresh list and an empty mResult, then reads up to 16 records
			// forward. Example with first=true and hits before the current position: Previous is
			// at row 0 and mOffset is 1, records fill rows 1–16, and Next follows if more remain.
			int num = 0;
			mOffset = 0;
			initResultsList();
			
			mResult.removeAllElements();
			
			// Append previous entry at START
			if (first && currentEnumeration.hasPreviousElement())
			{
				mResultsList.addCommand(CMD_PREVIOUS);
				mResultsList.insert(0, CMD_PREVIOUS.getLabel(), null);
				mOffset = 1;
			}

			while (currentEnumeration.hasNextElement())
			{
				FileRecord entry = currentEnumeration.getNextRecord();
				
				if (mCurCoordinate != null)
				{
					// The distance is divided by 1000 and truncated toward zero, so 12750 becomes
					// 12.
					int dist = (int) (mCurCoordinate.distance(parsCoord(entry.getValue())) / 1000);
					mResultsList.appendEx(new ListItem(entry.getKey(), null, "[" + dist + "km]"));
				}
				else
				{
					mResultsList.append(entry.getKey(), null);
				}
				
				mResult.addElement(entry);
				
				num++;
				if (num == MAXDISPLAY_RECORD_NUM)
					break;
			}
			// On later pages, whether a Previous row exists is decided after reading, and mOffset
			// is raised to 1 only if it was not already set.
			if (!first && currentEnumeration.hasPreviousElement())
			{
				mResultsList.addCommand(CMD_PREVIOUS);
				mResultsList.insert(0, CMD_PREVIOUS.getLabel(), null);
				if (mOffset == 0)
					mOffset = 1;
			}
			
			if (currentEnumeration.hasNextElement())
			{
				mResultsList.addCommand(CMD_NEXT);
				mResultsList.append(CMD_NEXT.getLabel(), null);
			}
			
			// Auto-choose applies to any page that ends up with exactly one record. The list is
			// then never shown.
			if (mResult.size() == 1 && ((mFlags & FLAG_AUTO_CHOOSE_IF_ONE_ENTRY) > 0))
			{
				FileRecord entry = (FileRecord) mResult.elementAt(0);
				gotoLocation(entry.getKey(), parsCoord(entry.getValue()));
				return;
			}
			
			int sz = mResultsList.size();
				
			// Small fonts and a preselected first row are applied only when the list has more than
			// one row.
			if (sz > 1)
			{
				num= 0;

				for (; num < sz; num++)
				{
					mResultsList.setFont(num, GuiMaster.FONT_SMALL);
				}

				mResultsList.setSelectedIndex(0, true);
			}

            GuiMaster.getDefaultDisplay().setCurrent(mResultsList);
		}
		
		//Append the prv MAXDISPLAY_RECORD_NUM elements  to the Liste
		public virtual void  appendPrevious()
		{
			// Reads up to 16 records backward and inserts each one at the front. Example: reading
			// C, B, A yields mResult [A, B, C], so the rows keep the forward order. Unlike
			// appendNext, this method sets no fonts and does no auto-choose.
			int num = 0;
			
			mOffset = 0;
			initResultsList();
			
			mResult.removeAllElements();
			
			// Enqueue previous entries
			while (currentEnumeration.hasPreviousElement())
			{
				FileRecord entry = currentEnumeration.getPreviousRecord();
				
				mResult.insertElementAt(entry, 0); //FIFO mode
				num++;
				if (num == MAXDISPLAY_RECORD_NUM)
					break;
			}
			
			// Flush (new) entries to the list
			int count = mResult.size();
			num = 0;
			for (; num < count; num++)
			{
				FileRecord entry = (FileRecord) mResult.elementAt(num);
				if (mCurCoordinate != null)
				{
					int dist = (int) (mCurCoordinate.distance(parsCoord(entry.getValue())) / 1000);
					mResultsList.appendEx(new ListItem(entry.getKey(), null, "[" + dist + "km]"));
				}
				else
				{
					mResultsList.append(entry.getKey(), null);
				}
			}
			
			// The Previous row is inserted after the records are added, so mOffset becomes 1 and
			// the records move down by one row.
			if (currentEnumeration.hasPreviousElement())
			{
				mResultsList.addCommand(CMD_PREVIOUS);
				mResultsList.insert(0, CMD_PREVIOUS.getLabel(), null);
				mOffset = 1;
			}
			
			if (currentEnumeration.hasNextElement())
			{
				mResultsList.addCommand(CMD_NEXT);
				mResultsList.append(CMD_NEXT.getLabel(), null);
			}
			
			if (mResultsList.size() > 1)
			{
				mResultsList.setSelectedIndex(0, true);
			}
			GuiMaster.getDefaultDisplay().setCurrent(mResultsList);
		}
		
		
		// Little convenience function
		public virtual void  showProgress()
		{
			// On vendor 5 only a ticker is shown on the current list. Otherwise the list is
			// replaced by a single hourglass row. In both cases lockUI blocks further commands.
			if (pelvabex.apps.common.PhoneInfo.isVendor(5))
			{
				mResultsList.setTicker(new Ticker(pelvabex.lang.StringTable.mCmdSearch));
			}
			else
			{
				mResultsList.deleteAll();
				mResultsList.append(pelvabex.lang.StringTable.mWaiting, Icons.getDialogIcon("hourglass.png"));
			}
			
			GuiMaster.getDefaultDisplay().setCurrent(mResultsList);
			lockUI = true;
			mOffset = 0;
		}
		
		
		/// <summary>
		/// The bytes are turned into a string and split on '(', ';' and ')'. Example: "(48.1;11.5)"
		/// gives lat 48.1 and lon 11.5. A missing or unparsable part stays -1 and is logged, but a
		/// Coordinate is still returned.
		/// </summary>
		public virtual Coordinate parsCoord(byte[] c)
		{
			string line = StringJava.createString(c);
			
			StringTokenizer tokenizer = new StringTokenizer(line, "(;)");

            double lat = -1;
			double lon = -1;
			
			try 
			{
				lat = tokenizer.hasMoreTokens() ? DoubleJava.parseDouble(tokenizer.nextToken()) : -1;
				lon = tokenizer.hasMoreTokens() ? DoubleJava.parseDouble(tokenizer.nextToken()) : -1;
			} 
			catch (Exception e)
			{
				Log.logErrorNoUi("Location DB Error " + e);
			}
			
			if (lat == -1 || lon == -1)
			{
				Log.logErrorNoUi("Location DB Error");
			}

			return new Coordinate(lat, lon, -1);
		}

		public virtual void commandAction(Command c, Displayable d)
		{
			var This = this;

			try
			{
				// While a ticker is set, every command is dropped, Back included.
				if (getTicker() != null)
					return ;
				
				if (c == CMD_BACK)
				{
					// Back on the results list returns to the form, except in direct-search mode.
					// Back anywhere else saves the directory index and hides the dialog.
					if (d == mResultsList && mSearchDirectString == null)
					{
						showDisplayable();
					}
					else
					{
						mLastPos = mDBList.getSelectedIndex();
						hide();
					}
				}
				else
				{
					if (lockUI)
						return ;				//Wait if in search!!!
					
					if (c == CMD_SEARCH)
					{
						
						// A blank or whitespace-only field opens a coordinate entry dialog instead
						// of a search.
						if (StringEx.trim(mLocationSearchField.getString()).Equals(""))
						{
							CoordinateDialog dlg = new LocationSearchDialog.CoordinateDialog__1(StringTable.mTrackDlg_AddPoint, null, 0, This);
							dlg.showDisplayable();
						}
						else
						{
							search(mLocationSearchField.getString());
						}

						lockUI = false;
					}
					else if (c == CMD_NEXT)
					{
						appendNext(false);		
					}
					else if (c == CMD_PREVIOUS)
					{
						appendPrevious();		
					}
					else if (d == mResultsList)
					{
						//Result-List CMD:
						int index = mResultsList.getSelectedIndex();
						string str = mResultsList.getString(index);
						
						// Navigation rows are matched by label before any record lookup, so their
						// commands work as row selections too.
						if (str.Equals(CMD_NEXT.getLabel()))
						{
							appendNext(false);
							
							return ;
						}
						
						if (str.Equals(CMD_PREVIOUS.getLabel()))
						{
							appendPrevious();
							return ;
						}
						
						// The Previous row offset is subtracted to index into mResult. The check
						// keeps negative indices from reaching elementAt.
						if (index - mOffset >= 0)
						{
							FileRecord entry = (FileRecord) mResult.elementAt(index - mOffset);
							Coordinate coord = parsCoord(entry.getValue());
							gotoLocation(str, coord);
						
						}
					}
				}
			}
			catch (Exception e)
			{
				// Any failure in command handling is printed and logged, and is not passed on to
				// the caller.
				e.printStackTrace();
				Log.logError(pelvabex.lang.StringTable.mError_0078, e);
			}
		}
		
		// Moves the map display to the given coordinate at the given name,
		// default name (null) results in coordinate string shown in gotoPositionCentered()
		public virtual void  gotoLocation(string name, Coordinate coord)
		{
			var This = this;
			// With no name, the coordinate's string form is used, both for the history entry and
			// as the location name.
			if (name == null)
			{
				name = coord.ToString();
			}
			
			// The history entry is added before any map is opened, so it is recorded even if
			// opening fails later.
			pelvabex.history.HistoryManager.mInstance.add(new pelvabex.history.LocationEntry(name, coord));
			
			// No map to be selected, show default map
			if ((mFlags & FLAG_NO_MAP_SELECTION) != 0)
			{
				This.openMap(null, coord);
				return ;
			}
			
			// List maps
			MapList mapList = new LocationSearchDialog.MapList__1(coord, This);
			
			// load matching maps
			Executor.exec(new LocationSearchDialog.UITask__3(mapList, coord, This));
		}

        /// <summary>
        /// Fills the map list in init and shows it in show, or logs the error if init failed.
        /// </summary>
        public class UITask__3 : UITask
        {
            MapList list;
            Coordinate coord;
            LocationSearchDialog outerInstance;


            public UITask__3(MapList list, Coordinate coord, LocationSearchDialog outerInstance) : base()
            {
                this.list = list;
                this.coord = coord;
                this.outerInstance = outerInstance;
            }
            public UITask__3(bool p0, MapList list, Coordinate coord, LocationSearchDialog outerInstance) : base(p0)
            {
                this.list = list;
                this.coord = coord;
                this.outerInstance = outerInstance;
            }

            public override void init()
            {
                // The currently opened map is passed along with the coordinate.
                list.initMaps(coord, outerInstance.getOpenedMap());
            }

            public override void show()
            {

                if (mErr == null)
                {
                    list.showDisplayable();
                }
                else
                {
                    Log.logError(pelvabex.lang.StringTable.mError_0096, mErr);
                }
            }
        }
		
		/// <summary>
		/// The map list opened by gotoLocation. Picking a map shows progress and opens it in a
		/// task, while a null choice or hiding the list returns to the search form.
		/// </summary>
		public class MapList__1 : MapList
		{
			Coordinate coord;
			LocationSearchDialog outerInstance;


			public MapList__1(Coordinate coord, LocationSearchDialog outerInstance)
			{
				this.coord = coord;
				this.outerInstance = outerInstance;
			}

            public override void selected(int idx, MapDescriptorBase map)
            {
                var This = this;
                if (map != null)
                {
                    outerInstance.This.showProgress();

                    Executor.exec(new LocationSearchDialog.MapList__1.UITask__2(map, coord, outerInstance));
                }
                else
                {
                    This.hide();
                }
            }

            public class UITask__2 : UITask
            {
                MapDescriptorBase map;
                Coordinate coord;
                LocationSearchDialog outerInstance;


                public UITask__2(MapDescriptorBase map, Coordinate coord, LocationSearchDialog outerInstance) : base()
                {
                    this.map = map;
                    this.coord = coord;
                    this.outerInstance = outerInstance;
                }
                public UITask__2(bool p0, MapDescriptorBase map, Coordinate coord, LocationSearchDialog outerInstance) : base(p0)
                {
                    this.map = map;
                    this.coord = coord;
                    this.outerInstance = outerInstance;
                }

                public override void init()
                {

                    // For an atlas, the sub-map covering the coordinate is chosen before openMap.
                    if (map is MapAtlas)
                    {
                        ((MapAtlas)map).setMapIndex(coord);
                    }

                    outerInstance.This.openMap(map, coord);
                }
                public override void show()
                {

                    // Clears the ticker that showProgress may have set on vendor 5, then hides the
                    // dialog only if the map opened without error.
                    outerInstance.mResultsList.setTicker(null);
                    if (mErr == null)
                    {

                        outerInstance.This.hide();
                    }
                    else
                    {
                        Log.logError("ERR:", mErr);
                    }
                }
            }


			public override void  hide()
			{
				outerInstance.This.showDisplayable();
			}
		}


        //Store UI settings in a string for persistent storage
        public virtual object[] getControlsForStoringState()
        {
            // Both storeStateInProperty and loadStateFromProperty use this array, so the controls
            // are saved and restored in the same order.
            return new object[] { mDBList, mLocationSearchField };
        }

        /// <summary>
        /// Shown when CMD_SEARCH runs with an empty field. Back returns to the search form. OK goes
        /// to the entered coordinate, but stays in the dialog if the value is rejected and returns
        /// to the form if no coordinate was produced.
        /// </summary>
        public class CoordinateDialog__1 : CoordinateDialog
        {
            LocationSearchDialog outerInstance;


            public CoordinateDialog__1(string p0, Coordinate p1, LocationSearchDialog outerInstance) : base(p0, p1)
            {
                this.outerInstance = outerInstance;
            }
            public CoordinateDialog__1(string p0, Coordinate p1, int p2, LocationSearchDialog outerInstance) : base(p0, p1, p2)
            {
                this.outerInstance = outerInstance;
            }


            public override void commandAction(Command c, Displayable d)
            {
                // The Displayable is cast to CoordinateDialog, so this handler expects to be
                // called only for that dialog.
                CoordinateDialog This = (CoordinateDialog)d;

                if (c == CoordinateDialog.CMD_BACK)
                {
                    outerInstance.This.showDisplayable();
                }
                else if (c == CoordinateDialog.CMD_OK)
                {
                    if (!This.onValueEnteredInt())
                        return;

                    if (This.getCoordinate() != null)
                    {
                        // Passing a null name makes gotoLocation use the coordinate's string form
                        // as the name.
                        outerInstance.This.gotoLocation(null, This.getCoordinate());
                    }
                    else
                    {
                        outerInstance.This.showDisplayable();
                    }
                }
            }
        }
	}
}
