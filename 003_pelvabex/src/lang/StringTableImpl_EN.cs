/*
 * Fills the shared StringTable with English user-interface text. The constructor assigns one value
 * per message: button labels, settings names with their help texts, dialog titles, wording for
 * maps, tracks, GPS and statistics, and numbered error messages. Nothing is computed or read, and
 * the instance keeps no state, so its only lasting effect is the set of values left in the
 * StringTable static members; a later assignment to the same member replaces it. Several
 * conventions run through the values: '@' marks where a value goes, "\n" and "<br>" split lines,
 * HTML entities stand for some characters, and string arrays hold option labels whose position is
 * the choice.
 */
using System;

namespace pelvabex.lang
{
    /// <summary>
    /// Declares nothing besides its constructor, so creating an instance is the whole purpose of
    /// the type. The object can be dropped as soon as construction finishes, because everything it
    /// does lands in StringTable.
    /// </summary>
    public class StringTableImpl_EN : java.lang.ObjectJava
    {
        /// <summary>
        /// Every statement here is an independent assignment to a StringTable member, so line order
        /// carries no meaning. Removing a line leaves that member holding whatever it held before.
        /// Running the constructor again writes the same text, but each new String[] expression
        /// allocates a fresh array. Code that kept a reference to an array from an earlier run
        /// still holds that earlier array, not the new one.
        /// </summary>
        public StringTableImpl_EN()
        {
            // These two messages cover a 3D view that needs a higher license and a map that needs
            // its own license. mPermissionsInfo and mMissingMapLicense further down carry similar
            // wording under other member names, so a change of wording may be needed in both
            // places.
            StringTable.m3D_RalrivelProRequired = "The 3D view is 'ape @ map Pro with 3D' required.";
            StringTable.m3D_MapLicenseRequired = "A license for the current card is required.";
            // mLanguage is a short code and mLanguageName a readable name for this table. Both are
            // ordinary strings set like the rest, so they describe the language of the other
            // values only as long as nothing overwrites part of the table afterwards.
            StringTable.mLanguage = "EN";
            StringTable.mLanguageName = "English";

            // AboutMgr
            StringTable.mRalriVelInfos = "ape @ map information";

            // Common buttons
            StringTable.mCancel = "Break off";
            // The common button words from here to mUndo are short single labels with no '@', line
            // breaks or markup, so they can be placed on buttons or menu entries as they are.
            StringTable.mOk = "Ok";
            StringTable.mYes = "Yes";
            StringTable.mNo = "No";
            StringTable.mInformation = "Information";
            StringTable.mError = "Error";
            StringTable.mSelect = "Selection";
            // The "\n" puts the time hint on a second line. The thirty seconds is fixed prose with
            // no '@', so the text keeps stating that figure whatever time a search really takes;
            // mError_0013, by contrast, takes its timeout value through an '@'.
            StringTable.mSearchGps = "Search for GPS devices\n(Approx. 30 seconds)";
            StringTable.mNoGpsFound = "GpsReader not found!";
            StringTable.mNoGpsSelected = "No GpsReader chosen!";
            // The text ends with "error:" and no trailing space, so anything placed after it
            // touches the colon unless the caller adds a separator. The "\n" splits it into a
            // headline and the label.
            StringTable.mGpsSearchFailed = "Search for GPS devices failed!\nerror:";
            // A two-entry choice list with "One" at index 0 and "From" at index 1. Other lists
            // below use the same two words in a different order: mMapCanvas_MapRotationValues has
            // "From" at 0 and "One" at 1. An index taken from one list must therefore not be used
            // to read a label from the other.
            StringTable.mBooleanChoices = new String[] { "One", "From" };
            StringTable.mConfirm = "Submit";
            // mPropertyReset is worded as a question. The two restart texts that follow are
            // separate members; the second uses "<br><br>" to put its closing question in its own
            // paragraph, so it reads as two paragraphs only in a view that renders HTML breaks.
            StringTable.mPropertyReset = "Do you want to reset this property really?";
            StringTable.mPropertyExit = "This change requires a reboot!";
            StringTable.mPropertyRequiresRestart = "The amended from you settings will take effect when ape @ map is restarted. <br><br> ape @ map end now?";
            StringTable.mEdit = "Edit";
            StringTable.mReset = "Reset";
            StringTable.mExit = "Exit";
            StringTable.mBack = "Back";
            StringTable.mUndo = "Undo";

            // Exit
            StringTable.mExitDuringTrackRecording = "It is recorded just one track.\nWhen you will finish apemap interrupted the track log and resumes only when you apemap start over. <br><br> Exit anyway?";

            // MapUi
            StringTable.mClose = "Close";
            // Several MapUi words are shared with members elsewhere. mSave holds the same text as
            // mCmdPreload, and mDelete shares "Clear" with the mCmdKarteLoeschen family. When
            // tracing where a piece of screen text comes from, search by member name rather than
            // by the English word.
            StringTable.mProperties = "Settings";
            StringTable.mProperty = "Property";
            StringTable.mOpen = "Open";
            StringTable.mSave = "Record";
            StringTable.mDelete = "Clear";
            StringTable.mWaiting = "Wait ...";
            StringTable.mImportant = "Important";
            StringTable.mCreateDirectory = "New Folder";
            StringTable.mRename = "Rename";
            StringTable.mCopy = "Copy";
            StringTable.mCut = "Cut out";
            StringTable.mPaste = "Embed";
            // mSendFile and mSend hold the same text but are separate members, so one can be
            // reworded without touching the other.
            StringTable.mSendFile = "Send";
            StringTable.mSend = "Send";

            // Strings
            StringTable.mLicenseS = "Standard version";
            StringTable.mLicenseV = "Full Version";
            StringTable.mRalrivelDir = "Select Map Directory";
            StringTable.mSearchResult = "Search Results";
            StringTable.mSearchTerm = "Keyword";
            StringTable.mHelp = "Relief";
            StringTable.mAttention = "Caution";
            StringTable.mIgnore = "Lists";
            StringTable.mHint = "Note:";
            StringTable.mMemoryCard = "Memory card";
            StringTable.mDestinationPoint = "Destination";
            // mDestinationPointIn, mHint and similar labels end in a colon with no trailing space.
            // A value shown after them needs its own leading space if one is wanted.
            StringTable.mDestinationPointIn = "Distance:";
            StringTable.mZoom = "Zoom";
            StringTable.mGpsConnection = "GPS connection";
            StringTable.mDifficulty = "Difficulty";
            StringTable.mAroundCircle = "Area";
            StringTable.mSortAbout = "Sort by";
            StringTable.mOffline = "Offline";
            StringTable.mSportsType = "Sport";
            StringTable.mSearchForSatellits = "Search Satellite ...";
            StringTable.mWithNetwork = "with power";
            StringTable.mWithoutNetwork = "without power";
            StringTable.mDistance = "Distance";
            StringTable.mSearchHasStarted = "Search started ...";
            StringTable.mLoadTour = "Load tour ...";
            StringTable.mLoadTrack = "Track loading ...";
            StringTable.mGoto = "Go to";
            StringTable.mKilometerShort = "km";
            // This hint quotes, inside single quotes, the wording of a menu entry. If that entry's
            // label is reworded elsewhere in the table, this sentence keeps the old wording until
            // it is edited as well.
            StringTable.mPreloadHint = "To store cards, please click on the arrow next to the desired card and then 'summon card' Select";
            StringTable.mOnlineHelp = "Online Help";
            StringTable.mClearNotUsedMaps = "Delete not used cards online now (NOTE: This may take some time)?";
            StringTable.mTop50MapsNoPreload = "Top50 cards not support the offline store.";
            StringTable.m3DMapsNoPreload = "3D cards do not support offline store.";
            StringTable.mMapNotOpened = "Map could not be opened";
            // The three mTypeMap values start with "/ ", so they read as a suffix after other
            // text. Shown on their own, they begin with a slash.
            StringTable.mTypeMapLicense = "/ License card";
            StringTable.mTypeMapOnline = "/ Online map";
            StringTable.mTypeMapOnline3D = "/ Online 3D map";
            StringTable.mMapSize = "Height";
            StringTable.mMapSizeWorldwide = "Size worldwide";
            StringTable.mMapGroup = "Card group";
            StringTable.mHeightData = "Height data";
            StringTable.mMore = "More ...";
            StringTable.mShow = "Show";
            StringTable.mAsTarget = "As the destination";
            StringTable.mNavigateTo = "Navigate to";
            // mNavStart holds the same word as mStart and SoundRecordStart further down. They are
            // separate members, so rewording one leaves the others unchanged.
            StringTable.mNavStart = "Home";
            StringTable.mNavEnd = "End";
            StringTable.mLoadMapPart = "Store cards part";
            StringTable.mPeakfinder = "3D Summit Seeker";
            StringTable.mPeakfinderDetail = "Please calibrate the compass with some 8-movements and then hold the phone vertically!";
            StringTable.mActivate = "Unlocking";
            StringTable.mCustomersBought = "Customers also bought:";
            StringTable.mProducts = "Products";
            StringTable.mLoadProductInfo = "Loading product info ...";
            StringTable.mReactivateProduct = "Restore";
            StringTable.mProductDetails = "Details";
            // mLicenseValidUntil ends with a colon and contains no '@' or date format. Whatever
            // follows it on screen is supplied and formatted outside this table.
            StringTable.mLicenseValidUntil = "License valid until:";
            StringTable.mLocationData = "Location data";
            StringTable.mOnlineMaps = "Online Maps";
            StringTable.mLoadOnlineMaps = "Charge cards Online";
            StringTable.mSortAscending = "Ascending";
            StringTable.mSortDescending = "Descending";
            StringTable.mSortByName = "By name";
            StringTable.mSortByDate = "By Date";
            StringTable.mProductTransaction = "Transaction";
            StringTable.mProductTransactions = "Transactions";
            // mProductTransSuccess and mProductTransNoSuccess start in lower case and have no '@',
            // so they read as the end of a sentence placed after other text. Shown alone, they
            // start with a small letter.
            StringTable.mProductTransSuccess = "successfully restored";
            StringTable.mProductTransNoSuccess = "not restored";
            // These members keep the spelling mProdcut in their names, while their neighbours use
            // mProduct. A search for one spelling will not find the other. mProdcutYouHaveALicense
            // ends with a colon, so the code it mentions follows it.
            StringTable.mProdcutYouHaveALicense = "You have a license to your code:";
            StringTable.mProdcutPrice = "Price";
            StringTable.mProdcutButtonBuy = "Purchase";
            StringTable.mProdcutButtonMoreInfo = "More info";
            StringTable.mProdcutPriceNotAvailable = "Unavailable";
            StringTable.mProductPaymentInProgress = "A purchase is currently under development, please complete the purchase from before!";
            // The four map products from here to mProduct_SwissMap_SW_Info each come as a short
            // name plus an _Info description. Adding another region means adding both members so
            // that every name has its description.
            StringTable.mProduct_SwissMap_NW = "Swissmap northwest";
            StringTable.mProduct_SwissMap_NW_Info = "Hiking map of Switzerland (North West)";
            StringTable.mProduct_SwissMap_NE = "Swissmap NE";
            StringTable.mProduct_SwissMap_NE_Info = "Hiking map of Switzerland (North-East)";
            StringTable.mProduct_SwissMap_SE = "Swissmap SE";
            StringTable.mProduct_SwissMap_SE_Info = "Hiking Map Switzerland (South-East)";
            StringTable.mProduct_SwissMap_SW = "Swissmap SW";
            StringTable.mProduct_SwissMap_SW_Info = "Hiking Map Switzerland (Spd-West)";
            StringTable.mDay = "Day";
            StringTable.mMonth = "Month";
            StringTable.mShadowtime = "Shadow time";
            StringTable.mShadowCalc = "Schattenberechung";

            // The two file-sync messages differ only in the name of the network-sharing feature in
            // their last sentence. Each member's suffix names the platform it is meant for, so an
            // edit to the shared wording should be made in both.
            StringTable.mFileSyncInfo_iPhone = "Please restart the apemap desktop on your PC.\nThe data synchronization only works if your PC and your phone are connected via a WiFi or 'Personal Hotspot' together.";
            StringTable.mFileSyncInfo_Android = "Please restart the apemap desktop on your PC.\nThe data synchronization only works if your PC and your phone are connected via a WiFi or 'tethering' with each other.";

            // FileDialog
            StringTable.mFileDialog_SrcEqDst = "Source and destination file are the same, can not paste!";

            // Gps
            StringTable.mGpsNotPossibleTitle = "Reference";
            // mGpsNotPossibleTitle reads as a heading for the three texts below it: GPS switched
            // off in the system, GPS not permitted for the app, and a position that could not be
            // found. Only the first two carry a "\n" break inside the message.
            StringTable.mGpsNotPossibleSystem = "Please in the system settings\nActivate the GPS!";
            StringTable.mGpsNotPossibleForApp = "Please in the system settings for ape @ map using the GPS permit!";
            StringTable.mGpsNotPossibleError = "Your location could not be determined.\nOn iPhone / iPad, it is necessary that when turning on the GPS a network connection is available. The airplane mode is not active.";

            // Filedialog
            StringTable.mFileDlgTitel = "Explorer";
            // mQuestion is a heading. mDeleteFileQuestion and mOverwriteFileQuestion each hold one
            // '@' wrapped in single quotes for a name. With the name "notes.gpx", the overwrite
            // text reads "File 'notes.gpx' already exists!", then a paragraph break and "Overwrite
            // it?". The quotes come from the text, so the inserted name needs none of its own.
            StringTable.mQuestion = "Issue";
            StringTable.mDeleteFileQuestion = "Wanna '@' really delete?";
            StringTable.mDirectoryCreationTitel = "Create Directory";
            StringTable.mDirectoryCreationName = "Name";
            StringTable.mOverwriteFileQuestion = "File '@' already exists! <br><br> Overwrite it?";
            StringTable.mRenameTitle = "Rename";
            StringTable.mRenameName = "New Name";

            // Properties
            StringTable.mPropertiesGen = "Generally";
            StringTable.mPropertiesMap = "Maps";
            StringTable.mPropertiesTrack = "Track";
            StringTable.mPropertiesGPS = "GPS";
            StringTable.mPropertiesCom = "Communication";
            StringTable.mPropertiesAll = "All settings";
            StringTable.mPropertiesPlugins = "Plugins";
            StringTable.mPropertiesGui = "Display";
            StringTable.mPropertiesProfilSave = "Save Profile";
            StringTable.mPropertiesProfilLoad = "Load Profile";
            StringTable.mPropertiesWholeDisplay = "Full Screen";
            // The load-profile text uses "\n" to put the restart request on a second line.
            // mPropertiesProfilSaveInfo ends with a colon, so the saved location is placed after
            // it.
            StringTable.mPropertiesProfilLoadInfo = "Profile loaded successfully!\nPlease restart ape @ map so that the new changes to take effect!";
            StringTable.mPropertiesProfilSaveInfo = "Profile successfully saved at:";

            // Permissions
            StringTable.mPermissionsInfo = "This function requires the 'ape @ map Pro with 3D'. <br><br> Unlock now?";
            StringTable.mVollversionInfoZoom = "To view this zoom level you need\n'Ape @ map Pro with 3D'\n(More on this below www.trailmaps.example).";
            StringTable.mMissingMapLicense = "For this card you will need a license.";
            StringTable.mPermissionsVersionInfo = "Version Info";

            // Property Values
            StringTable.mGpsReaderInfo = "Saves the last successfully used GPS device!\nIf you need to reset this property looking for new GPS devices when you next connect.";
            StringTable.mGpsSearchInfo = "Search GPS devices ...";

            // Messages
            StringTable.mGpsConnectFailed = "GPS Connect failed";
            // mMapInvalidDescriptors uses "(r)" and "(s)" to cover singular and plural in one
            // text. It has no '@', so the number of descriptors found is not part of the message.
            StringTable.mMapInvalidDescriptors = "Faulty (r) Mapdescriptor (s) found!";
            StringTable.mNotFound = "Not found";
            // mNotAWholeNumber and mNotANumber start in lower case and have no '@', so they read
            // as the end of a sentence after the rejected input. The second hints at the decimal
            // separator: input written with a comma where a point is expected, or the other way
            // round, does not parse as the intended number.
            StringTable.mNotAWholeNumber = "is not an integer";
            StringTable.mNotANumber = "is not a number! (Wrong decimal separator?)";
            StringTable.mMapGpsPosOutOfMap = "GPS position outside the map!";

            // TrackPropertiesDialog
            StringTable.mPropGpsSource = "GPS Source";
            StringTable.mPropGpsSourceInfo = "Specifies which GPS connection should be used.";
            // mPropGpsSourceValues and mPropGpsSourceValues2 share their first two entries in the
            // same order, and the second list adds a third at index 2. An index of 0 or 1
            // therefore shows the same label whichever list is used, while index 2 has a label
            // only in the longer list.
            StringTable.mPropGpsSourceValues = new String[] { "GPS", "Bluetooth_GPS" };
            StringTable.mPropGpsSourceValues2 = new String[] { "GPS", "Bluetooth_GPS", "HGE-100" };
            StringTable.mPropDisplayOrientation = "Screen orientation";
            StringTable.mPropDisplayOrientationInfo = "Specifies whether the display in the 'high' or 'Quer' format is used. When 'sensor' of the position of the mobile phones is the orientation automatically adjusted.";
            // The same three orientation choices exist twice. They appear here as an array, and
            // further down as the single members mPropDisplayOrient_Portait, _Land and _Sensor,
            // with matching words at matching positions. Rewording one set without the other gives
            // the same setting two different labels.
            StringTable.mPropDisplayOrientationValues = new String[] { "High", "Cross", "Sensor" };
            StringTable.mPropAGpsAllowed = "A-GPS support";
            StringTable.mPropAGpsAllowedInfo = "By A-GPS Supports is to accelerate the search of the current position established a connection to the Internet, if available. This can cost depending on your service plan under certain circumstances.";

            // A three-entry list whose index 1 is a variant of index 0, with "From" at index 2.
            // mBooleanChoices holds only the first and last of these words, so index 1 here has no
            // counterpart there. A stored index of 2 gives "From" here but is out of range for
            // mBooleanChoices, which ends at index 1.
            StringTable.mPropTrackNavigation = new String[] { "One", "A (with crosshairs)", "From" };
            StringTable.mPropTrackNavigationArrow = "Track navigation arrow";
            // The help text names the choices by quoting words from mPropTrackNavigation. If those
            // labels change, the quoted words here need the same change.
            StringTable.mPropTrackNavigationArrowInfo = "When 'A' is, if you open a track and your current position is near the tracks, instead of the crosshairs of 'track navigation arrow' appears. With 'A (with crosshairs)' is the 'track navigation arrow' also displayed.";
            StringTable.mPropUseCompass = "Use compass";
            StringTable.mPropUseCompassInfo = "If your phone is active, the magnetic compass is used when you do not just move into. You realize that the magnetic compass is used when the compass direction arrow will blink green instead of blue.";
            StringTable.mPropPerspective = "Perspective view";
            StringTable.mPropPerspectiveValues = new String[] { "3D", "2.5D" };
            StringTable.mPropCache = "3D map cache";
            StringTable.mPropCacheDetail = "Switching to 3D cards is very fast";
            // The label states the range 50 to 200 percent as plain text, and nothing in this
            // table enforces it. A value of 100 is inside the stated range and 250 is not. If the
            // accepted range changes, the label has to be edited by hand.
            StringTable.mPropHeightFactor = "Height factor in% (50-200)";
            StringTable.mPropHeightFactorDetails = "Thus mountain height can be changed artificially";
            StringTable.mProp3DBeta = "3D beta";
            StringTable.mProp3DBetaDetails = "Unlock 3D for (weaker) mobile phones. Function is NOT guaranteed, can cause a crash of the app.";
            StringTable.mPropShadowDist = "Reduces shadows Distance";
            StringTable.mPropShadowDistDetails = "Reduced shadow distance for higher rendering performance";
            // There is one details member, mPropFPS3dDetails, for the two frame-rate labels
            // mPropFPS3dNormal and mPropFPS3dNavigation. No separate details text exists for the
            // navigation rate.
            StringTable.mPropFPS3dNormal = "Frames / second (Overview)";
            StringTable.mPropFPS3dDetails = "The number of frames / sec can be reduced for better battery performance";
            StringTable.mPropFPS3dNavigation = "Frames / second (navigation)";
            StringTable.mPropClearLicenses = "Delete from phone licenses";
            StringTable.mInfoLicenses = "Without activating the card for the tour will only be summoned. You can then activate later without downloading again. A detailed map is possible only after activation.";
            StringTable.mPropDisplayLight = "Continuous illumination";
            StringTable.mPropDisplayLightInfo = "If 'A' is the backlight is active as long apemap in the foreground. However, this increases the battery consumption considerably.";
            StringTable.mPropDisplayLightLevels = new String[] { "From", "50%", "100%" };
            StringTable.mPropWidgetHeight = "Function bar height";
            StringTable.mPropWidgetHeightInfo = "Specifies the height of the display relative to height (1/4 or 1/3) of the function bars.";
            // The help text mentions "1/4 or 1/3" in that order, but the array puts "1/3 of the
            // display" at index 0 and "1/4 of display" at index 1. The stored index follows the
            // array, not the sentence.
            StringTable.mPropWidgetHeightLevels = new String[] { "1/3 of the display", "1/4 of display" };
            StringTable.mPropCoordinateFormat = "Coordinate format";
            StringTable.mPropCoordinateFormatInfo = "Sets the default GPS coordinate format for the display of coordinates.";
            StringTable.mPropAltAdjustment = "Height correction";
            // The help text says the correction is added to the altitude the GPS supplies. A
            // reading of 1200 with a correction of -15 would, by this description, become 1185.
            // The arithmetic itself is not part of this table.
            StringTable.mPropAltAdjustmentInfo = "This value is added to the value supplied by the GPS altitude. This allows you to correct a permanent deviation of the height value of your GPS.";
            StringTable.mPropAltitudeSource = "Determine height values";
            StringTable.mPropAltitudeSourceInfo = "Determines how the height values \u200B\u200Bare determined. When 'GPS' the height value from the GPS is used. When 'elevation model' the value from the elevation model is used. With 'Pressure' the amount is determined by the barometric altimeter.";
            StringTable.mPropAltitudeFilter = "Height filter";
            StringTable.mPropAltitudeFilterInfo = "Determines how the height values \u200B\u200Bare filtered. Although filters with strong outliers are better suppressed for small variations in the height will no longer be recorded.";
            // The seconds-interval and meters-interval help texts each quote the other setting's
            // label. Renaming either label means updating the quoted name in the other's help
            // text.
            StringTable.mPropTrackRecordIntervallSeconds = "Track point every XX seconds";
            // "&quot;" is an HTML entity, so this help text is expected to be shown by an
            // HTML-aware view. Shown as plain text, the entity itself would appear.
            StringTable.mPropTrackRecordIntervallSecondsInfo = "The next track point is logged at least in this time interval, if not previously in the &quot;track point every XX meters' distance set value is exceeded.";
            StringTable.mPropTrackRecordIntervallMeters = "Track point every XX meters";
            StringTable.mPropTrackRecordIntervallMetersInfo = "The next track point is recorded at the latest, when the difference in distance is achieved, if not previously in the &quot;track point every XX seconds' set value is exceeded.";
            StringTable.mPropTrackAutosavePoints = "Auto save interval";
            StringTable.mPropTrackAutosavePointsInfo = "The track is automatically saved once again reached the pre-set number of new track points.";
            // mPropAutoTrackLengthInfo explains a term that mPropAutoTrackModeInfo sends the
            // reader to, by quoting this property's label. Keep that quoted label in step with
            // mPropAutoTrackLength.
            StringTable.mPropAutoTrackLength = "Track length in dots";
            StringTable.mPropAutoTrackLengthInfo = "For better orientation, the last part of your movement on the map, even if you record just no track appears. In apemap is referred to as the track. The track contains this maximum number of recorded points. During the recording of the track points for the same criteria / parameters, as the track record apply.";
            StringTable.mPropAutoTrackMode = "Show track";
            StringTable.mPropAutoTrackModeInfo = "Specifies the conditions under which the 'track' to be displayed (An explanation of the term 'trace', check out the help of the property 'track length in dots'.";
            StringTable.mPropAutoTrackMode_Modes = new String[] { "Never", "If no track", "Always" };
            StringTable.mPropGpsAutoPosition = "Auto Position";
            // The sixteen-second delay is fixed in the prose and has no '@', so the text keeps
            // stating that number regardless of the delay actually used.
            StringTable.mPropGpsAutoPositionInfo = "When active, for 16 seconds, activate the crosshairs without user inter-cation and carried the map with your current position.";
            StringTable.mPropInfoPaneShowPosition = "Position information in header";
            StringTable.mPropInfoPaneShowPositionInfo = "That way you can see your current position in the information line.";
            StringTable.mPropTrackFilter = "Narrow track";
            StringTable.mPropTrackFilterInfo = "The filter eliminates erroneous points when recording a track. For devices with poor GPS can also lead to too many point are discarded, so that it can be useful to disable the filter.";
            StringTable.mPropCentralPoint = "Center";
            StringTable.mPropCentralPointInfo = "Sets the mode for the point at the current position.";
            StringTable.mPropDirectionPointer = "Direction indicator";
            StringTable.mPropDirectionPointerInfo = "Sets the mode for the direction indicators fixed (Orange arrow in the middle).";
            StringTable.mPropCompass = "Direction indicator (compass)";
            StringTable.mPropCompassInfo = "Sets the mode for the compass-direction indicator (Orange triangular arrow on the compass circle).";

            // mPropAltAdjusment holds the same text as mPropAltAdjustment a few lines up. They are
            // two members with nearly identical names, so check which spelling a caller uses
            // before changing either.
            StringTable.mPropAltAdjusment = "Height correction";

            StringTable.mPropUseNMS = "Use NMS";
            StringTable.mPropUseNMSInfo = "NMS is the abbreviation for (N) avigation (M) essage (S) ystem. It is the SMS message containing location coordinate. As simple messages can be sent and received with location to your position as someone to be transmitted.";

            StringTable.mPropUsePIM = "Use my Contacts";
            StringTable.mPropUsePIMInfo = "As a result, you have the possibility to choose the recipient to choose an NMS from your list.";

            StringTable.mPropSyncPIM = "Sync My Contacts";
            StringTable.mPropSyncPIMInfo = "Some phones to access the contacts is very slow. In this case, it makes sense that apemap your contacts between reads and stores on for faster access. The data are stored only on your phone and in the encrypted form.";

            StringTable.mPropMinItemHeight = "Menu Item Minimum height";
            StringTable.mPropMinItemHeightInfo = "Determines the MindeshÃ¶he the individual menu items. The elements are always at least as large as the text contained, to facilitate pressing the element may be appropriate to increase the height of the elements.";
            StringTable.mPropDisplayOrient = "Screen orientation";
            // These three single labels repeat, word for word, the entries of
            // mPropDisplayOrientationValues at indexes 0, 1 and 2.
            StringTable.mPropDisplayOrient_Portait = "High";
            StringTable.mPropDisplayOrient_Land = "Cross";
            StringTable.mPropDisplayOrient_Sensor = "Sensor";
            StringTable.mPropCurItemBold = "Akt.Menu element fat";
            StringTable.mPropCurItemBoldInfo = "If 'A' of the text of the current menu item is shown with font Fetter.";
            StringTable.mPropTrackPenSize = "Track line thickness";
            StringTable.mPropTrackPenSizeInfo = "Line thickness for the track (and track) representation.";
            StringTable.mPropNavigationPointerSize = "Pointer Size";
            StringTable.mPropNavigationPointerSizeInfo = "Size of the navigation arrows.";
            StringTable.mPropInfoMap = "Representation, direction indicator, card exchange, ...";
            StringTable.mPropInfoTrack = "Representation, distance, track, store, navigation pointers, signaling, ...";
            StringTable.mPropInfoWayPoints = "Search radius, Wegpunktdistanz";
            StringTable.mPropInfoGPS = "GPS Source (Internal, Bluetooth), altitude correction, A-GPS, ...";
            StringTable.mPropInfo3D = "3D map view, cache";
            StringTable.mPropInfoPath = "Working directory path";
            StringTable.mPropInfoNavMsg = "Navigation messages, ...";
            StringTable.mPropInfoSounds = "Set the sounds used";
            StringTable.mPropInfoDisplay = "Screen orientation, lighting, color, ...";
            StringTable.mPropInfoStatistic = "Size, gender, age, weight, ...";
            // The pen-size list has four labels at indexes 0 to 3, and the point-size list has
            // three at 0 to 2. An index valid for the first can be out of range for the second:
            // index 3 exists only in the pen-size list.
            StringTable.mPropTrackPenSizeOptions = new String[] { "Small", "Normal", "Thick", "Very thick" };
            StringTable.mPropTrackPointSizeOptions = new String[] { "Normal", "Great", "Giant" };
            // mPropTrackColor and mPropSpurColor are separate settings whose English labels differ
            // only in letter case. Their help texts carry the difference: one speaks of the
            // currently open track, the other of the trace being recorded.
            StringTable.mPropTrackColor = "Track Color";
            StringTable.mPropTrackColorInfo = "Color is drawn with the currently open track on the map.";
            StringTable.mPropSpurColor = "Track color";
            StringTable.mPropSpurColorInfo = "Color in which the track or the track you just recorded is shown on the map.";
            StringTable.mPropPointColor = "Position point color";
            StringTable.mPropPointColorInfo = "Color is drawn with the center-point on the map.";
            StringTable.mPropNavigationPointerColor = "Pointer color";
            StringTable.mPropNavigationPointerColorInfo = "Color of Navigatonszeiger.";
            StringTable.mPropTransparency = "Transparency";
            StringTable.mPropTransparencyInfo = "Menu entries with semi-transparent background are drawn when switched on.\nHowever, this is slightly slower and needed something with more memory.";
            StringTable.mPropMapNext = "Auto switching maps";
            StringTable.mPropMapNextInfo = "Leads to an automatic change of the map when the map at the current edge is reached and another card is available, which covers the region.";
            StringTable.mPropGpsDeactBack = "Disabling GPS in the background";
            StringTable.mPropGpsDeactBackInfo = "If 'on', the GPS is turned off when you unlock apemap into the background, even if a track is not recorded or no stats running. As a result, the power consumption is reduced, but it can cause it takes a few seconds until the current position is available again if you apemap bring to the fore.";
            StringTable.mPropNmeaLog = "GPS logging";
            StringTable.mPropNmeaLogInfo = "Used for error analysis of GPS errors. All data that provides the GPS 'nmea.log' written to the file.";

            // SoundProperties
            StringTable.SoundViewTitle = "Tones";
            // Sound entries come as Name and Description pairs. The exceptions are
            // SoundRecordStart and SoundRecordStop, which are single labels, and SoundViewTitle,
            // which heads the group. A new sound that follows the paired pattern needs both
            // members.
            StringTable.SoundGpsSignalAvailableName = "GPS signal available";
            StringTable.SoundGpsSignalAvailableDescription = "Played when the GPS signal is available (even after temporary interruptions)";
            StringTable.SoundGpsSignalLostName = "Lost GPS signal";
            StringTable.SoundGpsSignalLostDescription = "Played when the GPS signal is not available.";
            StringTable.SoundTrackLostName = "Lost track";
            StringTable.SoundTrackLostDescription = "Is played when you've removed too far ahead of track. (See Setting 'null', under Tracks)";
            StringTable.SoundNmsReceivedName = "Received NMS";
            StringTable.SoundNmsReceivedDescription = "Is played when you receive a new NMS.";
            StringTable.SoundRecordStart = "Home";
            StringTable.SoundRecordStop = "Stop";

            // ColorSelectionUi
            StringTable.mColorMagenta = "Magenta";
            // The color names are display labels only. No member here holds a color value, so the
            // link from a name to an actual color lies outside these assignments.
            StringTable.mColorRed = "Red";
            StringTable.mColorBlue = "Blue";
            StringTable.mColorGreen = "Greenery";
            StringTable.mColorYellow = "Yellow";
            StringTable.mColorOrange = "Orange";
            StringTable.mColorBlack = "Black";
            StringTable.mColorWhite = "White";
            StringTable.mColorTuerkis = "Turquoise";
            StringTable.mColorTuerkisLight = "Bright Turquoise";
            StringTable.mColorYellowGreen = "Green";
            StringTable.mColorLila = "Purple";
            StringTable.mColorMenu = "Menu";

            StringTable.mColorSelectionTitle = "Choose a color";
            StringTable.mColorComposeTitle = "Define color";
            StringTable.mColorCurrent = "Current color";
            StringTable.mColorName = "Color name";
            StringTable.mColorNewName = "New color";

            // InfoPane
            StringTable.mInfoPaneLine1 = "Info line 1";
            // mInfoNoSat and mSearchForSatellits near the top hold nearly the same sentence under
            // different members, so a wording change in one does not reach the other.
            StringTable.mInfoPaneLine2 = "Info line 2";
            StringTable.mInfoNoSat = "Search for Satellite ...";
            StringTable.mInfoNoSatPermanent = "GPS is disabled on the phone.";

            // Main
            StringTable.mTrackSavedInfo = "Track recording ended.\nTrack saved as";
            // The three track-name choices are separate members, not an array, so their order on
            // screen is not fixed by this table.
            StringTable.mTrackNameAutoTitle = "Select track names";
            StringTable.mTrackNameInfoDefault = "Date only";
            StringTable.mTrackNameInfoAddress = "Current address";
            StringTable.mTrackNameInfoAddressWithDate = "Date + current address";

            // Menu commands
            StringTable.mCmdMaps = "Maps";
            // Several command labels repeat words used by other members; for example, mCmdPreload
            // and mSave both read "Record". Search for a command by its member name when tracing
            // which entry a label belongs to.
            StringTable.mCmdGps = "Gps";
            StringTable.mCmdTracks = "Track management";
            StringTable.mCmdDest = "Set target point";
            StringTable.mCmdClearDest = "Delete destination";
            StringTable.mCmdSearch = "Local Search";
            StringTable.mCmdNavMsgs = "NMS management";
            StringTable.mCmdOpenTrack = "Open Track";
            StringTable.mCmdCloseTrack = "Complete track";
            StringTable.mCmdSearchTour = "Search Route";
            StringTable.mCmdCloseMap = "Complete map";
            StringTable.mCmdAbout = "About ape @ map";
            StringTable.mCmdEditTrack = "Edit Track";
            StringTable.mCmdClearLicenses = "Delete Licenses";
            StringTable.mCmdSpurReset = "Reset trace";
            StringTable.mCmdRecordTrack = "Track record";
            StringTable.mCmdContinueTrack = "Continue or old track";
            StringTable.mCmdStepTrack = "Selection on / off";
            StringTable.mCmdAddPoint = "Add Waypoint";
            // mCmdAddPoint and mCmdAddPointInfo are a label and its longer description.
            // mGpsCmdOnOff with mGpsCmdOnOff_Info, and the MapCanvas Cmd members with their Info
            // members, follow the same label-plus-description pattern.
            StringTable.mCmdAddPointInfo = "Add a new waypoint";
            StringTable.mCmdSendLog = "Send error file";
            StringTable.mCmdLoadMaps = "Recharge cards";
            StringTable.mCmdHistory = "Course";
            StringTable.mCmdHistoryDelete = "Delete the whole course";
            StringTable.mCmdSucheErweitert = "Advanced Search";
            StringTable.mCmdSucheLokal = "Search locally (without power)";
            StringTable.mCmdNavigateToStart = "Navigate to the starting point";
            StringTable.mCmdPreload = "Record";
            StringTable.mCmdMapScale = "Kartenvorskalierung";
            StringTable.mCmdAktualisieren = "Update";
            StringTable.mCmdKarteSpeichern = "Save Map: Area";
            StringTable.mCmdKarteLoeschenArea = "Clear Map: Area";
            StringTable.mCmdKarteLoeschen = "Clear map";
            StringTable.mCmdCacheLoeschen = "Clear cache";
            StringTable.mCmdAddToGroup = "Add to Group";
            StringTable.mCmdRemoveFromGroup = "Remove from group";
            StringTable.mCmdRemoveGroup = "Remove Group";
            StringTable.mCmdRemoveAllGroups = "Remove all groups";
            StringTable.mCmdKarteTrackSpeichern = "Save Map: Track";
            StringTable.mCmdOrtsdatenSpeichern = "Store location data";

            // Nms/HelpCall
            StringTable.mNmsReceived = "Received NMS";
            StringTable.mNmsNotAvailable = "Connection is not available!";

            // Gps-Management
            StringTable.mGpsManagementTitle = "Gps management";
            StringTable.mGpsConnect = "Interconnect";
            StringTable.mGpsConnectEmu = "Connect (Emu)";
            StringTable.mGpsDisconnect = "Disconnect";
            StringTable.mGpsWatch = "Show GPS Data";
            StringTable.mGpsSearch = "Search Devices";
            // mGpsCmdOnOff_Info describes one command that acts on the current state,
            // disconnecting when connected and connecting otherwise. That is why there is a single
            // label here rather than a connect/disconnect pair.
            StringTable.mGpsCmdOnOff = "GPS on / off";
            StringTable.mGpsCmdOnOff_Info = "Separates the GPS connection when connected and vice versa";

            // Combo Dialog (Open / Search / Devices)
            StringTable.mOpenLastMap = "Open final card";
            StringTable.mNoMapFound = "No matching card";
            StringTable.mFileDoesNotExist = "File not found";
            StringTable.mGpsDeviceSelect = "Please choose a GPS device";
            StringTable.mGpsWatchLat = "Latitude (N)";
            StringTable.mGpsWatchLon = "Length (E)";
            StringTable.mGpsWatchAlt = "Height";

            // New Property value dialog
            StringTable.mPropNewValueTitel = "New value";

            // Settings
            StringTable.mPropApplicationDir = "Application directory";
            StringTable.mPropApplicationDirInfo = "Application directory";

            // mStart and mStop are general labels. mTrackRecording_RecordStart and the other
            // recording controls further down are separate members with their own wording.
            StringTable.mStart = "Home";
            StringTable.mStop = "Stop";

            // PluginManager
            StringTable.mPluginsDynamicallyActivated = "The following plugin (s) enabled:";

            // HeartRatePlugin
            StringTable.mHeartRateDependencyNotInstalled = "Missing dependency";
            // The heart-rate messages each name one outcome of an access request. The three
            // DependencyNotInstalledInfo parts read as one explanation in the order 1, 2, 3, and
            // the third is worded as a question.
            StringTable.mHeartRateCanceledByUser = "Aborted by user";
            StringTable.mHeartRateUnrecognized = "Wrong version, possibly an update notwendg?";
            StringTable.mHeartRateUnkownError = "Unknown error";
            StringTable.mHeartRateOtherError = "Request Access failed. Check logcat for details.";
            StringTable.mHeartRateChannelNotAvailable = "Channel not available.";
            StringTable.mHeartRateDependencyNotInstalledInfo1 = "A necessary service for ANT + missing.";
            StringTable.mHeartRateDependencyNotInstalledInfo2 = "Please install the ANT + plugins service or update it.";
            StringTable.mHeartRateDependencyNotInstalledInfo3 = "Would you like to 'Google Play' open to install it now?";

            StringTable.mHeartRateDevices = "HR devices";
            StringTable.mHeartRateBtLe_SearchForDevices = "Searching for devices ...";
            StringTable.mHeartRateBtLe_ErrorConnectGatt = "connectGatt returned no result";
            StringTable.mHeartRateBtLe_Disconnected = "Disconnected.";
            StringTable.mHeartRateBtLe_NoHeartrateServiceFound = "No heart-rate service found on the device.";
            StringTable.mHeartRateBtLe_ErrorDiscoverServices = "Services could not be accessed.";
            StringTable.mHeartRatePlugin_Title = "Heart Rate";
            StringTable.mHeartRatePlugin_Type = "Type";
            StringTable.mHeartRatePlugin_CurrentValue = "Current Value";

            // Overlay Plugin
            StringTable.mOverlayPlugin_Title = "Overlays";
            StringTable.mOverlayPlugin_UpdateOverlays = "update overlays ...";

            // MapCanvas
            StringTable.mMapCanvas_NetPos = "Position with network";
            StringTable.mMapCanvas_Loading = "Loading ...";
            StringTable.mMapCanvas_Connected = "GPS connected";
            StringTable.mMapCanvas_Disconnected = "GPS isolated";
            StringTable.mMapCanvas_MapReticle = "Position";
            StringTable.mMapCanvas_SendCurLoc = "Ship position";
            // "&lt;" and "&gt;" are HTML entities for the arrow glyphs, so this is meant for HTML
            // rendering.
            StringTable.mMapCanvas_MapTrack = "Map &lt;-&gt; Track";
            StringTable.mMapCanvas_Sat = "Satellite";
            StringTable.mMapCanvas_hideMenu = "Left menu";
            StringTable.mMapCanvas_selectMap = "Zoom";
            StringTable.mMapCanvas_DirectionPointer = "Pointer to the current direction of movement";
            StringTable.mMapCanvas_NoValidPosition = "No valid position to shipping available!";
            StringTable.mMapCanvas_NoDefHelpCall = "Create a cry for help";
            StringTable.mMapCanvas_Display = "Display";
            StringTable.mMapCanvas_DisplayChangeSize = "The screen dimensions were changed, please restart ape @ map!";
            // Direction-pointer choices: five labels at indexes 0 to 4, with "Compass" at index 4.
            // mMapCanvas_CompassPointerValues and mMapCanvas_CentralPointValues hold the same
            // three words in the same order, so index 2 means "Flashing" in both.
            StringTable.mMapCanvas_DirectionPointerValues = new String[] { "From", "Sensitive", "Income", "Very slow", "Compass" };
            StringTable.mMapCanvas_CompassPointerValues = new String[] { "From", "One", "Flashing" };
            StringTable.mPropMapCanvasMapRotation = "Rotate the map";
            StringTable.mPropMapCanvasMapRotationInfo = "Determines whether and in what angles the map is rotated.";
            // This list puts "From" at index 0 and "One" at index 1, the reverse of
            // mBooleanChoices. A rotation index must be turned into a label through this list.
            StringTable.mMapCanvas_MapRotationValues = new String[] { "From", "One" };
            StringTable.mMapCanvas_CmdZoomInInfo = "Zoom direction details";
            StringTable.mMapCanvas_CmdZoomOutInfo = "Zoom direction Overview";
            StringTable.mMapCanvas_CentralPointValues = new String[] { "From", "One", "Flashing" };
            StringTable.mMapCanvas_CmdMapOnfOff = "Map on / off";
            StringTable.mMapCanvas_CmdMapOnfOffInfo = "Closes the map when opened and vice versa";
            StringTable.mMapCanvas_CmdSpurOnOff = "Trace on / off";
            StringTable.mMapCanvas_CmdSpurOnOffInfo = "Hides the track or a back.";
            StringTable.mMapCanvas_CmdToggleReticle = "Reticle on / off";
            StringTable.mMapCanvas_CmdToggleReticleInfo = "Shows and again the crosshair.";
            StringTable.mMapCanvas_CmdMapRotation = "Turn card";
            StringTable.mMapCanvas_CmdRotationInfo = "Turn the card 90 or 270 degrees.";
            StringTable.mMapCanvas_CmdShowGpsInfo = "Show GPS info";

            // MapList
            StringTable.mMapList_NoAvailableDB = "No location data available!";
            StringTable.mMapList_Title = "Select a map";
            StringTable.mMapList_MapNoAvailable = "No tickets available";

            // MapManagementUi
            StringTable.mMapDlg_Title = "Maps";
            StringTable.mMapDlg_ShowAtlas = "Enter";
            StringTable.mMapDlg_Reload = "Reload";
            // mMapDlg_Up holds the same word as mKeyAssign_Up; they are separate members.
            StringTable.mMapDlg_Up = "Rauf";

            // MapDownloadUI
            StringTable.mMapDownl = "Download";
            // The download-area texts follow a sequence. mMapDownlFirst asks for the first point,
            // mMapDownlSecond for the second, and mMapDownlChange covers the state once both are
            // set, offering to move them or store the area.
            StringTable.mMapDownlFirst = "Select the first point for the download area.";
            StringTable.mMapDownlSecond = "Select the second point for the download area.";
            // The area limit is written into the text and has no '@', so the message states that
            // figure whatever limit the download actually applies.
            StringTable.mMapDownlTooLarge = "Download area is too large (max 10,000 km Â²)!";
            StringTable.mMapDownlChange = "Change Points for the download area or store via the menu.";
            StringTable.mMapDownlFinished = "Download successful:";
            StringTable.mMapDownlFinishedError = "Download Error:";
            StringTable.mMapDownlErrNoNetwork = "No network connection available";
            StringTable.mMapDownlErrNoNetworkMap = "The online store is only possible for Network Card";
            StringTable.mMapDownlNoTrack = "No track opened!";
            // mMapDownlMapsOk, mMapDownlMapsExisted and mChoiceCopyOldDirUsed end with "<br>".
            // Text placed after them starts on a new line when rendered as HTML, and a plain-text
            // view shows the tag itself.
            StringTable.mMapDownlMapsOk = "Tiles were loaded successfully. <br>";
            StringTable.mMapDownlMapsExisted = "Tiles were already stored. <br>";
            StringTable.mMapDownlMapsErr = "Tiles could not be loaded!";
            StringTable.mMapDeleteMapsErr = "Tiles in the area have been deleted!";
            StringTable.mMapLoadRuntimeErr = "Wrong card. Please update the cards in the options menu!";

            // NmsDlg
            StringTable.mNmsDlg_Title = "NMS";
            StringTable.mNmsDlg_ShowMap = "Map It";
            StringTable.mNmsDlg_New = "New Template";
            StringTable.mNmsDlg_DeleteAll = "Remove all";
            StringTable.mNmsDlg_Responsable = "Request NMS";
            StringTable.mNmsDlg_SearchAddress = "Search Address";
            StringTable.mNmsDlg_LoadContact = "Charging contacts";
            StringTable.mNmsDlg_Addresses = "Addresses";

            // NmsSend
            StringTable.mNmsSendDlg_Title = "Nav message";
            StringTable.mNmsSendDlg_Coord = "Coordinates:";
            StringTable.mNmsSendDlg_Address = "Address:";
            StringTable.mNmsSendDlg_No = "Number:";
            StringTable.mNmsSendDlg_Subject = "Subject:";
            StringTable.mNmsSendDlg_Message = "Message:";
            StringTable.mNmsSendDlg_Template = "Use template";
            StringTable.mNmsSendDlg_Invalid = "Please do not delete valid NMS";
            StringTable.mNmsSendDlg_TxtTemplate = "Original text:";
            StringTable.mNmsSendDlg_HelpCall = "Cry for help";
            StringTable.mNmsSendDlg_MsgToBig = "Message too long!";
            StringTable.mNmsSendDlg_HelpCallCheck = "As a cry for help";
            StringTable.mNmsSendDlg_Vorlage = "NMS template";

            // AddressSearchDialog
            StringTable.mNmsAdrSearchDlg_Address = "Address search:";
            StringTable.mNmsAdrSearchDlg_List = "Addresses:";

            // ApemapAddressDialog
            StringTable.mNmsAdrDlg_Address = "Address:";
            StringTable.mNmsAdrDlg_Name = "Name:";
            StringTable.mNmsAdrDlg_Type = "Type:";

            // LocationSearchDialog
            StringTable.mLocSearchDlg_Search = "Search";
            StringTable.mLocSearchDlg_SearchNew = "New Search";
            StringTable.mLocSearchDlg_Next = "Next";
            StringTable.mLocSearchDlg_Prev = "Go to previous page";
            StringTable.mLocSearchDlg_Location = "Place name";
            StringTable.mLocSearchDlg_Dir = "Local Directory";
            StringTable.mLocSearchDlg_List = "Place List";
            StringTable.mLocSearchDlg_NoResults = "No results";

            // TrackManagementDialog
            StringTable.mTrackDlg_Title = "Track management";
            StringTable.mTrackDlg_OverwriteTitle = "Issue";
            // Same shape as mOverwriteFileQuestion: one quoted '@' for the name, then "<br><br>"
            // and the question. With "Morning walk", the first sentence reads "Track 'Morning
            // walk' already exists!". mTrackDlg_OverwriteTitle matches mQuestion word for word.
            StringTable.mTrackDlg_Overwrite = "Track '@' already exists! <br><br> Overwrite it?";
            StringTable.mTrackDlg_StartTrack = "StartTrack";
            StringTable.mTrackDlg_StartTrackName = "Name";
            StringTable.mTrackDlg_RecordTrackName = "Track Name";
            StringTable.mTrackDlg_NewTrack = "New Track";
            StringTable.mTrackDlg_DrawTrack = "Distinguished track";
            StringTable.mTrackDlg_NewTrackName = "Name (If left blank, the point is not saved";
            StringTable.mTrackDlg_AddPoint = "Add Point";
            StringTable.mTrackDlg_AppendTrack = "Continue track";
            StringTable.mTrackDlg_AddPointDesc = "Description";
            StringTable.mTrackDlg_BackupWarning = "Warning, this operation can delete your NMS database backup or reload or";
            StringTable.mTrackDlg_StopTrack = "StopTrack";
            StringTable.mTrackDlg_OpenTrack = "Open Track";
            StringTable.mTrackDlg_CloseTrack = "Close track";
            StringTable.mTrackDlg_AppendSpur = "Want to take in the track data from the track?";
            // One '@' for the track name, inside single quotes, and a closing question mark, so
            // the text works as a yes/no prompt.
            StringTable.mTrackDlg_LastTrack = "Last track '@' continue?";
            StringTable.mTrackDlg_AlreadyLoaded = "The tours cards were already fully charged!";
            StringTable.mTrackDlg_SRTMAdjust = "Adjust with SRTM heights";
            StringTable.mTrackDlg_StoreAsGPX = "Save as GPX file";
            StringTable.mTrackDlg_StoreAsGPXProg = "Save track as GPX";
            StringTable.mTrackDlg_ProcessProg = "Edit track ...";
            StringTable.mTrackDlg_MirrorTrack = "Reverse Track-direction";

            // TrackRecordingMenu
            StringTable.mTrackRecordStart = "One";
            StringTable.mTrackRecordStop = "Exit";
            StringTable.mTrackRecordAddSpurData = "Take track";

            // TrackUi Settings
            StringTable.mRoutingModeName_Car = "Car";
            // The three routing-mode names are separate members, not an array.
            // mRoutingModeName_Foot shares its word with mSportsWandern.
            StringTable.mRoutingModeName_Bike = "Wheel";
            StringTable.mRoutingModeName_Foot = "Hiking";
            StringTable.mTrackDrawingSettings_UseRouting = "Use routing";
            // mError_0173 refers to this setting in different words than the label uses. A search
            // for the label's exact text will not find that error message.
            StringTable.mTrackDrawingSettings_TrackAppendMode = "Only attach points at the end";

            // TrackNameTextField
            StringTable.mTrackNameTextField_Automatic = "automatic.";

            // TrackPane
            StringTable.mTrackPane_GetRoute = "Get directions ...";

            // TracksListDialog
            StringTable.mTrackPropMaxErrorDistance = "max. Error Distance in meters 0-50m = off";
            // The label states "0-50m = off", and the help text restates that small values disable
            // the alarm. A setting of 30 falls in the off range, while 120 would trigger the alarm
            // once the user is more than 120 m from the open track. This help text also contains
            // the zero-width pair.
            StringTable.mTrackPropMaxErrorDistanceInfo = "If you remove yourself further than this distance (in meters) from the currently open track, an alarm will sound. Values \u200B\u200Bare not taken into account under 50m and turn the alarm completely. To ErkÃ¤rung: For small values \u200B\u200Bwould lead to very frequent triggering the alarm caused by the inaccuracy of the GPS.";

            // The label gives the unit as meters per second, with a zero-width pair just before
            // it. As a worked figure, 5 m/s equals 18 km/h (5 × 3.6), a conversion the text leaves
            // to the reader.
            StringTable.mTrackPropMaxSpeed = "max. Speed \u200B\u200B(m / s) for Trackaufzeichnug";
            StringTable.mTrackPropMaxSpeedInfo = "Track points to a higher speed than specified not included in the record.";

            StringTable.mTrackProp_WaypointDistance = "Waypoint marking distance (meters)";
            StringTable.mTrackProp_WaypointDistance_Desc = "The next waypoint is closer than this distance set is highlighted and its name displayed in the info line";

            StringTable.mTrackSelectDlg_Title = "Select a track";

            // LicenceReceiveDialog
            StringTable.mLicenceMgr_Title = "License";
            StringTable.mLicenceMgr_Sent = "License was requested.";
            StringTable.mLicenceMgr_Clear = "Licenses have been canceled.";
            StringTable.mLicenceMgr_ClearInfo = "If you are on 'a' sets all cards removed this property licenses and you can re-request from another phone.";

            // LicenseManagementUi
            StringTable.mLicences = "Licenses";
            StringTable.mLicencesWhichActive = "Information which licenses are active and Entering Licenses";
            StringTable.mLicenceActivate = "Enter License";

            // PropertyValueViewer
            StringTable.mPropVal_Integer_TooSmall = "Invalid value '@'! must be greater than or equal '@'.";
            // The lower-limit message says "greater than or equal" and the upper-limit one "less
            // than", so by their wording the lower limit itself is allowed and the upper one is
            // not. With 250 and 200 filling the two '@' marks in order, the upper message reads
            // "Invalid value '250'! must be less than '200'." Keep the count and order of '@'
            // marks when editing.
            StringTable.mPropVal_Integer_TooBig = "Invalid value '@'! must be less than '@'.";

            // Two '@' marks: the first, in quotes, for the value, and the second, unquoted at the
            // end, for further detail. mPropVal_Choice_Error has only the quoted value.
            StringTable.mPropVal_Integer_Unkown = "Invalid value '@'! @";
            StringTable.mPropVal_Choice_Error = "Invalid value '@'!";

            StringTable.mKeyAssign_KeyAssign = "Commands / buttons";
            StringTable.mKeyAssign_Execute = "Run Command";
            StringTable.mKeyAssign_AssignKey = "Assign button";
            StringTable.mKeyAssign_RemoveKey = "Remove button";
            StringTable.mKeyAssign_Info = "Information";
            StringTable.mKeyAssign_PressKey = "Please press button";
            StringTable.mKeyAssign_Key = "Button";
            // The forbidden-key text names five keys. The labels mKeyAssign_Up, _Down, _Left,
            // _Right and _Fire cover those same five, while mKeyAssign_Menue1 and _Menue2 are not
            // in that list. The "\n" puts the request for another key on its own line.
            StringTable.mKeyAssign_ForbiddenKey = "The UP, DOWN, LEFT, RIGHT and SELECT buttons can not be assigned to other functions.\nPlease select another key.";
            StringTable.mKeyAssign_Up = "Rauf";
            StringTable.mKeyAssign_Down = "Down";
            StringTable.mKeyAssign_Left = "Links";
            StringTable.mKeyAssign_Right = "Right";
            StringTable.mKeyAssign_Fire = "Selection";
            StringTable.mKeyAssign_Menue1 = "Menu1";
            StringTable.mKeyAssign_Menue2 = "Menu2";
            StringTable.mKeyAssign_KeyNo = "No button";

            // Statistics Plugin
            StringTable.mTrackStatistic_TrackStatistic = "Track statistics";
            StringTable.mTrackStatistic_Settings = "Once.";

            StringTable.mTrackStatistic_TrackInfo = "Track";
            StringTable.mTrackStatistic_TrackDistance = "Track Distance";
            StringTable.mTrackStatistic_Height = "Height";
            // mTrackStatistic_HeightM and mTrackStatistic_DurationHours carry their units, meters
            // and hours, in the label. They end with a colon, so a number follows.
            StringTable.mTrackStatistic_HeightM = "Height (m):";
            StringTable.mTrackStatistic_Duration = "Time";
            StringTable.mTrackStatistic_DurationHours = "Time (h):";

            StringTable.mTrackStatistic_Length = "Length";
            StringTable.mTrackStatistic_Width = "Width";
            StringTable.mTrackStatistic_Heightmeters = "Altimeter.";
            StringTable.mTrackStatistic_Speed = "Speed";
            StringTable.mTrackStatistic_Time = "Time";

            StringTable.mTrackStatistic_RecordingTrackLengthAlt = "Altimeter.";
            StringTable.mTrackStatistic_AltName = "Height adjustment.";
            StringTable.mTrackStatistic_AltModel = "Height profile";

            StringTable.mTrackRecording_RecordStart = "Start";
            StringTable.mTrackRecording_RecordPause = "Break";
            StringTable.mTrackRecording_RecordResume = "Continue";
            StringTable.mTrackRecording_RecordStop = "Stop";
            StringTable.mTrackRecording_AddWaypoint = "WP +";
            StringTable.mTrackRecording_AddTrackNameHint = "Enter track name";
            StringTable.mTrackRecording_WithFilter = "with filter";

            StringTable.mTrackStatistic_Prop_ShowTrackLength = "Track length";
            StringTable.mTrackStatistic_Prop_ShowTrackHeight = "Track altitude";
            StringTable.mTrackStatistic_Prop_ShowWeg = "Distance / Altitude";
            StringTable.mTrackStatistic_Prop_ShowSpeed = "Speed";
            StringTable.mTrackStatistic_Prop_ShowTime = "Time";

            // Track Drawing
            StringTable.mTrackDraw_StartPoint = "Draw first point";
            StringTable.mTrackDraw_NextPoint = "Draw / clear the next point";
            StringTable.mTrackDraw_ClearPoint = "Delete Point";
            StringTable.mTrackDraw_EditPoint = "Edit / Delete Point";

            // Tour Search
            StringTable.mSportsWandern = "Hiking";
            // The sport names are separate members, not an array. mSportsKlettern and
            // mSportsKlettersteig both read "Climbing", so code that must tell these two apart has
            // to go by member, not by label.
            StringTable.mSportsMountainbiken = "Mountain Biking";
            StringTable.mSportsRadfahren = "Cycling";
            StringTable.mSportsSkitouren = "Ski touring";
            StringTable.mSportsNordicWalking = "Nordic Walking";
            StringTable.mSportsReiten = "Riding";
            StringTable.mSportsRodeln = "Tobogganing";
            StringTable.mSportsSchneeschuh = "Snowshoe";
            StringTable.mSportsSnowboard = "Snowboard";
            StringTable.mSportsKlettern = "Climbing";
            StringTable.mSportsKlettersteig = "Climbing";

            StringTable.mSearchModeAktuelleKartenPos = "Current cards position";
            StringTable.mSearchModeAktuelleGpsPos = "Current GPS position";
            StringTable.mSearchLastGPSPosition = "Last position (GPS)";
            StringTable.mSearchLastScrollPosition = "Last position (before GPS)";
            StringTable.mSearchModeTourenName = "Tour Name";
            // mSearchModeOrtsName holds the same "Place name" as mLocSearchDlg_Location; changing
            // one does not change the other.
            StringTable.mSearchModeOrtsName = "Place name";

            StringTable.mTourenServiceActivateHint = "You have loaded a grayed-out tour, for this is no activation of the tour service track on the map does not appear.";
            StringTable.mTourenServiceActivate = "Tour service activation";
            StringTable.mTourenServiceWOActivation = "without activation (without track)";
            // mTourenServiceWOActivation and mTourenServiceWActivation read as the two answers to
            // mTourenServiceActivate. The parenthesis in the first states what is left out without
            // activation.
            StringTable.mTourenServiceWActivation = "with activation";

            // Difficulty levels, distance limits and duration limits form three groups of four
            // separate members each. The distances 5, 20, 50 and 100 km, and the durations 1, 2
            // and 4 hours plus "more than 4 hours", are fixed text.
            StringTable.mDifficultyEgal = "matter";
            StringTable.mDifficultyLeicht = "easily";
            StringTable.mDifficultyMittel = "medium";
            StringTable.mDifficultySchwer = "heavy";

            StringTable.mDifficulty5km = "5 km";
            StringTable.mDifficulty20km = "20 km";
            StringTable.mDifficulty50km = "50 km";
            StringTable.mDifficulty100km = "100 km";

            StringTable.mDifficulty1h = "to 1h";
            StringTable.mDifficulty2h = "to 2h";
            StringTable.mDifficulty4h = "to 4h";
            StringTable.mDifficulty4hmore = "more than 4 hours";

            StringTable.mSortName = "Name";
            StringTable.mSortDifficulty = "Difficulty";
            StringTable.mSortHohe = "Altitude";
            StringTable.mSortErlebnis = "Experience value";

            // GPS Info
            StringTable.mPositionShort = "Item";
            StringTable.mPositionInfos = "Position details:";
            StringTable.mFlag = "Flag";
            StringTable.mSatellites = "Satellite";
            StringTable.mPraezision = "Precision";

            // HelpCall/Voting
            StringTable.mHelpSendVoting = "Write Review";
            StringTable.mHelpSendVotingDetail = "How are pleased with your vote";

            StringTable.mHelpUSBConnect = "PC connection via USB";
            // "&amp;" here and in mHelpDoku is the HTML entity for an ampersand. The detail text
            // quotes mHelpDoku's label, and both read with a plain "&" only after the entity is
            // decoded.
            StringTable.mHelpUSBConnectDetail = "Connect your mobile to the PC via USB cable. If necessary, set to MTP connection. More information, see Documentation &amp; features.";

            StringTable.mHelpDoku = "Documentation &amp; features";
            StringTable.mHelpDokuDetail = "The documentation is available online at";
            StringTable.mHelpSendError = "Send error file";
            StringTable.mHelpSendErrorDetail = "If there's problems, then send us this information with a brief description";

            StringTable.mHelpAbout = "About ape @ map";
            StringTable.mHelpVersionInfo = "Version Info";

            StringTable.mHelpFTPConnect = "PC connection via FTP";
            StringTable.mHelpFTPConnectDetailAndroid = "For transmitting data over the network (WiFi, tethering).";
            StringTable.mHelpFTPConnectDetailApple = "For transmitting data over the network (WiFi, personal hotspot).";
            // mHelpFTPConnectDetail ends with a colon, so the address to connect to follows it.
            // mHelpFTPConnectDetailAndroid and _Apple differ only in the name of the
            // network-sharing feature, like the file-sync texts near the top.
            StringTable.mHelpFTPConnectDetail = "The data synchronization only works if your PC and your phone are connected via a WLAN.\nYou can now to your mobile phone via FTP access at the following address:";
            // Starts with "<br>", so when appended to other HTML text it begins on a new line.
            StringTable.mHelpFTPConnectHint = "<br> Note: The application must be in the foreground, otherwise the phone disconnects. (Auto shutdown screen is therefore disabled)";
            StringTable.mHelpFTPStartServer = "Start server ...";
            StringTable.mHelpFTPNoNetwork = "No valid network";
            StringTable.mHelpFTPNoNetworkDetail = "Can not find a valid network, probably your phone is not connected to a WLAN.";

            // WmInfoPane
            StringTable.mWaypoints = "Waypoint";
            StringTable.mWaypointsNone = "No waypoints";
            StringTable.mWaypointsInfo = "Display the waypoint list";

            // WmProperties
            StringTable.mWaypoints_SearchMode = "Search radius";
            StringTable.mWaypoints_SearchMode_Description = "Search radius for waypoints (from the global waypoint memory). With 'only track from' no points of global Wegpunktspeichers be queried. For large Circling this value can adversely affect performance.";
            // Search-radius choices: "From" at index 0, a search limited to the open track at
            // index 1, and radii of 10, 20 and 50 km at indexes 2 to 4. The distances are labels
            // only; nothing here turns them into numbers.
            StringTable.mWaypoints_SearchMode_Values = new String[] { "From", "Only from track", "10km", "20km", "50km" };
            StringTable.mWaypoints_AutoPopupMode = "automatically open";
            StringTable.mWaypoints_AutoPopupMode_Description = "Determines if waypoints are automatically opened (see 'Automatically open distance')";
            StringTable.mWaypoints_AutoPopupMode_Values = new String[] { "From", "Navi points", "Always" };
            StringTable.mWaypoints_AutoPopupDistanz = "open automatically: Distance";
            StringTable.mWaypoints_AutoPopupDistanz_Description = "Specifies the distance, are automatically opened within the waypoints.";
            // Five distance labels, "10m" up to "1km", at indexes 0 to 4, with no "From" entry.
            // The close-mode list next to it does start with "From", followed by 5, 10, 30 and 60
            // seconds at indexes 1 to 4.
            StringTable.mWaypoints_AutoPopupDistanz_Values = new String[] { "10m", "50m", "100m", "500m", "1km" };
            StringTable.mWaypoints_AutoCloseMode = "close automatically";
            StringTable.mWaypoints_AutoCloseMode_Description = "Determines when waypoints, which was opened by by 'automatically' Open, closed again";
            StringTable.mWaypoints_AutoCloseMode_Values = new String[] { "From", "5s", "10s", "30s", "60s" };

            // WmMenu / WmList
            StringTable.mWmList_Options = "Options";

            // ZoomLoadings
            StringTable.mTrack_InfoText = "[Press] for details";
            StringTable.mZoomLoad_InfoText = "All zoom levels for offline store geÃ¶ffnente tour?";
            StringTable.mLoadNetMap = "There are no network cards on the phone from which to tour arrangements are necessary. With the 'OK' option, this will now be uploaded ONLINE.";
            StringTable.mOlineOfflineMap = "Note: for the option 'No power' can only tours are already preloaded for offline use.";

            StringTable.mMultiPOIs = "Found multiple locations, please select one";

            StringTable.mDelMap = "The card currently in use can not be deleted!";

            StringTable.mMapBadDisplaySize = "The current card does not support the display dimensions!";

            StringTable.mSecLicActivation = "For license activation a secure and encrypted connection is established.";
            StringTable.mLicenseProvider_Canceled = "Canceled!";

            StringTable.mAutoTrackName = "Auto Track Name ...";

            // Fehlermeldungen

            // AbstractComponent
            StringTable.mError_0001 = "0001 register component ('@') failed, Already registered!";
            // Atlas
            StringTable.mError_0002 = "0002 Open the map '@' failed!";
            // NavBrowserCanvas
            StringTable.mError_0003 = "0003 ape @ map NavBrowser could not be created!";
            // NavbrowserConfigDefines
            StringTable.mError_0004 = "0004 ape @ map start failed!";
            // NmsMgr
            StringTable.mError_0005 = "0005 Save NMS failed!";
            // MapManagementDialog
            StringTable.mError_0006 = "0006 Open MapManagementDialog failed!";
            // GpsManagementDialog
            StringTable.mError_0007 = "0007 Open GpsManagementDialog failed!";
            // TrackManagementDialog
            StringTable.mError_0008 = "0008 Open Track Management dialog failed!";
            // NmsManagementDialog
            StringTable.mError_0009 = "0009 Open NmsManagementDialog failed!";
            // PropertiesDialog
            StringTable.mError_0010 = "0010 Open PropertiesDialog failed!";
            // AboutDialog
            StringTable.mError_0011 = "0011 Open About dialog failed!";
            // NavBrowserApplication
            StringTable.mError_0012 = "0012 NavBrowserApplication.getDirectory ('@') Unkown directory!";
            // Reader
            StringTable.mError_0013 = "0013 Device search timeout, timeout value: @";
            // Readers
            StringTable.mError_0014 = "0014 Failed to get FriendlyName";
            // Most error texts begin with a four-digit code equal to the number in their member
            // name, such as 0015 in mError_0015. A few place the code later in the sentence, such
            // as mError_0028 and mError_0144, so a log search by code should look for the four
            // digits anywhere in the text.
            StringTable.mError_0015 = "0015 Readers create () - no service found!";
            // BluetoothListener
            StringTable.mError_0016 = "0016 search service timeout, timeout value: @";
            // GpsManager
            StringTable.mError_0017 = "0017 Connect failed with GPS!";
            StringTable.mError_0018 = "0018 Connect to GPS emulator failed!";
            StringTable.mError_0019 = "0019 Disconnect from the GPS device failed!";
            StringTable.mError_0020 = "0020 search failed to GPS devices!";
            // FileSystemFUNCTION
            StringTable.mError_0021 = "0021 Could not open file! '@'";

            // PropertyImpl
            StringTable.mError_0022 = "0022 Property '@' Expects a string as argument!";
            // PropertyManager
            StringTable.mError_0023 = "0023 Property '@' not found!";
            // ReaderFactory
            StringTable.mError_0024 = "0024 create reader - No reader found.";
            // SimpleGpsReceiver
            StringTable.mError_0025 = "0025 GpsReceiver creation propertie (s) failed! @";
            // StreamReceiver
            StringTable.mError_0026 = "0026 already connected!";

            // NmeaStreamffnAdapter
            StringTable.mError_0027 = "0027 protocol handler create () - not implemented";

            // SimpleGpsReceiverMe
            StringTable.mError_0028 = "Already 0028 thread which started!";
            // The '@' after "Try:" takes one value. "<br><br>" sets the restart request apart as
            // its own paragraph, while the other lines in this group are single sentences.
            StringTable.mError_0029 = "0029 Failed to connect to the GPS! Try: @ <br><br> Please turn your mobile phone off and on again and then start ape @ map again.";

            // CoordinateDialog
            StringTable.mError_0030 = "0030 CoordinateDialog :: addEntry () index out of bounds! @ Max: @";
            StringTable.mError_0031 = "0031 Invalid width: @";
            StringTable.mError_0032 = "0032 Invalid length: @";

            // WmAddPointDialogMe
            StringTable.mError_0033 = "0033 Add point failed!";

            // FileDialogMe
            StringTable.mError_0034 = "0034 Delete file failed!";
            StringTable.mError_0035 = "0035 Creating directory failed!";
            StringTable.mError_0036 = "0036 Copy / Cut failed!";
            StringTable.mError_0037 = "0037 This surgery is currently not supported for directories!";
            StringTable.mError_0038 = "0038 Paste failed!";
            StringTable.mError_0039 = "0039 Rename failed!";
            // mError_0040, 0041 and 0042 each wrap the path in single quotes around one '@'.
            StringTable.mError_0040 = "0040 '@' is not a directory!";
            StringTable.mError_0041 = "0041 '@' does not exist!";
            StringTable.mError_0042 = "0042 Opening directory '@' failed!";

            // GuiMasterMe
            StringTable.mError_0043 = "0043 show - display == null, did you forget to call 'GuiMaster.setDisplay (...)'?";
            // These texts state the required call order themselves: a display must be set through
            // GuiMaster.setDisplay before show or hide is used. The two messages differ only in
            // the operation named at the start.
            StringTable.mError_0044 = "0044 hide - display == null, did you forget to call 'GuiMaster.setDisplay (...)'?";

            // PropertyViewerMe
            StringTable.mError_0045 = "0045 Failed to create PropertyViewerMe!";
            StringTable.mError_0046 = "0046 Removing @ property failed!";
            StringTable.mError_0047 = "0047 Edit Property '@' failed!";
            // Three '@' marks, in order: the property name, the value, and an error detail after
            // "\nError:". With "TrackColor", "pink" and "unknown color", the first line reads
            // "0048 Setting property 'TrackColor' to value 'pink' failed!".
            StringTable.mError_0048 = "0048 Setting property '@' to value '@' failed!\nError: @";

            // FileSystemMe
            StringTable.mError_0049 = "0049 File Not found: '@'!";
            StringTable.mError_0050 = "0050 Directory already exists: '@'";
            StringTable.mError_0051 = "0051 Rename directory '@' failed!\nDirectory not found!";

            // MapDescriptor
            StringTable.mError_0052 = "0052 Invalid latitude: @";
            StringTable.mError_0053 = "0053 Invalid longitude: @";

            // GpsOverlay
            StringTable.mError_0054 = "0054 Calibration failed (RS WriteError)";
            // mError_0055, 0057 and 0072 hold the same words after their codes, so the code number
            // alone tells the three apart. The same holds for mError_0094 and 0096, and for
            // mError_0010 and 0099.
            StringTable.mError_0055 = "0055 map set anchor failed!";

            // InfoPane
            StringTable.mError_0056 = "0056 InfoPane - Creating properties failed!";

            // MapCanvas
            StringTable.mError_0057 = "0057 map set anchor failed!";

            // MapAtlas
            StringTable.mError_0058 = "0058 MapAtlas.reload () - must be a root diretory!";

            // MapView
            StringTable.mError_0059 = "0059 setAnchor failed!";
            StringTable.mError_0060 = "0060 Set Location Falied";
            StringTable.mError_0061 = "0061 Map paint failed!";

            // TiledImageMapAtlas
            StringTable.mError_0062 = "0062 reload () - requires a valid mMapPath!";

            // TiledImageMapDescriptorMe
            StringTable.mError_0063 = "0063 Write MapDescriptor failed to RS";
            StringTable.mError_0064 = "0064 No valid id MapDescriptor";
            StringTable.mError_0065 = "0065 Load MapDescriptor from RS failed";

            // TiledImageSlicerMe
            StringTable.mError_0066 = "0066 Reload failed!";
            StringTable.mError_0067 = "0067 File Name '@' Is not parseable for tiled image -";
            StringTable.mError_0068 = "0068 No. tiled images found";
            StringTable.mError_0069 = "0069 Path does not exist";
            StringTable.mError_0070 = "0070 Tiledimage '@' dosen't exist.";
            StringTable.mError_0071 = "0071 load image failed!";

            // MissingImageSlicerMe
            StringTable.mError_0072 = "0072 map set anchor failed!";

            // NmsMgrMe
            StringTable.mError_0073 = "0073 NMS Unknown Mime Type: '@'";
            StringTable.mError_0074 = "0074 NMS station Is not initialized";
            StringTable.mError_0075 = "0075 charging NMS store @";
            StringTable.mError_0076 = "Memory @ 0076 NMS";

            // NmsMgrMeFFN1
            StringTable.mError_0077 = "0077 Could not open NMS store";
            StringTable.mError_0078 = "0078 Position failed!";
            StringTable.mError_0079 = "0079 NMS Senderror";
            StringTable.mError_0080 = "0080 NMS Save Error";

            // NmsMgrMeFFN2_iDEN
            StringTable.mError_0081 = "0081 readGpsInformation () - MReader == null";
            StringTable.mError_0082 = "0082 readGpsInformation - too many invalid sentences! @";
            StringTable.mError_0083 = "0083 Invalid hhmmss string: '@'";
            StringTable.mError_0084 = "0084 Invalid character direction: '@'";

            // Track
            StringTable.mError_0085 = "0085 Track :: checktype (@) Invalid type!";
            // Two '@' marks: the requested point number, then the maximum. Asking for point 120 of
            // a track whose maximum is 99 reads "0086 getTrackPoint (nr = 120) argument out of
            // range, max: 99". mError_0030 has the same index-then-maximum shape.
            StringTable.mError_0086 = "0086 getTrackPoint (nr = @) argument out of range, max: @";
            StringTable.mError_0087 = "0087 Track.save () - track name == null!";
            StringTable.mError_0088 = "0088 Saving a track, Which was downloaded with preview is not allowed!";
            StringTable.mError_0089 = "0089 Illegal token in startsection '@'";
            StringTable.mError_0090 = "0090 Track.sectiontype2str (@)";
            StringTable.mError_0091 = "0091 Autosave failed!";
            StringTable.mError_0092 = "0092 track start failed!";
            StringTable.mError_0093 = "0093 Stop track failed!";
            StringTable.mError_0094 = "0094 open track failed!";
            StringTable.mError_0095 = "0095 track is empty!";
            StringTable.mError_0096 = "0096 open track failed!";
            StringTable.mError_0097 = "0097 Creating track select dialog failed!";
            StringTable.mError_0098 = "0098 Add point failed!";
            StringTable.mError_0099 = "0099 Open PropertiesDialog failed!";
            StringTable.mError_0100 = "0100 Track - Creating properties failed!";
            StringTable.mError_0101 = "0101 TrackPoint - str == null";
            StringTable.mError_0102 = "0102 TrackPoint ('@') no part found!";
            // By its wording, a track point written as text must form a vector of 2 to 4
            // components. A value with one component, or with five, is outside that stated range.
            StringTable.mError_0103 = "0103 TrackPoint - '@' not a vector with dimensions 2-4!";

            // FileSystem
            StringTable.mError_0104 = "0104 Could not create application directory!";
            StringTable.mError_0105 = "0105 Could not open file system root @";
            StringTable.mError_0106 = "0106 is not a root directory? @";

            // FileSystemManagerFFNAdapter
            StringTable.mError_0107 = "0107 (2) Could not open file system root @";
            StringTable.mError_0108 = "0108 create directory (@) a file with the same name already exists!";

            // TiledImageMapTileMe
            StringTable.mError_0109 = "0109 image can not be loaded (not enough memory)";
            StringTable.mError_0110 = "0110 Image dosen't exist.";

            // FileManagerFFN
            StringTable.mError_0111 = "0111 InputStream must not be null!";
            StringTable.mError_0112 = "0112 load (File Connection) - fc == null";

            // MapDescriptorMe
            StringTable.mError_0113 = "0113 Mapdescriptor ('@') does not exist anymore, Please reload.";
            StringTable.mError_0114 = "0114 Mapdescriptor ('@') Could not open input stream!";
            StringTable.mError_0115 = "0115 Mapdescriptor ('@')";
            StringTable.mError_0116 = "0116 load (file_name) - file_name == null!";
            StringTable.mError_0117 = "0117 map was generated for a different phone!";
            StringTable.mError_0118 = "0118 contentkey could not be created!";

            // Readers
            StringTable.mError_0119 = "0119 ape @ map needs when first starting Turned on Bluetooth.\nPlease turn on Bluetooth and then start again.";
            StringTable.mError_0120 = "0120?";

            // CoordinateDialog
            StringTable.mError_0121 = "0121 This is operational on an existing track not possible!";
            StringTable.mError_0122 = "0122 Your phone does not support all Java APIs erofderlichen!\nJSR75, JSR82, JSR120 (205) Sorry.";
            StringTable.mError_0123 = "0123 Please contact the program rights before the start!\nFor information, you can find below www.trailmaps.example / rights.shtml <br><br> Exit program?";
            // Two '@' marks give the two dimensions of the size limit, joined by " x ". With 1024
            // and 768, the second line ends "size of cards 1024 x 768.".
            StringTable.mError_0124 = "0124 map too big!\nNon-commercial version is limited to the size of cards @ x @.";
            StringTable.mError_0125 = "0125 ape @ map your license has expired, please'll get a new version of www.trailmaps.example!";

            // TrackPoint
            StringTable.mError_0126 = "0126 Invalid track point! (Binary)";
            StringTable.mError_0127 = "0127 Invalid track point! (String)";

            // TiledImageMapAtlas
            StringTable.mError_0128 = "0128 Open the map '@' from Atlas failed!";
            // "=&gt;" is the entity form of "=>", used here as an arrow in a settings path. The
            // path reads correctly only after HTML decoding, and mError_0166 uses the same form.
            StringTable.mError_0129 = "0129 No available NMS server!\nPlease 'Settings' =&gt; 'Communications' = 'use NMS'&gt; to 'a' put!";

            // ApemapLicManager
            StringTable.mError_0130 = "0130 creating the License Manager failed!";
            StringTable.mError_0131 = "0131";
            // Two '@' marks: a quoted name, then a number after "No.". The text ends in a
            // question, while mError_0133 has one '@' and no question.
            StringTable.mError_0132 = "0132 You do not have any license for '@' (No. @)! <br><br> To obtain a license you must request a license (via SMS).\nRequest license now?";
            StringTable.mError_0133 = "0133 You do not have any license for '@'! <br><br> This (free) ape @ map version does not support licenses. Please check out www.trailmaps.example and learn more.";
            StringTable.mError_0134 = "0134 You do not have any license. Please open first to apply the corresponding map for a license!";
            StringTable.mError_0135 = "0135 sending the license request failed!";
            StringTable.mError_0136 = "0136 No license found!";
            StringTable.mError_0137 = "0137 Failed to release license.\nPlease contact the support@trailmaps.example";
            StringTable.mError_0138 = "0138 Failed to release license.\nReached max number.\nPlease contact the support@trailmaps.example";
            StringTable.mError_0139 = "0139 License successfully released.\nYou can now request a license from another phone!";

            // ShutdownListener
            StringTable.mError_0140 = "0140 launch control groups failed!";

            // Main
            StringTable.mError_0141 = "0141 You start ape @ map now for the first time\nIn the following, you are asked whether you want to allow different requests from your phone.\nPlease answer 'Yes' or 'Yes, always'.";

            // NavBrowserCanvas
            StringTable.mError_0142 = "0142 Failed to load profile!";
            StringTable.mError_0143 = "0143 Failed to save profile!";

            // NmsMgrMeHeli
            StringTable.mError_0144 = "Send to 0144 Heli failed!";
            StringTable.mError_0145 = "0145 Only the position of incoming messages can be sent to the heli!";
            StringTable.mError_0146 = "0146 No Heli TelefonNr to shipping available!";

            // LicensePurchaseOptionManager
            StringTable.mError_0147 = "0147 Failed to release license!";
            StringTable.mError_0148 = "0148 No licenses available!";

            // FileSystemManagerMe
            StringTable.mError_0149 = "0149 document open track failed!";
            StringTable.mError_0150 = "Open the Waypoint 0150 document failed!";

            // TrackPoint
            StringTable.mError_0151 = "0151 Invalid UTM Coordinate!";

            // CoordinateDialog
            StringTable.mError_0152 = "0152 No value entered!";
            // Worked by character count against the minimum lengths these texts state: "471214"
            // has 6 characters and meets the 5 in mError_0155; "4712.14" has 7 and meets the 5 in
            // mError_0157; "471214.0" has 8 and meets the 7 in mError_0158.
            StringTable.mError_0153 = "0153 'In the coordinate format' DD: MM: SS 'you can not use a decimal, please use the format' DD: MM: SS.SSS '";
            StringTable.mError_0154 = "0154 'In the coordinate format' DD: MM: SS.SSS 'Please enter a decimal point for seconds.";
            StringTable.mError_0155 = "0155 'A coordinate in the coordinate format' DD: MM: SS 'must be at least 5 characters. eg: 471214";
            StringTable.mError_0156 = "0156 'In the coordinate format' DD: MM.MMMMM 'Please enter a decimal point for seconds. eg: 4712.14";
            StringTable.mError_0157 = "0157 'A coordinate in the coordinate format' DD: MM.MMMMM 'must be at least 5 characters. eg: 4712.14";
            StringTable.mError_0158 = "0158 'A coordinate in the coordinate format' DD: MM: SS.SSSS 'must be at least 7 characters long. eg: 471214.0";

            // WmRoutingMe
            StringTable.mError_0159 = "0159 Search online for routes failed. Please (no APN as active?) Check your Netzverwbindung.";

            // MapDescriptorRSList
            StringTable.mError_0160 = "0160 Local Search Tours failed. Maybe your memory card is not available. (Phone must not be connected with PC)";
            // mError_0161 contains no code number, so it cannot be found in a log by a four-digit
            // search.
            StringTable.mError_0161 = "Download the data canceled.";
            StringTable.mError_0162 = "0162 Either an error with your network connection, or not enough space on the memory card available.";
            StringTable.mError_0163 = "0163 No Matching card found. You're working with a prerelease version of the tour services. In this only maps of Austria and the Lake Constance region are integrated.\nFrom 09/2010, the final version will be available.";

            // LicenseReceiveDialog
            StringTable.mError_0164 = "0164 Failed to obtain license!";

            // help calls
            StringTable.mError_0165 = "0165 When running '";
            // mError_0165 just above ends inside an opened single quote, so any text placed after
            // it reads as quoted. mError_0166 writes its settings path with "=&gt;" entities, like
            // mError_0129.
            StringTable.mError_0166 = "0166 Please make sure 'Use Settings =&gt; Communication =&gt; NMS' that to 'a' is set, and that the program rights are set correctly.";

            // TrackPropertiesDialog
            StringTable.mError_0167 = "0167 Input error!";
            // One '@' in single quotes for the name of the field that lacks a value.
            StringTable.mError_0168 = "Please choose 0168 for '@' Value!";

            // WmRoutingMe
            StringTable.mError_0169 = "0169 There is no network connection available. The routing requires an Internet connection!";

            // MainWm
            StringTable.mError_0170 = "0170 Failed to change the track name!";
            // mError_0171 and 0172 share their opening sentence and differ in the reason that
            // follows. Only 0171 uses "<br><br>" before that reason.
            StringTable.mError_0171 = "0171 for the automatic determination of the track name, an address is determined from your current location on the map. This online service is used, so this function is available only when an Internet connection is available. <br><br> You currently no Internet connection.";
            StringTable.mError_0172 = "0172 for the automatic determination of the track name, an address is determined from your current location on the map. It could not be determined current position, did you open a ticket?";

            // MainWm
            StringTable.mError_0173 = "0173 routing is only possible with 'only points at the end insert' routing has been disabled.";
            StringTable.mError_0174 = "0174 No undo step available.";
            StringTable.mError_0175 = "0175 Failure using the automatically generated track name.";
            StringTable.mError_0176 = "0176 Search Error (location data can not be read)";

            // MainWm
            StringTable.mError_0177 = "0177 Operation failed!";

            StringTable.mID = "YOUR_APP_ID";

            StringTable.mOverlayHeader = "Statistics";
            StringTable.mPropertyHeader = "Statistical values";
            StringTable.mValueHeader = "Statistic values";
            StringTable.mSettingHeader = "Statistics setting";
            StringTable.mStatisticManagement = "Statistics Administration";

            // The label gives the unit "(s)" in its text. The help text contains a zero-width pair
            // before "in the cockpit view", so it is longer than it looks.
            StringTable.mPropertyPageSliding = "Exchange rate page (s)";
            StringTable.mPropertyPageSlidingInfo = "This value determines the speed of page lÃ¤gt exchange for the statistical values \u200B\u200Bin the cockpit view.";

            // The weight, height and age settings each have an Info text saying the value is
            // needed for the calorie figure. Their units (kg, cm and years) appear only in the
            // labels.
            StringTable.mPropertyWeight = "Body weight (kg)";
            StringTable.mPropertyWeightInfo = "This value includes the user's body weight. It is required for the calculation of the calories consumed.";

            StringTable.mPropertySize = "Height (cm)";
            StringTable.mPropertySizeInfo = "This value includes the user's body size. It is required for the calculation of the calories consumed.";

            StringTable.mPropertyAge = "Age (years)";
            StringTable.mPropertyAgeInfo = "This value includes the user's age. It is required for the calculation of the calories consumed.";

            StringTable.mPropertyActivateSwap = "Activation of auto. Page break";
            StringTable.mPropertyActivateSwapInfo = "With this option, you can change the automatic statistical values \u200B\u200Baktvieren or off.";

            // mPropertySex_Man and mPropertySex_Woman are separate members, not an array, so the
            // order of the two choices is not set by this table.
            StringTable.mPropertySex = "Family";
            StringTable.mPropertySexInfo = "This value includes the gender of a person.";
            StringTable.mPropertySex_Man = "Man";
            StringTable.mPropertySex_Woman = "Woman";

            StringTable.mPropertyMovement = "Activity";

            // mAlertBoxReset reads as a title and mAlertBoxResetSu as the question beneath it.
            StringTable.mAlertBoxReset = "Reset statistics values";
            StringTable.mAlertBoxResetSu = "Do you really want to reset the current statistics values?";

            StringTable.mIconProperty = "Field IconProperty";
            StringTable.mIconReset = "IconReset";
            StringTable.mIconSetting = "IconSetting";
            StringTable.mIconValues = "IconValues";

            // Each statistic value comes as a _Name with its unit in brackets plus a _Desc
            // sentence, down to mValueCompAngle. This name contains two zero-width spaces after
            // "Speed ". It looks like 14 characters ("Speed (km / h)") but holds 16, so width
            // measurements and comparisons with typed text see the extra two.
            StringTable.mValueCurSpeed_Name = "Speed \u200B\u200B(km / h)";
            StringTable.mValueCurSpeed_Desc = "This value indicates the current speed of a user!";
            StringTable.mValueMaxSpeed_Name = "Gal. (Km / h)";
            StringTable.mValueMaxSpeed_Desc = "This value shows the max. Speed \u200B\u200Bto a user!";
            StringTable.mValueMinSpeed_Name = "Min.Geschw. (Km / h)";
            StringTable.mValueMinSpeed_Desc = "This value indicates the minutes. Speed \u200B\u200Bto a user!";
            StringTable.mValueAvgSpeed_Name = "Through. Speed \u200B\u200B(km / h)";
            StringTable.mValueAvgSpeed_Desc = "This value indicates the average speed of a user!";

            StringTable.mValueDistance_Name = "Distance (miles)";
            StringTable.mValueDistance_Desc = "This value indicates the distance traveled of a user!";
            StringTable.mValueTarget_Name = "Target distance (km)";
            StringTable.mValueTarget_Desc = "This value indicates the distance in meters from the current location to the tour destination!";
            StringTable.mValueTargetTotal_Name = "Tour length (km)";
            StringTable.mValueTargetTotal_Desc = "This value indicates the length of the current tour!";
            StringTable.mValueCurAltitude_Name = "Height (m)";
            StringTable.mValueCurAltitude_Desc = "This value indicates the current height of a user!";
            StringTable.mValueMaxAltitude_Name = "Max.height (m)";
            StringTable.mValueMaxAltitude_Desc = "This value indicates the highest level which until now has reached a user!";
            StringTable.mValueMinAltitude_Name = "Min.HÃ¶he (m)";
            StringTable.mValueMinAltitude_Desc = "This value indicates the lowest level that has so far achieved a user!";
            StringTable.mValueGaiAltitude_Name = "Gain in height (m)";
            StringTable.mValueGaiAltitude_Desc = "This value indicates the total amount of all profits of a user!";
            StringTable.mValueLosAltitude_Name = "Loss of height (m)";
            StringTable.mValueLosAltitude_Desc = "This value indicates the total amount of all losses of a user!";
            // The time name shows its format "h: m: s" in brackets. The pace names use "min / km",
            // the inverse of a speed: 6 min/km equals 10 km/h (60 ÷ 6).
            StringTable.mValueTime_Name = "Time (h: m: s)";
            StringTable.mValueTime_Desc = "This value indicates the time elapsed since the start of the recording stats!";
            StringTable.mValueCurPace_Name = "Pace (min / km)";
            StringTable.mValueCurPace_Desc = "This value indicates the current speed of a user!";
            StringTable.mValueAvgPace_Name = "Durch.Tempo (min / km)";
            StringTable.mValueAvgPace_Desc = "This value indicates the average speed of a user!";
            StringTable.mValueMaxPace_Name = "Max.Tempo (min / km)";
            StringTable.mValueMaxPace_Desc = "This value indicates the maximum speed of a user!";
            StringTable.mValueCalo_Name = "Calories (kcal)";
            StringTable.mValueCalo_Desc = "This value indicates the calories burned!";
            StringTable.mValueCompAngle_Name = "Compass Angle (Deg)";
            StringTable.mValueCompAngle_Desc = "This value displays the current compass angle!";

            // Contains both "\n" and "<br><br>". The first break relies on newline handling and
            // the second on HTML rendering, so the message reads as intended only where both are
            // honoured.
            StringTable.mVotingMessage = "Hello, if you like our app, we would be very pleased to get a vote!\nYou can use it to help our (small) team! <br><br> Do you want to leave feedback (online) now?";

            StringTable.mPrioStatItemInfo = "Display priority (order)";
            StringTable.mPrioValueStatItemInfo = "Priority value";
            StringTable.mSizeStatItemInfo = "Display Size";
            StringTable.mBigSizeStatItemInfo = "Great presentation";
            // The four priority bands are contiguous ranges of ten, highest first: 30-39, 20-29,
            // 10-19 and 0-9. A priority of 25 falls in "High (20-29)", and 9 in the lowest band.
            // The bounds are text only; nothing here maps a number to a band.
            StringTable.mPrioRange1StatItemInfo = "Very high (30-39)";
            StringTable.mPrioRange2StatItemInfo = "High (20-29)";
            StringTable.mPrioRange3StatItemInfo = "Means (10-19)";
            StringTable.mPrioRange4StatItemInfo = "Does not matter (0-9)";

            StringTable.mWarn3DNotOpenDirect = "3D maps can not be opened directly.";
            StringTable.mWarn3DNoDataAvailable = "No 3D data for this area yet!";
            // Uses "\n" to put each entry of the list of 3D-capable maps on its own line after the
            // two introductory lines.
            StringTable.mWarn3DMapNotAvailable = "Current card is not possible in 3D mode.\nCurrent 3D cards:\n- Compass hiking map,\n- Austria / Tyrol,\n- Germany,\n- OpenStreetMap\n- OpenCycleMap.";
            StringTable.mWarn3DMapNotInOS = "3D card is not available on this OS.";
            StringTable.mWarnNewContentServer = "Contents have been updated on the server and can not be used without a local update.\nUpdate Now?";

            StringTable.mWarnAllProgrammRights = "Please click 'Always allow' set all program rights! If this is not possible, the rights must be set before starting the program (you can find this information under www.trailmaps.example / rights.shtml).";

            StringTable.mWarnCopyWillLastLong = "Copying and deleting cards can take a long time, please make sure that the battery is charged!";
            StringTable.mWarnLowMemory = "Very little free memory on the memory card!";
            StringTable.mWarnMaybeDeleteStuff = "Possibly a net. Card or delete unnecessary data.";

            StringTable.mWarnFreeForOneYear = "This ape @ map version has been released to you for a year!";
            StringTable.mWarnNoExtMemoryCard = "There was no external memory card found. When 'OK', the data is written to the internal (small) memory.";
            StringTable.mWarnGmailReopenTrack = "Please finish ape @ map with exit and then open the email attachment again!";

            StringTable.mChoiceCopyOptions = "Copy Options";
            // Two copy-option labels at indexes 0 and 1. mChoiceCopyOldDirUsed, two lines down,
            // ends with "<br>", so text appended after it starts on a new line.
            StringTable.mChoiceCopyOptionsValues = new String[] { "Cards are copied", "The old directory is deleted" };
            StringTable.mChoiceCopyOldDirUsed = "The old directory is maintained! <br>";
            // Unlike the other arrays, these three entries are sentence fragments rather than
            // alternatives. The third begins with ". ", so they read as intended only when kept in
            // this order.
            StringTable.mChoiceRalrivelDir = new String[] { "Apemap directory", "onto", ". modify" };
            // The first entry reads as a title and the next two as the refusing and agreeing
            // answers at indexes 1 and 2. Keep that order so that index 2 remains the agreeing
            // answer.
            StringTable.mChoiceTermsOfUse = new String[] { "Terms of Use", "Refuse", "Agree" };
            // The choice texts pair a title with a Details member for map opening, tour search and
            // connection errors. mChoiceTourInfo has no Details member, and mChoiceCopyOptions
            // uses a Values array instead.
            StringTable.mChoiceMapOpen = "Open Maps";
            StringTable.mChoiceMapOpenDetails = "Please choose in the menu cards from a card!";
            StringTable.mChoiceTourSearch = "Tour Search";
            StringTable.mChoiceTourSearchDetails = "Search for Tours";
            StringTable.mChoiceTourInfo = "Tour Info";
            StringTable.mChoiceConnectErr = "Connection Error";
            StringTable.mChoiceConnectErrDetails = "Try another one?";

            // The last assignment in the constructor. Like the others, its position has no effect,
            // so new members can be added here or anywhere among the existing lines.
            StringTable.mAppCommandExecutionListTitle = "Operations";
        }
    }
}
