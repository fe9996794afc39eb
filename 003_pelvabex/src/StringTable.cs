/*
 * Holds the program's user-facing German text as public static fields on one class, so any code
 * can read a label, prompt, help text or error message by field name without creating an object.
 * Plain string fields hold single texts. String arrays list the choices of a setting in index
 * order, so the position of an entry is its meaning. Several texts carry "@" markers at the spots
 * where they name a file, a value or a count. Most error texts begin with a four-digit code. No
 * field is readonly, so an assignment at run time changes the text for every later reader.
 */
namespace pelvabex
{
	namespace lang
	{	

		/// <summary>
		/// Every field is public and static, so readers go through the class name, need no
		/// instance, and all share one copy. Each initializer is a literal, a + join of literals,
		/// or an array of literals, so no field depends on another. That means the order in which
		/// the fields are declared has no effect on the values they end up with.
		/// </summary>
		public class StringTable : java.lang.ObjectJava
		{
			
#region Language-Specific
			
		/// <summary>
		/// The backslash-quote pairs are escapes that put the edition name in quotation marks
		/// inside the text; the backslashes themselves do not show. The same quoted edition name
		/// recurs in mPermissionsInfo and mVollversionInfoZoom, so renaming the edition means
		/// editing each of those texts.
		/// </summary>
		public static string m3D_RalrivelProRequired = "Für die 3D Ansicht ist \"ape@map Pro\" erforderlich.";
		/// <summary>
		/// A complete sentence with no "@" marker, so it needs no value filled in before it is
		/// shown. The trailing tab after the semicolon is whitespace only.
		/// </summary>
		public static string m3D_MapLicenseRequired = "Für die Aktuelle Karte ist eine Lizenz erforderlich.";	
			
		/// <summary>
		/// Returns a fixed literal on every call and reads no field of the class. Reassigning
		/// mLanguage or mLanguageName at run time therefore leaves its result unchanged.
		/// </summary>
		public static string getLanguage() { return "English";}     
        /// <summary>
        /// Two-letter code for the language the texts below are written in. Being a mutable static,
        /// it can be reassigned, and every reader sees the new value on its next read.
        /// </summary>
        public static string mLanguage = "DE";
        /// <summary>
        /// The language's own name for itself, kept apart from the short code above so a list of
        /// languages can show the readable form.
        /// </summary>
        public static string mLanguageName = "Deutsch";
		
		/// <summary>
		/// Title text built from the product name plus one German word, so most of it stays the
		/// same whatever language the table is in.
		/// </summary>
		public static string mRalriVelInfos = "ape@map Infos";  
		/// <summary>
		/// Generic button and dialog words shared across the program. Because each is a single
		/// static field, changing a word here changes it everywhere the field is read.
		/// </summary>
		public static string mCancel = "Abbrechen";
		public static string mOk = "Ok";      
		public static string mYes = "Ja"; 
		public static string mNo = "Nein"; 
		public static string mInformation = "Information"; 
		public static string mError = "Fehler"; 
		public static string mSelect = "Auswahl";
		/// <summary>
		/// The \n splits the text into a search line and a duration line. The second line is worded
		/// in English, unlike the German first line.
		/// </summary>
		public static string mSearchGps = "Suche nach GPS Geräten\n(approx. 30 seconds)";
		public static string mNoGpsFound = "Kein GpsReader gefunden!";
		public static string mNoGpsSelected = "Kein GpsReader gewählt!";
		/// <summary>
		/// Ends with "error: " and a trailing space, and has no "@" marker. Text that follows must
		/// be appended directly, which gives, for example, "error: timeout" with exactly one space.
		/// </summary>
		public static string mGpsSearchFailed = "Suche nach GPS Geräten fehlgeschlagen!\nerror: ";
		/// <summary>
		/// Index 0 is "Ein" (on) and index 1 is "Aus" (off), so on comes first. Any reader that
		/// picks a label by position depends on that order, and swapping the two entries would
		/// invert what every stored index shows.
		/// </summary>
		public static string[] mBooleanChoices = new string[]{"Ein", "Aus"};
		public static string mConfirm = "Bestätige";
		public static string mPropertyReset = "Willst du diese Eigenschaft wirklich zurücksetzen?";
		public static string mPropertyExit = "Diese Änderung erfordert einen Neustart!";
		/// <summary>
		/// The "\n\n" leaves one empty line between the statement about the restart and the closing
		/// question, so the question stands on its own line.
		/// </summary>
		public static string mPropertyRequiresRestart = "Die von dir geänderten Einstellungen werden erst wirksam, wenn ape@map neu gestartet wird.\n\nape@map jetzt beenden?";
		/// <summary>
		/// These three labels are English words inside the otherwise German table. Like every field
		/// here, they can be edited without touching any code that reads them.
		/// </summary>
		public static string mEdit = "Edit";
		public static string mReset = "Reset";
		public static string mExit = "Exit";	
		public static string mBack = "Zurück";
		/// <summary>
		/// A single "&lt;" symbol rather than a word, so it stays language-neutral and takes only
		/// one character of width.
		/// </summary>
		public static string mUndo = "<";
		/// <summary>
		/// Three parts separated by line feeds: two statements and, after a blank line produced by
		/// "\n\n", the question whether to exit anyway.
		/// </summary>
		public static string mExitDuringTrackRecording = "Es wird gerade ein Track aufgezeichnet.\nWenn du ralrivel beendest wird die Trackaufzeichnung unterbrochen und erst wieder fortgesetzt, wenn du ralrivel wieder startest.\n\nTrotzdem beenden?";
		public static string mClose = "Schließen";
		public static string mProperties = "Einstellungen";
		public static string mProperty = "Eigenschaft";
		public static string mOpen = "Öffnen";
		public static string mSave = "Speichern";
		public static string mDelete = "Löschen";	
		public static string mWaiting = "Warten...";
		public static string mImportant = "Wichtig";
		public static string mCreateDirectory = "Neuer Ordner";
		public static string mRename = "Umbenennen";	
		public static string mCopy = "Kopieren";	
		public static string mCut = "Ausschneiden";	
		public static string mPaste = "Einfügen";
		public static string mSendFile = "Versenden";
		public static string mSend = "Senden";
		/// <summary>
		/// The two edition names, standard and full, sit side by side so one of them can be picked
		/// by licence type. Neither carries a marker.
		/// </summary>
		public static string mLicenseS = "Standard Version";
		public static string mLicenseV = "Voll Version";
		public static string mRalrivelDir = "Karten Verzeichnis wählen";
		public static string mSearchResult = "Suchergebnis";
		public static string mSearchTerm = "Suchbegriff";
		public static string mHelp = "Hilfe";
		public static string mAttention = "Achtung";
		public static string mIgnore = "Ignorieren";
		
		/// <summary>
		/// Ends with a colon, so the text placed after it reads as the content of the hint.
		/// </summary>
		public static string mHint = "Hinweis:";
		public static string mMemoryCard = "Speicherkarte";
		public static string mDestinationPoint = "Zielpunkt";
		/// <summary>
		/// Ends with a colon like mHint, so a distance value is expected to follow it.
		/// </summary>
		public static string mDestinationPointIn = "Distanz:";
		
		public static string mZoom = "Zoom";
		public static string mGpsConnection = "Gps-Verbindung";
		public static string mDifficulty = "Schwierigkeit";
		public static string mAroundCircle = "Umkreis";
		public static string mSortAbout = "Sortieren nach";
		public static string mOffline = "Offline";
		public static string mSportsType = "Sportart";
		public static string mSearchForSatellits = "Suche Satelliten...";
		public static string mWithNetwork = "mit Netz";
		public static string mWithoutNetwork = "ohne Netz";
		public static string mDistance = "Entfernung";
		public static string mSearchHasStarted = "Suche gestartet...";
		public static string mLoadTour = "Lade Tour...";
		public static string mLoadTrack = "Lade Track...";
		public static string mGoto = "Gehe zu";
		/// <summary>
		/// A unit abbreviation rather than a German word, so it reads the same in any language.
		/// </summary>
		public static string mKilometerShort = "km";
		/// <summary>
		/// The escaped quotes name the menu entry the user has to choose. The text ends with a
		/// trailing space, so anything appended to it starts after one space.
		/// </summary>
		public static string mPreloadHint = "Um Karten zu speichern, bitte auf den Pfeil rechts neben der gewünschten Karte klicken und dann \"Karte vorladen\" auswählen ";
		public static string mOnlineHelp = "Online Hilfe";
		public static string mClearNotUsedMaps = "Nicht verwendete online Karten jetzt löschen, (Hinweis: das kann etwas dauern)?";
		public static string mTop50MapsNoPreload = "Top50 Karten unterstützen das offline speichern nicht.";
		public static string m3DMapsNoPreload = "3D Karten unterstützen offline speichern nicht.";
		public static string mMapNotOpened = "Karte konnte nicht geöffnet werden";
		/// <summary>
		/// Each of the three type suffixes starts with " / ". Appending one directly to a map name
		/// separates the two parts; for example, name "Tirol" plus mTypeMapOnline gives "Tirol /
		/// Online Karte".
		/// </summary>
		public static string mTypeMapLicense = " / Lizenz Karte";
		public static string mTypeMapOnline = " / Online Karte";
		public static string mTypeMapOnline3D = " / Online 3D Karte";
		
		/// <summary>
		/// The labels for a map's size and its worldwide size carry no unit, so the shown value has
		/// to bring its own.
		/// </summary>
		public static string mMapSize = "Größe";
		public static string mMapSizeWorldwide = "Größe weltweit";
		public static string mMapGroup = "Karten Gruppe";
		public static string mHeightData = "Höhendaten";
		public static string mMore = "Mehr...";
		public static string mShow = "Anzeigen";
		public static string mAsTarget = "Als Zielpunkt";
		public static string mNavigateTo = "Navigiere zu";
		public static string mNavStart = "Start";
		public static string mNavEnd = "Ende";
		public static string mLoadMapPart = "Lade Karten";
		/// <summary>
		/// The short feature name comes first and the instruction follows. The instruction asks for
		/// figure-eight calibration moves, then for the phone to be held upright.
		/// </summary>
		public static string mPeakfinder = "3D Gipfelsucher";
		public static string mPeakfinderDetail = "Bitte kalibrieren Sie den Kompass mit einigen 8er-Bewegungen und halten dann das Handy senkrecht!";
		public static string mActivate = "Freischalten";
		public static string mCustomersBought = "Kunden kauften auch:";
		public static string mProducts = "Produkte";
		public static string mLoadProductInfo = "Lade Produkt-Info...";
		public static string mReactivateProduct = "Wiederherstellen";
		public static string mProductDetails = "Details";
		/// <summary>
		/// Ends with a colon, so the expiry date is expected to follow the label.
		/// </summary>
		public static string mLicenseValidUntil = "Lizenz gültig bis:";
		public static string mLocationData = "Ortsdaten";
		public static string mOnlineMaps = "Online Karten";
		public static string mLoadOnlineMaps = "Lade Online-Karten";
		public static string mSortAscending = "Aufsteigend";
		public static string mSortDescending = "Absteigend";
		public static string mSortByName = "Nach Namen";
		public static string mSortByDate = "Nach Datum";
		public static string mProductTransaction = "Transaktion";
		public static string mProductTransactions = "Transaktionen";
		/// <summary>
		/// Both outcome texts start in lower case, so they read as the ending of a sentence whose
		/// start is placed in front of them.
		/// </summary>
		public static string mProductTransSuccess = "erfolgreich wieder hergestellt";
		public static string mProductTransNoSuccess = "nicht wieder hergestellt";
		public static string mProdcutYouHaveALicense = "Du hast eine Lizenz, dein Code:";
		public static string mProdcutPrice = "Preis";
		public static string mProdcutButtonBuy = "Kaufen";
		public static string mProdcutButtonMoreInfo = "Mehr Info";
		public static string mProdcutPriceNotAvailable = "Nicht verfügbar";
		public static string mProductPaymentInProgress = "Ein Kauf ist gerade in Arbeit, bitte schließen den Kauf vorher ab!";
		/// <summary>
		/// Four product names, one per quadrant, each followed by its _Info line. The scale
		/// 1:25.000 uses a dot as the thousands separator, as is usual in German, so it means 1 to
		/// 25,000.
		/// </summary>
		public static string mProduct_SwissMap_NW = "SwissMap Nord-West";
		public static string mProduct_SwissMap_NW_Info = "Wanderkarte Schweiz 1:25.000 (Nord-West)";
		public static string mProduct_SwissMap_NE = "SwissMap Nord-Ost";
		public static string mProduct_SwissMap_NE_Info = "Wanderkarte Schweiz 1:25.000 (Nord-Ost)";
		public static string mProduct_SwissMap_SE = "SwissMap Süd-Ost";
		public static string mProduct_SwissMap_SE_Info = "Wanderkarte Schweiz 1:25.000 (Süd-Ost)";
		public static string mProduct_SwissMap_SW = "SwissMap Süd-West";
		public static string mProduct_SwissMap_SW_Info = "Wanderkarte Schweiz 1:25.000 (Süd-West)";	
		public static string mDay = "Tag";
		public static string mMonth = "Monat";
		public static string mShadowtime = "Schattenzeit";
		public static string mShadowCalc = "Schattenberechung";
		/// <summary>
		/// Joined from two literals, with "\r\n" between the sentences instead of the "\n" used
		/// elsewhere. It differs from the next field only in the name of the phone's
		/// connection-sharing feature.
		/// </summary>
		public static string mFileSyncInfo_iPhone = "Bitte starte den ralrivel Desktop auf deinem PC.\r\n"+
			"Der Datenabgleich funktioniert nur, wenn dein PC und dein Handy über ein WLan oder \"Persönlicher Hotspot\" miteinander verbunden sind.";
		/// <summary>
		/// The same wording as the field above, except for the term for connection sharing, so any
		/// edit to one usually belongs in both.
		/// </summary>
		public static string mFileSyncInfo_Android = "Bitte starte den ralrivel Desktop auf deinem PC.\r\n"+
			"Der Datenabgleich funktioniert nur, wenn dein PC und dein Handy über ein WLan oder \"Tethering\" miteinander verbunden sind.";
		/// <summary>
		/// The message shown when source and destination of a paste are the same file; it refuses
		/// the paste in words only.
		/// </summary>
		public static string mFileDialog_SrcEqDst = "Quell- und Zieldatei sind identisch, einfügen nicht möglich!";
		public static string mGpsNotPossibleTitle = "Hinweis";
		/// <summary>
		/// The line feed sits between two spaces, so the first line ends with a space and the
		/// second starts with one.
		/// </summary>
		public static string mGpsNotPossibleSystem = "Bitte in den Systemeinstellungen \n das GPS aktivieren!";
		public static string mGpsNotPossibleForApp = "Bitte in den Systemeinstellungen für ape@map die Verwendung des GPS erlauben!";
		
