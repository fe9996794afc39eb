/*
 * Shows an abstract list screen of GPS maps under named groups, from which the user opens,
 * deletes, downloads, rescales, groups and reloads maps. The map-to-group assignment lives in
 * mMapGroups and is written back to a stored property as a "group,map,map;" string each time it
 * changes. Map lists are loaded into mGpsMaps either directly or by UITask objects that Executor
 * runs in an init step and then a show step. addMaps builds the rows from mGpsMaps and mMapGroups
 * and records them in mRows, so a row can be traced back to its map index. showProgress sets
 * mLockUI and show clears it, and commandAction ignores every command while it is set.
 */
namespace pelvabex.map {
	
	using System;
	using System.Threading;
	using pelvabex.apps.common;
	using pelvabex.gui;
	using pelvabex.io;
	using javax.microedition.io;
	using pelvabex.license;
	using javax.microedition.lcdui;
	using Displayable = javax.microedition.lcdui.Displayable;
    using at = javax.microedition.lcdui.CommandListener;
    using pelvabex.lang;
    using onyx.microedition.lcdui;
    using @byte = java.lang.ByteJava;
    using @int = java.lang.IntegerJava;


	using pelvabex.nms;
	using pelvabex.util;
	using Command = javax.microedition.lcdui.Command;
	using CommandListener = javax.microedition.lcdui.CommandListener;
	using java.util;


	/// <summary>
	/// Subclasses supply how the screen is hidden and how maps are opened, closed, queried and
	/// downloaded. The instance is its own command listener.
	/// </summary>
	public abstract class MapManagementDialog : RichList, CommandListener {

		/// <summary>
		/// Checked and reset by showDisplayable. When set, the next showing reloads the local maps
		/// with progress in the list instead of just redrawing it.
		/// </summary>
		public static bool ForceReload = false;

		/// <summary>
		/// The commands are static, so every instance shares the same objects, and commandAction
		/// tells them apart by reference.
		/// </summary>
		public static Command mBackCommand = GuiMaster.BACK_CMD;
		public static Command mSelCommand = new Command(StringTable.mSelect, Command.OK, 2);
		public static Command mReloadCommand = new Command(StringTable.mCmdAktualisieren, Command.SCREEN, 3);
		public static Command mSaveMapCommand = new Command(StringTable.mCmdKarteSpeichern, Command.SCREEN, 4);
		public static Command mDelCommand = new CommandDeleteItem(StringTable.mCmdKarteLoeschen);
		public static Command mDelCommandCache = new CommandDeleteItem(StringTable.mCmdCacheLoeschen);
		public static Command mAddMapToGroupCommand = new Command(StringTable.mCmdAddToGroup, Command.ITEM, 9);
		public static Command mRemoveMapFromGroupCommand = new Command(StringTable.mCmdRemoveFromGroup, Command.ITEM, 10);
		public static Command mDelGroupCommand = new CommandDeleteItem(StringTable.mCmdRemoveGroup);
		public static Command mDownloadCommand = new Command(StringTable.mCmdKarteSpeichern, Command.ITEM, 6);
		public static Command mCmdMapScale = new Command(StringTable.mCmdMapScale, Command.ITEM, 11);
		public static Command mCloseCommand = new Command(StringTable.mCmdCloseMap, Command.SCREEN, 7);
		public static Command mRemoveAllGroupsCommand = new Command(StringTable.mCmdRemoveAllGroups, Command.SCREEN, 11);

		/// <summary>
		/// Per-row command sets that createListItem picks from. They are filled in initMembers, and
		/// the four map sets differ only in the delete variant and whether download is offered.
		/// </summary>
		public Command[] ItemCommandsForMapGroups;
		public Command[] ItemCommandsForMaps;
		public Command[] ItemCommandsForMapsNet;
		public Command[] ItemCommandsForMapsDownload;
		public Command[] ItemCommandsForMapsDownloadNet;

		/// <summary>
		/// Modes for initMaps: NET reloads with network content, LOCAL reloads from the device,
		/// NOTHING only reads the list unless the stored maps hash changed.
		/// </summary>
		public const int RELOAD_NOTHING = 0;
		public const int RELOAD_MAPS_NET = 1;
		public const int RELOAD_MAPS_LOCAL = 2;
		/// <summary>
		/// Starts at -1, so every row index of zero or more passes the "selIdx &gt; mReloadIdx"
		/// test in commandAction.
		/// </summary>
		public int mReloadIdx;

        public int mLastMapIdx;

		/// <summary>
		/// Current map list. The mId of each map row is an index into this array, so replacing it
		/// without rebuilding the rows leaves the ids pointing at the new array.
		/// </summary>
		public MapDescriptorBase[] mGpsMaps;
		public IApplication mApp;
		public string mMapDir;
        /// <summary>
        /// True while the list shows only the waiting row; showProgress sets it and show clears it.
        /// </summary>
        public bool mLockUI;
        public bool mHasGpsLocation;
        /// <summary>
        /// Self reference set in initMembers. The inner classes use it to put this screen back on
        /// the display and as the lock object.
        /// </summary>
        public MapManagementDialog mThis;
        public pelvabex.location.Coordinate mCoor;

        /// <summary>
        /// Key is a map name, value is its group name, so a map belongs to at most one group.
        /// </summary>
        public Hashtable<string, string> mMapGroups;
        /// <summary>
        /// The rows of the list as addMaps made them (their mId is the index in the maps it was
        /// given, group rows have ids past them).
        /// </summary>
        public java.util.Vector mRows = new java.util.Vector();
        /// <summary>
        /// Set from the progress animation's cancel state when a reload finishes.
        /// </summary>
        public bool mCanceled;
        public MapGroupDialog mMapGroupDialog;
        /// <summary>
        /// Stored property keys: the maps hash that detects a changed map set, and the serialized
        /// group string.
        /// </summary>
        public const String PROPERTY_MAPS_HASH = "maps_hash";
        public const String PROPERTY_MAPS_GROUP = "maps_group";

