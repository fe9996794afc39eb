/*
 * Builds the track-search form, turns its choices into a TrackSearchRequest kept in the static
 * TrackSearchRequest.mLastSearch, runs the search as an Executor task and shows the hits page by
 * page in the plugin's shared results list. The search origin is the map location taken at
 * construction, a GPS fix passed to locationUpdated, or typed text. Online place-name searches go
 * first through ResultLocationSearchDialog, whose openMap turns the chosen point into a map-centre
 * search. commandAction moves between the form, the results list and its pages, and OpenTourTask
 * loads a picked tour, switches to a map that covers it and opens it, while choice selections
 * persist under "TS." property keys.
 */
using onyx.microedition.lcdui;
using pelvabex.apps.common;
using pelvabex.gui;
using pelvabex.gui.doc;
using pelvabex.io;
using pelvabex.lang;
using pelvabex.license;
using pelvabex.location;
using pelvabex.map;
using pelvabex.track.tour;
using pelvabex.track;
using pelvabex.util;
using java.lang;
using java.io;
using System;
using System.Collections.Generic;
using javax.microedition.lcdui;
using javax.microedition.lcdui.game;

namespace pelvabex.plugins.TrackSearch
{
    /// <summary>
    /// One instance serves as command, item-state and location listener and as the Runnable passed
    /// to GuiMaster.callSerially, so form events, GPS updates and the deferred field refresh all
    /// arrive at the same object and share its fields.
    /// </summary>
    public class TrackSearchDialog : Form, CommandListener, ItemStateListener, ILocationListener, Runnable
    {
        /// <summary>
        /// commandAction compares commands by reference, so these same static instances must be the
        /// ones added to the form and to the results list for their branches to fire.
        /// </summary>
        public static Command CMD_SEARCH = new Command(StringTable.mLocSearchDlg_Search, Command.OK, 2);

        public static Command CMD_NEW_SEARCH = new Command(StringTable.mLocSearchDlg_SearchNew, Command.SCREEN, 3);

        /// <summary>
        /// Reuses GuiMaster's back command, so a back press from either the form or the results
        /// list reaches the same branch in commandAction.
        /// </summary>
        public static Command CMD_BACK = GuiMaster.BACK_CMD;

        public static Command CMD_NEXT = new Command(StringTable.mLocSearchDlg_Next, Command.SCREEN, 1);

        public static Command CMD_PREVIOUS = new Command(StringTable.mLocSearchDlg_Prev, Command.SCREEN, 1);

        public static Command CMD_INFO = new Command(StringTable.mChoiceTourInfo, Command.ITEM, 6);

        public static string LastSearchMode = "LastSearchMode";

        public static string LastSearchSort = "LastSearchSort";

        public static string LastSearchDuration = "LastSearchDuration";

        public static string LastSearchDifficulty = "LastSearchDifficulty";

        public static string LastSearchDistance = "LastSearchDifficulty";

        // online/offline
        public const int NET_MODE_NOT_SET = 0;

        /// <summary>
        /// mOnlineMode holds one of these values; the branches in setItems and SearchTask test only
        /// for NET_MODE_ONLINE, so NET_MODE_NOT_SET takes the offline paths.
        /// </summary>
        public const int NET_MODE_ONLINE = 1;

        public const int NET_MODE_OFFLINE = 2;

        /// <summary>
        /// Per-row commands attached to each result ListItem; CMD_INFO is the one OpenTourTask
        /// checks to show the tour document rather than opening the track.
        /// </summary>
        public Command[] mItemCommands;

        public TextField mLocationSearchField;

        public ChoiceGroup mSearchModeChoice;

        public ChoiceGroup mDistanceChoice;

        public ChoiceGroup mDurationChoice;

        public ChoiceGroup mSortChoice;

        public ChoiceGroup mTypeChoice;

        public ChoiceGroup mDifficultyChoice;

        public ChoiceGroup mExModeChoice;

        public ChoiceGroup mOfflineChoice;

        /// <summary>
        /// Search origin for modes 0 and 1, taken from the map in the constructor and replaced by
        /// the first GPS fix in locationUpdated; while null, commandAction refuses those modes and
        /// setItems and run fall back to a text mode.
        /// </summary>
        public Coordinate mCoordinate;

        /// <summary>
        /// True while OpenTourTask shows its loading progress; commandAction ignores tour
        /// selections while it is set, so a second load cannot start on top of the first.
        /// </summary>
        public bool progressIsActive;

        /// <summary>
        /// Reused "search started" ticker; search treats any ticker on the form as a running search
        /// and returns early, so the ticker doubles as a busy flag.
        /// </summary>
        public Ticker mTicker;

        /// <summary>
        /// Self-reference set in initMembers; nested tasks and dialogs reach the form through it.
        /// </summary>
        public TrackSearchDialog This;

        /// <summary>
        /// 1 when the results list begins with a "previous" row, else 0; commandAction subtracts it
        /// to turn a row position back into a result index.
        /// </summary>
        public int mOffset;

        /// <summary>
        /// Static so the search-result menu entry is shared by every dialog instance and
        /// updateLastSearchItems adds it only when it is missing from the menu.
        /// </summary>
        public static object mResItem;

        /// <summary>
        /// Last tour opened from the list; OpenTourTask shows its document instead of reloading
        /// when the same item is picked again, and initResultsList clears it on every list rebuild.
        /// </summary>
        public TrackSearchContent mCurTrackContent;

        public int mOnlineMode;

        /// <summary>
        /// True while the form belongs to the navigation flow; fillLastSearchResult clears it so
        /// Back from the results list closes the dialog instead of returning to the form.
        /// </summary>
        public bool mIsShown;

        /// <summary>
        /// Initiate this classes members
        /// </summary>
        private void initMembers()
        {
            mItemCommands = new Command[] { CMD_INFO };
            progressIsActive = false;
            // Placeholder text; search and searchInternal set the real string before attaching the
            // ticker.
            mTicker = new Ticker("...");
            This = this;
            mOffset = 0;
            mIsShown = true;
        }