		/// <summary>
		/// Joined from two literals: the first ends in "\n", so the explanation of the network and
		/// flight-mode requirement starts on its own line.
		/// </summary>
		public static string mGpsNotPossibleError = "Dein Standort konnte nicht ermittelt werden.\n"+
			"Am iPhone/iPad ist es notwendig, dass beim Einschalten des GPS eine Netzverbindung vorhanden ist. Der Flugzeugmodus darf nicht aktiv sein.";

		public static string mFileDlgTitel = "Explorer";
		public static string mQuestion = "Frage";
		/// <summary>
		/// The single "@" inside escaped quotes marks where the name of the item to delete appears,
		/// so the name is shown in quotation marks.
		/// </summary>
		public static string mDeleteFileQuestion = "Willst du \"@\" wirklich löschen?";		
		public static string mDirectoryCreationTitel = "Erzeuge Directory";
		public static string mDirectoryCreationName = "Name";
		/// <summary>
		/// Like the delete question, it has one "@" for the file name in quotes; "\n\n" then sets
		/// the overwrite question apart on its own line.
		/// </summary>
		public static string mOverwriteFileQuestion = "Datei \"@\" existiert bereits!\n\nÜberschreiben?";
		public static string mRenameTitle = "Umbenennen";
		public static string mRenameName = "Neuer Name";	
		
		/// <summary>
		/// Names of the settings categories. mPropertiesAll labels the view that lists every
		/// setting at once.
		/// </summary>
		public static string mPropertiesGen = "Allgemein";
		public static string mPropertiesMap = "Karten";
		public static string mPropertiesTrack = "Track";
		public static string mPropertiesGPS = "GPS";
		public static string mPropertiesCom = "Kommunikation";
		public static string mPropertiesAll = "Alle Einstellungen";
		public static string mPropertiesPlugins = "Plugins";
		public static string mPropertiesGui = "Anzeige";
		public static string mPropertiesProfilSave = "Profil speichern";
		public static string mPropertiesProfilLoad = "Profil laden";
		public static string mPropertiesWholeDisplay = "Ganzer Display";
		/// <summary>
		/// Reports success, then, after a line feed, asks the user to restart, because loaded
		/// settings take effect only after a restart.
		/// </summary>
		public static string mPropertiesProfilLoadInfo = "Profil erfolgreich geladen!\nBitte starte ape@map neu damit die geänderten Einstellungen wirksam werden!";
		/// <summary>
		/// Ends with "unter:", so the path where the profile was saved is expected to follow.
		/// </summary>
		public static string mPropertiesProfilSaveInfo = "Profil erfolgreich gespeichert unter:";

		/// <summary>
		/// The "\n\n" separates the reason from the question about unlocking with an empty line.
		/// </summary>
		public static string mPermissionsInfo = "Diese Funktion benötigt die \"ape@map Pro\".\n\nJetzt freischalten?";
		/// <summary>
		/// Joined from three literals: the first two end in "\n", so the message shows as three
		/// lines.
		/// </summary>
		public static string mVollversionInfoZoom = "Zum Anzeigen dieser Zoomstufe benötigst du \n"+
			"\"ape@map Pro\"\n"+
			"(mehr dazu unter www.mapvendor.example).";
		public static string mMissingMapLicense = "Für diese Karte benötigst du eine Lizenz.";
		public static string mPermissionsVersionInfo = "Version Info";
		/// <summary>
		/// Two literals joined with +. The second explains what resetting this setting causes: a
		/// new device search on the next connect.
		/// </summary>
		public static string mGpsReaderInfo = "Speichert das letzte erfolgreich verwendete GPS Gerät!\n"+
			"Wenn du diese property zurücksetzt muss nach neuen GPS Geräten gesucht werden beim nächsten Verbinden.";
		public static string mGpsSearchInfo = "Suche GPS Geräte...";
		public static string mGpsConnectFailed = "GPS Verbinden fehlgeschlagen";
		/// <summary>
		/// The "(r)" and "(en)" endings cover the singular and the plural in one text, so the same
		/// message fits one or many faulty descriptors.
		/// </summary>
		public static string mMapInvalidDescriptors = "Fehlerhafte(r) Mapdescriptor(en) gefunden!";
		public static string mNotFound = "Nicht gefunden";
		/// <summary>
		/// Starts in lower case with no subject and no leading space. It reads as the end of a
		/// sentence that begins with the rejected input, and whatever joins the two has to add the
		/// space.
		/// </summary>
		public static string mNotAWholeNumber = "ist keine ganze Zahl";
		/// <summary>
		/// Same shape as the field above. Its bracket suggests a wrong decimal separator as the
		/// likely cause.
		/// </summary>
		public static string mNotANumber = "ist keine Zahl! (Falsches Dezimal Trennzeichen?)";
		public static string mMapGpsPosOutOfMap = "GPS Position außerhalb der Karte!";
		
		public static string mPropGpsSource = "GPS Quelle";
		public static string mPropGpsSourceInfo = "Gibt an, welche GPS Anbindung verwendet werden soll.";
		/// <summary>
		/// Index 0 is the built-in GPS and index 1 is a Bluetooth GPS.
		/// </summary>
		public static string[] mPropGpsSourceValues = new string[]{"GPS", "Bluetooth_GPS"};
		/// <summary>
		/// Repeats the two entries of the list above at indexes 0 and 1 and adds a third at index
		/// 2. An index of 0 or 1 therefore names the same source in both lists, while 2 exists only
		/// here.
		/// </summary>
		public static string[] mPropGpsSourceValues2 = new string[]{"GPS", "Bluetooth_GPS", "HGE-100"};
		public static string mPropDisplayOrientation = "Displayausrichtung";
		/// <summary>
		/// Joined from two literals. It names the three choices in escaped quotes, so renaming a
		/// choice in the value list below also means editing this help text.
		/// </summary>
		public static string mPropDisplayOrientationInfo = "Legt fest ob der Display im \"Hoch\" bzw. \"Quer\"-Format verwendet wird."+
															" Bei \"Sensor\" wird die Ausrichtung automatisch der Lage des Handys angepasst.";
		/// <summary>
		/// Index 0 is portrait, 1 is landscape and 2 is sensor. mPropDisplayOrient_Portait, _Land
		/// and _Sensor further down repeat the same three words as separate fields, so changing one
		/// set leaves the other as it was.
		/// </summary>
		public static string[] mPropDisplayOrientationValues = new string[]{"Hoch", "Quer", "Sensor"};
		public static string mPropAGpsAllowed = "A-GPS Unterstützung";
		/// <summary>
		/// Three literals joined with +, each continuation starting with a space so the words do
		/// not run together. It warns that A-GPS may open an internet connection that can cost
		/// money.
		/// </summary>
		public static string mPropAGpsAllowedInfo = "Durch A-GPS Unterstüzung wird um die Suche der aktuellen Position zu beschleunigen"+
															" eine Verbindung ins Internet aufgebaut, sofern verfügbar. Das kann unter Umständen in Abhängigkeit von"+
															" Ihrem Mobilfunkvertrag Kosten verursachen.";			
		/// <summary>
		/// Index 0 is on, 1 is on with the crosshair and 2 is off. The help text two fields down
		/// writes the middle choice with a space before the bracket, which this entry lacks.
		/// </summary>
		public static string[] mPropTrackNavigation = new string[]{"Ein","Ein(mit Fadenkreuz)", "Aus"};
		public static string mPropTrackNavigationArrow = "Track Navigationspfeil";
		/// <summary>
		/// Refers to the choices of the array above by their wording, so a changed choice label
		/// should be mirrored here.
		/// </summary>
		public static string mPropTrackNavigationArrowInfo = "Bei \"Ein\" wird, wenn du einen Track geöffnet hast und deine aktuelle Position sich in der Nähe des Tracks befindet,"+
															" statt dem Fadenkreuz der \"Track Navigationspfeil\" eingeblendet. Bei \"Ein (mit Fadenkreuz)\" wird der \"Track-Navigationspfeil\""+
															" zusätzlich eingeblendet.";								
		public static string mPropUseCompass = "Kompass verwenden";
		/// <summary>
		/// The text ties the compass to standing still and to a light-green blinking arrow instead
		/// of a blue one.
		/// </summary>
		public static string mPropUseCompassInfo = "Wenn aktiv wird der magnetische Kompass deines Telefons verwendet, wenn du dich gerade nicht in bewegst."+
															" Du erkennst, dass der magnetische Kompass verwendet wird, wenn der Kompass-Richtungspfeil statt blau hellgrün blinkt.";
		
		public static string mPropPerspective = "Perspektivische Darstellung";
		/// <summary>
		/// Index 0 is full 3D and index 1 is the flatter 2.5D view.
		/// </summary>
		public static string[] mPropPerspectiveValues = new string[]{"3D", "2.5D"};
		public static string mPropCache = "3D Karten Cache";
		public static string mPropCacheDetail = "Umschalten auf 3D Karten erfolgt sehr schnell";
		/// <summary>
		/// The label itself states the allowed range of 50 to 200 percent. It is only text, so a
		/// different accepted range would need this label edited as well.
		/// </summary>
		public static string mPropHeightFactor = "Höhen-Faktor in % (50-200)";
		public static string mPropHeightFactorDetails = "Damit kann die Berghöhe künstlich geändert werden";
		public static string mProp3DBeta = "3D beta";
		/// <summary>
		/// The detail text warns that 3D on weaker phones is not guaranteed and can crash the app;
		/// this class only supplies the wording.
		/// </summary>
		public static string mProp3DBetaDetails = "3D für (schwächere) Handys freischalten. Funktion ist NICHT garantiert, kann einen Absturz der App verursachen.";
		public static string mPropShadowDist = "Schattendistanz reduziert";
		public static string mPropShadowDistDetails = "Reduzierte Schattendistanz für höhere Render-Performance";
		/// <summary>
		/// Two frame-rate settings, one for the overview and one for navigation, share the single
		/// detail text mPropFPS3dDetails.
		/// </summary>
		public static string mPropFPS3dNormal = "Frames/Sekunde (Übersicht)";
		public static string mPropFPS3dDetails = "Die Anzahl der Frames/sec kann für bessere Akkuleistung reduziert werden";
		public static string mPropFPS3dNavigation = "Frames/Sekunde (Navigation)";
		public static string mPropClearLicenses = "Lizenzen vom Handy löschen";
		/// <summary>
		/// Joined from two literals. It explains that without activation a map is only preloaded
		/// and can be activated later without downloading again.
		/// </summary>
		public static string mInfoLicenses = "Ohne Aktivierung wird die Karte für die Tour nur vorgeladen. Du kannst Sie dann später Aktivieren, ohne Sie erneut herunterladen zu müssen."+
				" Eine detaillierte Kartenansicht ist erst nach der Aktivierung möglich.";
		public static string mPropDisplayLight = "Dauer-Beleuchtung";
		/// <summary>
		/// The escaped quotes name the "Ein" choice, matching the on choice of the boolean list.
		/// </summary>
		public static string mPropDisplayLightInfo = "Wenn \"Ein\" bleibt die Bildschirmbeleuchtung aktiv so lange ralrivel im Vordergrund ist."+
														" Das erhöht jedoch den Akku-Verbrauch erheblich.";
		/// <summary>
		/// Index 0 is off, 1 is half brightness and 2 is full brightness, so a larger index means
		/// more light.
		/// </summary>
		public static string[] mPropDisplayLightLevels = new string[]{"Aus","50%", "100%"};
		public static string mPropWidgetHeight = "Funktions-Bar Höhe";
		/// <summary>
		/// The text names the two heights as 1/4 or 1/3, the opposite order of the value list
		/// below; only that list's order decides which index means which height.
		/// </summary>
		public static string mPropWidgetHeightInfo = "Gibt die Höhe relativ von der Displayhöhe (1/4 oder 1/3) des Funktionsbars an.";
		/// <summary>
		/// Index 0 is a third of the display height and index 1 a quarter.
		/// </summary>
		public static string[] mPropWidgetHeightLevels = new string[]{"1/3 von Display","1/4 von Display"};
		public static string mPropCoordinateFormat = "Koordinaten Format";
		public static string mPropCoordinateFormatInfo = "Legt das Standard GPS Koordinatenformat für die Anzeige von Koordinaten fest.";
		public static string mPropAltAdjustment = "Höhenkorrektur";
		/// <summary>
		/// The text states that the value is added to the GPS altitude. A stored 20 with a GPS
		/// reading of 1000 m, as worded here, shows 1020 m.
		/// </summary>
		public static string mPropAltAdjustmentInfo = "Dieser Wert wird zum vom GPS gelieferten Höhenwert addiert."+
														" Dadurch kannst du eine permanente Abweichung des Höhenwertes deines GPS korrigieren.";
		public static string mPropAltitudeSource = "Höhenwerte ermitteln";
		/// <summary>
		/// Names three altitude sources in escaped quotes across three joined literals. No value
		/// list here holds these words, so the help text alone carries them.
		/// </summary>
		public static string mPropAltitudeSourceInfo = "Legt fest, wie die Höhenwerte ermittelt werden."+
														" Bei \"GPS\" wird der Höhenwert aus dem GPS verwendet. Bei \"Höhenmodell\" wird der Wert aus dem Höhenmodell verwendet."+
														" Bei \"Luftdruck\" wird die Höhe über den barometrischen Höhenmesser ermittelt.";
		public static string mPropAltitudeFilter = "Höhenfilter";	
		/// <summary>
		/// Explains the trade-off: a strong filter removes outliers better but no longer records
		/// small changes in height.
		/// </summary>
		public static string mPropAltitudeFilterInfo = "Legt fest, wie die Höhenwerte gefiltert werden. Bei Starken Filter werden zwar Ausreißer"+
														" besser unterdrückt, dafür werden geringe Schwankungen der Höhe nicht mehr aufgezeichnet.";
		public static string mPropTrackRecordIntervallSeconds = "Trackpunkt alle XX Sekunden";
		/// <summary>
		/// Quotes the label of mPropTrackRecordIntervallMeters verbatim, so that label and this
		/// help text have to change together.
		/// </summary>
		public static string mPropTrackRecordIntervallSecondsInfo = "Der nächste Track-Punkt wird mindestens in diesem Zeitintervall aufgezeichnet, wenn nicht bereits vorher"+
														" der bei \"Trackpunkt alle XX Meter\" eingestellte Distanzwert überschritten wurde.";
		public static string mPropTrackRecordIntervallMeters = "Trackpunkt alle XX Meter";
		/// <summary>
		/// Together with the seconds setting above, a point is recorded on whichever limit is
		/// reached first, as the two help texts describe it.
		/// </summary>
		public static string mPropTrackRecordIntervallMetersInfo = "Der nächste Track-Punkt wird spätestens aufgezeichnet, wenn dieser Distanzunterschied erreicht wird";
		public static string mPropTrackAutosavePoints = "Auto Speicher Intervall";	
		/// <summary>
		/// Describes autosave as counted in new track points, not in time.
		/// </summary>
		public static string mPropTrackAutosavePointsInfo = "Der Track wird automatisch gespeichert sobald wieder die hier eingestellte Zahl von neuen Trackpunkten erreicht wurde.";
		public static string mPropAutoTrackLength = "Spurlänge in Punkten";
		/// <summary>
		/// Three joined literals that define the term "Spur". The help for mPropAutoTrackMode
		/// points back to this property by its label.
		/// </summary>
		public static string mPropAutoTrackLengthInfo = "Zur besseren Orientierung wird auch, wenn du gerade keinen Track aufzeichnest, das letzte Stück deiner Bewegung auf"+
														" der Karte angezeigt. In ralrivel wird das als Spur bezeichnet. Die Spur enthält maximal diese Anzahl von aufgezeichneten Punkten. Bei der Aufzeichnung der Punkte für die Spur "+
														"gelten die selben Kriterien/Parameter, wie bei der Trackaufzeichnung.";	
		public static string mPropAutoTrackMode = "Spur anzeigen";
		/// <summary>
		/// Cites the label of mPropAutoTrackLength in escaped quotes, so renaming that label should
		/// be mirrored here.
		/// </summary>
		public static string mPropAutoTrackModeInfo = "Legt fest, unter welchen Bedingungen die \"Spur\" angezeigt werden soll (Eine Erklärung für den Begriff \"Spur\" findest"+
														" du in der Hilfe der Eigenschaft \"Spurlänge in Punkten\".";
		/// <summary>
		/// Index 0 is never, 1 is only when no track is open, and 2 is always.
		/// </summary>
		public static string[] mPropAutoTrackMode_Modes = new string[]{"Nie","Wenn kein Track", "Immer"};
		public static string mPropGpsAutoPosition = "Auto-Position";
		/// <summary>
		/// States a fixed delay of 16 seconds without user action. The number is only words here,
		/// so a different delay elsewhere would need this text edited too.
		/// </summary>
		public static string mPropGpsAutoPositionInfo = "Wenn aktiv, wird nach 16 Sekunden ohne Benutzer-Interkation das Fadenkreuz aktiviert und die Karte mit der aktuellen Position mitgeführt.";