		/// <summary>
		/// Adds the delete command only when isEx() is false and the remove-all-groups command only
		/// when it is true. initMembers runs first so the item command arrays and ticker exist
		/// before any row is built.
		/// </summary>
		public MapManagementDialog(IApplication app, pelvabex.location.Coordinate coor)
			: base(pelvabex.lang.StringTable.mMapDlg_Title, 226) {
			this.initMembers();
			mCanceled = false;
			mApp = app;
			mCoor = coor;

			this.addCommand(mBackCommand);
			this.addCommand(mReloadCommand);
			this.addCommand(mSaveMapCommand);
			if (!this.isEx()) {
				this.addCommand(mDelCommand);
			}
			this.addCommand(mSelCommand);

			if (this.isEx()) {
				this.addCommand(mRemoveAllGroupsCommand);
			}
			this.addCommand(mCloseCommand);

			// Activating a row sends mSelCommand, which no identity check catches, so it reaches
			// the map-opening branch at the end of commandAction.
			this.setSelectCommand(mSelCommand);
			
			this.setCommandListener(this);
		}

		/// <summary>
		/// Builds the item command arrays from the static commands and resets the indices to -1.
		/// </summary>
		private void initMembers() {

			this.ItemCommandsForMapGroups = new Command[] { 
				mDelGroupCommand
			};
			this.ItemCommandsForMaps = new Command[] { 
				mDelCommand,
				mAddMapToGroupCommand,
				mRemoveMapFromGroupCommand,
				mCmdMapScale
			};
			this.ItemCommandsForMapsNet = new Command[] { 
				mDelCommandCache,
				mAddMapToGroupCommand,
				mRemoveMapFromGroupCommand,
				mCmdMapScale
			};
			this.ItemCommandsForMapsDownload = new Command[] { 
				mDelCommand,
				mAddMapToGroupCommand,
				mRemoveMapFromGroupCommand,
				mDownloadCommand,
				mCmdMapScale
			};
			this.ItemCommandsForMapsDownloadNet = new Command[] { 
				mDelCommandCache,
				mAddMapToGroupCommand,
				mRemoveMapFromGroupCommand,
				mDownloadCommand,
				mCmdMapScale
			};
			this.mReloadIdx = -1;
            this.mLastMapIdx = -1;
            mThis = this;

            // The ticker realoadAsync attaches while progress is shown inside the list.
            LoadMapsTicker = new Ticker(StringTable.mCmdKarteSpeichern);
		}

		/**
		 * abstract members
		 */
		public abstract void hide();

		public abstract void openMap(MapDescriptorBase map);

		public abstract void lastMap();

		public abstract bool isClosed();

        public abstract MapDescriptorBase getOpenedMap();

		public abstract void download();
		
		/// <summary>
		/// Only stores the location. Row icons reflect it after the next checkValidItems.
		/// </summary>
		public virtual void setLocation(pelvabex.location.Coordinate coor) {
			this.mCoor = coor;
		}

        /// <summary>
        /// Loads the groups from the stored property, then compares the stored maps hash with the
        /// current one. Example: with mode RELOAD_NOTHING and a changed hash, the new hash is
        /// stored, an async local reload with progress in the list starts, and mGpsMaps is also set
        /// at once from getMaps(3). With mode RELOAD_MAPS_NET the hash is stored too, but only the
        /// online async reload runs.
        /// </summary>
        public virtual void initMaps(int mode, bool show_dialog) {
			bool online = mode == RELOAD_MAPS_NET;
			bool local = mode == RELOAD_MAPS_LOCAL;
            
            // Registering the type with a default first means a first run reads an empty group
            // string and a hash of "0".
            PropertyManagerMe.getInstance().setPropertyTypeInfo(PROPERTY_MAPS_GROUP, "", PropertyTypeInfo.NoGrp);
            getMapGroups(PropertyManagerMe.getInstance().getProperty(PROPERTY_MAPS_GROUP));
			
			PropertyManagerMe.getInstance().setPropertyTypeInfo(PROPERTY_MAPS_HASH, "0", PropertyTypeInfo.NoGrp);
			int mapsHashSaved = PropertyManagerMe.getInstance().getPropertyInt(PROPERTY_MAPS_HASH);
			int mapsHash = MapAtlas.getMapsHash();
			if (mapsHashSaved != mapsHash) {
				// The new hash is stored before reloading, so a later call with the same maps does
				// not start another reload.
				PropertyManagerMe.getInstance().setProperty(PROPERTY_MAPS_HASH, mapsHash.ToString());
				if (!online && !local) {
					realoadAsync(false, true, show_dialog, false);
				}
			}
			
			if (online) {
				realoadAsync(true, false, show_dialog, false);
			} else if (local) {
				realoadAsync(false, false, show_dialog, false);
			} else {
                mGpsMaps = MapAtlas.getMaps(3);
			}
		}
		
		/// <summary>
		/// Serializes mMapGroups into the stored property. Any exception is swallowed, so the
		/// previous stored value stays in place when this fails.
		/// </summary>
		public virtual void setMapGroupsStr() {
			try {
				string str = getMapGroupsStr();
				PropertyManagerMe.getInstance().setProperty(PROPERTY_MAPS_GROUP, str);
			} catch (Exception) {}
		}

		/// <summary>
		/// Group of one map, or null when the map has no group.
		/// </summary>
		public virtual string getMapGroupsStr(string map) {
			return mMapGroups.get(map);
		}
		