        /// <summary>
        /// The constructor of TrackSearchDialog
        /// </summary>
        /// <param name="mode">the online mode(online or offline)</param>
        public TrackSearchDialog(int mode)
            : base(StringTable.mChoiceTourSearch)
        {
            // Init members
            initMembers();

            // Hide ticker...
            setTicker(null);

            // Set properties
            this.mOnlineMode = mode;

            // Check app && app-map
            if ((TrackSearch.mApp != null) && (TrackSearch.mApp.getMap() != null))
            {
                // The current map location becomes the default origin; with no app or map,
                // mCoordinate stays null and setItems picks a text-entry search mode.
                this.mCoordinate = TrackSearch.mApp.getMap().getLocation();
            }

            // Add commands
            this.addCommand(CMD_SEARCH);
            this.addCommand(CMD_BACK);
            this.setCommandListener(this);
            setItemStateListener(this);

            // Fill form
            this.setItems(false);

            // Load && store properties
            ChoiceGroupUtility.loadPropertys(this.mExModeChoice, "TS.ExModeChoice");

            // Dynamically modifie form due to "simple" or "extended" search mode
            bool extMode = this.mExModeChoice.isSelected(0);
            // mExModeChoice exists only after the first setItems call, so the form is always built
            // in simple mode first and rebuilt in extended mode when the stored option is
            // selected; the rebuild reuses the existing choice groups but creates a fresh type
            // choice.
            if (extMode)
            {
                this.setItems(true);
            }
        }

        /// <summary>
        /// Called from SearchTask.init after each search; when a non-empty result exists it adds a
        /// menu entry calling back TrackSearch.mThis with argument 2, and adds it again if the menu
        /// no longer holds the stored entry.
        /// </summary>
        public virtual void updateLastSearchItems()
        {
            IMenu menu = TrackSearch.mApp.getSearchMenu();
            if (TrackSearchDialog.hasLastSearchResult())
            {
                if ((TrackSearchDialog.mResItem == null) || !menu.contains(TrackSearchDialog.mResItem))
                {
                    TrackSearchDialog.mResItem = menu.addMenuItem(StringTable.mSearchResult, "search_res.png", "", (IMenuCallback)TrackSearch.mThis, new java.lang.Integer(2));
                    menu.updateItems();
                }
            }
        }

        /// <summary>
        /// Clears the form and appends items in a fixed order: search mode, location field, spacer,
        /// offline option, then either difficulty, distance, duration, sort, type and extended
        /// option, or only type and extended option. Existing choice groups are reused so their
        /// selections survive a rebuild, but the type choice is recreated on every call with the
        /// list for the chosen mode.
        /// </summary>
        public virtual void setItems(bool extMode)
        {
            this.deleteAll();

            // Search mode
            if (this.mOnlineMode == NET_MODE_ONLINE)
            {
                // The mode list is chosen by online mode only when the group is first created;
                // later rebuilds keep the list already built.
                if (this.mSearchModeChoice == null)
                {
                    this.mSearchModeChoice = ItemFactory.createChoiceGroupWithLineBreak(StringTable.mSearchTerm, ChoiceGroup.POPUP, TrackDB.SEARCH_MODE_STRINGS, null);
                }
            }
            else
            {
                if (this.mSearchModeChoice == null)
                {
                    this.mSearchModeChoice = ItemFactory.createChoiceGroupWithLineBreak(StringTable.mSearchTerm, ChoiceGroup.POPUP, TrackDB.SEARCH_MODE_STRINGS_OFFLINE, null);
                }
            }
            this.append(this.mSearchModeChoice);

            // Coordinate
            if (this.mCoordinate == null)
            {
                if (this.mLocationSearchField == null)
                {
                    this.mLocationSearchField = ItemFactory.createTextFieldWithLineBreak(null, "", 32, TextField.ANY);
                }
                // Without a coordinate the map-centre and GPS modes have no origin, so the default
                // becomes index 3 online or 2 offline, the text-entry modes that itemStateChanged
                // clears the field for.
                if (this.mOnlineMode == NET_MODE_ONLINE)
                {
                    this.mSearchModeChoice.setSelectedIndex(3, true);
                }
                else
                {
                    this.mSearchModeChoice.setSelectedIndex(2, true);
                }
            }
            else
            {
                // With a coordinate the field is recreated on every rebuild holding the coordinate
                // text, and mode 0 (map centre) is selected.
                this.mLocationSearchField = ItemFactory.createTextFieldWithLineBreak(null, mCoordinate.ToString(), 32, TextField.ANY);
                this.mSearchModeChoice.setSelectedIndex(0, true);
            }
            this.append(this.mLocationSearchField);

            this.append(new Spacer(10, 10));

            // Order / sort / doku / ...
            if (this.mDifficultyChoice == null)
            {
                this.mDifficultyChoice = ItemFactory.createChoiceGroupWithLineBreak(StringTable.mDifficulty, ChoiceGroup.POPUP, TrackDB.DIFFICULTY, null);
            }
            if (this.mDistanceChoice == null)
            {
                this.mDistanceChoice = ItemFactory.createChoiceGroupWithLineBreak(StringTable.mAroundCircle, ChoiceGroup.POPUP, TrackDB.DISTANCE, null);
            }
            // Distance is reset to index 3 on each rebuild, before loadChoiceSettings gets the
            // chance to restore a stored selection.
            this.mDistanceChoice.setSelectedIndex(3, true);
            if (this.mDurationChoice == null)
            {
                this.mDurationChoice = ItemFactory.createChoiceGroupWithLineBreak(StringTable.mTrackStatistic_Duration, ChoiceGroup.POPUP, TrackDB.DURATION, null);
            }
            if (this.mSortChoice == null)
            {
                this.mSortChoice = ItemFactory.createChoiceGroupWithLineBreak(StringTable.mSortAbout, ChoiceGroup.POPUP, TrackDB.SORT, null);
            }
            if (this.mExModeChoice == null)
            {
                this.mExModeChoice = ItemFactory.createChoiceGroupWithLineBreak(StringTable.mWmList_Options, ChoiceGroup.IMPLICIT, new string[]{StringTable.mCmdSucheErweitert}, null);
            }
            if (this.mOfflineChoice == null)
            {
                this.mOfflineChoice = ItemFactory.createChoiceGroupWithLineBreak(StringTable.mOffline, ChoiceGroup.IMPLICIT, new string[] { StringTable.mCmdSucheLokal }, null);
                // The offline option starts out matching the mode the dialog was opened with;
                // search reads it and switches to offline when it is checked.
                this.mOfflineChoice.setSelectedIndex(0, this.mOnlineMode == NET_MODE_OFFLINE);
            }
            ItemFactory.append(this, this.mOfflineChoice);

            if (extMode)
            {
                // Row 0 of TYPE_EX supplies the extended type labels, while append uses row 1,
                // indexed by each item's mTypeIdx, as icon names.
                this.mTypeChoice = ItemFactory.createChoiceGroupWithLineBreak(StringTable.mSportsType, ChoiceGroup.IMPLICIT, TrackDB.TYPE_EX[0], null);

                ItemFactory.append(this, mDifficultyChoice);
                ItemFactory.append(this, mDistanceChoice);
                ItemFactory.append(this, mDurationChoice);
                ItemFactory.append(this, mSortChoice);
                ItemFactory.append(this, mTypeChoice);
                ItemFactory.append(this, mExModeChoice);
            }
            else
            {
                this.mTypeChoice = ItemFactory.createChoiceGroupWithLineBreak(StringTable.mSportsType, ChoiceGroup.IMPLICIT, TrackDB.TYPE[0], null);

                ItemFactory.append(this, mTypeChoice);
                ItemFactory.append(this, mExModeChoice);
            }

            // Load previous "online" and "expert" choice
            this.loadChoiceSettings();
        }