		public static string mPropInfoPaneShowPosition = "Positionsinfo in Kopfzeile";	
		public static string mPropInfoPaneShowPositionInfo = "Dadurch kannst du die aktuelle Position in der Informations-Zeile anzeigen lassen.";
		public static string mPropTrackFilter = "Track filtern";
		/// <summary>
		/// Two joined literals explaining that on devices with poor GPS the filter may discard too
		/// many points.
		/// </summary>
		public static string mPropTrackFilterInfo = "Der Filter eliminiert fehlerhafte Punkte beim Aufzeichnen eines Tracks. Bei Geräten mit schlechtem GPS kann das auch dazu führen,"+
													" dass zu viele Punkt verworfen werden, so dass es sinnvoll sein kann den Filter zu deaktivieren.";
		public static string  mPropCentralPoint = "Mittelpunkt";	
		public static string mPropCentralPointInfo = "Legt den Modus für den Punkt auf der aktuellen Position fest.";
		public static string mPropDirectionPointer = "Richtungszeiger";
		/// <summary>
		/// Places the direction pointer in the centre as an orange arrow. The next pair places the
		/// compass pointer on the compass ring.
		/// </summary>
		public static string mPropDirectionPointerInfo = "Legt den Modus für den Richtungszeiger (Oranger Pfeil in der Mitte) fest.";
		public static string mPropCompass = "Richtungszeiger(Kompass)";
		public static string mPropCompassInfo = "Legt den Modus für den Kompass-Richtungszeiger (Oranger dreieckiger Pfeil am Kompasskreis) fest.";
		/// <summary>
		/// Holds the same word as mPropAltAdjustment under a differently spelled name. Both fields
		/// exist, so changing the label means editing both.
		/// </summary>
		public static string mPropAltAdjusment = "Höhenkorrektur";
		public static string mPropUseNMS = "NMS verwenden";
		/// <summary>
		/// Four joined literals, each continuation starting with a space. The first spells out the
		/// abbreviation letter by letter in brackets.
		/// </summary>
		public static string mPropUseNMSInfo = "NMS ist die Kurzbezeichnung für (N)avigation (M)essage (S)ystem."+
														" Dabei handelt es sich um SMS Nachrichten die Ortskoordinaten enthalten."+
														" So können einfach Nachrichten mit Position verschickt und empfangen werden"+
														" um z.B jemandem deine Position zu übermitteln.";
		public static string mPropUsePIM = "Eigene Kontakte verwenden";
		/// <summary>
		/// Two joined literals. Contacts are offered only when choosing recipients for a message.
		/// </summary>
		public static string mPropUsePIMInfo = "Dadurch hast du die Möglichkeit bei der Auswahl der Empfänger für eine NMS aus deiner"+
						" Kontaktliste zu wählen.";
		public static string mPropSyncPIM = "Eigene Kontakte synchronisieren";
		public static string mPropSyncPIMInfo = "Bei manchen Telefonen ist der Zugriff auf die Kontakte sehr langsam. In diesem Fall ist es sinnvoll,"+
					" dass ralrivel deine Kontakte ausliest und auf für den schnelleren Zugriff zwischenspeichert. Die Speicherung erfolgt "+
					"ausschließlich auf deinem Telefon und in verschlüsselter Form.";
		public static string mPropMinItemHeight = "Menu-Element Mindesthöhe";
		/// <summary>
		/// Two joined literals explaining that items are always at least as tall as their text and
		/// that this value can raise the minimum.
		/// </summary>
		public static string mPropMinItemHeightInfo = "Bestimmt die Mindeshöhe der einzelnen Menüelemente. Die Elemente sind immer mindestens so groß, wie"+
														" der enthaltene Text, zum leichteren Drücken der Element kann es sinnvoll sein die Höhe der Elemente zu erhöhen.";
		/// <summary>
		/// Same word as mPropDisplayOrientation, kept under another name. The three fields after it
		/// repeat the entries of mPropDisplayOrientationValues one by one.
		/// </summary>
		public static string mPropDisplayOrient = "Displayausrichtung";	
		public static string mPropDisplayOrient_Portait = "Hoch";	
		public static string mPropDisplayOrient_Land = "Quer";	
		public static string mPropDisplayOrient_Sensor = "Sensor";	
		public static string mPropCurItemBold = "Akt.Menu-Element Fett";
		/// <summary>
		/// The escaped quotes name the on choice of the boolean list.
		/// </summary>
		public static string mPropCurItemBoldInfo = "Wenn \"Ein\" wird der Text des aktuellen Menü-Elements mit Fetter Schrift dargestellt.";
		public static string mPropTrackPenSize = "Track-Liniendicke";
		public static string mPropTrackPenSizeInfo = "Liniendicke für die Track (und Spur) Darstellung.";
		public static string mPropNavigationPointerSize = "Zeigergrösse";
		public static string mPropNavigationPointerSizeInfo = "Größe der Navigationspfeile.";
		/// <summary>
		/// Summary lines for the settings groups. Each lists sample topics and ends with "..."
		/// where the list goes on.
		/// </summary>
		public static string  mPropInfoMap = "Darstellung, Richtungszeiger, Kartenwechsel, ...";
		public static string mPropInfoTrack = "Darstellung, Abstand, Spur, Speicherung, Navigationszeiger, Signalisierung, ...";
		public static string mPropInfoWayPoints = "Suchumkreis, Wegpunktdistanz";
		public static string mPropInfoGPS = "GPS Quelle(Intern, Bluetooth), Höhenkorrektur, A-GPS, ...";
		public static string mPropInfo3D = "3D Karte, Darstellung, Cache";
		public static string mPropInfoPath = "Pfad des Arbeitsverzeichnisses";
		public static string mPropInfoNavMsg = "Navigationsnachrichten, ...";
		public static string mPropInfoSounds = "Festlegen der verwendeten Sounds";
		public static string mPropInfoDisplay = "Displayausrichtung, Beleuchtung, Farbe, ...";
		public static string mPropInfoStatistic = "Größe, Geschlecht, Alter, Gewicht, ...";
		/// <summary>
		/// Four pen widths, index 0 narrowest and index 3 thickest.
		/// </summary>
		public static string[] mPropTrackPenSizeOptions = new string[]{"Schmal","Normal","Dick","Sehr dick"};
		/// <summary>
		/// Only three entries, so index 3, valid in the pen-width list above, has no counterpart
		/// here.
		/// </summary>
		public static string[] mPropTrackPointSizeOptions = new string[]{"Normal","Groß","Sehr Groß"};
		
		public static string mPropTrackColor = "Trackfarbe";
		/// <summary>
		/// The colour of the track currently opened. The next pair covers the trail and the track
		/// being recorded, so the two settings colour different lines.
		/// </summary>
		public static string mPropTrackColorInfo = "Farbe mit der der gerade geöffnete Track auf der Karte eingezeichnet wird.";
		
		public static string mPropSpurColor = "Spurfarbe";
		public static string mPropSpurColorInfo = "Farbe mit der die Spur bzw. der gerade aufgezeichnete Track auf der Karte eingezeichnet wird.";
		
		
		public static string mPropPointColor = "Positionspunktfarbe";
		public static string mPropPointColorInfo = "Farbe mit der der Mittelpunk auf der Karte eingezeichnet wird.";
		
		public static string mPropNavigationPointerColor = "Zeigerfarbe";
		public static string mPropNavigationPointerColorInfo = "Farbe der Navigatonszeiger.";
		public static string mPropTransparency = "Transparenz";
		/// <summary>
		/// The "\n" puts the note about speed and memory on its own line.
		/// </summary>
		public static string mPropTransparencyInfo = "Wenn eingeschaltet werden Menüeinträge mit halb-transparentem Hintergrund gezeichnet.\n"+
														"Das ist jedoch bei geringfügig langsamer und benötigt etwas mehr Speicher.";
		public static string mPropMapNext = "Autom. Kartenwechsel";
		/// <summary>
		/// Two joined literals. The switch happens only at the map edge and only when another map
		/// covers the area.
		/// </summary>
		public static string mPropMapNextInfo = "Führt zum automatischen Wechsel der Karte wenn bei der aktuellen Karte der Rand erreicht"+
					 " wird und eine andere Karte vorhanden ist, die den Bereich abdeckt.";
		public static string mPropGpsDeactBack = "Im Hintergrund GPS Deaktivieren";
		/// <summary>
		/// Four joined literals. Two conditions keep the GPS on in the background: a track is being
		/// recorded, or a statistic is running.
		/// </summary>
		public static string mPropGpsDeactBackInfo = "Wenn \"Ein\", wird das GPS ausgeschaltet, wenn du ralrivel in den Hintegrund schaltest,"+
					" sofern gerade kein Track aufgezeichnet wird oder keine Statistik läuft. Dadurch wird der Stromverbrauch "+
					"reduziert, jedoch kann es dazu führen, dass es ein paar Sekunden dauert, bis die aktuelle Position wieder"+
					" verfügbar ist, wenn du ralrivel in den Vordergrund bringst.";
		public static string mPropNmeaLog = "Gps Protokollierung";
		/// <summary>
		/// Names the log file in escaped quotes. All delivered GPS data goes into that one file.
		/// </summary>
		public static string mPropNmeaLogInfo = "Dient der Fehleranalyse bei GPS Fehlern. Es werden alle Daten, die das GPS liefert, in "+
				"die Datei \"nmea.log\" geschrieben.";
		
		/// <summary>
		/// Each sound has a _Name and a _Description field. Together they let a list show a short
		/// title with a longer explanation.
		/// </summary>
		public static string SoundViewTitle = "Töne";
		public static string SoundGpsSignalAvailableName = "GPS Signal verfügbar";
		public static string SoundGpsSignalAvailableDescription = "Wird abgespielt, wenn das GPS-Signal verfügbar ist (auch nach temporären Unterbrechungen)";
		public static string SoundGpsSignalLostName = "GPS Signal verloren";
		public static string SoundGpsSignalLostDescription = "Wird abgespielt, wenn das GPS-Signal nicht mehr verfügbar ist.";
		public static string SoundTrackLostName = "Track verloren";
		/// <summary>
		/// Repeats the literal text of mTrackPropMaxErrorDistance inside its quotes instead of
		/// reading that field, so changing that label leaves this description with the old wording.
		/// </summary>
		public static string SoundTrackLostDescription = "Wird abgespielt, wenn du dich zu weit vor Track entfernt hast. (siehe Einstellung \"" 
			+ "max. Fehlerdistanz in Meter 0-50m = Aus" + "\", unter Tracks)";
		public static string SoundNmsReceivedName = "NMS empfangen";
		public static string SoundNmsReceivedDescription = "Wird abgespielt, wenn du eine neue NMS empfangen hast.";
		
		/// <summary>
		/// The start and stop texts for recording sounds. The words match mStart and mStop but are
		/// separate fields.
		/// </summary>
		public static string SoundRecordStart = "Start";
		public static string SoundRecordStop = "Stop";
		
		/// <summary>
		/// Colour names. Magenta, Orange and Menu stay the same in German, the others are
		/// translated.
		/// </summary>
		public static string mColorMagenta = "Magenta";
		public static string mColorRed = "Rot";
		public static string mColorBlue = "Blau";
		public static string mColorGreen = "Grün";
		public static string mColorYellow = "Gelb";
		public static string mColorOrange = "Orange";
		public static string mColorBlack = "Schwarz";
		public static string mColorWhite = "Weiß";
		public static string mColorTuerkis = "Türkis";
		public static string mColorTuerkisLight = "Helltürkis";
		public static string mColorYellowGreen = "Gelbgrün";
		public static string mColorLila = "Lila";
		public static string mColorMenu = "Menu";
		/// <summary>
		/// Texts of the colour picker: title, compose title, current colour, name field and default
		/// name for a new colour.
		/// </summary>
		public static string mColorSelectionTitle = "Farbe auswählen";
		public static string mColorComposeTitle = "Farbe definieren";
		public static string mColorCurrent = "Aktuelle Farbe";
		public static string mColorName = "Farbname";		
		public static string mColorNewName = "Neue Farbe";
		
		public static string mInfoPaneLine1 = "Infozeile 1";
		public static string mInfoPaneLine2 = "Infozeile 2";
		/// <summary>
		/// Close in wording to mSearchForSatellits. The permanent variant below replaces it when
		/// GPS is switched off on the phone.
		/// </summary>
		public static string mInfoNoSat = "Suche nach Satelliten...";
		public static string mInfoNoSatPermanent = "GPS ist am Handy deaktiviert.";
		