		/// <summary>
		/// Inverts map→group into group→buffer of "map," entries, then writes "group," plus each
		/// buffer and turns its final comma into ';'. Example: {A→G1, B→G1, C→G2} gives
		/// "G1,A,B;G2,C;" or the same groups in another order, as the order follows hashtable
		/// enumeration; an empty table gives "".
		/// </summary>
		public virtual string getMapGroupsStr() {
			string str;
			Hashtable groupToMaps = new Hashtable();
			Enumeration<string> mapKeys = mMapGroups.keys();
			while (mapKeys.hasMoreElements()) {
				string mapName = mapKeys.nextElement();
				string groupName = mMapGroups.get(mapName);
				object entry = (object)groupToMaps.get(groupName);
				if (entry == null) {
					java.lang.StringBuffer sb = new java.lang.StringBuffer(mapName.ToString());
					sb.append(',');
					groupToMaps.put(groupName, sb);
				} else {
					java.lang.StringBuffer sb = (java.lang.StringBuffer)entry;
					sb.append(mapName.ToString());
					sb.append(',');
				}
			}
			java.lang.StringBuffer result = new java.lang.StringBuffer();
			Enumeration<object> groupKeys = groupToMaps.keys();
			while (groupKeys.hasMoreElements()) {
				object groupKey = groupKeys.nextElement();
				object mapList = (object)groupToMaps.get((object)groupKey);
				result.append(groupKey.ToString());
				result.append(',');
				result.append(mapList.ToString());
				// The map list always ends in a comma, so this replaces that comma with the group
				// separator.
				result.setCharAt(result.Length() - 1, ';');
			}
			str = result.ToString();
			return str;
		}

		/// <summary>
		/// Parses the string from getMapGroupsStr. In each ';' segment the first token is the group
		/// and the rest are maps, and a segment with only a group name adds nothing. Existing keys
		/// are never overwritten, so the first group named for a map wins and entries already in
		/// targetHash are kept. Example: "G1,A,B;G2,A" gives A→G1, B→G1. A null targetHash gets a
		/// new table.
		/// </summary>
		public static Hashtable<string, string> fillMap2GroupHash(string str, Hashtable<string, string> targetHash) {
			if (targetHash == null) {
				targetHash = new Hashtable<string, string>();
			}
			pelvabex.util.StringTokenizer groupTokens = new pelvabex.util.StringTokenizer(str, ";");
			while (groupTokens.hasMoreTokens()) {
				string groupEntry = groupTokens.nextToken();
				pelvabex.util.StringTokenizer partTokens = new pelvabex.util.StringTokenizer(groupEntry, ",");
				string group = null;
				while (partTokens.hasMoreTokens()) {
					string part = partTokens.nextToken();
					if (group == null) {
						group = part;
					} else {
						// A map token equal to "Österreich", ignoring case, is stored with
						// "/Südtirol" appended.
						if (System.StringEx.equalsIgnoreCase(part, "Österreich")) {
							part = part + "/Südtirol";
						}
						if (!targetHash.containsKey(part)) {
							targetHash.put(part, group);
						}
					}
				}
			}
			return targetHash;
		}

		/// <summary>
		/// Merges str into the current table rather than replacing it, then writes the merged
		/// result back to the property.
		/// </summary>
		public virtual Hashtable<string, string> getMapGroups(string str) {
			mMapGroups = fillMap2GroupHash(str, mMapGroups);
			this.setMapGroupsStr();
			return mMapGroups;
		}

		/// <summary>
		/// Distinct group names in enumeration order. A group with no maps left does not appear.
		/// </summary>
		public virtual pelvabex.util.VectorNS getMapGroups() {
			pelvabex.util.VectorNS result = new pelvabex.util.VectorNS();
			Enumeration<string> groupEnum = mMapGroups.elements();
			while (groupEnum.hasMoreElements()) {
				string group = groupEnum.nextElement();
				if (!result.contains(group)) {
					result.addElement(group);
				}
			}
			return result;
		}

		/// <summary>
		/// Removes every map assigned to the named group. After each removal the enumeration
		/// restarts from a fresh keys(), so it never continues over a table it has just changed;
		/// entries already passed are checked again but no longer match.
		/// </summary>
		public virtual void delGroup(string name) {
			Enumeration<string> mapKeys = mMapGroups.keys();
			while (mapKeys.hasMoreElements()) {
				string mapName = mapKeys.nextElement();
				string group = mMapGroups.get(mapName);
				if (name == group) {
					mMapGroups.remove(mapName);
					mapKeys = mMapGroups.keys();
				}
			}
			this.setMapGroupsStr();
		}

		/// <summary>
		/// put replaces any earlier group of the map.
		/// </summary>
		public virtual void addGroup(string group, string map) {
			mMapGroups.put(map, group);
			this.setMapGroupsStr();
		}

		public virtual void removeGroup(string map) {
			mMapGroups.remove(map);
			this.setMapGroupsStr();
		}

		public virtual void removeAllGroups() {
			mMapGroups.clear();
			this.setMapGroupsStr();
		}

		/// <summary>
		/// The map a row shows, null for a group row or a row that shows no map.
		/// </summary>
		public virtual MapDescriptorBase getRowMap(int row) {
			// Out-of-range rows, or no loaded maps, give null rather than an exception.
			if (row < 0 || row >= mRows.size() || mGpsMaps == null) {
				return null;
			}
			int id = ((ListItem)mRows.elementAt(row)).mId;
			// Group rows carry ids past the map array. Example: with 5 maps, a group row with id 5
			// fails "id < 5" and gives null.
			return id >= 0 && id < mGpsMaps.Length ? mGpsMaps[id] : null;
		}