        /// <summary>
        /// Restores the selections of seven choice groups from the same "TS." keys
        /// storeChoiceSettings writes; the extended-mode option is loaded and stored separately in
        /// the constructor and itemStateChanged. setItems calls this last, so anything restored
        /// here replaces the defaults set there.
        /// </summary>
        public virtual void loadChoiceSettings()
        {
            ChoiceGroupUtility.loadPropertys(this.mSearchModeChoice, "TS.SearchModeChoice");
            ChoiceGroupUtility.loadPropertys(this.mDifficultyChoice, "TS.DifficultyChoice");
            ChoiceGroupUtility.loadPropertys(this.mDistanceChoice, "TS.DistanceChoice");
            ChoiceGroupUtility.loadPropertys(this.mDurationChoice, "TS.DurationChoice");
            ChoiceGroupUtility.loadPropertys(this.mSortChoice, "TS.SortChoice");
            ChoiceGroupUtility.loadPropertys(this.mOfflineChoice, "TS.OfflineChoice");
            ChoiceGroupUtility.loadPropertys(this.mTypeChoice, "TS.TypeChoice");
        }

        /// <summary>
        /// Called when a search starts and on Back, so the selections are saved even when no search
        /// runs.
        /// </summary>
        public virtual void storeChoiceSettings()
        {
            ChoiceGroupUtility.storePropertys(this.mSearchModeChoice, "TS.SearchModeChoice");
            ChoiceGroupUtility.storePropertys(this.mDifficultyChoice, "TS.DifficultyChoice");
            ChoiceGroupUtility.storePropertys(this.mDistanceChoice, "TS.DistanceChoice");
            ChoiceGroupUtility.storePropertys(this.mDurationChoice, "TS.DurationChoice");
            ChoiceGroupUtility.storePropertys(this.mSortChoice, "TS.SortChoice");
            ChoiceGroupUtility.storePropertys(this.mOfflineChoice, "TS.OfflineChoice");
            ChoiceGroupUtility.storePropertys(this.mTypeChoice, "TS.TypeChoice");
        }