		/// <summary>
		/// The "\n" breaks after the first statement, and the text ends with "als" without a
		/// trailing space. The track name appended after it therefore needs its own leading space.
		/// </summary>
		public static string mTrackSavedInfo = "Track-Aufzeichnung beendet.\nTrack gespeichert als";
		
		/// <summary>
		/// The title and the three naming choices for automatic track names: date only, address
		/// only, and date plus address.
		/// </summary>
		public static string mTrackNameAutoTitle = "Tracknamen wählen";
		public static string mTrackNameInfoDefault = "Nur Datum";
		public static string mTrackNameInfoAddress = "Aktuelle Adresse der momentanten Kartenposition";
		public static string mTrackNameInfoAddressWithDate = "Datum + aktuelle Adresse";
		
		/// <summary>
		/// Command labels for the main menu. Each is a separate field, so menus can pick them one
		/// by one.
		/// </summary>
		public static string mCmdMaps = "Karten";
		public static string mCmdGps = "Gps";
		public static string mCmdTracks = "Track Verwaltung";
		public static string mCmdDest = "Zielpunkt setzen";
		public static string mCmdClearDest = "Zielpunkt löschen";
		public static string mCmdSearch = "Ortssuche";
		public static string mCmdNavMsgs = "NMS Verwaltung";
		public static string mCmdOpenTrack = "Track öffnen";
		public static string mCmdCloseTrack = "Schließe Track";
		public static string mCmdSearchTour = "Route suchen";
		public static string mCmdCloseMap = "Schließe Karte";
		public static string mCmdAbout = "Über ape@map";
		public static string mCmdEditTrack = "Edit Track";
		public static string mCmdClearLicenses = "Lösche Lizenzen";
		public static string mCmdSpurReset = "Spur zurücksetzen";
		public static string mCmdRecordTrack = "Track aufzeichnen";
		/// <summary>
		/// Starts with "Oder" (or), so it reads as the alternative to starting a new recording with
		/// mCmdRecordTrack.
		/// </summary>
		public static string mCmdContinueTrack = "Oder alten Track fortsetzen";
		public static string mCmdStepTrack = "Auswahl ein/aus";
		public static string mCmdAddPoint = "Wegpunkt hinzufügen";
		public static string mCmdAddPointInfo = "Einen neuen Wegpunkt hinzufügen";
		public static string mCmdSendLog = "Fehlerdatei senden";
		
		public static string mCmdLoadMaps = "Karten laden";
		public static string mCmdHistory = "Verlauf";
		public static string mCmdHistoryDelete = "Den ganzen Verlauf löschen";
		public static string mCmdSucheErweitert = "Erweiterte Suche";
		public static string mCmdSucheLokal = "Lokal suchen (ohne Netz)";
		public static string mCmdNavigateToStart = "Zum Startpunkt navigieren";
		/// <summary>
		/// Same word as mSave but a separate field, so the two can be changed independently.
		/// </summary>
		public static string mCmdPreload = "Speichern";
		public static string mCmdMapScale = "Kartenvorskalierung";
		public static string mCmdAktualisieren = "Aktualisieren";
		/// <summary>
		/// The colon separates the action from its scope. The same pattern gives "Karte
		/// löschen:Bereich" below and "Karte speichern:Track" further on.
		/// </summary>
		public static string mCmdKarteSpeichern = "Karte speichern:Bereich";
		public static string mCmdKarteLoeschenArea = "Karte löschen:Bereich";
		public static string mCmdKarteLoeschen = "Karte löschen";
		public static string mCmdCacheLoeschen = "Cache löschen";

		/// <summary>
		/// Group commands: add, remove from, remove one group, and remove all groups.
		/// </summary>
		public static string mCmdAddToGroup ="Zu Gruppe hinzufügen";
		public static string mCmdRemoveFromGroup = "Von Gruppe entfernen";
		public static string mCmdRemoveGroup = "Gruppe entfernen";
		public static string mCmdRemoveAllGroups = "Alle Gruppen entfernen";
		public static string mCmdKarteTrackSpeichern = "Karte speichern:Track";
		public static string mCmdOrtsdatenSpeichern = "Ortsdaten speichern";
		
		public static string mNmsReceived = "NMS empfangen";
		public static string mNmsNotAvailable = "Verbindung nicht verfügbar!";
		public static string mGpsManagementTitle = "Gps Management";
		public static string mGpsConnect = "Verbinden";
		/// <summary>
		/// The "(Emu)" variant connects to an emulated GPS instead of a device, matching
		/// mError_0018.
		/// </summary>
		public static string mGpsConnectEmu = "Verbinden (Emu)";
		public static string mGpsDisconnect = "Trennen";
		public static string mGpsWatch = "Zeige GPS Daten";
		public static string mGpsSearch = "Suche Geräte";
		/// <summary>
		/// The info text describes the command as a toggle: it disconnects when connected and
		/// connects otherwise.
		/// </summary>
		public static string mGpsCmdOnOff = "GPS ein/aus";
		public static string mGpsCmdOnOff_Info = "Trennt die GPS Verbindung wenn verbunden und umgekehrt";

		public static string mOpenLastMap = "Letzte Karte öffnen";
		public static string mNoMapFound = "Keine passende Karte gefunden";
		public static string mFileDoesNotExist = "Datei nicht vorhanden";
		public static string mGpsDeviceSelect = "Bitte wähle ein GPS Gerät";

		/// <summary>
		/// The hemisphere letters N and E sit in the labels, so shown values are read as north
		/// latitude and east longitude.
		/// </summary>
		public static string mGpsWatchLat = "Breite (N)";
		public static string mGpsWatchLon = "Länge (E)";
		public static string mGpsWatchAlt = "Höhe";
		public static string mPropNewValueTitel = "Neuer Wert";
		public static string mPropApplicationDir = "Anwendungs Verzeichnis";
		/// <summary>
		/// The help text repeats the label word for word.
		/// </summary>
		public static string mPropApplicationDirInfo = "Anwendungs Verzeichnis";
		
		public static string mStart = "Start";
		public static string mStop =  "Stop";
		
		/// <summary>
		/// Ends with a colon, so the names of the activated plugins follow.
		/// </summary>
		public static string mPluginsDynamicallyActivated = "Folgende Plugin(s) aktiviert:";

		/// <summary>
		/// Short reasons for heart-rate access failures. The unknown-error and other-error texts
		/// cover cases none of the named ones match.
		/// </summary>
		public static string mHeartRateDependencyNotInstalled = "Fehlende Abhängigkeit";
		public static string mHeartRateCanceledByUser = "Abgebrochen durch Benutzer";
		public static string mHeartRateUnrecognized = "Falsche Version, eventuell ist ein Update notwendg?";
		public static string mHeartRateUnkownError = "Unbekannter Fehler";
		public static string mHeartRateOtherError = "RequestAccess fehlgeschlagen. Prüfe logcat für Details.";
		public static string mHeartRateChannelNotAvailable = "Kanal nicht verfügbar.";

		/// <summary>
		/// Three texts meant to be read in order: what is missing, what to install, and whether to
		/// open the store now. The third is a question.
		/// </summary>
		public static string mHeartRateDependencyNotInstalledInfo1 = "Eine für ANT+ notwendiges Service fehlt.";
		public static string mHeartRateDependencyNotInstalledInfo2 = "Bitte installiere das ANT+ Plugins Service oder aktualisiere es.";
		public static string mHeartRateDependencyNotInstalledInfo3 = "Möchtest du jetzt den \"Google Play Store\" öffnen um es zu installieren?";

		public static string mHeartRateDevices = "HR Geräte";

		/// <summary>
		/// Status and error texts for the Bluetooth low-energy heart-rate connection, from the
		/// device search to a failed service discovery.
		/// </summary>
		public static string mHeartRateBtLe_SearchForDevices = "Suche nach Geräten...";
		public static string mHeartRateBtLe_ErrorConnectGatt = "connectGatt lieferte kein Ergebnis";
		public static string mHeartRateBtLe_Disconnected = "Verbindung getrennt.";
		public static string mHeartRateBtLe_NoHeartrateServiceFound = "Kein Heart-Rate Service auf Gerät gefunden.";
		public static string mHeartRateBtLe_ErrorDiscoverServices = "Services konnten nicht abgerufen werden.";

		/// <summary>
		/// Titles and labels of the heart-rate and overlay plugins. The update text ends with "..."
		/// as a progress hint.
		/// </summary>
		public static string mHeartRatePlugin_Title = "HeartRate";
		public static string mHeartRatePlugin_Type = "Typ";
		public static string mHeartRatePlugin_CurrentValue = "Aktueller Wert";
		public static string mOverlayPlugin_Title = "Overlays";
		public static string mOverlayPlugin_UpdateOverlays = "aktualisiere Overlays...";
		
		/// <summary>
		/// Labels of the map view. mMapCanvas_selectMap holds "Zoom", the same text as mZoom.
		/// </summary>
		public static string mMapCanvas_NetPos = "Position mit Netzwerk";
		public static string mMapCanvas_Loading = "Laden...";
		public static string mMapCanvas_Connected = "GPS verbunden";
		public static string mMapCanvas_Disconnected = "GPS getrennt";
		public static string mMapCanvas_MapReticle = "Position";
		public static string mMapCanvas_SendCurLoc = "Position versenden";
		public static string mMapCanvas_MapTrack = "Karte<->Track";
		public static string mMapCanvas_Sat = "Sat.";
		public static string mMapCanvas_hideMenu = "Menu verlassen";
		public static string mMapCanvas_selectMap = "Zoom";
		public static string mMapCanvas_DirectionPointer = "Zeiger der aktuellen Bewegungsrichtung";
		public static string mMapCanvas_NoValidPosition = "Keine gültige Position zum Versenden vorhanden!";
		public static string mMapCanvas_NoDefHelpCall = "Hilferuf erstellen";
		public static string mMapCanvas_Display = "Display";
		
		/// <summary>
		/// Asks for a restart, because changed display dimensions take effect only then.
		/// </summary>
		public static string mMapCanvas_DisplayChangeSize = "Die Displayabmessungen wurden verändert, bitte ape@map neu starten!";
		/// <summary>
		/// Index 0 is off, 1 to 3 go from sensitive to very sluggish, and 4 is the compass. A
		/// stored value of 2 shows "Träge".
		/// </summary>
		public static string[] mMapCanvas_DirectionPointerValues = new string[]{"Aus", "Sensibel", "Träge", "Sehr träge", "Kompass"};
		/// <summary>
		/// Index 0 is off, 1 is on and 2 is blinking. mMapCanvas_CentralPointValues holds the same
		/// three words as a separate array.
		/// </summary>
		public static string[] mMapCanvas_CompassPointerValues = new string[]{"Aus", "Ein", "Blinkend"};
		public static string mPropMapCanvasMapRotation = "Drehen der Karte";
		public static string mPropMapCanvasMapRotationInfo = "Legt fest, ob und in welchen Winkeln die Karte gedreht wird.";
		/// <summary>
		/// Index 0 is off and index 1 is on, the reverse of mBooleanChoices, where index 0 is on.
		/// Mixing up the two lists would flip the meaning of a stored index.
		/// </summary>
		public static string[] mMapCanvas_MapRotationValues = new string[]{"Aus", "Ein"};
		
		/// <summary>
		/// The two zoom directions are described by their effect: toward detail and toward
		/// overview.
		/// </summary>
		public static string mMapCanvas_CmdZoomInInfo = "Zoom Richtung Details";
		public static string mMapCanvas_CmdZoomOutInfo = "Zoom Richtung Übersicht";
		public static string[] mMapCanvas_CentralPointValues = new string[]{"Aus", "Ein", "Blinkend"};
		public static string mMapCanvas_CmdMapOnfOff = "Karte ein/aus";
		public static string mMapCanvas_CmdMapOnfOffInfo = "Schließt die Karte wenn geöffnet und umgekehrt";
		public static string mMapCanvas_CmdSpurOnOff = "Spur ein/aus";
		public static string mMapCanvas_CmdSpurOnOffInfo = "Blendet die Spur ein bzw. wieder aus.";
		public static string mMapCanvas_CmdToggleReticle = "Fadenkreuz ein/aus";
		public static string mMapCanvas_CmdToggleReticleInfo = "Blendet das Fadenkreuz ein bzw. wieder aus.";
		public static string mMapCanvas_CmdMapRotation = "Karte drehen";
		/// <summary>
		/// The text limits rotation to 90 or 270 degrees.
		/// </summary>
		public static string mMapCanvas_CmdRotationInfo = "Karte um 90 oder 270 Grad drehen.";
		public static string mMapCanvas_CmdShowGpsInfo = "GPS-Info anzeigen";
		
		
		/// <summary>
		/// Empty-state texts of the map list: no location data and no maps available.
		/// </summary>
		public static string mMapList_NoAvailableDB = "Keine Ortsdaten vorhanden!";
		public static string mMapList_Title = "Karte auswählen";
		public static string mMapList_MapNoAvailable = "Keine Karten vorhanden";
		
		public static string mMapDlg_Title = "Karten";
		/// <summary>
		/// The label is the English key name "Enter", not a German word.
		/// </summary>
		public static string mMapDlg_ShowAtlas = "Enter";
		public static string mMapDlg_Reload = "Neu Laden";
		public static string mMapDlg_Up = "Rauf";
		public static string mMapDownl = "Download";
		public static string mMapDownlFirst = "Ersten Punkt des Bereichs wählen.";
		public static string mMapDownlSecond = "Zweiten Punkt des Bereichs wählen.";
		/// <summary>
		/// States the limit as 10.000 km², which in German notation is ten thousand square
		/// kilometres. This line enforces nothing.
		/// </summary>
		public static string mMapDownlTooLarge = "Download-Bereich zu groß (max 10.000 km²)!";
		public static string mMapDownlChange = "Punkte für den Bereich ändern oder über das Menu speichern.";
		public static string mMapDownlFinished = "Download erfolgreich:";
		public static string mMapDownlFinishedError = "Download Zusammenfassung:";
		public static string mMapDownlErrNoNetwork = "Keine Netzwerkverbindung vorhanden";
		public static string mMapDownlErrNoNetworkMap = "Das offline Speichern ist nur bei Netzkarten möglich";
		public static string mMapDownlNoTrack = "Kein Track geöffnet!";
		/// <summary>
		/// Both outcome texts end with "\n". Joined one after another, each stands on its own line.
		/// </summary>
		public static string mMapDownlMapsOk = "Kacheln wurden erfolgreich geladen.\n";
		public static string mMapDownlMapsExisted = "Kacheln waren bereits gespeichert.\n";
		public static string mMapDownlMapsErr = "Kacheln konnten nicht geladen werden!";
		public static string mMapDeleteMapsErr = "Kacheln im Bereich wurden gelöscht!";
		/// <summary>
		/// Asks the user to update the maps from the map options menu.
		/// </summary>
		public static string mMapLoadRuntimeErr = "Falsche Karte. Bitte aktualisieren sie die Karten im Karten-Optionsmenü!";
		
		
		/// <summary>
		/// Texts of the message dialog. mNmsDlg_Responsable is labelled as a request message.
		/// </summary>
		public static string mNmsDlg_Title = "NMS";
		public static string mNmsDlg_ShowMap = "Karte zeigen";
		public static string mNmsDlg_New = "Neue Vorlage";
		public static string mNmsDlg_DeleteAll = "Alle löschen";
		public static string mNmsDlg_Responsable = "Anfrage NMS";
		public static string mNmsDlg_SearchAddress = "Suche Adresse";
		public static string mNmsDlg_LoadContact = "Lade Kontakte";
		public static string mNmsDlg_Addresses = "Adressen";
		