		/// <summary>
		/// The row that shows the map of index mapIdx, -1 when there is none.
		/// </summary>
		public virtual int getMapRow(int mapIdx) {
			// Linear search returning the first row whose id matches.
			for (int i = 0; i < mRows.size(); i++) {
				if (((ListItem)mRows.elementAt(i)).mId == mapIdx) {
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Every command is ignored while mLockUI is set, which covers progress display and
		/// reloads. The selected index is read before that check; the map of the selected row
		/// is the one the row shows.
		/// </summary>
		public virtual void commandAction(Command c, Displayable d) {
			// Global and group commands are matched by reference first and each returns. Only the
			// remaining item commands and the select command go on to the selected row's map.
			int selIdx = base.getSelectedIndex();
			if (mLockUI) {
				return;
			}
			if (c == mDelGroupCommand) {
				// The group name is taken from the selected row's text, which for a group row is
				// the tree node's name.
				delGroup(base.getString(selIdx));
				show(true);
				return;
			}
			if (c == mAddMapToGroupCommand) {
                // The dialog gets the existing group names and the selected row index, whose text
                // later becomes the map name in setGroup.
                mMapGroupDialog = new MapGroupDialog__1(getMapGroups(), selIdx, this);
				GuiMaster.getDefaultDisplay().setCurrent(mMapGroupDialog);
				return;
			}
			if (c == mRemoveMapFromGroupCommand) {
				// The selected row's text, which for a map row is its getMapName(), is used as the
				// key in mMapGroups.
				removeGroup(base.getString(selIdx));
				show(true);
				return;
			}
			if (c == mBackCommand) {
				hide();
				return;
			}
			if (c == mSaveMapCommand) {
				AlertBox.showInfoWithLinkToUrl(pelvabex.lang.StringTable.mHint, pelvabex.lang.StringTable.mPreloadHint, pelvabex.lang.StringTable.mOnlineHelp, "http://help.example/wiki/index.php/Karte_am_Handy_vorladen");
				return;
			}
			if (c == mReloadCommand) {
				// Asks about deleting unused maps only with network access and a non-null
				// unused-maps path. Otherwise the same listener is called directly with NO, so
				// both paths end in one reload with progress in the list.
				bool hasNet = Application.hasNet();
				bool askToDelUnused = hasNet && MapLoader.getUnusedMapsPath() != null;
				javax.microedition.lcdui.CommandListener mapLoaderAlertBoxListener = new CommandListener__1(hasNet, this);
				if (askToDelUnused) {
					AlertBox.showYesNo(pelvabex.lang.StringTable.mQuestion, pelvabex.lang.StringTable.mClearNotUsedMaps, mapLoaderAlertBoxListener);
				} else {
					mapLoaderAlertBoxListener.commandAction(AlertBox.NO, (javax.microedition.lcdui.Displayable)null);
				}
				return;
			}
			if (c == mRemoveAllGroupsCommand) {
				removeAllGroups();
				show(true);
				return;
			}
			if (c == mCloseCommand) {
				// showProgress locks the UI first, then UITask__3 calls lastMap in the background
				// and hides the screen afterwards.
				showProgress();
				closeMap(true);
				return;
			}
			// Only rows past mReloadIdx that show a map count; any other command on other rows
			// falls through without action.
			MapDescriptorBase mapDesc = getRowMap(selIdx);
			if (mapDesc != null && selIdx > mReloadIdx) {
                if (c == mDelCommand || c == mDelCommandCache) {
                    // Deleting the map that is currently open is refused while it has not been
                    // closed.
                    if (mapDesc.Equals(getOpenedMap()) && !isClosed()) {
                        AlertBox.showInfo2("Info", StringTable.mDelMap);
                        return;
                    }
                    // The screen hides before the delete and list reload run in UITask__1.
                    hide();
                    Executor.exec(new UITask__1(mapDesc, this));
                } else if (c == mDownloadCommand) {
                    if (mapDesc is MapAtlas) {
						MapAtlas atlas = (MapAtlas)mapDesc;
						string name = atlas.getName();
						// Nothing happens when checkForDownload rejects the map. Otherwise the map
						// opens in the background and download follows in UITask__2.show.
						if (!MapLoader.checkForDownload(mapDesc, true)) {
							return;
						} else {
							Executor.exec(new UITask__2(mapDesc, this));
							return;
						}
					} else {
						return;
					}
				} else if (c == mCmdMapScale) {
					// Entries 0, 1 and 2 stand for x1, x2 and x4, and getPreScale is used directly
					// as the selected index, so it is expected to be in that range.
					ChoiceGroup scaleChoice = new ChoiceGroup(pelvabex.lang.StringTable.mCmdMapScale, ChoiceGroup.EXCLUSIVE);
					scaleChoice.append(pelvabex.lang.StringTable.mCmdMapScale + " x1", null);
					scaleChoice.append(pelvabex.lang.StringTable.mCmdMapScale + " x2", null);
					scaleChoice.append(pelvabex.lang.StringTable.mCmdMapScale + " x4", null);
					scaleChoice.setSelectedIndex(mapDesc.getPreScale(), true);

					// The listener is built before the choice dialog appears, so it records this
					// list as the screen to return to.
					javax.microedition.lcdui.CommandListener cmd = new CommandListener__2(mapDesc, scaleChoice, this);

					javax.microedition.lcdui.Item[] items = new javax.microedition.lcdui.Item[] {
						scaleChoice
				    };
					Command[] cmds = new Command[] {
						GuiMaster.BACK_CMD,
                        AlertBox.CONTINUING
					};
					AlertBox.showChoice(pelvabex.lang.StringTable.mCmdMapScale, items, null, cmd, null, cmds);
					return;
				} else {
					try {
						Exception err = null;
						javax.microedition.lcdui.CommandListener cmd;

						// canOpen picks the path: 0 opens the map, 3 and any other non-zero code
						// hide the screen and log an error with the reason text, and with 2 every
						// branch returns before openMap is reached.
						int licenseId = -1;
						java.lang.StringBuffer reason = new java.lang.StringBuffer();
						int canOpen = mapDesc.canOpen(reason);
						cmd = null;
						if (canOpen == 2) {
                            if (NmsManager.getInstance() == null) {
                                err = new Exception(pelvabex.lang.StringTable.mError_0129);
                                return;
                            }
                            MapDescriptor m = mapDesc.getMapDescriptor();
                            if (m.getDetail().mLicenseId == null) {
                                err = new Exception("Empty licenseid is not allowed here!");
                                return;
                            }
                            // The license id shown in the message is the first int that byte2int
                            // yields from the license id bytes.
                            licenseId = ApplicationKeyBase.byte2int(m.getDetail().mLicenseId)[0];
                            cmd = new CommandListener__3(m, this);
                            return;
						} else if (canOpen == 3){
							err = new Exception(pelvabex.lang.StringTable.mError_0125);
							hide();
							Log.logError(StringTable.mMapNotOpened, err);
							return;
						} else if (canOpen != 0) {
							err = new Exception(pelvabex.lang.StringTable.mError_0002 + "\n" + reason.ToString() + "," + mapDesc.mMapNickName);
							hide();
							Log.logError(StringTable.mMapNotOpened, err);
							return;
						}
						// An atlas picks its sub-map from the current location before it is
						// opened.
						if (mapDesc is MapAtlas) {
							MapAtlas mapAtlas = (MapAtlas)mapDesc;
							mapAtlas.setMapIndex(mCoor);
						}
						openMap(mapDesc);
						if (err == null) {
							if (cmd != null) {
								AlertBox.showYesNo(pelvabex.lang.StringTable.mInformation, StringHelper.replaceVariables(pelvabex.lang.StringTable.mError_0132, new string[] {
									mapDesc.mMapNickName,
						            licenseId.ToString()
					            }), cmd);
							} else {
								// Refreshes the row icons so the newly opened map is marked, then
								// leaves the screen.
								checkValidItems();
								hide();
							}
						} else {
							hide();
							Log.logError(StringTable.mMapNotOpened, err);
						}
					} catch (Exception e) {
                        // Any failure in the open path is only logged, without UI.
                        Log.logErrorNoUi(" commandAction (MapManagementDialog::commandAction):", e);
                    }
				}
			}
		}

		/// <summary>
		/// hide chooses whether the screen is hidden after lastMap has run.
		/// </summary>
		public virtual void closeMap(bool hide) {
			Executor.exec(new UITask__3(hide, this));
		}

        /// <summary>
        /// Replaces the list with one waiting row and clears mRows, so getRowMap gives null for it.
        /// mLockUI is set after show(false) because show clears it.
        /// </summary>
        public virtual void showProgress() {
            deleteAll();
            mRows = new java.util.Vector();
            append(StringTable.mWaiting, Icons.getDialogIcon("hourglass.png"));
            show(false);
            mLockUI = true;
		}


		
		/// <summary>
		/// Top-level nodes for which createListItem returns null are skipped together with their
		/// children. Each parent is appended before its children, which get it as mParent, and
		/// mRows grows in step with the appended items. Row indices therefore match list indices
		/// when the list was emptied first, as show does with deleteAll.
		/// </summary>
		public virtual void addMaps(MapDescriptorBase[] maps) {
            VectorNS<MapTreeNode> mapTreeList = MapTreeNode.createSortedTree(mMapGroups, maps);
            mRows = new java.util.Vector();
            foreach (MapTreeNode mapNode in mapTreeList) {
                ListItem listItem = createListItem(mapNode);
                if (listItem != null) {
                    this.appendEx(listItem);
                    mRows.addElement(listItem);
                    foreach (MapTreeNode childNode in mapNode.mChilds) {
                        ListItem childItem = createListItem(childNode);
                        childItem.mParent = listItem;
                        this.appendEx(childItem);
                        mRows.addElement(childItem);
                    }
                }
            }
		}

		/// <summary>
		/// A node without a map becomes a group row only when it has children; an empty group gives
		/// null.
		/// </summary>
		public virtual ListItem createListItem(MapTreeNode treenode) {
			if (treenode.mMap == null) {
                if (treenode.mChilds.size() > 0) {
                    return new ListItem(treenode.mName, Icons.getMapDialogIcon(true, false, false)) {
					    mDescriptionText = StringTable.mMapGroup,
                        mId = treenode.mId,
					    mOptions = true,
					    mCommands = this.ItemCommandsForMapGroups
				    };
                }
                return null;
			}

            MapDescriptorBase map = treenode.mMap;
			ListItem internalListItem = new ListItem(map.getMapName(), Icons.getMapDialogIcon(false, false, false), map.getMapDescription()) {
                mId = treenode.mId
			};
			// Bit 4 of mType marks a web map, which gets the cache-delete command in place of the
			// map delete.
			bool isWebMap = ((map.mType & 4) != 0);
			// Download is offered only with touch support, and then also only for a license check
			// that passes, a name starting with "Open", or a web map.
			bool canDownload = GuiMaster.TOUCH_SUPPORT && (LicenseManager.me().isApemapLicense() || System.StringEx.startsWith(map.getName(), "Open") || isWebMap);
			
			internalListItem.mCommands = canDownload ? 
				(isWebMap ? ItemCommandsForMapsDownloadNet : ItemCommandsForMapsDownload) : 
                (isWebMap ? ItemCommandsForMapsNet : ItemCommandsForMaps);
			return internalListItem;
		}

		/// <summary>
		/// Holds this object's monitor, the same one UITask__1 locks around its delete and reload,
		/// so the rows are not rebuilt while mGpsMaps is being replaced. The first row is selected
		/// only when there are more than two rows.
		/// </summary>
		public virtual void show(bool update) {
            Monitor.Enter(this);
			try {
				mLockUI = false;
				if (update) {
					deleteAll();
					addMaps(mGpsMaps);
					if (size() > 2) {
						setSelectedIndex(0, true);
					}
				}
				GuiMaster.getDefaultDisplay().setCurrent(this);
			} finally {
                Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Progress is shown either inside the list with the ticker, which locks the UI, or as the
		/// global progress ticker. UITask__4.show stops whichever was started.
		/// </summary>
		public virtual void realoadAsync(bool online, bool show_progress_in_form, bool show_dialog, bool clean_unused) {
            if (show_progress_in_form) {
                showProgress();
                this.setTicker(LoadMapsTicker);
            } else {
                GuiMaster.startProgressAnimationTicker(true, StringTable.mCmdLoadMaps);
            }
			Executor.exec(new UITask__4(show_progress_in_form, online, show_dialog, 
				clean_unused, this));
		}

		/// <summary>
		/// Called when the screen is to be shown. A pending ForceReload becomes a local reload that
		/// opens the dialog when done, and otherwise the rows are simply rebuilt.
		/// </summary>
		public virtual void showDisplayable() {
			if (ForceReload) {
				ForceReload = false;
				this.realoadAsync(false, true, true, false);
			} else {
				this.show(true);
			}
			mHasGpsLocation = false;
		}

		/// <summary>
		/// After a reload the map objects are new. The opened map is looked up by nickname in
		/// newMaps and reopened so the open map is one of the new instances. If the nickname is not
		/// found, nothing changes.
		/// </summary>
		public virtual void requestReOpenMapsToEnsureThatNewInstanceIsOpened(MapDescriptorBase[] newMaps) {
			MapDescriptorBase oldMap = getOpenedMap();
			if (oldMap != null) {
				oldMap = MapAtlas.findMapByNickname(newMaps, oldMap.mMapNickName);
				if (oldMap != null) {
					if (mApp != null) {
						mApp.closeMap();
					}
					try {
						this.openMap(oldMap);
					} catch (Exception ex) {
						Log.logErrorNoUi("requestReOpenMapsToEnsureThatNewInstanceIsOpened - " + ex);
					}
				}
			}
		}

		/// <summary>
		/// use_multiline is true whenever mThis is set, which initMembers does, so group rows are
		/// also updated.
		/// </summary>
		public virtual void checkValidItems() {
			bool use_multiline = (mThis != null);
			Executor.exec(new UITask__5(use_multiline, this));
		}
        public Ticker LoadMapsTicker;



        //SECTION: INNERCLASSES---------------------------------------------
        public class MapGroupDialog__1 : MapGroupDialog {

            private int idx;

            private MapManagementDialog outerInstance;

            public MapGroupDialog__1(VectorNS p0, int idx, MapManagementDialog outerInstance)
                : base(p0) {
                this.idx = idx;
                this.outerInstance = outerInstance;
            }

            public override void hide() {
                GuiMaster.getDefaultDisplay().setCurrent(outerInstance.mThis);
            }

            public override void setGroup(string group) {
                // The row text at idx is read when the group is chosen, then the list is rebuilt
                // with the new assignment.
                outerInstance.addGroup(group, outerInstance.getString(idx));
                outerInstance.mThis.show(true);
            }
        }

        /// <summary>
        /// Handles the answer to the delete-unused question, or a direct NO.
        /// </summary>
        public class CommandListener__1 : javax.microedition.lcdui.CommandListener {

            private bool hasNet;

            private MapManagementDialog outerInstance;

            public CommandListener__1(bool hasNet, MapManagementDialog outerInstance) {
                this.hasNet = hasNet;
                this.outerInstance = outerInstance;
            }

            public virtual void commandAction(javax.microedition.lcdui.Command c, javax.microedition.lcdui.Displayable d) {
                // The alert is dismissed by putting the list back first. A YES answer adds
                // deletion of unused maps to the reload.
                GuiMaster.getDefaultDisplay().setCurrent(outerInstance.mThis);
                if (c == AlertBox.YES) {
                    outerInstance.realoadAsync(hasNet, true, true, true);
                } else {
                    outerInstance.realoadAsync(hasNet, true, true, false);
                }
            }
        }

        /// <summary>
        /// Deletes a map's folder and reloads the local map list.
        /// </summary>
        public class UITask__1 : UITask {

            private MapDescriptorBase map;

            private MapManagementDialog outerInstance;

            public UITask__1(MapDescriptorBase map, MapManagementDialog outerInstance) {
                this.map = map;
                this.outerInstance = outerInstance;
            }

            public UITask__1(bool p0, MapDescriptorBase map, MapManagementDialog outerInstance)
                : base(p0) {
                this.map = map;
                this.outerInstance = outerInstance;
            }

            /// <summary>
            /// Deletes everything up to and including the last '/' of the map path. Example:
            /// "a/b/map.x" gives "a/b/". The stored hash is updated so initMaps does not start a
            /// second reload for this change. With no '/' nothing is deleted or reloaded.
            /// </summary>
            public override void init() {
                string path = map.getMapPath(MapDescriptorBase.DontIncludePkFileInPath);
                int nl = System.StringEx.lastIndexOf(path, '/');
                if (nl != -1) {
                    java.lang.StringBuffer errorMaps = new java.lang.StringBuffer();
                    lock (outerInstance.mThis) {
                        FileIo.delete(System.StringEx.substring(path, 0, nl + 1), true);
                        outerInstance.mGpsMaps = MapAtlas.getMaps(7, errorMaps);
                        PropertyManagerMe.getInstance().setProperty(MapManagementDialog.PROPERTY_MAPS_HASH, MapAtlas.getMapsHash().ToString());
                    }
                    if (errorMaps.Length() > 0) {
                        mErr = new Exception(StringTable.mMapInvalidDescriptors + " " + errorMaps.ToString());
                    }
                }
            }

            /// <summary>
            /// Only reports faulty descriptors; the list itself is not rebuilt here.
            /// </summary>
            public override void show() {
                if (mErr != null) {
                    Log.logError(StringTable.mError_0034, mErr);
                }
            }
        }

        /// <summary>
        /// Opens a map in the background, then starts the download.
        /// </summary>
        public class UITask__2 : UITask {

            private MapDescriptorBase map;

            private MapManagementDialog outerInstance;

            public UITask__2(MapDescriptorBase map, MapManagementDialog outerInstance) {
                this.map = map;
                this.outerInstance = outerInstance;
            }

            public UITask__2(bool p0, MapDescriptorBase map, MapManagementDialog outerInstance)
                : base(p0) {
                this.map = map;
                this.outerInstance = outerInstance;
            }

            public override void init() {
                outerInstance.openMap(this.map);
            }

            /// <summary>
            /// download runs only when mErr is null; otherwise the screen hides and the error is
            /// logged.
            /// </summary>
            public override void show() {
                if (mErr == null) {
                    outerInstance.download();
                } else {
                    outerInstance.hide();
                    Log.logError(StringTable.mMapNotOpened, mErr);
                }
            }
        }

        /// <summary>
        /// Applies the scale chosen in the scale dialog.
        /// </summary>
        public class CommandListener__2 : javax.microedition.lcdui.CommandListener {

            private MapDescriptorBase map;

            private javax.microedition.lcdui.ChoiceGroup scale;

            private MapManagementDialog outerInstance;

            /// <summary>
            /// The screen that was current when the listener was built, restored on either button.
            /// </summary>
            public javax.microedition.lcdui.Displayable prev;

            public CommandListener__2(MapDescriptorBase map, javax.microedition.lcdui.ChoiceGroup scale, MapManagementDialog outerInstance) {
                this.map = map;
                this.scale = scale;
                this.outerInstance = outerInstance;
                initMembers();
            }

            private void initMembers() {
                prev = GuiMaster.getDefaultDisplay().getCurrent();
            }

            public virtual void commandAction(javax.microedition.lcdui.Command c, javax.microedition.lcdui.Displayable d) {
                if (c == AlertBox.CONTINUING) {
                    // The map close is queued with the screen kept visible, and the new pre-scale
                    // is then stored on the map.
                    outerInstance.closeMap(false);
                    this.map.setPreScale(scale.getSelectedIndex());
                    GuiMaster.getDefaultDisplay().setCurrent(prev);
                } else {
                    GuiMaster.getDefaultDisplay().setCurrent(prev);
                }
            }
        }

        /// <summary>
        /// Handles the answer to the license message shown for a map.
        /// </summary>
        public class CommandListener__3 : javax.microedition.lcdui.CommandListener {

            private MapDescriptor m;

            private MapManagementDialog outerInstance;

            public CommandListener__3(MapDescriptor m, MapManagementDialog outerInstance) {
                this.m = m;
                this.outerInstance = outerInstance;
            }

            public virtual void commandAction(javax.microedition.lcdui.Command c, javax.microedition.lcdui.Displayable d) {
                if (c == AlertBox.YES) {
                    AlertBox.showInfo(StringTable.mLicenceMgr_Title, StringTable.mLicenceMgr_Sent);
                    // On YES an info box is shown and the request is sent on a separate thread;
                    // any other answer hides the screen.
                    new ThreadLight__1(StringTable.mError_0135, m, outerInstance).start();
                } else {
                    outerInstance.hide();
                }
            }

            public class ThreadLight__1 : ThreadLight {

                private MapDescriptor m;

                private MapManagementDialog outerInstance;

                public ThreadLight__1(MapDescriptor m, MapManagementDialog outerInstance) {
                    this.m = m;
                    this.outerInstance = outerInstance;
                }

                public ThreadLight__1(bool p0, MapDescriptor m, MapManagementDialog outerInstance)
                    : base(p0) {
                    this.m = m;
                    this.outerInstance = outerInstance;
                }

                public ThreadLight__1(string p0, MapDescriptor m, MapManagementDialog outerInstance)
                    : base(p0) {
                    this.m = m;
                    this.outerInstance = outerInstance;
                }

                public ThreadLight__1(string p0, bool p1, MapDescriptor m, MapManagementDialog outerInstance)
                    : base(p0, p1) {
                    this.m = m;
                    this.outerInstance = outerInstance;
                }

                /// <summary>
                /// Builds a license request from the map's content id, license id and remote key
                /// number, wraps it as a license MIME message, sends it through NmsManager to a
                /// fixed number, then hides the screen.
                /// </summary>
                public override void runProtected() {
                    LicenseRequest request = new LicenseRequest(m.getContentId().mContentId, m.getDetail().mLicenseId, m.getDetail().mRemotekeynr);
                    byte[] ba = request.getBytes();
                    NmsManager.getInstance().sendMessage(LicenseMimeContainer.packageData(LicenseMimeContainer.MIME_LICENSE_REQUEST, ba), "+15550100000");
                    outerInstance.hide();
                }
            }

            public class ThreadLight__2 : ThreadLight {

                private MapDescriptor m;

                private MapManagementDialog outerInstance;

                public ThreadLight__2(MapDescriptor m, MapManagementDialog outerInstance) {
                    this.m = m;
                    this.outerInstance = outerInstance;
                }

                public ThreadLight__2(bool p0, MapDescriptor m, MapManagementDialog outerInstance)
                    : base(p0) {
                    this.m = m;
                    this.outerInstance = outerInstance;
                }

                public ThreadLight__2(string p0, MapDescriptor m, MapManagementDialog outerInstance)
                    : base(p0) {
                    this.m = m;
                    this.outerInstance = outerInstance;
                }

                public ThreadLight__2(string p0, bool p1, MapDescriptor m, MapManagementDialog outerInstance)
                    : base(p0, p1) {
                    this.m = m;
                    this.outerInstance = outerInstance;
                }

                /// <summary>
                /// Same steps as ThreadLight__1.runProtected.
                /// </summary>
                public override void runProtected() {
                    LicenseRequest request = new LicenseRequest(m.getContentId().mContentId, m.getDetail().mLicenseId, m.getDetail().mRemotekeynr);
                    byte[] ba = request.getBytes();
                    NmsManager.getInstance().sendMessage(LicenseMimeContainer.packageData(LicenseMimeContainer.MIME_LICENSE_REQUEST, ba), "+15550100000");
                    outerInstance.hide();
                }
            }

        }

        /// <summary>
        /// Closes the open map via lastMap in the background step and hides the screen afterwards
        /// when asked.
        /// </summary>
        public class UITask__3 : UITask {

            private bool hide;

            private MapManagementDialog outerInstance;

            public UITask__3(bool hide, MapManagementDialog outerInstance) {
                this.hide = hide;
                this.outerInstance = outerInstance;
            }

            public UITask__3(bool p0, bool hide, MapManagementDialog outerInstance)
                : base(p0) {
                this.hide = hide;
                this.outerInstance = outerInstance;
            }

            public override void init() {
                outerInstance.lastMap();
            }

            public override void show() {
                if (hide) {
                    outerInstance.hide();
                }
            }
        }

        public class UITask__4 : UITask {

            private bool show_progress_in_form;

            private bool online;

            private bool show_dialog;

            private bool clean_unused;

            private MapManagementDialog outerInstance;

            public UITask__4(bool show_progress_in_form, bool online, bool show_dialog, bool clean_unused, MapManagementDialog outerInstance) {
                this.show_progress_in_form = show_progress_in_form;
                this.online = online;
                this.show_dialog = show_dialog;
                this.clean_unused = clean_unused;
                this.outerInstance = outerInstance;
            }

            public UITask__4(bool p0, bool show_progress_in_form, bool online, bool show_dialog, bool clean_unused, MapManagementDialog outerInstance)
                : base(p0) {
                this.show_progress_in_form = show_progress_in_form;
                this.online = online;
                this.show_dialog = show_dialog;
                this.clean_unused = clean_unused;
                this.outerInstance = outerInstance;
            }

            /// <summary>
            /// The online path runs only when the vendor check for 1 is false; otherwise the local
            /// path is used even when online was requested. Online, it clears FileDB, loads maps
            /// with a different flag value, merges the groups fetched for online, optionally
            /// deletes unused maps and reopens the opened map from the new list. Locally, groups
            /// are fetched only when none are known yet.
            /// </summary>
            public override void init() {
                java.lang.StringBuffer errorMaps = new java.lang.StringBuffer();
                if (online && (!PhoneInfo.isVendor(1))) {
                    FileDB.clear();
                    outerInstance.mGpsMaps = MapAtlas.getMaps(39, errorMaps);
                    string new_groups = NetContentLoader.getInstance().getMapGroups(online);
                    outerInstance.getMapGroups(new_groups);
                    if (clean_unused) {
                        MapLoader.deleteUnusedMaps();
                    }
                    outerInstance.requestReOpenMapsToEnsureThatNewInstanceIsOpened(outerInstance.mGpsMaps);
                } else {
                    outerInstance.mGpsMaps = MapAtlas.getMaps(7, errorMaps);
                    if ((outerInstance.mMapGroups == null) || (outerInstance.mMapGroups.size() == 0)) {
                        string new_groups = NetContentLoader.getInstance().getMapGroups(online);
                        outerInstance.getMapGroups(new_groups);
                    }
                }
                // Descriptors that failed to load are collected into one error, and the maps that
                // did load stay in mGpsMaps.
                if (errorMaps.Length() > 0) {
                    mErr = new Exception(StringTable.mMapInvalidDescriptors + " " + errorMaps.ToString());
                }
            }

            public override void show() {
                // Reads the cancel state before the progress ticker is stopped.
                outerInstance.mCanceled = GuiMaster.isProgressAnimationCanceled();
                if (!show_progress_in_form) {
                    GuiMaster.startProgressAnimationTicker(false, null);
                } else {
                    outerInstance.mThis.setTicker(null);
                }
                // The maps that loaded are listed also when some descriptors were faulty; the
                // error about those is shown over the list.
                if (show_dialog) {
                    outerInstance.mThis.show(true);
                } else if (mErr != null) {
                    // Without the dialog, the screen hides only when there was an error.
                    outerInstance.hide();
                }
                if (mErr != null) {
                    Log.logError(mErr.ToString());
                }
                if (outerInstance.mCanceled) {
                    Log.logError("Karten konnte nicht geladen werden, abgebrochen!", mErr);
                }
            }
        }

        /// <summary>
        /// Refreshes row icons for containment of mCoor and the opened map, and restores the
        /// selection afterwards.
        /// </summary>
        public class UITask__5 : UITask {

            private bool use_multiline;

            private MapManagementDialog outerInstance;

            /// <summary>
            /// Group name mapped to a Boolean, filled only for groups that have a map containing
            /// the location.
            /// </summary>
            public Hashtable groups;

            /// <summary>
            /// Selected index saved before the icons change and restored in show; -1 when nothing
            /// is selected.
            /// </summary>
            public int s;

            public UITask__5(bool use_multiline, MapManagementDialog outerInstance) {
                this.use_multiline = use_multiline;
                this.outerInstance = outerInstance;
                initMembers();
            }

            public UITask__5(bool p0, bool use_multiline, MapManagementDialog outerInstance)
                : base(p0) {
                this.use_multiline = use_multiline;
                this.outerInstance = outerInstance;
                initMembers();
            }

            private void initMembers() {
                groups = null;
                s = 0;
            }

            /// <summary>
            /// Each map's row gets its icon, which marks containment of mCoor and the opened
            /// map. Groups that contain the location are collected, and their group rows get an
            /// active icon when found by name.
            /// </summary>
            public override void init() {
                // With no maps loaded there is nothing to mark, and s keeps its initial 0.
                if (outerInstance.mGpsMaps == null) {
                    return;
                }
                MapManagementDialog m = outerInstance.mThis;
                groups = new Hashtable();
                s = outerInstance.getSelectedIndex();
                for (int i = 0; i < outerInstance.mGpsMaps.Length; i++) {
                    MapDescriptorBase adsMapStub = outerInstance.mGpsMaps[i];
                    bool contains = false;
                    bool selected = adsMapStub.Equals(outerInstance.getOpenedMap());
                    if (outerInstance.mCoor != null) {
                        contains = adsMapStub.containsLocation(outerInstance.mCoor);
                    }
                    string name = adsMapStub.getMapName();
                    // Map i has no row when it was not listed, for example while the waiting row
                    // is shown, and then only its group is recorded.
                    int row = outerInstance.getMapRow(i);
                    if (row >= 0) {
                        outerInstance.set(row, name, Icons.getMapDialogIcon(false, contains, selected));
                    }
                    if (groups != null) {
                        if (contains) {
                            string mGroup = outerInstance.getMapGroupsStr(name);
                            if (mGroup != null) {
                                groups.put(mGroup, java.lang.BooleanJava.createBoolean(contains));
                            }
                        }
                    }
                }
                if (use_multiline) {
                    Enumeration<object> iter = groups.keys();
                    while (iter.hasMoreElements()) {
                        string gname = (string)iter.nextElement();
                        bool active = (bool)groups.get(gname);
                        // The group row is found by its text, and a negative result skips it.
                        int groupindex = m.getItemIdByItemNameExt(gname);
                        if (groupindex >= 0) {
                            outerInstance.set(groupindex, gname, Icons.getMapDialogIcon(true, System.BoolEx.booleanValue(active), false));
                        }
                    }
                }
            }

            public override void show() {
                if (mErr == null) {
                    // Restores the selection only when something was selected and mErr is null.
                    if (s != -1) {
                        outerInstance.setSelectedIndex(s, true);
                    }
                }
            }
        }

	}
}