        /// <summary>
        /// True only when a last search exists and is not empty; append and initResultsList read
        /// mLastSearch without checking for null and rely on this or on a finished search.
        /// </summary>
        public static bool hasLastSearchResult()
        {
            if ((TrackSearchRequest.mLastSearch != null) && !TrackSearchRequest.mLastSearch.isEmpty())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shows the stored results page again through append(2) without a new search, returning
        /// false when there is nothing to show.
        /// </summary>
        public virtual bool fillLastSearchResult()
        {
            if (TrackSearchDialog.hasLastSearchResult())
            {
                // Set is shown == FALSE to give the completion process
                // thru while out of the "while(!mIsShown)" loop!
                mIsShown = false;
                // Append last search result to result list
                append(2);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only the search-mode and extended-option groups are handled; any search-mode change
        /// first drops the location listener and the ticker, so a pending GPS wait ends before the
        /// new mode is applied.
        /// </summary>
        public virtual void itemStateChanged(Item item)
        {
            // Search Mode
            if ((object)item == (object)mSearchModeChoice)
            {
                ChoiceGroup choice = (ChoiceGroup)item;
                IProvider provider = TrackSearch.mApp.getProvider();

                // Remove location-listener
                if (provider != null)
                {
                    provider.removeLocationListener(this);
                }
                this.setTicker(null);

                // Retrieve current state
                int state = choice.getSelectedIndex();
                // Index 0 refills the field right away from mCoordinate through run, index 1
                // starts waiting for a GPS fix, and indexes 2 and 3 clear the field for typing.
                switch (state)
                {
                    // Is map-center
                    case 0:
                        {
                            // Run...
                            this.run();
                            break;
                        }
                    // Is gps
                    case 1:
                        {
                            // GPS...
                            try
                            {
                                if (provider != null)
                                {
                                    // GPS is opened before the listener is registered, and the
                                    // ticker shows the wait until locationUpdated delivers a fix.
                                    TrackSearch.mApp.openGPS();

                                    // Register location-listener
                                    provider.addLocationListener(this);
                                    this.setTicker(new Ticker(StringTable.mSearchForSatellits));
                                }
                            }
                            catch (Exception e)
                            {
                                // If opening GPS throws, the listener and ticker are removed again
                                // so the form is not left waiting for a fix that will never
                                // arrive.
                                if (provider != null)
                                {
                                    provider.removeLocationListener(this);
                                    this.setTicker(null);
                                }
                                Log.logErrorNoUi("GPS Connect", e);
                            }
                            break;
                        }
                    // Is map-search
                    case 2:
                        {
                            // The text modes clear any coordinate text left in the field so the
                            // user types a fresh term.
                            mLocationSearchField.setConstraints(TextField.ANY);
                            mLocationSearchField.setString("");
                            break;
                        }
                    // Is name-search
                    case 3:
                        {
                            mLocationSearchField.setConstraints(TextField.ANY); 
                            mLocationSearchField.setString("");
                            break;
                        }
                }
            }
            // Search Mode Extended
            else if ((object)item == (object)mExModeChoice)
            {
                // Modify form...
                this.setItems(mExModeChoice.isSelected(0));
                // Store choice
                ChoiceGroupUtility.storePropertys(this.mExModeChoice, "TS.ExModeChoice");
                // Force repaint...
                GuiMaster.getDefaultDisplay().setCurrent(this);
            }
        }

        public virtual int getPriority()
        {
            return 1;
        }

        /// <summary>
        /// Runnable: updates the location field from the current coordinate
        /// </summary>
        public virtual void run()
        {
            // With no coordinate the map and GPS modes cannot be used, so the selection reverts to
            // the text mode for the current net mode and the field is cleared; otherwise the field
            // shows the coordinate. Clearing the ticker at the end also ends the GPS waiting
            // message.
            if (this.mCoordinate == null)
            {
                if (this.mOnlineMode == NET_MODE_ONLINE)
                {
                    this.mSearchModeChoice.setSelectedIndex(3, true);
                }
                else
                {
                    this.mSearchModeChoice.setSelectedIndex(2, true);
                }
                this.mLocationSearchField.setConstraints(TextField.ANY);
                this.mLocationSearchField.setString("");	
            }
            else
            {
                this.mLocationSearchField.setString(mCoordinate.ToString());
                this.mLocationSearchField.setConstraints(TextField.ANY);
            }
            this.setTicker(null);
        }

        /// <summary>
        /// Provider location updated
        ///  -> GPS-Search (Search-Mode)
        /// </summary>
        /// <param name="provider"></param>
        /// <param name="gps_information"></param>
        public virtual void locationUpdated(LocationProvider provider, ILocation gps_information)
        {
            // Acts only on a non-null location from a provider in the ACTIVE state; once a
            // coordinate is stored, run is handed to GuiMaster.callSerially instead of being
            // called here, and the listener is removed so only the first fix is used.
            if ((provider != null) && (gps_information != null))
            {
                int state = provider.getState();
                if (state == ELocationProviderState.ACTIVE)
                {
                    this.mCoordinate = gps_information.getLocation();
                    // Call run serial
                    if (this.mCoordinate != null)
                    {
                        GuiMaster.callSerially(this);
                        provider.removeLocationListener(this);
                    }
                }
            }
        }

        /// <summary>
        /// Stops GPS listening, clears the ticker and returns the display to the layer canvas;
        /// dropping the results list is left to commandAction.
        /// </summary>
        public override void hide()
        {
            IProvider provider = TrackSearch.mApp.getProvider();
            if (provider != null)
            {
                provider.removeLocationListener(this);
            }
            this.setTicker(null);
			GuiMaster.getDefaultDisplay().setCurrent(GuiMaster.getInstance().mLayerCanvas);
        }

        public virtual string getPluginDir()
        {
            // For an app directory "d" and plugin name "P" this gives "d/P", with the slash added
            // by ensureSlashAtTheEnd only when it is missing.
            return StringHelper.ensureSlashAtTheEnd(TrackSearch.mApp.getDirectory("app")) + TrackSearch.getPluginName();
        }

        /// <summary>
        /// Needs a non-null mLastSearch for the title, which is used only when a new list is
        /// created; an existing list in the old layout is emptied and kept.
        /// </summary>
        public virtual void initResultsList()
        {
            string title = TrackSearchRequest.mLastSearch.wasLastSearchOnline() ? StringTable.mSearchResult + " " + StringTable.mWithNetwork : StringTable.mSearchResult + " " + StringTable.mWithoutNetwork;

            if ((TrackSearch.mThis.mResultsList != null) && !TrackSearch.mThis.mResultsList.isNewLayout())
            {
                TrackSearch.mThis.mResultsList.deleteAll();
            }
            else
            {
                TrackSearch.mThis.mResultsList = new RichList(title, List.EXCLUSIVE);
            }
            // The results list sends its commands to this dialog, so paging, Back and item
            // selection all go through commandAction.
            TrackSearch.mThis.mResultsList.setCommandListener(this);
            TrackSearch.mThis.mResultsList.setFitPolicy(1);

            // Paging commands are removed here and added again by append only when a previous or
            // next page exists.
            TrackSearch.mThis.mResultsList.removeCommand(CMD_PREVIOUS);
            TrackSearch.mThis.mResultsList.removeCommand(CMD_NEXT);
            TrackSearch.mThis.mResultsList.addCommand(CMD_BACK);
            TrackSearch.mThis.mResultsList.addCommand(CMD_NEW_SEARCH);
            // Cleared so OpenTourTask cannot reuse a track from an earlier list as if it were the
            // current item.
            mCurTrackContent = null;
        }

        /// <summary>
        /// appendList
        /// </summary>
        /// <param name="mode">
        /// (1) Previous search result set
        /// (2) Current search result set
        /// (3) Next search result set
        /// </param>
        public virtual void append(int mode)
        {
            // Rebuilds the list for the page chosen by mode and moves the shared mStartIdx and
            // mEndIdx window; with a page size of 10 and 25 results, pages cover 0–10, 10–20 and
            // 20–25.
            this.initResultsList();

            int size = TrackSearchRequest.mLastSearch.size();
            Image icon = null;

            switch (mode)
            {
                case 1:
                    {
                        // Previous page: the old start becomes the end and the start drops by one
                        // page, clamped at 0; from start 20 with page size 10 the window becomes
                        // 10–20.
                        TrackSearchRequest.mLastSearch.mEndIdx = TrackSearchRequest.mLastSearch.mStartIdx;
                        TrackSearchRequest.mLastSearch.mStartIdx -= TrackSearch.DISP_LIST_SIZE;
                        if (TrackSearchRequest.mLastSearch.mStartIdx < 0)
                        {
                            TrackSearchRequest.mLastSearch.mStartIdx = 0;
                        }
                        if (TrackSearchRequest.mLastSearch.mStartIdx > 0)
                        {
                            TrackSearch.mThis.mResultsList.addCommand(CMD_PREVIOUS);
                            icon = Icons.getDialogIcon("move.png");
                            icon = Image.createImage(icon, 0, 0, icon.getWidth(), icon.getHeight(), Sprite.TRANS_ROT90);

                            TrackSearch.mThis.mResultsList.appendEx(new ListItem(CMD_PREVIOUS.getLabel(), icon));
                            mOffset = 1;
                        }
                        else
                        {
                            mOffset = 0;
                        }
                        break;
                    }
                case 3:
                    {
                        // Next page, or the first page after a search: the new start is the old
                        // end, and the end is then worked out below.
                        TrackSearchRequest.mLastSearch.mStartIdx = TrackSearchRequest.mLastSearch.mEndIdx;
                        break;
                    }
            }

            if (mode == 2 || mode == 3)
            {
                // The end is one page past the start, capped at the result count; start 20 with
                // page size 10 and 25 results gives end 25.
                TrackSearchRequest.mLastSearch.mEndIdx = TrackSearchRequest.mLastSearch.mStartIdx + TrackSearch.DISP_LIST_SIZE;
                if (TrackSearchRequest.mLastSearch.mEndIdx > size)
                {
                    TrackSearchRequest.mLastSearch.mEndIdx = size;
                }


                // A leading "previous" row is added only when results exist before the start, and
                // mOffset records that the item rows are shifted down by one.
                if (TrackSearchRequest.mLastSearch.mStartIdx > 0)
                {
                    TrackSearch.mThis.mResultsList.addCommand(CMD_PREVIOUS);
                    icon = Icons.getDialogIcon("move.png");
                    icon = Image.createImage(icon, 0, 0, icon.getWidth(), icon.getHeight(), Sprite.TRANS_ROT90);

                    TrackSearch.mThis.mResultsList.appendEx(new ListItem(CMD_PREVIOUS.getLabel(), icon));
                    mOffset = 1;
                }
                else
                {
                    mOffset = 0;
                }
            }

            // Read once for the whole page, as every row's icon uses it.
            bool bProvidedMapContains = Permissions.getPERMISSION_MAP_LIC(0);

            for (int i = TrackSearchRequest.mLastSearch.mStartIdx; i < TrackSearchRequest.mLastSearch.mEndIdx; i++)
            {
				TrackItem item = TrackSearchRequest.mLastSearch.getItem(i);

				if (item != null) {
					// Icons come from the TYPE_EX[1] names for the item type; the last argument
					// marks tours that are not free when the map licence is missing, and "wp.png"
					// is used when no icon is found.
					icon = Icons.getIcon (TrackDB.TYPE_EX [1] [item.mTypeIdx], true, true, !item.isFreeTour () && !bProvidedMapContains);
					if (icon == null) {
						icon = Icons.getDialogIcon ("wp.png");
					}
					string text = "";
					if (null != mCoordinate && null != item.mLocation) {

						// Distance is shown in whole kilometres, the cast cutting off the
						// fraction; a distance of 12345 gives 12.
						int dist = (int)(mCoordinate.distance (item.mLocation) / 1000);
						text = " [" + StringTable.mDistance + " " + dist + "km]";
					}
                // The row text is the item's string form plus the optional distance suffix; the
                // next two arguments are the item's experience and difficulty, each raised by one.
                ListItem listItem = new ListItem(item.mName, icon, item + text, item.mExperience + 1, item.mDifficulty + 1);
					listItem.mCommands = mItemCommands;
                TrackSearch.mThis.mResultsList.appendEx(listItem);
				}
            }

            // A trailing "next" row and command appear only while results remain past the end of
            // the window.
            if (TrackSearchRequest.mLastSearch.mEndIdx < size)
            {
                TrackSearch.mThis.mResultsList.addCommand(CMD_NEXT);
                TrackSearch.mThis.mResultsList.appendEx(new ListItem(CMD_NEXT.getLabel(), Icons.getDialogIcon("move.png")));
            }

            int c = TrackSearch.mThis.mResultsList.size();
            // The first row is selected only when the list has more than one row.
            if (c > 1)
            {
                TrackSearch.mThis.mResultsList.setSelectedIndex(0, true);
            }

            GuiMaster.getDefaultDisplay().setCurrent(TrackSearch.mThis.mResultsList);
        }

        /// <summary>
        /// Ignores repeated presses while a ticker is shown, switches to offline when the offline
        /// option is checked, builds the request and stores the selections. Online mode 3 searches
        /// place names first, and every other case searches tracks directly. Nothing in this class
        /// sets mOnlineMode back to online afterwards.
        /// </summary>
        public virtual void search()
        {
            if (this.getTicker() != null)
            {
                return;
            }

            mTicker.setString(StringTable.mSearchHasStarted);
            This.setTicker(mTicker);

            if (mOfflineChoice.isSelected(0))
            {
                mOnlineMode = NET_MODE_OFFLINE;
            }
            this.fillSearchRequest();

            bool searchViaOrtssuche = false;
            if (mOnlineMode == NET_MODE_ONLINE)
            {
                if (TrackSearchRequest.mLastSearch.mSearchMode == 3)
                {
                    searchViaOrtssuche = true;
                }
            }

            this.storeChoiceSettings();

            if (searchViaOrtssuche)
            {
                searchInternalViaOrtssuche();
            }
            else
            {
                this.searchInternal();
            }
        }

        public virtual void searchInternalViaOrtssuche()
        {
            // The place dialog skips map selection and picks the entry on its own when there is
            // only one; it reports back to this owner through openMap and hide.
            LocationSearchDialog dialog = new ResultLocationSearchDialog(LocationSearchDialog.FLAG_NO_MAP_SELECTION | LocationSearchDialog.FLAG_AUTO_CHOOSE_IF_ONE_ENTRY, StringTable.mMultiPOIs, this);

            VectorNS dirs = new VectorNS();
            // Places are searched only in the "/net" directory.
            dirs.addElement("/net");
            dialog.load(dirs);
            // The typed text stored by fillSearchRequest is the place query.
            dialog.searchDirect(TrackSearchRequest.mLastSearch.mSearchLocation);
        }

        public virtual void searchInternal()
        {
            // Restores the busy ticker when it has been cleared, as can happen on the place-search
            // path, so a second search press is still blocked.
            if (This.getTicker() == null)
            {
                mTicker.setString(StringTable.mSearchHasStarted);
                This.setTicker(mTicker);
            }

            // SearchTask.init runs the search for the owner's net mode and SearchTask.show
            // presents results or errors.
            Executor.exec(new SearchTask(this));
        }

        /// <summary>
        /// Fills a new search request with the appropriate settings.
        /// The search reqeust is stored in TrackSearchRequest.mLastSearch.
        /// </summary>
        public virtual void fillSearchRequest()
        {
            // Builds a fresh request each time and replaces the static mLastSearch, so paging
            // state from the previous search is discarded.
            TrackSearchRequest currentSearch = new TrackSearchRequest();

            currentSearch.mSearchMode = this.mSearchModeChoice.getSelectedIndex();
            currentSearch.mSearchSort = this.mSortChoice.getSelectedIndex();
            // Selected indexes are turned into search values through the matching TrackDB *_VAL
            // arrays; choosing entry 2 of the duration list sends DURATION_VAL[2].
            currentSearch.mSearchDuration = TrackDB.DURATION_VAL[this.mDurationChoice.getSelectedIndex()];
            currentSearch.mSearchDifficulty = TrackDB.DIFFICULTY_VAL[this.mDifficultyChoice.getSelectedIndex()];
            currentSearch.mSearchDistance = TrackDB.DISTANCE_VAL[this.mDistanceChoice.getSelectedIndex()];
            // Modes 0 and 1 send the coordinate formatted by ToString(3) and need a non-null
            // mCoordinate, which commandAction checks before searching in those modes; other modes
            // send the typed text.
            currentSearch.mSearchLocation = currentSearch.mSearchMode == 0 || currentSearch.mSearchMode == 1 ? this.mCoordinate.ToString(3) : this.mLocationSearchField.getString();
            currentSearch.mHasLicense = LicenseManager.me().isTourenserviceLicense();

            // Every checked type adds its bit to mSearchType; with types 0 and 2 checked the value
            // is TYPE_VAL[0] | TYPE_VAL[2].
            bool[] types = new bool[mTypeChoice.size()];
            mTypeChoice.getSelectedFlags(types);
            for (int i = 0; i < types.Length; i++)
            {
                if (types[i])
                {
                    currentSearch.mSearchType |= TrackDB.TYPE_VAL[i];
                }
            }
            // store
            TrackSearchRequest.mLastSearch = currentSearch;
            ChoiceGroupUtility.storePropertys(this.mTypeChoice, "TS.TypeChoice");
        }

        /// <summary>
        /// Handles commands from both the form and the results list, told apart by reference; any
        /// exception is printed and swallowed so a failing action does not leave this listener.
        /// </summary>
        public virtual void commandAction(Command c, Displayable d)
        {
            try
            {
                // Back
                if ((object)c == (object)CMD_BACK)
                {
                    // Back from the results list returns to the form while mIsShown is set; any
                    // other Back closes the dialog and drops the results list so the next
                    // initResultsList creates a new one.
                    if ((object)d == (object)TrackSearch.mThis.mResultsList && mIsShown)
                    {
                        GuiMaster.getDefaultDisplay().setCurrent(this);
                    }
                    else
                    {
                        hide();
                        TrackSearch.mThis.mResultsList = null;
                    }

                    // Remove location-listener
                    IProvider provider = TrackSearch.mApp.getProvider();
                    if (provider != null)
                    {
                        provider.removeLocationListener(this);
                    }
                    this.setTicker(null);

                    // Selections are saved on every Back, whichever screen it came from.
                    storeChoiceSettings();
                }
                // Search
                else if ((object)c == (object)CMD_SEARCH)
                {
                    // Text modes search at once; map and GPS modes search only once a coordinate
                    // exists, after stopping the GPS listener and clearing its ticker so the
                    // ticker guard in search does not block.
                    int state = mSearchModeChoice.getSelectedIndex();
                    if (state != 0 && state != 1)
                    {
                        search();
                    }
                    else
                    {
                        if (mCoordinate != null)
                        {
                            IProvider provider = TrackSearch.mApp.getProvider();
                            if (provider != null)
                            {
                                provider.removeLocationListener(this);
                            }
                            this.setTicker(null);
                            search();
                        }
                    }
                }
                // New search...
                else if ((object)c == (object)CMD_NEW_SEARCH)
                {
                    TrackSearch.askOnOffline();
                }
                else if ((object)c == (object)CMD_NEXT)
                {
                    this.append(3);
                }
                else if ((object)c == (object)CMD_PREVIOUS)
                {
                    this.append(1);
                }
                else if ((object)d == (object)TrackSearch.mThis.mResultsList)
                {
                    // Paging rows are recognised by comparing their label with the command labels,
                    // since they sit in the same list as the results.
                    int i = TrackSearch.mThis.mResultsList.getSelectedIndex();
                    if (TrackSearch.mThis.mResultsList.getString(i).Equals(CMD_NEXT.getLabel()))
                    {
                        this.append(3);
                    }
                    else if (TrackSearch.mThis.mResultsList.getString(i).Equals(CMD_PREVIOUS.getLabel()))
                    {
                        this.append(1);
                    }
                    else
                    {
                        // Ignores selections while a tour is loading, as reported through
                        // progressIsActive.
                        if (progressIsActive)
                        {
                            return;
                        }
                        // Maps the row back to a result: with mOffset 1 and mStartIdx 10, row 3
                        // gives item 12.
                        int index = (TrackSearch.mThis.mResultsList.getSelectedIndex() - mOffset) + TrackSearchRequest.mLastSearch.mStartIdx;
                        TrackItem it = TrackSearchRequest.mLastSearch.getItem(index);
                        if (it != null)
                        {
                            UITask uiTask = new OpenTourTask(it, c, this);

                            bool bProvidedMapContains = Permissions.getPERMISSION_MAP_LIC(0);
                            // Tours that are not free need the map licence; without it the licence
                            // dialog receives the task instead of running it, and each path raises
                            // its own analytics counter.
                            if (!it.isFreeTour() && !bProvidedMapContains)
                            {
                                TrackSearch.showTourLicenseDialog(uiTask);
                                ApemapAnalytics.values().mLicenseTourCount++;
                            }
                            else
                            {
                                Executor.exec(uiTask);
                                ApemapAnalytics.values().mOpenTourCount++;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionEx.printStackTrace(e);
            }

            return;
        }

        /// <summary>
        /// Place-search dialog whose chosen result starts a track search from that point instead of
        /// opening a map.
        /// </summary>
        public class ResultLocationSearchDialog : LocationSearchDialog
        {
            private readonly TrackSearchDialog mOwner;

            public ResultLocationSearchDialog(TrackSearchDialog owner)
            {
                this.mOwner = owner;
            }

            public ResultLocationSearchDialog(int flags, string title, TrackSearchDialog owner)
                : base(flags, title)
            {
                this.mOwner = owner;
            }

            public override void hide()
            {
                // Closing the place dialog gives the form back its command listener, clears the
                // ticker and shows the form again.
                mOwner.This.setCommandListener(mOwner.This);
                mOwner.This.setTicker(null);
                GuiMaster.getDefaultDisplay().setCurrent(mOwner.This);
            }

            public override MapDescriptorBase getOpenedMap()
            {
                // Reports that no map is open.
                return null;
            }

            public override bool openMap(MapDescriptorBase map, Coordinate point)
            {
                // The chosen point replaces the typed text in the stored request and the mode
                // becomes 0 (map centre), so the track search runs around that point; no map is
                // opened and true is returned.
                GuiMaster.getDefaultDisplay().setCurrent(mOwner.This);

                TrackSearchRequest.mLastSearch.mSearchMode = 0;
                TrackSearchRequest.mLastSearch.mSearchLocation = point.ToString(3);

                mOwner.searchInternal();

                return true;
            }
        }

        /// <summary>
        /// Runs the current mLastSearch and then shows its first page or an error.
        /// </summary>
        public class SearchTask : UITask
        {
            private readonly TrackSearchDialog mOwner;

            public SearchTask(TrackSearchDialog owner)
            {
                this.mOwner = owner;
            }

            public SearchTask(bool flag, TrackSearchDialog owner)
                : base(flag)
            {
                this.mOwner = owner;
            }

            public override void init()
            {
                // The net mode is read when the task runs, so an offline switch made in search
                // applies.
                if (mOwner.mOnlineMode == NET_MODE_ONLINE)
                {
                    TrackSearchRequest.mLastSearch.searchOnline();
                }
                else
                {
                    TrackSearchRequest.mLastSearch.searchOffline();
                }

                mOwner.updateLastSearchItems();
            }

            /// <summary>
            /// Restores the form's command listener and clears the busy ticker before showing
            /// results, so another search can start.
            /// </summary>
            public override void show()
            {
                mOwner.setCommandListener(mOwner.This);
                mOwner.This.setTicker(null);

                if (mErr == null)
                {
                    // An empty result shows a single plain "no results" row, added with append
                    // rather than appendEx.
                    if (TrackSearchRequest.mLastSearch.size() == 0)
                    {
                        mOwner.initResultsList();
                        TrackSearch.mThis.mResultsList.append(StringTable.mLocSearchDlg_NoResults, null);
                        GuiMaster.getDefaultDisplay().setCurrent(TrackSearch.mThis.mResultsList);
                    }
                    else
                    {
                        // append(3) sets the first window from the request's end index and builds
                        // the page.
                        mOwner.This.append(3);
                    }
                }
                else
                {
                    if (mErr is InvalidFileVersionException)
                    {
                        // An InvalidFileVersionException also makes the application reload the
                        // net-maps GUI before the error is logged.
                        Application.getInstance().reloadNetMapsGui(true);
                    }

                    ExceptionEx.printStackTrace(mErr);
                    // The logged message differs for online and offline searches.
                    if (mOwner.mOnlineMode == NET_MODE_ONLINE)
                    {
                        Log.logError(StringTable.mError_0159, mErr);
                    }
                    else
                    {
                        Log.logError(StringTable.mError_0160, mErr);
                    }
                }
            }
        }

        /// <summary>
        /// Loads a chosen tour and opens it on a map that covers it, or shows its document when it
        /// is already the current tour.
        /// </summary>
        public class OpenTourTask : UITask
        {
            private readonly TrackItem it;

            private readonly Command c;

            private readonly TrackSearchDialog mOwner;

            public OpenTourTask(TrackItem it, Command c, TrackSearchDialog owner)
            {
                this.it = it;
                this.c = c;
                this.mOwner = owner;
            }

            public OpenTourTask(bool flag, TrackItem it, Command c, TrackSearchDialog owner)
                : base(flag)
            {
                this.it = it;
                this.c = c;
                this.mOwner = owner;
            }

            /// <summary>
            /// A non-null title marks loading as active and null ends it; when the phone reports
            /// flag 512 the progress is a ticker on the given screen, otherwise the global progress
            /// animation is used.
            /// </summary>
            public virtual void setProgress(Displayable disp, string title)
            {
                mOwner.progressIsActive = !(title == null);
                bool flag = PhoneInfo.getPhone().IsFlagSet(512);

                if (flag)
                {
                    if (title != null)
                    {
                        disp.setTicker(new Ticker(title));
                    }
                    else
                    {
                        disp.setTicker(null);
                    }
                    return;
                }
                if (title != null)
                {
                    GuiMaster.startProgressAnimationTicker(true, title);
                }
                else
                {
                    GuiMaster.startProgressAnimationTicker(false, null);
                }
            }

            public override void create()
            {
                this.setProgress(TrackSearch.mThis.mResultsList, StringTable.mLoadTour);
            }

            public override void init()
            {
                TrackSearchContent foTrackSearchContent = new TrackSearchContent(it);
                // state is true for the info command, for lists not shown as widgets, and for full
                // widget mode; it decides the document shortcut below and is passed on to
                // openTrackApp.
                bool state = ((object)c == (object)CMD_INFO || !VisualisationMode.DisplayAsWidget.isEqual(TrackSearch.mThis.mResultsList.getVisualisationModeEx()) || TrackSearch.mThis.mResultsList.isWidgetModeFull());
                // Picking the current tour again under those conditions builds and shows its
                // document instead of reloading the track.
                if (state && (mOwner.mCurTrackContent != null) && ((object)(mOwner.mCurTrackContent.mItem)).Equals(it))
                {
                    string lsResUrl = TrackUtil.getFullPathDocumentUrl(mOwner.mCurTrackContent.mTrack);

                    Document.buildAndShowDocumentAsync(lsResUrl, 0, TrackDB.getTypeIcon(mOwner.mCurTrackContent.mTrack.mTypeIdx), TrackDB.getTypeString(mOwner.mCurTrackContent.mTrack.mTypeIdx));
                }
                else
                {
                    // When loadTrack fails nothing else happens here; show then only ends the
                    // progress display.
                    if (foTrackSearchContent.loadTrack())
                    {
                        Coordinate firstPoint = foTrackSearchContent.mTrack.getTrackPoint(0);

                        bool isOnCurrentMap = false;
                        // The type index comes from the search item, since the loaded track is
                        // given the item's type.
                        foTrackSearchContent.mTrack.mTypeIdx = it.mTypeIdx;

                        // If the user cancelled the progress animation, no map switch or track
                        // opening takes place.
                        if (!GuiMaster.isProgressAnimationCanceled())
                        {
                            MapDescriptorBase switch_to_map = null;

                            // Is trackpoint on current map? => no need to switch maps
                            MapDescriptor openedMap = TrackSearch.mApp.getMap().getOpenedMapZoom();
                            // Map search order: the open map when it contains the first point,
                            // then a map found by the track's bounding box, then the first map
                            // filterMaps returns for the first point.
                            if ((openedMap != null) && openedMap.containsLocation(firstPoint))
                            {
                                isOnCurrentMap = true;
                            }

                            // Is a map on tour?
                            if (!isOnCurrentMap)
                            {
                                MapLoader.MapEntry better_map = MapLoader.findMap(foTrackSearchContent.mTrack.getTopLeft(), foTrackSearchContent.mTrack.getBottomRight());
                                if (better_map != null)
                                {
                                    switch_to_map = MapLoader.getAtlasNet(better_map);
                                    if (switch_to_map != null)
                                    {
                                        isOnCurrentMap = true;
                                    }
                                }

                                if (!isOnCurrentMap)
                                {
                                    MapDescriptorBase[] maps = MapAtlas.filterMaps(MapAtlas.getMaps(3), firstPoint);

                                    if ((maps != null) && maps.Length > 0)
                                    {
                                        switch_to_map = maps[0];
                                        if (switch_to_map != null)
                                        {
                                            isOnCurrentMap = true;
                                        }
                                    }
                                }
                            }

                            // Is map switch servall possible?
                            if (!isOnCurrentMap)
                            {
                                // With no usable map the task throws, and show receives the error
                                // through mErr.
                                throw new Exception(StringTable.mNoMapFound);
                            }

                            // The open track is closed before any map switch.
                            Application.getInstance().getTrack().closeTrackApp();
                            // A found map is cast to MapAtlas, given map index 2 and opened in 2D
                            // centred on the first track point.
                            if (switch_to_map != null)
                            {
                                ((MapAtlas)switch_to_map).setCurrentMapIdx(2);
                                Application.getInstance().openMap(switch_to_map, firstPoint, IMapLayerImpl.EMapType.MAP_TYPE_2D);
                            }

                            // Waiting..
                            try
                            {
                                // A short pause after the map switch before opening the track; an
                                // interrupt is ignored.
                                Thread.sleep(50);
                            }
                            catch (Exception)
                            {
                            }

                            // Open track...
                            foTrackSearchContent.mTrack.setPrintName(it.mName);
                            // The print name is set to the search item's name before the track is
                            // opened by direct user action.
                            TrackSearch.mApp.getTrack().openTrackApp(foTrackSearchContent.mTrack, state, OpenTrackReason.ByUserDirectly);
                            // Remembered so a later pick of the same item can show the document
                            // instead.
                            mOwner.mCurTrackContent = foTrackSearchContent;
                            GuiMaster.startProgressAnimationTicker(false, null);
                            GuiMaster.This.mLayerCanvas.repaint();
                        }
                    }
                }
            }

            public override void show()
            {
                // Always ends the progress display first, and offers a retry only for IOException
                // errors.
                this.setProgress(TrackSearch.mThis.mResultsList, null);
                if (mErr != null)
                {
                    Log.logErrorNoUi(StringTable.mError_0162, mErr);
                    ExceptionEx.printStackTrace(mErr);
                    if (mErr is IOException)
                    {
                        UITask task = this;
                        // The yes/no alert reruns this same task through RetryCommandListener.
                        AlertBox.showYesNo(StringTable.mChoiceConnectErr, StringTable.mChoiceConnectErrDetails, new RetryCommandListener(task, mOwner));
                    }
                }
            }

            /// <summary>
            /// Handles the retry alert: the dialog is hidden on either answer, and the task runs
            /// again only on YES.
            /// </summary>
            public class RetryCommandListener : CommandListener
            {
                private readonly UITask ui;

                private readonly TrackSearchDialog mOwner;

                public RetryCommandListener(UITask ui, TrackSearchDialog owner)
                {
                    this.ui = ui;
                    this.mOwner = owner;
                }

                public virtual void commandAction(Command c, Displayable d)
                {
                    mOwner.hide();
                    if ((object)c == (object)AlertBox.YES)
                    {
                        Executor.exec(ui);
                    }
                }
            }
        }
    }
}