		public static string mNmsSendDlg_Title = "Nav. Message";
		public static string mNmsSendDlg_Coord = "Koordinaten:";
		public static string mNmsSendDlg_Address = "Adresse:";
		public static string mNmsSendDlg_No = "Nummer:";
		public static string mNmsSendDlg_Subject = "Subject:";
		public static string mNmsSendDlg_Message = "Nachricht:";
		public static string mNmsSendDlg_Template = "Vorlage verwenden";
		public static string mNmsSendDlg_Invalid = "Nicht gültige NMS bitte löschen";
		public static string mNmsSendDlg_TxtTemplate = "Textvorlage:";
		public static string mNmsSendDlg_HelpCall = "Hilferuf";
		/// <summary>
		/// Ends with a space, so text appended after it starts after a gap.
		/// </summary>
		public static string mNmsSendDlg_MsgToBig = "Nachricht zu lange! ";
		public static string mNmsSendDlg_HelpCallCheck = "Als Hilferuf";
		public static string mNmsSendDlg_Vorlage = "NMS-Vorlage";
		
		/// <summary>
		/// These labels end with colons, so the search field or list follows each label.
		/// </summary>
		public static string mNmsAdrSearchDlg_Address = "Adressensuche:";
		public static string mNmsAdrSearchDlg_List = "Adressen:";
		
		public static string mNmsAdrDlg_Address = "Adresse:";
		public static string mNmsAdrDlg_Name = "Name:";
		public static string mNmsAdrDlg_Type = "Typ:";
		
		/// <summary>
		/// Texts of the location search. Forward and back paging are separate labels.
		/// </summary>
		public static string mLocSearchDlg_Search = "Suche";
		public static string mLocSearchDlg_SearchNew = "Neue Suche";
		public static string mLocSearchDlg_Next = "Vorblättern";
		public static string mLocSearchDlg_Prev = "Zurückblättern";
		public static string mLocSearchDlg_Location = "Ortsname";
		public static string mLocSearchDlg_Dir = "Ortsverzeichnis";
		public static string mLocSearchDlg_List = "Ortsliste";
		public static string mLocSearchDlg_NoResults = "Keine Treffer";
		
		public static string mTrackDlg_Title = "Track Verwaltung";
		public static string mTrackDlg_OverwriteTitle = "Frage";
		/// <summary>
		/// One "@" in escaped quotes marks the track name, and "\n\n" sets the overwrite question
		/// apart.
		/// </summary>
		public static string mTrackDlg_Overwrite = "Track \"@\" bereits vorhanden!\n\nÜberschreiben?";
		public static string mTrackDlg_StartTrack = "Start Track";
		public static string mTrackDlg_StartTrackName = "Name";
		public static string mTrackDlg_RecordTrackName = "Trackname";
		public static string mTrackDlg_NewTrack = "Neuer Track";
		public static string mTrackDlg_DrawTrack = "Track zeichnen";
		public static string mTrackDlg_NewTrackName = "Name (Wenn leer, wird der Punkt nicht gespeichert";
		public static string mTrackDlg_AddPoint = "Punkt hinzufügen";
		public static string mTrackDlg_AppendTrack = "Track fortsetzen";
		public static string mTrackDlg_AddPointDesc = "Beschreibung";
		public static string mTrackDlg_BackupWarning = "Warnung diese Operation kann Deine NMS Datenbank neu Laden bzw. Sichern oder löschen";
		public static string mTrackDlg_StopTrack = "Stop Track";
		public static string mTrackDlg_OpenTrack = "Track öffnen";
		public static string mTrackDlg_CloseTrack = "Track schließen";
		/// <summary>
		/// Asks whether the trail's data should be taken into the track. mTrackRecordAddSpurData is
		/// the shorter button form of the same action.
		/// </summary>
		public static string mTrackDlg_AppendSpur = "Willst du die Daten aus der Spur in den Track übernehmen?";
		/// <summary>
		/// One "@" in escaped quotes marks the name of the last track.
		/// </summary>
		public static string mTrackDlg_LastTrack = "Letzen Track \"@\" fortsetzen?";
		public static string mTrackDlg_AlreadyLoaded = "Die Touren-Karten wurden bereits vollständig geladen!";
		/// <summary>
		/// Commands for processing a track. The two texts ending in "..." serve as progress
		/// messages.
		/// </summary>
		public static string mTrackDlg_SRTMAdjust = "Mit SRTM-Höhen adjustieren";
		public static string mTrackDlg_StoreAsGPX = "Als GPX Datei speichern";
		public static string mTrackDlg_StoreAsGPXProg = "Speichere Track als GPX";
		public static string mTrackDlg_ProcessProg = "Bearbeite Track...";
		public static string mTrackDlg_MirrorTrack = "Track-Richtung umkehren";
		
		/// <summary>
		/// Record labels: on, stop, and take over the trail.
		/// </summary>
		public static string mTrackRecordStart = "Ein";
		public static string mTrackRecordStop = "Beenden";
		public static string mTrackRecordAddSpurData = "Spur übernehmen";
		
		/// <summary>
		/// Routing modes for car, bike and walking, followed by the two drawing settings.
		/// </summary>
		public static string mRoutingModeName_Car = "Auto";
		public static string mRoutingModeName_Bike = "Rad";
		public static string mRoutingModeName_Foot = "Wandern";
		public static string mTrackDrawingSettings_UseRouting = "Mit Routing";
		public static string mTrackDrawingSettings_TrackAppendMode = "Nur Punkte am Ende anfügen";

		/// <summary>
		/// A short form meaning automatic, ending with a dot as an abbreviation.
		/// </summary>
		public static string mTrackNameTextField_Automatic = "autom.";
		public static string mTrackPane_GetRoute = "Route berechnen...";
		
		/// <summary>
		/// The label states that values from 0 to 50 m turn the alarm off.
		/// SoundTrackLostDescription repeats this exact text.
		/// </summary>
		public static string mTrackPropMaxErrorDistance = "max. Fehlerdistanz in Meter 0-50m = Aus";
		/// <summary>
		/// Three joined literals. The text gives GPS inaccuracy as the reason small values are
		/// ignored.
		/// </summary>
		public static string mTrackPropMaxErrorDistanceInfo = "Wenn du dich weiter als diese Distanz (in Meter) vom aktuell geöffneten Track entfernst, ertönt ein Alarmsignal."+
				" Werte unter 50m werden nicht berücksichtig und schalten den Alarm ganz aus. Zur Erkärung: Zu kleine Werte"+
				" würden durch die Ungenauigkeit des GPS zu sehr häufigem Auslösen des Alarms führen.";
		/// <summary>
		/// The text says points faster than this value are skipped while recording. The unit, m/s,
		/// is in the label.
		/// </summary>
		public static string mTrackPropMaxSpeed = "max. Speed (m/s) für Trackaufzeichnug";
		public static string mTrackPropMaxSpeedInfo = "Trackpunkte die eine höhere Geschwindigkeit als angegeben werden bei der Aufzeichnung nicht berücksichtigt.";
		
		/// <summary>
		/// The unit, metres, is in the label, and the description says the nearest waypoint within
		/// this distance is marked.
		/// </summary>
		public static string mTrackProp_WaypointDistance = "Wegpunkt Markier-Distanz (Meter)";
		public static string mTrackProp_WaypointDistance_Desc = "Der nächste Wegpunkt der näher als diese eingestellte Entfernung ist, wird markiert und seine Bezeichnung in der Info-Zeile angezeigt";
		
		public static string mTrackSelectDlg_Title = "Track auswählen";
		
		/// <summary>
		/// Licence manager texts for the title, the request sent and the licences cleared.
		/// </summary>
		public static string mLicenceMgr_Title = "Lizenz";
		public static string mLicenceMgr_Sent = "Lizenz wurde angefordert.";
		public static string mLicenceMgr_Clear = "Lizenzen wurden gelöscht.";
		/// <summary>
		/// Two joined literals. Setting the property to "ein" clears all map licences so they can
		/// be requested from another phone.
		/// </summary>
		public static string mLicenceMgr_ClearInfo = "Wenn du diese Eigenschaft auf \"ein\" setzt werden alle Karten Lizenzen gelöscht"+
			" und du kannst Sie von einem anderen Handy neu anfordern.";
		public static string mLicences = "Lizenzen";
		public static string mLicencesWhichActive = "Informationen welche Lizenzen aktiv sind und Eingabe von Lizenzen";
		public static string mLicenceActivate = "Lizenz eingeben";
		
		/// <summary>
		/// Two "@" markers: the rejected value in quotes, then the lower bound. Filling them left
		/// to right with 5 and 10 gives "Ungültiger Wert "5"! muss größer gleich "10" sein.".
		/// </summary>
		public static string mPropVal_Integer_TooSmall = "Ungültiger Wert \"@\"! muss größer gleich \"@\" sein.";
		public static string mPropVal_Integer_TooBig = "Ungültiger Wert \"@\"! muss kleiner als \"@\" sein.";
		/// <summary>
		/// The first "@" is the rejected value in quotes; the second, unquoted one is free text
		/// appended after the exclamation mark.
		/// </summary>
		public static string mPropVal_Integer_Unkown = "Ungültiger Wert \"@\"! @";
		public static string mPropVal_Choice_Error = "Ungültiger Wert \"@\"!";

		/// <summary>
		/// Key assignment texts, from the list title to the prompt to press a key.
		/// </summary>
		public static string mKeyAssign_KeyAssign = "Befehle/Tasten";
		public static string mKeyAssign_Execute = "Befehl ausführen";
		                              
		public static string mKeyAssign_AssignKey = "Taste zuweisen";
		public static string mKeyAssign_RemoveKey = "Taste entfernen";
		public static string mKeyAssign_Info = "Information";
		public static string mKeyAssign_PressKey = "Bitte Taste Drücken";
		public static string mKeyAssign_Key = "Taste";
		/// <summary>
		/// Lists the five fixed keys by the same German words that mKeyAssign_Up to mKeyAssign_Fire
		/// hold below.
		/// </summary>
		public static string mKeyAssign_ForbiddenKey = "Die Tasten RAUF,RUNTER,LINKS,RECHTS und AUSWAHL können nicht mit anderen Funktionen belegt werden.\nBitte eine andere Taste wählen.";
		public static string mKeyAssign_Up = "Rauf";
		public static string mKeyAssign_Down = "Runter";
		public static string mKeyAssign_Left = "Links";
		public static string mKeyAssign_Right = "Rechts";
		public static string mKeyAssign_Fire = "Auswahl";
		public static string mKeyAssign_Menue1 = "Menü1";
		public static string mKeyAssign_Menue2 = "Menü2";
		/// <summary>
		/// The label for a command that has no key assigned.
		/// </summary>
		public static string mKeyAssign_KeyNo  = "Keine Taste";

		/// <summary>
		/// Track statistics titles. mTrackStatistic_Settings is an abbreviation ending with a dot.
		/// </summary>
		public static string mTrackStatistic_TrackStatistic = "Track Statistik";
		public static string mTrackStatistic_Settings = "Einst.";
		public static string mTrackStatistic_TrackInfo = "Track Info";
		public static string mTrackStatistic_TrackDistance = "Track Distanz";
		
		public static string mTrackStatistic_Height = "Höhe";
        /// <summary>
        /// These two variants put the unit in brackets and end with a colon, so a value follows
        /// directly.
        /// </summary>
        public static string mTrackStatistic_HeightM = "Höhe(m):";
		public static string mTrackStatistic_Duration = "Dauer";
        public static string mTrackStatistic_DurationHours = "Dauer(h):";
		public static string mTrackStatistic_Length = "Länge";				
		
		public static string mTrackStatistic_Width = "Breite";
		/// <summary>
		/// The same abbreviation appears again as mTrackStatistic_RecordingTrackLengthAlt, as a
		/// separate field.
		/// </summary>
		public static string mTrackStatistic_Heightmeters = "Höhenm.";
		public static string mTrackStatistic_Speed = "Geschw.";
		public static string mTrackStatistic_Time = "Zeit";
		public static string mTrackStatistic_RecordingTrackLengthAlt = "Höhenm.";
		public static string mTrackStatistic_AltName = "Höhenver.";
		public static string mTrackStatistic_AltModel = "Höhenverlauf";
		
		/// <summary>
		/// Recording controls. "WP+" is a short symbol for adding a waypoint.
		/// </summary>
		public static string mTrackRecording_RecordStart = "Start";
		public static string mTrackRecording_RecordPause = "Pause";
		public static string mTrackRecording_RecordResume = "Fortsetzen";
		public static string mTrackRecording_RecordStop = "Stop";
		public static string mTrackRecording_AddWaypoint = "WP+";
		public static string mTrackRecording_AddTrackNameHint = "Track-Name eingeben";
		public static string mTrackRecording_WithFilter = "mit Filter";
		/// <summary>
		/// Labels for which statistics show, in the order length, height, distance with height,
		/// speed and time.
		/// </summary>
		public static string mTrackStatistic_Prop_ShowTrackLength = "Track-Länge";
		public static string mTrackStatistic_Prop_ShowTrackHeight = "Track-Höhenmeter";
		public static string mTrackStatistic_Prop_ShowWeg = "Weg/Höhenmeter";
		public static string mTrackStatistic_Prop_ShowSpeed = "Geschwindigkeit";
		public static string mTrackStatistic_Prop_ShowTime = "Zeit";
        /// <summary>
        /// Hints shown step by step while drawing a track, from the first point to editing a point.
        /// </summary>
        public static string mTrackDraw_StartPoint = "Ersten Punkt zeichnen";
        public static string mTrackDraw_NextPoint = "Nächsten Punkt zeichnen/löschen";
        public static string mTrackDraw_ClearPoint = "Punkt löschen";
        public static string mTrackDraw_EditPoint = "Punkt editieren/löschen";


		/// <summary>
		/// Sport names. Several stay the same in German, such as Snowboard and Nordic Walking.
		/// </summary>
		public static string mSportsWandern = "Wandern";
		public static string mSportsMountainbiken = "Mountainbiken";
		public static string mSportsRadfahren = "Radfahren";
		public static string mSportsSkitouren = "Skitouren";
		public static string mSportsNordicWalking = "Nordic Walking";
		public static string mSportsReiten = "Reiten";
		public static string mSportsRodeln = "Rodeln";
		public static string mSportsSchneeschuh = "Schneeschuh";
		public static string mSportsSnowboard = "Snowboard";
		public static string mSportsKlettern = "Klettern";
		public static string mSportsKlettersteig = "Klettersteig";
		
		/// <summary>
		/// Search modes: around the map position, around the GPS position, around the last
		/// positions, or by tour or place name.
		/// </summary>
		public static string mSearchModeAktuelleKartenPos = "Aktuelle Karten-Position";
		public static string mSearchModeAktuelleGpsPos = "Aktuelle GPS-Position";
		public static string mSearchLastGPSPosition = "Letzte Position (GPS)";
		public static string mSearchLastScrollPosition = "Letzte Position (vor GPS)";
		public static string mSearchModeTourenName = "Tourenname";
		public static string mSearchModeOrtsName = "Ortsname";
		
		/// <summary>
		/// Explains that a greyed-out tour shows no track unless the tour service is activated. The
		/// next three fields give that choice.
		/// </summary>
		public static string mTourenServiceActivateHint = "Sie haben eine ausgegraute Tour geladen, für diese wird ohne Aktivierung des Tourenservice der Track auf der Karte nicht angezeigt.";
		public static string mTourenServiceActivate = "Tourenservice-Aktivierung";
		public static string mTourenServiceWOActivation = "ohne Aktivierung(und ohne Track)";
		public static string mTourenServiceWActivation = "mit Aktivierung";
		
		/// <summary>
		/// Difficulty levels, with "egal" meaning any.
		/// </summary>
		public static string mDifficultyEgal = "egal";
		public static string mDifficultyLeicht = "leicht";
		public static string mDifficultyMittel = "mittel";
		public static string mDifficultySchwer = "schwer";
		/// <summary>
		/// Radius choices from 5 to 100 km, written with the unit.
		/// </summary>
		public static string mDifficulty5km = "5 km";
		public static string mDifficulty20km = "20 km";
		public static string mDifficulty50km = "50 km";
		public static string mDifficulty100km = "100 km";
		/// <summary>
		/// Duration choices. The last one, "mehr als 4h", covers everything above the 4-hour bound.
		/// </summary>
		public static string mDifficulty1h = "bis 1h";
		public static string mDifficulty2h = "bis 2h";
		public static string mDifficulty4h = "bis 4h";
		public static string mDifficulty4hmore = "mehr als 4h";
		
		/// <summary>
		/// Sort keys: name, difficulty, height metres and experience value.
		/// </summary>
		public static string mSortName = "Name";
		public static string mSortDifficulty = "Schwierigkeit";
		public static string mSortHohe = "Höhenmeter";
		public static string mSortErlebnis = "Erlebniswert";
		
		/// <summary>
		/// Position info labels. The first is an abbreviation with a dot, the second ends with a
		/// colon.
		/// </summary>
		public static string mPositionShort = "Pos.";
		public static string mPositionInfos = "Positionsinfos:";
		public static string mFlag = "Flag";
		public static string mSatellites = "Satelliten";
		public static string mPraezision = "Präzision";
		
		/// <summary>
		/// Each help entry pairs a title with a _Detail line shown under it.
		/// </summary>
		public static string mHelpSendVoting = "Bewertung senden";
		public static string mHelpSendVotingDetail = "Wie freuen uns über Deine Bewertung";
		public static string mHelpDoku = "Dokumentation & Funktionen";
		public static string mHelpDokuDetail = "Die Dokumentation steht online zu Verfügung";
		public static string mHelpSendError = "Fehlerdatei senden";
		public static string mHelpSendErrorDetail = "Wenn's Probleme gibt, dann sende uns diese Info mit einer kurzen Beschreibung";
		public static string mHelpUSBConnect = "PC Verbindung über USB";
		public static string mHelpUSBConnectDetail = "Verbinden Sie ihr Mobile via USB Kabel mit dem PC. Stellen Sie gegebenenfalls auf MTP Verbindung um. Mehr Infos finden unter Dokumentation & Funktionen.";
		public static string mHelpAbout = "Über ape@map";
		public static string mHelpVersionInfo = "Versionsinfos";
		public static string mHelpFTPConnect = "PC Verbindung über FTP"; 
		public static string mHelpFTPConnectDetailAndroid = "Zum Übertragen von Daten über das Netzwerk (WLAN, Tethering).";
		public static string mHelpFTPConnectDetailApple = "Zum Übertragen von Daten über das Netzwerk (WLAN, Persönlicher Hotspot).";
		/// <summary>
		/// The "\n" starts a second sentence, which ends with a colon so the FTP address can
		/// follow.
		/// </summary>
		public static string mHelpFTPConnectDetail = "Der Datenabgleich funktioniert nur, wenn dein PC und dein Handy über ein Wlan miteinander verbunden sind.\nDu kannst nun auf dein Handy über FTP unter folgender Adresse zugreifen:";
		/// <summary>
		/// Starts with "\n", so appended after mHelpFTPConnectDetail and the address it begins on a
		/// new line.
		/// </summary>
		public static string mHelpFTPConnectHint = "\nHinweis: Die Applikation muss im Vordergrund bleiben, sonst trennt das Telefon die Verbindung. (Automat. Bildschirm Abschalten ist daher deaktiviert)";
		
		/// <summary>
		/// FTP server texts: start progress, and the no-network case with its detail line.
		/// </summary>
		public static string mHelpFTPStartServer = "Starte Server...";
		public static string mHelpFTPNoNetwork = "Kein gültiges Netzwerk";
		public static string mHelpFTPNoNetworkDetail = "Es wurde kein gültiges Netzwerk gefunden, wahrscheinlich ist dein Telefon nicht mit einem WLan verbunden.";
		
		/// <summary>
		/// Waypoint list labels: the list, an empty-list text and a help line.
		/// </summary>
		public static string mWaypoints = "Wegpunkte";
		public static string mWaypointsNone = "Keine Wegpunkte";
		public static string mWaypointsInfo = "Anzeigen der Wegpunktliste";
		
		public static string mWaypoints_SearchMode = "Suchumkreis";
		/// <summary>
		/// Two joined literals. "nur vom Track" skips the global waypoint store, and large radii
		/// are said to slow things down.
		/// </summary>
		public static string mWaypoints_SearchMode_Description = "Suchumkreis für Wegpunkte (aus dem globalen Wegpunkt Speicher). Bei \"nur vom Track\" werden keine Punkte des globalen Wegpunktspeichers abgefragt."+
			" Bei großen Umkreisen kann dieser Wert die Performance negativ beeinflussen.";
		/// <summary>
		/// Index 0 is off, 1 is track waypoints only, and 2 to 4 are radii of 10, 20 and 50 km. A
		/// stored 3 shows "20km".
		/// </summary>
		public static string[] mWaypoints_SearchMode_Values = new string[]{"Aus","Nur vom Track", "10km", "20km", "50km"};
		public static string mWaypoints_AutoPopupMode = "automatisch  öffnen";
		public static string mWaypoints_AutoPopupMode_Description = "Legt fest, ob Wegpunkte automatisch geöffnet werden sollen (siehe \"automatisch öffnen Distanz\")";
		/// <summary>
		/// Index 0 is off, 1 is navigation points only and 2 is always.
		/// </summary>
		public static string[] mWaypoints_AutoPopupMode_Values = new string[]{"Aus", "Navi-Punkte", "Immer"};
		public static string mWaypoints_AutoPopupDistanz = "automatisch  öffnen: Distanz";
		public static string mWaypoints_AutoPopupDistanz_Description = "Legt die Distanz fest, innerhalb der Wegpunkte automatisch geöffnet werden.";
		/// <summary>
		/// Distances in rising order from 10 m to 1 km. Index 3 is "500m".
		/// </summary>
		public static string[] mWaypoints_AutoPopupDistanz_Values = new string[]{"10m", "50m", "100m", "500m", "1km"};
		public static string mWaypoints_AutoCloseMode = "automatisch  schließen";
		public static string mWaypoints_AutoCloseMode_Description = "Legt fest wann Wegpunkte, die durch durch \"automatisch öffnen\" geöffnet wurde, wieder geschlossen werden";
		/// <summary>
		/// Index 0 is off and 1 to 4 are delays of 5 to 60 seconds.
		/// </summary>
		public static string[] mWaypoints_AutoCloseMode_Values = new string[]{"Aus", "5s", "10s", "30s", "60s"};
		
		public static string mWmList_Options = "Optionen";
		public static string mTrack_InfoText = "Für Details [Taste drücken]";
		/// <summary>
		/// Asks whether to store every zoom level of the open tour for offline use.
		/// </summary>
		public static string mZoomLoad_InfoText = "Alle Zoomstufen für die geöffnente Tour offline speichern?";
		/// <summary>
		/// Two joined literals. 'Ok' in single quotes names the button that starts the online load.
		/// </summary>
		public static string mLoadNetMap= "Es liegen noch keine Netzkarten am Handy vor welche für den Tourenservice notwendig sind. " +
				"Mit der Option 'Ok' werden diese jetzt ONLINE geladen.";
		/// <summary>
		/// Explains that with 'Ohne Netz' only tours loaded in advance can be used.
		/// </summary>
		public static string mOlineOfflineMap = "Hinweis: bei der Option 'Ohne Netz' können nur bereits vorgeladene Touren offline verwendet werden.";
		public static string mMultiPOIs = "Mehrere Orte gefunden, bitte einen auswählen";
		public static string mDelMap = "Die aktuell verwendete Karte kann nicht gelöscht werden!";
		public static string mMapBadDisplaySize = "Die aktuelle Karte unterstützt nicht die Displayabmessungen!";
		public static string mSecLicActivation = "Für die Lizenz-Aktivierung wird eine sichere und verschlüsselte Verbindung aufgebaut.";
		
		/// <summary>
		/// The cancel message of the licence provider, with an exclamation mark.
		/// </summary>
		public static string mLicenseProvider_Canceled = "Abgebrochen!";
		public static string mAutoTrackName = "Auto Trackname...";
		
		
		/// <summary>
		/// Most error texts begin with the four digits of their field name and a space, so the
		/// shown code matches the field. This one marks the component name with a "@" in escaped
		/// quotes.
		/// </summary>
		public static string mError_0001 = "0001 registerComponent(\"@\") failed, already registered!";
		public static string mError_0002 = "0002 Öffnen der Karte \"@\" fehlgeschlagen!";
		public static string mError_0003 = "0003 ape@map NavBrowser konnte nicht erzeugt werden!";
		public static string mError_0004 = "0004 ape@map Start fehlgeschlagen!";
		public static string mError_0005 = "0005 Save NMS failed!";
		public static string mError_0006 = "0006 Open MapManagementDialog failed!";
		public static string mError_0007 = "0007 Open GpsManagementDialog failed!";
		public static string mError_0008 = "0008 Open TrackManagementDialog failed!";
		public static string mError_0009 = "0009 Open NmsManagementDialog failed!";
		public static string mError_0010 = "0010 Open PropertiesDialog failed!";
		public static string mError_0011 = "0011 Open AboutDialog failed!";
		public static string mError_0012 = "0012 NavBrowserApplication.getDirectory(\"@\") Unkown directory!";
		/// <summary>
		/// Ends with "@", where the timeout value that ran out is written.
		/// </summary>
		public static string mError_0013 = "0013 Device search timeout, timeoutvalue: @";
		public static string mError_0014 = "0014 Failed to get FriendlyName";
		public static string mError_0015 = "0015 createReader() - no service found!";
		public static string mError_0016 = "0016 Service search timeout, timeoutvalue: @";
		public static string mError_0017 = "0017 Verbinden mit GPS fehlgeschlagen!";
		public static string mError_0018 = "0018 Connect to GPS emulator failed!";
		public static string mError_0019 = "0019 Trennen vom GPS Gerät fehlgeschlagen!";
		public static string mError_0020 = "0020 Suche nach GPS Geräten fehlgeschlagen!";
		/// <summary>
		/// The file name "@" is quoted at the end of the text.
		/// </summary>
		public static string mError_0021 = "0021 Konnte Datei nicht öffnen! \"@\"";
		public static string mError_0022 = "0022 Property \"@\" expects a String as argument!";
		public static string mError_0023 = "0023 Property \"@\" not found!";
		public static string mError_0024 = "0024 createReader - No reader found.";
		public static string mError_0025 = "0025 GpsReceiver creation propertie(s) failed! @";
		public static string mError_0026 = "0026 Schon verbunden!";
		public static string mError_0027 = "0027 createProtocolHandler() - not implemented";
		public static string mError_0028 = "0028 Thread was already started!";
		/// <summary>
		/// Two joined literals. "@" after "Versuche:" marks the number of attempts, and the advice
		/// to restart follows after "\n\n".
		/// </summary>
		public static string mError_0029 = "0029 Verbinden mit dem GPS fehlgeschlagen! Versuche: @\n\nBitte schalten Sie ihr Mobiltelefon aus und" +
				" wieder ein und starten dann ape@map erneut.";
		/// <summary>
		/// Two "@" markers: the rejected index, then the maximum after "max:".
		/// </summary>
		public static string mError_0030 = "0030 CoordinateDialog::addEntry() index out of bounds! @ max: @";
		public static string mError_0031 = "0031 Ungültige Breite: @";
		public static string mError_0032 = "0032 Ungültige Länge: @";
		public static string mError_0033 = "0033 Add point failed!";
		public static string mError_0034 = "0034 Delete file failed!";
		public static string mError_0035 = "0035 Creating directory failed!";
		public static string mError_0036 = "0036 Copy/Cut failed!";
		public static string mError_0037 = "0037 This operation is currently not supported for directories!";
		public static string mError_0038 = "0038 Paste failed!";
		public static string mError_0039 = "0039 Rename failed!";
		public static string mError_0040 = "0040 \"@\" is not a directory!";
		public static string mError_0041 = "0041 \"@\" does not exist!";
		public static string mError_0042 = "0042 Opening directory \"@\" failed!";
		/// <summary>
		/// This text and the next name the call the reader is expected to have made before showing
		/// or hiding.
		/// </summary>
		public static string mError_0043 = "0043 show - display == null, did you forget to call \"GuiMaster.setDisplay(...)\"?";
		public static string mError_0044 = "0044 hide - display == null, did you forget to call \"GuiMaster.setDisplay(...)\"?";
		public static string mError_0045 = "0045 Failed to create PropertyViewerMe!";
		public static string mError_0046 = "0046 Removing property @ failed!";
		public static string mError_0047 = "0047 Edit Property \"@\" failed!";
		/// <summary>
		/// Three "@" markers: the property name, the value, and after "\nError:" the error detail.
		/// </summary>
		public static string mError_0048 = "0048 Setting property \"@\" to value \"@\" failed!\nError: @";
		public static string mError_0049 = "0049 File Not found: \"@\"!";
		public static string mError_0050 = "0050 Directory already exists: \"@\"";
		public static string mError_0051 = "0051 Rename directory \"@\" failed!\nDirectory not found!";
		public static string mError_0052 = "0052 Invalid latitude: @";
		public static string mError_0053 = "0053 Invalid longitude: @";
		public static string mError_0054 = "0054 Calibration failed (RS Write Error)";
		public static string mError_0055 = "0055 set map Anchor failed!";
		public static string mError_0056 = "0056 InfoPane - Creating properties failed!";
		public static string mError_0057 = "0057 set map Anchor failed!";
		public static string mError_0058 = "0058 MapAtlas.reload() - Root must be a diretory!";
		public static string mError_0059 = "0059 setAnchor failed!";
		public static string mError_0060 = "0060 Set Location falied";
		public static string mError_0061 = "0061 Map paint failed!";
		public static string mError_0062 = "0062 reload() - requires a valid mMapPath!";
		public static string mError_0063 = "0063 Write MapDescriptor to RS failed";
		public static string mError_0064 = "0064 No valid MapDescriptor id";
		public static string mError_0065 = "0065 Load MapDescriptor from RS failed";
		public static string mError_0066 = "0066 Reload failed!";
		/// <summary>
		/// Ends with " - ", so a detail text appended after it is set off by a dash.
		/// </summary>
		public static string mError_0067 = "0067 Filename \"@\" isn't parseable for tiled image - ";
		public static string mError_0068 = "0068 No tiled images found";
		public static string mError_0069 = "0069 Path doesn't exist";
		public static string mError_0070 = "0070 Tiledimage \"@\" dosen't exist.";
		public static string mError_0071 = "0071 loadImage failed!";
		public static string mError_0072 = "0072 set map Anchor failed!";
		public static string mError_0073 = "0073 NMS Unbekannter MimeType: \"@\"";
		public static string mError_0074 = "0074 NMS Sender isn't initialized";
		public static string mError_0075 = "0075 Lade NMS store @";
		public static string mError_0076 = "0076 Speicher NMS @";
		public static string mError_0077 = "0077 Konnte NMS store nicht öffnen";
		public static string mError_0078 = "0078 Positionieren fehlgeschlagen!";
		public static string mError_0079 = "0079 NMS Send Error";
		public static string mError_0080 = "0080 NMS Save Error";
		public static string mError_0081 = "0081 readGpsInformation() - mReader==null";
		public static string mError_0082 = "0082 readGpsInformation - too many invalid sentences! @";
		public static string mError_0083 = "0083 Invalid hhmmss string: \"@\"";
		public static string mError_0084 = "0084 Invalid direction character: '@'";
		public static string mError_0085 = "0085 Track::checkType(@) Invalid Type!";
		/// <summary>
		/// Two "@" markers: the requested point number and the maximum allowed.
		/// </summary>
		public static string mError_0086 = "0086 getTrackPoint(nr=@) argument out of range, max:  @";
		public static string mError_0087 = "0087 Track.save() - track name == null!";
		public static string mError_0088 = "0088 Saving a track, which was loaded with preview is not allowed!";
		public static string mError_0089 = "0089 Illegal token in start section \"@\"";
		public static string mError_0090 = "0090 Track.sectiontype2str(@)";
		public static string mError_0091 = "0091 Autosave failed!";
		public static string mError_0092 = "0092 Start track failed!";
		public static string mError_0093 = "0093 Stop track failed!";
		public static string mError_0094 = "0094 Open track failed!";
		public static string mError_0095 = "0095 Track is empty!";
		public static string mError_0096 = "0096 Open track failed!";
		public static string mError_0097 = "0097 Creating track select dialog failed!";
		public static string mError_0098 = "0098 Add point failed!";
		public static string mError_0099 = "0099 Open PropertiesDialog failed!";
		public static string mError_0100 = "0100 Track - Creating properties failed! ";
		public static string mError_0101 = "0101 TrackPoint - str==null";
		public static string mError_0102 = "0102 TrackPoint(\"@\") no part found!";
		/// <summary>
		/// The text allows vectors of 2 to 4 dimensions, and "@" marks the rejected input in
		/// quotes.
		/// </summary>
		public static string mError_0103 = "0103 Trackpoint - \"@\" not a vector with 2-4 dimensions!";
		public static string mError_0104 = "0104 Could not create application directory!";
		public static string mError_0105 = "0105 Could not open filesystem root @";
		public static string mError_0106 = "0106 Root is not a directory? @";
		public static string mError_0107 = "0107 (2)Could not open filesystem root @";
		public static string mError_0108 = "0108 createDirectory(@) a file with the same name already exists!";
		
		/// <summary>
		/// Names low memory as the reason an image could not be loaded.
		/// </summary>
		public static string mError_0109 = "0109 Bild kann nicht geladen werden (zu wenig Arbeitsspeicher)";
		public static string mError_0110 = "0110 Image dosen't exist.";
		public static string mError_0111 = "0111 Inputstream must not be null!";
		public static string mError_0112 = "0112 load(FileConnection) - fc==null";
		public static string mError_0113 = "0113 Mapdescriptor(\"@\") does not exist anymore, Please reload.";
		public static string mError_0114 = "0114 Mapdescriptor(\"@\") Could not open InputStream!";
		/// <summary>
		/// Only the code, the quoted "@" name and a trailing space, so the actual detail has to be
		/// appended.
		/// </summary>
		public static string mError_0115 = "0115 Mapdescriptor(\"@\") ";
		public static string mError_0116 = "0116 load(file_name) - file_name==null!";
		public static string mError_0117 = "0117 Karte wurde für ein anderes Telefon erzeugt!";
		public static string mError_0118 = "0118 ContentKey konnte nicht erzeugt werden!";
		public static string mError_0119 = "0119 ape@map benötigt beim ersten Start eingeschaltenes Bluetooth.\n"+
		                                    "Bitte schalte Bluetooth ein und starte dann erneut.";
		public static string mError_0120 = "0120 ??";
		public static string mError_0121 = "0121 This operation is on an existing Track not possible!";
		/// <summary>
		/// Two joined literals. The second lists the required Java API numbers.
		/// </summary>
		public static string mError_0122 = "0122 Dein Telefon unterstützt nicht alle erofderlichen Java APIs!\n"+
		                                  "JSR75,JSR82,JSR120(205), tut uns leid.";
		
		public static string mError_0123 = "0123 Bitte Programmrechte vor dem Start setzen!\n Hinweise dazu findest Du unter" +
				" www.mapvendor.example/rights.shtml \n\nProgramm beenden?";
		public static string mError_0124 = "0124 Karte zu groß!\nNicht kommerzielle Version ist beschränkt auf Karten der Größe @x@.";
		public static string mError_0125 = "0125 Deine Lizenz für ape@map ist abgelaufen, bitte hole dir eine neue version von www.mapvendor.example!";
		
		/// <summary>
		/// The two invalid-point texts differ only in the bracket, which names the source format as
		/// binary or string.
		/// </summary>
		public static string mError_0126 = "0126 Ungültiger TrackPunkt! (binary)";
		public static string mError_0127 = "0127 Ungültiger TrackPunkt! (string)";
		public static string mError_0128 = "0128 Öffnen der Karte \"@\" aus Atlas fehlgeschlagen!";
		
		
		public static string mError_0129 = "0129 Kein verfügbarer NMS Server!\nBitte unter \"Einstellungen\" => \"Kommunikation\" => \"NMS verwenden\" auf \"ein\" setzen!";
		public static string mError_0130 = "0130 Erzeugen des LicenseManager fehlgeschlagen!";
		public static string mError_0131 = "0131";
		/// <summary>
		/// Two "@" markers, the licence name in quotes and then its number after "Nr.", followed by
		/// the SMS request question after "\n\n".
		/// </summary>
		public static string mError_0132 = "0132 Du hast noch keine Lizenz für \"@\" (Nr.@)!\n\nUm eine Lizenz zu erhalten musst du eine Lizenz anfordern (via SMS).\nLizenz jetzt anfordern?";
		/// <summary>
		/// Two joined literals. The free version is said not to support licences.
		/// </summary>
		public static string mError_0133 = "0133 Du hast noch keine Lizenz für \"@\"!\n\nDiese (freie) ape@map Version unterstützt keine  Lizenzen."+
			                               " Bitte besuche doch www.mapvendor.example und erfahre mehr.";
		public static string mError_0134 = "0134 Du hast noch keine Lizenz. Bitte öffne zuerst die dazugehörige Karte um eine Lizenz zu beantragen!";
		public static string mError_0135 = "0135 Senden der Lizenz Anforderung fehlgeschlagen!";
		public static string mError_0136 = "0136 Keine Lizenz gefunden!";
		/// <summary>
		/// Failure texts of releasing a licence. The second names the reached maximum as the cause,
		/// and mError_0139 is the success text of the same step.
		/// </summary>
		public static string mError_0137 = "0137 Lizenzen Freigabe fehlgeschlagen.\nBitte wende dich an support@mapvendor.example";
		public static string mError_0138 = "0138 Lizenzen Freigabe fehlgeschlagen.\nMax Anzahl erreicht.\nBitte wende dich an support@mapvendor.example";
		public static string mError_0139 = "0139 Lizenz erfolgreich freigegeben.\nSie können die Lizenz nun von einem anderen Telefon anfordern!";
		public static string mError_0140 = "0140 Start Gruppen Kontrolle fehlgeschlagen!";
		/// <summary>
		/// A first-start notice that asks the user to answer the phone's permission questions with
		/// yes every time.
		/// </summary>
		public static string mError_0141 = "0141 Du startest ape@map nun zum ersten Mal.\nIm Folgenden wirst du von deinem Telefon gefragt, ob du verschieden Zugriffe erlauben willst.\nBitte immer mit \"Ja\" bzw. \"Ja immer\" antworten.";
		public static string mError_0142 = "0142 Profil laden fehlgeschlagen!";
		public static string mError_0143 = "0143 Profil speichern fehlgeschlagen!";

		/// <summary>
		/// Three texts about sending a position by phone number. The last two name the
		/// preconditions: a received message and a stored number.
		/// </summary>
		public static string mError_0144 = "0144 Senden an Heli fehlgeschlagen!";
		public static string mError_0145 = "0145 Nur die Position von eingegangenen Nachrichten kann an den Heli gesandt werden!";
		public static string mError_0146 = "0146 Keine Heli TelefonNr zum Versenden vorhanden!";
		
		public static string mError_0147 = "0147 Lizenz freigeben fehlgeschlagen!";
		public static string mError_0148 = "0148 Keine Lizenzen vorhanden!";
		public static string mError_0149 = "0149 Track Dokument öffnen fehlgeschlagen!";
		public static string mError_0150 = "0150 Öffnen des Waypoint Dokuments fehlgeschlagen!";
		/// <summary>
		/// Coordinate input errors. The length rules in the texts are 5 characters for DD:MM:SS and
		/// DD:MM.MMMMM, and 7 for DD:MM:SS.SSSS; these are words only.
		/// </summary>
		public static string mError_0151 = "0151 Ungültige UTM Coordinate!";
		public static string mError_0152 = "0152 Kein Wert eingegeben!";
		public static string mError_0153 = "0153 \"Im Koordinaten-Format \"DD:MM:SS\" kannst du kein Dezimaltrennzeichen verwenden, bitte verwende das Format \"DD:MM:SS.SSS\"";
		public static string mError_0154 = "0154 \"Im Koordinaten-Format \"DD:MM:SS.SSS\" bitte für die Sekunden ein Dezimaltrennzeichen eingegeben.";
		public static string mError_0155 = "0155 \"Eine Koordinate im Koordinaten-Format \"DD:MM:SS\" muss mindestens 5 Zeichen lang sein. z.B.: 471214";
		public static string mError_0156 = "0156 \"Im Koordinaten-Format \"DD:MM.MMMMM\" bitte für die Sekunden ein Dezimaltrennzeichen eingegeben. z.B.: 4712.14";
		public static string mError_0157 = "0157 \"Eine Koordinate im Koordinaten-Format \"DD:MM.MMMMM\" muss mindestens 5 Zeichen lang sein. z.B.: 4712.14";
		public static string mError_0158 = "0158 \"Eine Koordinate im Koordinaten-Format \"DD:MM:SS.SSSS\" muss mindestens 7 Zeichen lang sein. z.B.: 471214.0";

		/// <summary>
		/// The online and local tour search failures each name a likely cause: no network, or a
		/// memory card that is unavailable.
		/// </summary>
		public static string mError_0159 = "0159 Online Suche nach Touren fehlgeschlagen. Bitte prüfe deine Netzverwbindung(z.B. kein APN aktiv?).";		
		public static string mError_0160 = "0160 Lokale Suche nach Touren fehlgeschlagen. Eventuell ist deine Speicherkarte nicht verfügbar. (Handy darf nicht mit PC verbunden sein)";
		public static string mError_0161 = "Herunterladen der Daten abgebrochen.";
		public static string mError_0162 = "0162 Entweder ein Fehler mit deiner Netzwerkverbindung, oder nicht genügend Speicherplatz auf der Speicherkarte verfügbar.";
		public static string mError_0163 = "0163 Keine Passende Karte gefunden. Du arbeitest mit einer Vorabversion des Tourenservice. " +
				"In dieser sind nur Karten von Österreich und der Bodenseeregion integriert.\nAb 09/2010 wird die finale Version verfügbar sein.";
		public static string mError_0164 = "0164 Fehler beim Lizenz beziehen!";
		/// <summary>
		/// Ends with an opening escaped quote, so it is only the start of a message that goes on
		/// with appended text.
		/// </summary>
		public static string mError_0165 = "0165 Beim Ausführen von  \"";
		public static string mError_0166 = "0166 Bitte stelle sicher, dass \"Einstellungen=>Kommunikation=>NMS verwenden\" auf  \"ein\" gesetzt ist, und dass die Programmrechte korrekt gesetzt sind.";
		public static string mError_0167 = "0167 Fehlerhafte Eingabe!";
		/// <summary>
		/// One "@" in escaped quotes marks the name of the field that still needs a value.
		/// </summary>
		public static string mError_0168 = "0168 Bitte wähle für \"@\" einen Wert aus!";
		public static string mError_0169 = "0169 Es ist keine Netzwerkverbindung vorhanden. Das Routing benötigt eine Internetverbindung!";
		public static string mError_0170 = "0170 Fehler beim Ändern des Tracknamens!";
		public static string mError_0171 = "0171 Für das automatische Bestimmen des Tracknamens wird aus deiner aktuellen Position auf der Karte eine Adresse ermittelt." +
		    " Dazu wird ein Online-Service genutzt, daher ist diese Funktion nur verfügbar, wenn eine Internetverbindung vorhanden ist.\n\nDu hast zur Zeit keine Internetverbindung.";
		public static string mError_0172 = "0172 Für das automatische Bestimmen des Tracknamens wird aus deiner aktuellen Position auf der Karte eine Adresse ermittelt." +
		" Es konnte keine aktuelle Position ermittelt werden, hast du eine Karte geöffnet?";
		public static string mError_0173 = "0173 Routing ist nur möglich mit \"Nur Punkte am Ende einfügen\" Routing wurde deaktiviert.";
		/// <summary>
		/// The message shown when the undo history is used up.
		/// </summary>
		public static string mError_0174 = "0174 Keine weiteren \"Rückgängig\" Schritte verfügbar.";
		public static string mError_0175 = "0175 Fehler beim Verwenden des automatisch generierten Tracknamens.";
		public static string mError_0176 = "0176 Suchefehler (Ortsdaten können nicht gelesen werden)";
		public static string mError_0177 = "0177 Operation fehlgeschlagen!";
		
		
		public static string mID = "3335333136343035333432333831373335333136";
		
		/// <summary>
		/// Statistics headers. mPropertyHeader and mValueHeader differ only by the hyphen.
		/// </summary>
		public static string mOverlayHeader = "Statistik";
		public static string mPropertyHeader = "Statistik-Werte";
		public static string mValueHeader = "Statistik Werte";
		public static string mSettingHeader = "Statistik Einstellung";
		public static string mStatisticManagement = "Statistik Verwaltung";
		
		/// <summary>
		/// The unit, seconds, is in brackets in the label, and the info text ties the value to the
		/// page changes in the cockpit view.
		/// </summary>
		public static string mPropertyPageSliding = "Seitenwechselgeschwindigkeit ( s )";
		public static string mPropertyPageSlidingInfo = "Dieser Wert lägt die Schnelligkeit der Seitenwechsel für die Statistikwerte in der Cockpitansicht fest.";
		/// <summary>
		/// Weight, height and age each carry their unit in brackets. Their info texts all name the
		/// calorie calculation as the use.
		/// </summary>
		public static string mPropertyWeight = "Körpergewicht ( kg )";
		public static string mPropertyWeightInfo = "Dieser Wert beinhaltet das Körpergewicht des Benutzers." +
				" Er wird für die Berechnung für die verbrauchten Kalorien benötigt.";
		public static string mPropertySize = "Körpergröße ( cm )";
		public static string mPropertySizeInfo = "Dieser Wert beinhaltet die Körpergröße des Benutzers." +
				" Sie wird für die Berechnung für die verbrauchten Kalorien benötigt.";
		public static string mPropertyAge = "Alter ( J )";
		public static string mPropertyAgeInfo = "Dieser Wert beinhaltet das Alter des Benutzers." +
				" Er wird für die Berechnung für die verbrauchten Kalorien benötigt.";
		/// <summary>
		/// Two joined literals. This switches the automatic page change on or off.
		/// </summary>
		public static string mPropertyActivateSwap = "Aktivierung von auto. Seitenwechsel";
		public static string mPropertyActivateSwapInfo = "Mit dieser Option kannst du den automatischen Wechsel der Statistikwerte aktvieren" +
				" bzw. deaktivieren.";
		/// <summary>
		/// Sex setting with its two choice words, man and woman, as separate fields.
		/// </summary>
		public static string mPropertySex = "Geschlecht";
		public static string mPropertySexInfo = "Dieser Wert beinhaltet das Geschlecht eines Benutzers.";
		public static string mPropertySex_Man = "Mann";
		public static string mPropertySex_Woman = "Frau";
		public static string mPropertyMovement = "Aktivität";
		/// <summary>
		/// Title and confirmation question for resetting the statistics.
		/// </summary>
		public static string mAlertBoxReset = "Statistikwerte zurücksetzen";
		public static string mAlertBoxResetSu = "Wollen sie wirklich die aktuellen Statistikwerte zurücksetzen?";
		
		/// <summary>
		/// These hold identifiers rather than German words, each equal to the field name without
		/// its leading m, so they read the same in any language.
		/// </summary>
		public static string mIconProperty = "IconProperty";
		public static string mIconReset = "IconReset";
		public static string mIconSetting = "IconSetting";
		public static string mIconValues = "IconValues";
		
		/// <summary>
		/// Each statistic value has a _Name, with its unit in brackets, and a _Desc sentence.
		/// </summary>
		public static string mValueCurSpeed_Name = "Geschw. (km/h)";
		public static string mValueCurSpeed_Desc = "Dieser Wert zeigt die aktuelle Geschwindigkeit eines Benutzers an!";
		public static string mValueMaxSpeed_Name = "Max.Geschw. (km/h)";
		public static string mValueMaxSpeed_Desc = "Dieser Wert zeigt die max. Geschwindigkeit eines Benutzers an!";
		public static string mValueMinSpeed_Name = "Min.Geschw. (km/h)";
		public static string mValueMinSpeed_Desc = "Dieser Wert zeigt die min. Geschwindigkeit eines Benutzers an!";
		public static string mValueAvgSpeed_Name = "Durch. Geschw. (km/h)";
		public static string mValueAvgSpeed_Desc = "Dieser Wert zeigt die Durchschnittsgeschwindigkeit eines Benutzers an!";
		public static string mValueDistance_Name = "Entfernung (km)";
		public static string mValueDistance_Desc = "Dieser Wert zeigt die zurückgelegte Entfernung eines Benutzers an!";
		public static string mValueTarget_Name = "Zieldistanz (km)";
		public static string mValueTarget_Desc = "Dieser Wert zeigt die Entfernung in Meter von der aktuellen Position bis zum Tour-Ziel!";
		public static string mValueTargetTotal_Name = "Tourlänge (km)";
		public static string mValueTargetTotal_Desc = "Dieser Wert zeigt die Länge der aktuellen Tour an!";
		public static string mValueCurAltitude_Name = "Höhe (m)";
		public static string mValueCurAltitude_Desc = "Dieser Wert zeigt die aktuelle Höhe eines Benutzers an!";
		public static string mValueMaxAltitude_Name = "Max.Höhe (m)";
		public static string mValueMaxAltitude_Desc = "Dieser Wert zeigt die höchste Höhe, die ein Benutzer bis jetzt erreicht hat!";
		public static string mValueMinAltitude_Name = "Min.Höhe (m)";
		public static string mValueMinAltitude_Desc = "Dieser Wert zeigt die niedrigste Höhe, die ein Benutzer bis jetzt erreicht hat!";
		public static string mValueGaiAltitude_Name = "Höhengewinn (m)";
		public static string mValueGaiAltitude_Desc = "Dieser Wert zeigt die Summe aller Höhengewinne eines Benutzers an!";
		public static string mValueLosAltitude_Name = "Höhenverlust (m)";
		public static string mValueLosAltitude_Desc = "Dieser Wert zeigt die Summe aller Höhenverluste eines Benutzers an!";
		/// <summary>
		/// The time value is shown as hours, minutes and seconds, as its label states.
		/// </summary>
		public static string mValueTime_Name = "Zeit (h:m:s)";
		public static string mValueTime_Desc = "Dieser Wert zeigt die verstrichene Zeit seit dem Start der Statistikaufzeichnung!";
		/// <summary>
		/// Pace is given in minutes per kilometre, the inverse of speed in km/h.
		/// </summary>
		public static string mValueCurPace_Name = "Tempo (min/km)";
		public static string mValueCurPace_Desc = "Dieser Wert zeigt das aktuelle Tempo eines Benutzers an!";
		public static string mValueAvgPace_Name = "Durch.Tempo (min/km)";
		public static string mValueAvgPace_Desc = "Dieser Wert zeigt das Durchschnittstempo eines Benutzers an!";
		public static string mValueMaxPace_Name = "Max.Tempo (min/km)";
		public static string mValueMaxPace_Desc = "Dieser Wert zeigt das maximale Tempo eines Benutzers an!";
		public static string mValueCalo_Name = "Kalorien (kcal)";
		public static string mValueCalo_Desc = "Dieser Wert zeigt die verbrannten Kalorien an!";
		public static string mValueCompAngle_Name = "Kurs-Winkel (Deg)";
		public static string mValueCompAngle_Desc = "Dieser Wert zeigt den aktuellen Kurs-Winkel an!";
		/// <summary>
		/// Two joined literals. "\n" and "\n\n" break the request into three paragraphs.
		/// </summary>
		public static string mVotingMessage = "Hallo, falls dir unsere App gefällt, würden wir uns über ein Voting sehr freuen!\nDu kannst damit unserem (kleinem) Team " +
				"helfen!\n\nWillst Du jetzt eine Bewertung (online) abgeben?";
		
		/// <summary>
		/// Labels of the display settings for one statistic item: priority, priority value, size
		/// and large display.
		/// </summary>
		public static string mPrioStatItemInfo = "Anzeige-Priorität (Reihenfolge)";
		public static string mPrioValueStatItemInfo = "Prioritätswert";
		public static string mSizeStatItemInfo = "Anzeigegrösse";
		public static string mBigSizeStatItemInfo = "Große Darstellung";
		/// <summary>
		/// The four ranges cover 0 to 39 in steps of ten without gaps. A priority of 25 falls in
		/// range 2, "Hoch".
		/// </summary>
		public static string mPrioRange1StatItemInfo = "Sehr hoch (30-39)";
		public static string mPrioRange2StatItemInfo = "Hoch (20-29)";
		public static string mPrioRange3StatItemInfo = "Mittel (10-19)";
		public static string mPrioRange4StatItemInfo = "Unwichtig (0-9)";
		
		/// <summary>
		/// 3D warnings: cannot open directly, no data here, map not supported, and not on this OS.
		/// </summary>
		public static string mWarn3DNotOpenDirect = "3D Karten können nicht direkt geöffnet werden.";
		public static string mWarn3DNoDataAvailable = "Keine 3D Daten für diesen Bereich vorhanden!";
		/// <summary>
		/// Joined from seven literals. Each list entry starts with "- ", and all but the last end
		/// with a newline.
		/// </summary>
		public static string mWarn3DMapNotAvailable = "Aktuelle Karte im 3D Modus nicht möglich.\nAktuelle 3D-Karten:\n"+
												"- Kompass Wanderkarte,\n" +
				                                "- Österreich/Südtirol,\n" +
				                                "- Deutschland,\n" +
				                                "- OpenStreetMap,\n" +
				                                "- OpenCycleMap,\n" +
				                                "- SwissMap.";
		public static string mWarn3DMapNotInOS = "3D Karte auf diesem OS nicht verfügbar.";
		
		/// <summary>
		/// Two joined literals. Server-side content changed, and the user is asked whether to
		/// update now.
		/// </summary>
		public static string mWarnNewContentServer = "Inhalte wurden am Server aktualisiert und können ohne lokale" +
				 " Aktualisierung nicht mehr verwendet werden.\nJetzt aktualisieren?";
		public static string mWarnAllProgrammRights = "Bitte alle Programm-Rechte auf 'Immer erlauben' setzen! Falls dies nicht möglich ist, müssen die Rechte vor dem Programm-Start gesetzt werden (Hinweise dazu findest Du unter www.mapvendor.example/rights.shtml).";
		/// <summary>
		/// Warnings shown before long operations or when storage runs low. mWarnMaybeDeleteStuff
		/// suggests what to delete.
		/// </summary>
		public static string mWarnCopyWillLastLong = "Das Kopieren und Löschen von Karten kann sehr lange dauern, bitte stellen Sie sicher, daß der Akku geladen ist!";
		public static string mWarnLowMemory = "Sehr wenig Speicher auf Speicherkarte frei!";
		public static string mWarnMaybeDeleteStuff = "Eventuell eine net. Karte oder nicht benötigte Daten löschen.";
		public static string mWarnFreeForOneYear = "Diese ape@map-Version wurde dir für ein Jahr freigeschaltet!";
		/// <summary>
		/// 'OK' in single quotes names the button that accepts writing to internal memory.
		/// </summary>
		public static string mWarnNoExtMemoryCard = "Es wurde keine externe Speicherkarte gefunden. Bei 'OK' werden die Daten auf den internen(kleinen) Speicher geschrieben.";
		public static string mWarnGmailReopenTrack = "Wegen einer gmail Einschränkung müssen Sie ape@map mit Exit beenden und danach das Attachment erneut öffnen!";
		
		public static string mChoiceCopyOptions = "Kopieroptionen";
		/// <summary>
		/// Index 0 is copying the maps and index 1 is deleting the old directory.
		/// </summary>
		public static string[] mChoiceCopyOptionsValues = new string[]{"Karten werden kopiert","Das alte Verzeichnis wird gelöscht"};
		/// <summary>
		/// Ends with "\n", so text appended after it starts on a new line.
		/// </summary>
		public static string mChoiceCopyOldDirUsed = "Das alte Verzeichnis wird beibehalten!\n";

		/// <summary>
		/// Three fragments rather than choices: a name, then "auf" and "ändern.". Their order
		/// builds a sentence, so the indexes must keep their positions.
		/// </summary>
		public static string[] mChoiceRalrivelDir = new string[]{"Ralrivel Verzeichnis","auf","ändern."};
		/// <summary>
		/// Index 0 is the title, 1 is decline and 2 is agree.
		/// </summary>
		public static string[] mChoiceTermsOfUse = new string[]{"Nutzungsbedingungen","Ablehnen", "Zustimmen"};
		/// <summary>
		/// Each start-screen choice pairs a title with a _Details line. The connection error asks
		/// whether to retry.
		/// </summary>
		public static string mChoiceMapOpen = "Karten öffnen";
		public static string mChoiceMapOpenDetails = "Bitte wähle im Kartenmenü eine Karte aus!";
		public static string mChoiceTourSearch = "Tourensuche";
		public static string mChoiceTourSearchDetails = "Suche nach Touren";
		public static string mChoiceTourInfo = "Toureninfo";
		public static string mChoiceConnectErr = "Verbindungsfehler";
		public static string mChoiceConnectErrDetails = "Neuen Versuch starten?";
		
		/// <summary>
		/// The title of the list of operations, the last text of the region.
		/// </summary>
		public static string mAppCommandExecutionListTitle = "Operationen";
		#endregion
	}
	}
}
