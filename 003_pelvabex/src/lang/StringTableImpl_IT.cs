/*
 * Fills the shared StringTable with Italian interface text. Constructing StringTableImpl_IT writes
 * one value into each listed static member of StringTable: general buttons, GPS and file dialogs,
 * settings, tracks, maps, licences, statistics and a long run of numbered error messages. The
 * instance keeps nothing of its own, so its whole effect is on StringTable. The texts in force are
 * the ones most recently written, and any StringTable member not assigned here keeps whatever
 * value it had before. Several texts carry '@' markers, '\n' escapes or literal '<br>' tags, and
 * several arrays hold option lists whose meaning lies in their entry order.
 */
using System;
using pelvabex.lang;
using java.lang;

namespace pelvabex.lang
{
	/// <summary>
	/// Declares no fields, properties or methods of its own. An object of this type is only useful
	/// for the side effect of its constructor on StringTable; holding on to the instance afterwards
	/// gives access to nothing extra.
	/// </summary>
	public class StringTableImpl_IT : ObjectJava
	{
		/// <summary>
		/// Runs every assignment in one straight pass with no branches, loops or reads of
		/// StringTable. The order of the lines therefore changes no value. Running the constructor
		/// a second time rewrites the same texts, and any later write to a StringTable member
		/// replaces what was set here.
		/// </summary>
		public StringTableImpl_IT ()
		{
			
                        // The two 3D licence messages are assigned before the language code. This
                        // causes no problem because nothing in the constructor reads StringTable
                        // back. The '@' in this text is part of the application name as written,
                        // not a separate field.
                        StringTable.m3D_RalrivelProRequired = "La vista 3D Ã¨ 'scimmia @ mappa Pro con 3D' richiesto.";
                        StringTable.m3D_MapLicenseRequired = "Ã? necessaria una licenza per la scheda corrente.";		
                
                        // The short code "IT" is kept apart from mLanguageName, which holds the
                        // spelled-out name. Code that compares languages and code that lists them
                        // for the user can therefore use different members.
                        StringTable.mLanguage = "IT";
                        
                        // The native name of the language. Unlike mLanguage, it is plain text
                        // rather than a code.
                        StringTable.mLanguageName = "Italiano";
                        // Another text that contains the application name with its '@' character.
                        StringTable.mRalriVelInfos = "scimmia @ mappa delle informazioni";
                        // mCancel, mOk, mYes and mNo form the basic dialog button set. Each button
                        // has its own member, so changing one word leaves the others unchanged.
                        StringTable.mCancel = "Interrompere"; 
                        StringTable.mOk = "Ok"; 
                        // The affirmative button text. Its accented letter is stored exactly as it
                        // appears in the source.
                        StringTable.mYes = "SÃ¬"; 
                        StringTable.mNo = "No"; 				
                        // Generic dialog titles come next: information, error and selection.
                        StringTable.mInformation = "Informazioni";
                        StringTable.mError = "Errore";		
                        StringTable.mSelect = "Selezione";			

                        // GPS-Menu
                        StringTable.mSearchGps = "Ricerca di dispositivi GPS\n(Circa 30 secondi)";
                        // GPS menu messages come next. The two "GpsReader" texts keep that word
                        // untranslated inside the Italian sentence.
                        StringTable.mNoGpsFound = "GpsReader non trovato!";
                        StringTable.mNoGpsSelected = "No GpsReader scelto!";
                        // The message ends right at "errore:" with no trailing space, so any
                        // detail joined directly after it would follow the colon with no gap.
                        StringTable.mGpsSearchFailed = "Ricerca di dispositivi GPS fallito!\nerrore:";
                        // OptionenItemListe

                        StringTable.mBooleanChoices = new System.String[] {"Uno", "Da"};
                        // OptionenItemEditString
                        StringTable.mConfirm = "Presentare";
                        // mPropertyReset asks for confirmation before a setting is reset.
                        // mPropertyExit, assigned next, is a plain warning sentence with no
                        // question.
                        StringTable.mPropertyReset = "Vuoi ripristinare questa struttura davvero?"; 
                        // A separate member from mPropertyRequiresRestart below. Editing one does
                        // not change the other.
                        StringTable.mPropertyExit = "Questo cambiamento richiede un riavvio!";
                        StringTable.mPropertyRequiresRestart = "L'modificata da voi impostazioni avranno validitÃ\u00A0 alla scimmia @ mappa viene riavviato. <br><br> scimmia @ map fine adesso?"; 
                        
                        // Edit, reset, exit, back and undo labels, one member each.
                        StringTable.mEdit = "Modifica";
                        StringTable.mReset = "Ripristina";
                        StringTable.mExit = "Uscire";
                        StringTable.mBack = "Indietro";
                        // The undo label is an English word rather than an Italian one.
                        StringTable.mUndo = "Undo";		
                        // Main
                        StringTable.mExitDuringTrackRecording = "Si Ã¨ registrato un solo brano.\nQuando si finirÃ\u00A0 ralrivel interrotto il registro traccia e riprende solo quando si ralrivel ricominciare. <br><br> Uscire comunque?"; 
                        // The main screen's general action labels begin here and run down to
                        // mLicenseV.
                        StringTable.mClose = "Chiudere";
                        // mProperties (plural) and mProperty (singular) are distinct members with
                        // different texts.
                        StringTable.mProperties = "Impostazioni";
                        StringTable.mProperty = "ProprietÃ\u00A0";
                        StringTable.mOpen = "Aprire";
                        // The same text is assigned again to mCmdPreload further down. The two
                        // members are independent.
                        StringTable.mSave = "Registrazione";
                        StringTable.mDelete = "Cancella";
                        // Ends with a space followed by three dots.
                        StringTable.mWaiting = "Aspetta ..."; 
                        StringTable.mImportant = "Importante";
                        // The file-operation labels follow: create folder, rename, copy, cut and
                        // paste.
                        StringTable.mCreateDirectory = "Nuova cartella";
                        StringTable.mRename = "Rinominare";
                        StringTable.mCopy = "Copiare";
                        StringTable.mCut = "Ritagliare";
                        StringTable.mPaste = "Incorpora";
                        // mSendFile and mSend receive identical text but remain two separate
                        // members, so a later change to one leaves the other as it is.
                        StringTable.mSendFile = "Invia";
                        StringTable.mSend = "Invia";
                        // The two license-version labels are a pair: mLicenseS for the standard
                        // version and mLicenseV for the full one.
                        StringTable.mLicenseS = "Versione standard";
                        StringTable.mLicenseV = "Versione Completa";	
                        // Folder-selection prompt. It is unrelated to the mChoiceRalrivelDir array
                        // set near the end, which has its own separate texts.
                        StringTable.mRalrivelDir = "Selezionare Mappa di directory";
                        StringTable.mSearchResult = "Risultati della ricerca";
                        // Search term label. mSearchResult above names the result list.
                        StringTable.mSearchTerm = "Parole chiave di";
                        StringTable.mHelp = "Sollievo";
                        StringTable.mAttention = "Attenzione";
                        StringTable.mIgnore = "Elenchi";
                        // mHint ends with a colon. mDestinationPointIn below ends with one too.
                        StringTable.mHint = "Nota:";
                        StringTable.mMemoryCard = "Scheda di memoria";
                        StringTable.mDestinationPoint = "Destinazione";
                        // Ends with a colon and no trailing space.
                        StringTable.mDestinationPointIn = "Distanza:";
                        StringTable.mZoom = "Zoom";
                        // GPS connection and search status labels. mSearchForSatellits has the
                        // same text as mInfoNoSat assigned later.
                        StringTable.mGpsConnection = "Connessione GPS";
                        StringTable.mDifficulty = "DifficoltÃ\u00A0";
                        StringTable.mAroundCircle = "Settore";
                        StringTable.mSortAbout = "Ordina per";
                        StringTable.mOffline = "Offline"; 
                        StringTable.mSportsType = "Sport";
                        StringTable.mSearchForSatellits = "Cerca satellitare ...";
                        // mWithNetwork and mWithoutNetwork form a pair of opposite choices. The
                        // literal "(senza alimentazione)" in mCmdSucheLokal repeats the wording of
                        // the second one.
                        StringTable.mWithNetwork = "con il potere";
                        StringTable.mWithoutNetwork = "senza alimentazione";
                        StringTable.mDistance = "Distanza";
                        StringTable.mSearchHasStarted = "Cerca iniziato ...";
                        // Progress texts for loading a tour and loading a track, each ending in
                        // three dots.
                        StringTable.mLoadTour = "Caricare giro ...";
                        StringTable.mLoadTrack = "Traccia loading ...";	
                        StringTable.mGoto = "Vai";
                        // Short distance unit. The same "km" abbreviation appears inside the
                        // option labels of the difficulty and waypoint lists.
                        StringTable.mKilometerShort = "km";
                        // The quoted menu name inside is set off with single quotes, which need no
                        // escaping in a C# string delimited by double quotes.
                        StringTable.mPreloadHint = "Per memorizzare le carte, cliccate sulla freccia accanto alla scheda desiderata e poi 'convocare carta' Seleziona";
                        StringTable.mOnlineHelp = "Guida in linea";
                        // A yes/no question ending with "?". The note in parentheses is part of
                        // the same single string.
                        StringTable.mClearNotUsedMaps = "Elimina non utilizzate carte ora online (Nota: Questo potrebbe richiedere del tempo)?";
                        // mTop50MapsNoPreload and m3DMapsNoPreload both state that a kind of map
                        // cannot be stored offline.
                        StringTable.mTop50MapsNoPreload = "Top50 schede non supportano il negozio offline.";
                        StringTable.m3DMapsNoPreload = "Schede 3D non supportano offline negozio."; 
                        StringTable.mMapNotOpened = "Mappa non puÃ² essere aperto";
                        // The three map-type texts each begin with "/ ". The slash and space are
                        // part of the stored value, not separators added by this constructor.
                        StringTable.mTypeMapLicense = "/ Carta di Licenza";
                        StringTable.mTypeMapOnline = "/ Mappa online";
                        StringTable.mTypeMapOnline3D = "/ Online mappa 3D";

                        // The map-size and map-group labels follow.
                        StringTable.mMapSize = "Altezza";
                        StringTable.mMapSizeWorldwide = "Misura tutto il mondo";
                        StringTable.mMapGroup = "Gruppo scheda";
                        StringTable.mHeightData = "Dati di altezza";
                        // Ends with a space and three dots, like the other "more" or progress
                        // style labels.
                        StringTable.mMore = "Di piÃ¹ ..."; 
                        
                        // Target and navigation action labels begin here.
                        StringTable.mShow = "Mostrare";
                        StringTable.mAsTarget = "Come destinazione";
                        StringTable.mNavigateTo = "Spostarsi";
                        // mNavStart holds the same word later given to SoundRecordStart and
                        // mStart. All three are independent members.
                        StringTable.mNavStart = "Domestico";
                        StringTable.mNavEnd = "Fine";
                        StringTable.mLoadMapPart = "Conservare le schede di parte";
                        // mPeakfinder is a title and mPeakfinderDetail the instruction shown with
                        // it. The detail text describes a figure-8 compass calibration in words
                        // only.
                        StringTable.mPeakfinder = "Cercatore Summit 3D"; 
                        StringTable.mPeakfinderDetail = "Si prega di calibrare la bussola con alcuni 8-movimenti e quindi tenere il telefono in verticale!";
                        // Activation and purchase texts for the product screens begin here.
                        StringTable.mActivate = "Sblocco";
                        StringTable.mCustomersBought = "I clienti hanno acquistato anche:";
                        StringTable.mProducts = "Prodotti";
			// This line and a few after it are tab-indented where their neighbours use spaces. The
			// whitespace makes no difference to the compiled code.
			StringTable.mLoadProductInfo = "Caricamento informazioni del prodotto ...";
			StringTable.mReactivateProduct = "Ripristinare"; 
                        StringTable.mProductDetails = "Dettagli";
                        // Ends with a colon. Whatever follows it is not part of this text.
                        StringTable.mLicenseValidUntil = "Licenza valida fino al:";
			StringTable.mLocationData = "I dati relativi all'ubicazione";
                        StringTable.mOnlineMaps = "Mappe online";
                        // Label for loading online maps. It sits next to mOnlineMaps, which holds
                        // the plain title.
                        StringTable.mLoadOnlineMaps = "Cards Online Charge";
                        // Sort direction labels (ascending, descending) and sort key labels (by
                        // name, by date).
                        StringTable.mSortAscending = "Ascendente";
                        StringTable.mSortDescending = "Discendente";
                        StringTable.mSortByName = "Per nome";
                        StringTable.mSortByDate = "Per Data";
                        // mProductTransaction and mProductTransactions receive the same word, so
                        // the singular and plural members currently read alike.
                        StringTable.mProductTransaction = "Transazioni";
                        StringTable.mProductTransactions = "Transazioni";
			// The success and failure results of restoring a purchase form a pair.
			StringTable.mProductTransSuccess = "ripristinato con successo"; 
			StringTable.mProductTransNoSuccess = "Non restaurato"; 
			// Ends with a colon. The "mProdcut" spelling in this and the next members' names is
			// the identifier as declared and must be used exactly.
			StringTable.mProdcutYouHaveALicense = "Si dispone di una licenza per il codice:";
			StringTable.mProdcutPrice = "Prezzo";
			StringTable.mProdcutButtonBuy = "Acquisto";
			StringTable.mProdcutButtonMoreInfo = "Maggiori informazioni";
			StringTable.mProdcutPriceNotAvailable = "Non disponibile";
			// Asks the user to finish a purchase that is already in progress.
			StringTable.mProductPaymentInProgress = "Un acquisto Ã¨ attualmente in fase di sviluppo, si prega di completare l'acquisto di prima!";
			// Four regional products follow, each as a name member and a matching _Info member
			// with a longer description.
			StringTable.mProduct_SwissMap_NW = "Nord ovest Swissmap";
			StringTable.mProduct_SwissMap_NW_Info = "Escursioni carta geografica della Svizzera (North West)";
			StringTable.mProduct_SwissMap_NE = "Swissmap NE";
                        StringTable.mProduct_SwissMap_NE_Info = "Escursioni carta geografica della Svizzera (Nord-Est)";
                        StringTable.mProduct_SwissMap_SE = "Swissmap SE"; 
                        StringTable.mProduct_SwissMap_SE_Info = "Carta escursionistica Svizzera (Sud-Est)";
                        StringTable.mProduct_SwissMap_SW = "SW Swissmap";
                        StringTable.mProduct_SwissMap_SW_Info = "Carta escursionistica Svizzera (Spd-West)";

                        // Day and month labels, followed by the shadow-time and shadow-calculation
                        // texts.
                        StringTable.mDay = "Giorno"; 
                        StringTable.mMonth = "Mese";
			StringTable.mShadowtime = "Tempo Ombra";
			// This value is not an Italian word; it is assigned exactly as written.
			StringTable.mShadowCalc = "Schattenberechung";
		
			// The _iPhone and _Android variants are two separate members that differ in their
			// connection wording. Both hold a '\n' line break.
			StringTable.mFileSyncInfo_iPhone = "Si prega di riavviare il desktop di ralrivel sul PC.\nLa sincronizzazione dei dati funziona solo se il vostro PC e il telefono sono collegati tramite WiFi o un 'Personal Hotspot' insieme.";
			StringTable.mFileSyncInfo_Android = "Si prega di riavviare il desktop di ralrivel sul PC.\nLa sincronizzazione dei dati funziona solo se il vostro PC e il telefono sono collegati tramite una connessione WiFi o 'tethering' con l'altro.";

			// Shown when the source and destination of a paste are the same file.
			StringTable.mFileDialog_SrcEqDst = "Fonte e file di destinazione sono uguali, non Ã¨ possibile incollare!";		
			// A title plus three GPS-unavailable messages for the system-setting case, the
			// per-application permission case and the general error case.
			StringTable.mGpsNotPossibleTitle = "Riferimento";
			// Contains a '\n' escape, which breaks the text across two lines.
			StringTable.mGpsNotPossibleSystem = "Si prega nelle impostazioni di sistema\nAttivare il GPS!";
			StringTable.mGpsNotPossibleForApp = "Si prega nelle impostazioni di sistema per la scimmia @ mappa utilizzando il permesso di GPS!";
			StringTable.mGpsNotPossibleError = "La posizione non poteva essere determinata.\nSu iPhone / iPad, Ã¨ necessario che quando si accende il GPS una connessione di rete Ã¨ disponibile. La modalitÃ\u00A0 aereo non Ã¨ attivo.";
			
			// Filebrowser
			StringTable.mFileDlgTitel = "Explorer";	
			// File-browser texts begin here. mQuestion and mTrackDlg_OverwriteTitle hold the same
			// word.
			StringTable.mQuestion = "Questione";	
			// The single '@' marks where the file name goes. A rewording must keep exactly one
			// '@'.
			StringTable.mDeleteFileQuestion = "Voglia '@' davvero cancellare?";
			// Title and field label for the create-directory dialog.
			StringTable.mDirectoryCreationTitel = "Crea directory";
			StringTable.mDirectoryCreationName = "Nome";
			// One '@' for the file name, followed by the literal <br><br> and the overwrite
			// question.
			StringTable.mOverwriteFileQuestion = "File '@' esiste giÃ\u00A0! <br><br> Sovrascrivere?";
			// Title and field label for the rename dialog.
			StringTable.mRenameTitle = "Rinominare";
			StringTable.mRenameName = "Nuovo Nome";
			
                        // Einstellungen
                        StringTable.mPropertiesGen = "Generalmente";
                        // Names of the settings categories. mPropertiesGui and mShow share the
                        // same word.
                        StringTable.mPropertiesMap = "Mappe";
                        StringTable.mPropertiesTrack = "Inseguire";
                        StringTable.mPropertiesGPS = "GPS";
                        StringTable.mPropertiesCom = "Comunicazione";
                        StringTable.mPropertiesAll = "Tutte le impostazioni";
			StringTable.mPropertiesPlugins = "Plugins";
                        StringTable.mPropertiesGui = "Mostrare";
			// Save-profile and load-profile labels, followed by their result messages.
			StringTable.mPropertiesProfilSave = "Salva profilo";
			StringTable.mPropertiesProfilLoad = "Carica profilo";
			StringTable.mPropertiesWholeDisplay = "Schermo intero";
			// Holds a '\n' and the application name with its '@'. That '@' is a literal character
			// of the name.
			StringTable.mPropertiesProfilLoadInfo = "Profilo caricato con successo!\nRiavviare scimmia @ mappa in modo che le nuove modifiche abbiano effetto!";
			// Ends with a colon, followed by nothing.
			StringTable.mPropertiesProfilSaveInfo = "Profilo salvato con successo presso:"; 
		
                        // Options_ItemEdit_Integer
                        StringTable.mPermissionsInfo = "Questa funzione richiede la 'scimmia @ mappa Pro con 3D'. <br><br> Sbloccare ora?";
                        // Two '\n' escapes split this text into three lines. This spelling of the
                        // application name differs from the one used in most other texts.
                        StringTable.mVollversionInfoZoom = "Per visualizzare questo livello di zoom Ã¨ necessario\n'Ape @ mappa Pro con 3D'\n(Maggiori informazioni su questo di seguito www.mapvendor.example).";
                        // License and version texts follow, then the GPS device search messages.
                        StringTable.mMissingMapLicense = "Per questa carta avrete bisogno di una licenza.";
                        StringTable.mPermissionsVersionInfo = "Info Version";		
                        // A two-sentence info text with one '\n' between the sentences.
                        StringTable.mGpsReaderInfo = "Salva l'ultimo dispositivo GPS utilizzato con successo!\nSe Ã¨ necessario ripristinare questa struttura alla ricerca di nuovi dispositivi GPS quando si connette prossimo."; 
                        StringTable.mGpsSearchInfo = "Ricerca dispositivi GPS ...";
                        StringTable.mGpsConnectFailed = "GPS Connect fallito";
			
			// The parenthesised "(r)" and "(s)" are literal text in this value.
			StringTable.mMapInvalidDescriptors = "Difettoso (r) Mapdescriptor (s) found!";
			StringTable.mNotFound = "Non trovato";
			// Begins with a lowercase letter. mNotANumber, assigned next, does too.
			StringTable.mNotAWholeNumber = "non Ã¨ un numero intero";
			// The note in parentheses about the decimal separator is part of this one value.
			StringTable.mNotANumber = "non Ã¨ un numero! (Separatore decimale sbagliato?)";
			// Shown when the GPS position lies outside the open map.
			StringTable.mMapGpsPosOutOfMap = "Posizione GPS al di fuori della mappa!";	
			
			// Propertiesdialoge
			StringTable.mPropGpsSource = "Fonte GPS";
			// Explanatory text for the GPS source setting labelled by mPropGpsSource.
			StringTable.mPropGpsSourceInfo = "Specifica quale connessione GPS deve essere utilizzato.";
			// A two-entry choice list: index 0 and index 1.
			StringTable.mPropGpsSourceValues = new System.String[]{"GPS", "Bluetooth_GPS"};
			// Repeats the two entries of mPropGpsSourceValues in the same order and adds a third
			// at index 2. Index 0 and index 1 therefore name the same sources in both arrays.
			StringTable.mPropGpsSourceValues2 = new System.String[]{"GPS", "Bluetooth_GPS", "HGE-100"};		
			
			// Label and explanation for the screen orientation setting.
			StringTable.mPropDisplayOrientation = "Orientamento dello schermo";
			StringTable.mPropDisplayOrientationInfo = "Specifica se la visualizzazione in 'alto' o in formato 'Quer' Ã¨ usato. Quando 'sonda' della posizione dei telefoni cellulari Ã¨ l'orientamento regolata automaticamente.";
			// Three entries in the order upright, landscape, sensor. The single strings
			// mPropDisplayOrient_Portait, _Land and _Sensor, assigned further down, hold the same
			// three words in the same order, but editing one set does not update the other.
			StringTable.mPropDisplayOrientationValues = new System.String[]{"Alto", "Attraversare", "Sensore"};	
			
			// Label for the A-GPS setting. The next member holds its explanation.
			StringTable.mPropAGpsAllowed = "Supporto A-GPS";
			StringTable.mPropAGpsAllowedInfo = "By A-GPS Supporta Ã¨ quello di accelerare la ricerca della posizione corrente stabilita una connessione a Internet, se disponibile. Questo puÃ² costare a seconda del piano di servizi in determinate circostanze.";
			
			// A three-entry choice list. Its first and last entries are the same words used in the
			// two-entry mBooleanChoices.
			StringTable.mPropTrackNavigation = new System.String[] {"Uno", "A (con mirino)", "Da"};
			// The help text that follows quotes the option names from mPropTrackNavigation inside
			// single quotes.
			StringTable.mPropTrackNavigationArrow = "Traccia di navigazione freccia";
			StringTable.mPropTrackNavigationArrowInfo = "Quando 'A' Ã¨, se si apre una traccia e la posizione corrente Ã¨ vicino ai binari, invece di mirino della 'pista di navigazione freccia' appare. Con 'A (con mirino)' viene visualizzata anche la 'traccia di navigazione freccia'.";
			
			// Label and long help text for the compass setting.
			StringTable.mPropUseCompass = "Utilizzare la bussola";
			StringTable.mPropUseCompassInfo = "Se il telefono Ã¨ attivo, la bussola magnetica Ã¨ usata quando non si limitano a muoversi in. Ti rendi conto che la bussola magnetica Ã¨ usata quando la freccia di direzione della bussola lampeggia in verde invece che blu.";			
			
			StringTable.mPropPerspective = "Vista prospettica";
			// Two entries, with the 3D perspective at index 0 and 2.5D at index 1.
			StringTable.mPropPerspectiveValues = new System.String[]{"3D", "2.5D"};		

			// Label and one-line detail for the 3D map cache setting.
			StringTable.mPropCache = "Mappa della cache 3D";
			StringTable.mPropCacheDetail = "Il passaggio a schede 3D Ã¨ molto veloce";
			
			// The "(50-200)" range appears only in the label text. Nothing in this constructor
			// checks or enforces it.
			StringTable.mPropHeightFactor = "Fattore di altezza in% (50-200)";
			StringTable.mPropHeightFactorDetails = "CosÃ¬ altezza montagna puÃ² essere modificato artificialmente"; 
			
			// 3D beta switch and its warning text.
			StringTable.mProp3DBeta = "3D beta";
			StringTable.mProp3DBetaDetails = "Sbloccare 3D (piÃ¹ debole) i telefoni cellulari. Funzione non Ã¨ garantita, puÃ² causare un crash dell'applicazione.";
			
			// Settings for shadow distance and frame rate, each with a detail text.
			// mPropFPS3dDetails is the only detail text given for the frame-rate settings,
			// mPropFPS3dNormal and mPropFPS3dNavigation.
			StringTable.mPropShadowDist = "Riduce le ombre Distanza";
			StringTable.mPropShadowDistDetails = "Distanza ombra ridotto per garantire migliori prestazioni di rendering";
			
			// Frame-rate label for the overview view.
			StringTable.mPropFPS3dNormal = "Fotogrammi / secondo (Panoramica)";
			StringTable.mPropFPS3dDetails = "Il numero di fotogrammi / sec puÃ² essere ridotta per migliorare le prestazioni della batteria";
			
			// Frame-rate label for navigation. It has no detail member of its own here.
			StringTable.mPropFPS3dNavigation = "Fotogrammi / secondo (navigazione)";
		
			StringTable.mPropClearLicenses = "Elimina da licenze di telefonia";
			StringTable.mInfoLicenses = "Senza attivare la carta per il tour verrÃ\u00A0 convocato solo. Ã? quindi possibile attivare successivamente senza scaricare di nuovo. Una mappa dettagliata Ã¨ possibile solo dopo l'attivazione.";
			
			// Backlight setting. The help text quotes the choice 'A'.
			StringTable.mPropDisplayLight = "Illuminazione continua";
			StringTable.mPropDisplayLightInfo = "Se 'A' Ã¨ la retroilluminazione Ã¨ attiva fino a ralrivel in primo piano. Tuttavia, questo aumenta il consumo della batteria notevolmente.";
			// Three entries: off, 50% and 100%, in that order.
			StringTable.mPropDisplayLightLevels = new System.String[]{"Da", "50%", "100%"};
			
			// Label and help text for the function bar height setting.
			StringTable.mPropWidgetHeight = "Altezza della barra di funzione";
			// The help text names the fractions 1/4 and 1/3 in that order, while the level array
			// below lists 1/3 first.
			StringTable.mPropWidgetHeightInfo = "Specifica l'altezza dello schermo rispetto all'altezza (1/4 o 1/3) delle barre di funzione.";
			// Two entries, with "1/3" at index 0 and "1/4" at index 1.
			StringTable.mPropWidgetHeightLevels = new System.String[]{"1/3 del display", "1/4 di visualizzazione"};
	
			// coordinateEdit
			StringTable.mPropCoordinateFormat = "Coordinare formato";
			// Help text for the coordinate format setting labelled by mPropCoordinateFormat.
			StringTable.mPropCoordinateFormatInfo = "Consente di impostare il formato di coordinate GPS di default per la visualizzazione delle coordinate.";
	
			// GPS
			StringTable.mPropAltAdjustment = "Correzione Altezza";
			// Help text saying that the entered altitude correction is added to the GPS altitude.
			StringTable.mPropAltAdjustmentInfo = "Questo valore viene aggiunto al valore fornito dalla quota GPS. Questo permette di correggere una deviazione permanente del valore di altezza del vostro GPS.";
			
			// Label and help text for choosing the altitude source.
			StringTable.mPropAltitudeSource = "Determinare i valori di altezza";
			// The help text names three sources in single quotes. No array of those source choices
			// is assigned in this constructor.
			StringTable.mPropAltitudeSourceInfo = "Determina come vengono determinati i valori di altezza. Quando 'GPS' viene usato il valore di altezza dal GPS. Quando 'elevation model' il valore del modello altimetrico Ã¨ usato. Con la 'pressione' l'importo Ã¨ determinato dal altimetro barometrico.";
			
			// Label and help text for the altitude filter setting.
			StringTable.mPropAltitudeFilter = "Filtro di altezza";
			StringTable.mPropAltitudeFilterInfo = "Determina come vengono filtrati i valori di altezza. Sebbene i filtri con forti valori anomali sono meglio soppressi per piccole variazioni di altezza non saranno piÃ¹ registrati.";
			
			// Label for the time interval between recorded track points. Its counterpart for the
			// distance interval follows.
			StringTable.mPropTrackRecordIntervallSeconds = "Track point ogni XX secondi";
			// &quot; is HTML entity text inside a C# string. It is not turned into a quote by the
			// string itself.
			StringTable.mPropTrackRecordIntervallSecondsInfo = "Il punto brano successivo viene registrato almeno in questo intervallo di tempo, se non precedentemente nel &quot;punto di fondo Distanza valore impostato ogni XX metri di superamento.";
			
			// Label for the distance interval between recorded track points, paired with the
			// seconds label above.
			StringTable.mPropTrackRecordIntervallMeters = "Track point ogni XX metri";
			// Help text for the distance interval. It contains &quot; entity text twice.
			StringTable.mPropTrackRecordIntervallMetersInfo = "Il punto di traccia successiva Ã¨ registrata, al piÃ¹ tardi, quando la differenza di distanza Ã¨ raggiunto, se non precedentemente nel &quot;punto di traccia valore impostato ogni XX secondi&quot; Ã¨ superato.";
		
			// Auto-save interval label and help text, measured in number of new points.
			StringTable.mPropTrackAutosavePoints = "Intervallo di salvataggio automatico";
			StringTable.mPropTrackAutosavePointsInfo = "La traccia viene salvata automaticamente una volta raggiunto il numero prestabilito di nuovi punti.";
			
			// Label and long help text for the length of the trail in points.
			StringTable.mPropAutoTrackLength = "Traccia lunghezza in punti";
			// A long help text stored as a single literal.
			StringTable.mPropAutoTrackLengthInfo = "Per un migliore orientamento, anche se si registra solo nessuna traccia appare l'ultima parte del vostro movimento sulla mappa,. In ralrivel viene indicato come la pista. La traccia contiene il numero massimo di punti registrati. Durante la registrazione dei punti di traccia per i medesimi criteri / parametri, come il record della pista applicare.";
			
			// Label and help text for when the trail is shown. The help text refers to another
			// setting's label by name.
			StringTable.mPropAutoTrackMode = "Mostrare la traccia";
			StringTable.mPropAutoTrackModeInfo = "Specifica le condizioni in cui la 'traccia' da visualizzare (Una spiegazione del termine 'traccia', consultare la Guida della proprietÃ\u00A0 'lunghezza della traccia in punti'.";
			// Three entries in the order never, only when no track is open, always.
			StringTable.mPropAutoTrackMode_Modes = new System.String[] { "Mai", "Se nessuna traccia", "Sempre" };
			
			// Auto-position setting. Its help text mentions a 16-second period, but only as part
			// of the wording.
			StringTable.mPropGpsAutoPosition = "Auto Posizione";
			StringTable.mPropGpsAutoPositionInfo = "Quando Ã¨ attivo, per 16 secondi, attivare il reticolo senza interfaccia utente-cazione e portava la mappa con la posizione corrente.";
			
			// DisplayPArameter
			StringTable.mPropInfoPaneShowPosition = "Informazioni di posizione in un'intestazione";
			// Help text for the position-in-header setting.
			StringTable.mPropInfoPaneShowPositionInfo = "In questo modo Ã¨ possibile visualizzare la posizione corrente nella linea di informazioni.";
			
			// Track parameter
			StringTable.mPropTrackFilter = "Carreggiata stretta";
			// Help text for the track filter setting.
			StringTable.mPropTrackFilterInfo = "Il filtro elimina i punti errati durante la registrazione di una traccia. Per i dispositivi con GPS povere anche puÃ² portare a troppe punto vengono scartati, in modo che possa essere utile disabilitare il filtro.";
			
			// MapParameter
			StringTable.mPropCentralPoint = "Centro";
			StringTable.mPropCentralPointInfo = "Imposta la modalitÃ\u00A0 per il punto nella posizione corrente.";
		
			// The direction-pointer and compass-pointer settings come next, each with a mode help
			// text.
			StringTable.mPropDirectionPointer = "Indicatori di direzione";
			StringTable.mPropDirectionPointerInfo = "Imposta la modalitÃ\u00A0 per gli indicatori di direzione fissa (freccia arancione in mezzo).";
			
			StringTable.mPropCompass = "Indicatori di direzione (bussola)";
			StringTable.mPropCompassInfo = "Imposta la modalitÃ\u00A0 per l'indicatore della bussola-direzione (freccia arancione triangolare sul cerchio della bussola).";
			
			// mPropAltAdjusment receives the same text as mPropAltAdjustment. Both members are
			// assigned, and each must be edited on its own.
			StringTable.mPropAltAdjusment = "Correzione Altezza";
			
			// CommunicationParameter
			StringTable.mPropUseNMS = "Utilizzare NMS";
			// The NMS setting's help text spells out the abbreviation letter by letter in
			// parentheses.
			StringTable.mPropUseNMSInfo = "NMS Ã¨ l'abbreviazione di (N) avigation (M) essaggio (S) istema. E 'il messaggio SMS contenente coordinate posizione. Come semplici messaggi possono essere inviati e ricevuti con posizione per la vostra posizione come qualcuno da trasmettere.";
			
			// Contacts-related settings, each with a help text.
			StringTable.mPropUsePIM = "Utilizzare i miei contatti";
			StringTable.mPropUsePIMInfo = "Come risultato, si ha la possibilitÃ\u00A0 di scegliere il destinatario a scegliere un NMS dalla vostra lista.";
			
			StringTable.mPropSyncPIM = "Sincronizzare i miei contatti";
			// A long help text about reading and storing contacts on the phone.
			StringTable.mPropSyncPIMInfo = "Alcuni telefoni per accedere ai contatti Ã¨ molto lenta. In questo caso, ha senso che ralrivel tuoi contatti tra legge e memorizza su per un accesso piÃ¹ rapido. I dati sono conservati soltanto sul telefono e in forma criptata.";
			
			// DisplayParameter
			StringTable.mPropMinItemHeight = "Voce Altezza minima";
			// Help text for the minimum menu item height. It is a single literal.
			StringTable.mPropMinItemHeightInfo = "Determina la MindeshÃ¶he le singole voci di menu. Gli elementi sono sempre almeno grande come il testo contenuto, per facilitare premendo l'elemento puÃ² essere opportuno aumentare l'altezza degli elementi.";
			
			// The three single orientation words below mirror the entries of
			// mPropDisplayOrientationValues.
			StringTable.mPropDisplayOrient = "Orientamento dello schermo";
			StringTable.mPropDisplayOrient_Portait = "Alto";
			StringTable.mPropDisplayOrient_Land = "Attraversare";
			StringTable.mPropDisplayOrient_Sensor = "Sensore";
			
			// Label and help text for showing the current menu item in bold.
			StringTable.mPropCurItemBold = "Akt.Menu elemento grasso";
			StringTable.mPropCurItemBoldInfo = "Se 'A' del testo della voce di menu corrente Ã¨ mostrato con caratteri Fetter.";
			
			// Label and help text for the track line thickness.
			StringTable.mPropTrackPenSize = "Traccia spessore della linea";
			StringTable.mPropTrackPenSizeInfo = "Spessore linea per la traccia (e traccia) rappresentazione.";
			
			// The label is in English. Its help text, assigned next, is in Italian.
			StringTable.mPropNavigationPointerSize = "Pointer Size";
			StringTable.mPropNavigationPointerSizeInfo = "Dimensione delle frecce di navigazione.";
			
			// mPropInfoMap through mPropInfoStatistic are one-line summaries for the settings
			// categories. Several end with ", ...".
			StringTable.mPropInfoMap = "Rappresentanza, indicatore di direzione, cambio carta, ...";
			StringTable.mPropInfoTrack = "Rappresentanza, distanza, pista, negozio, puntatori di navigazione, di segnalazione, di ...";
			StringTable.mPropInfoWayPoints = "Raggio di ricerca, Wegpunktdistanz";
			StringTable.mPropInfoGPS = "Fonte GPS (interno, Bluetooth), correzione altitudine, A-GPS, ...";
			StringTable.mPropInfo3D = "3D visualizzazione della mappa, cache";
			StringTable.mPropInfoPath = "Percorso di lavoro";
			StringTable.mPropInfoNavMsg = "Messaggi di navigazione, ...";
			StringTable.mPropInfoSounds = "Impostare i suoni utilizzati";
			StringTable.mPropInfoDisplay = "Orientamento dello schermo, l'illuminazione, colore, ...";
			StringTable.mPropInfoStatistic = "Dimensione, sesso, etÃ\u00A0, peso, ...";
			
			// Four line-thickness entries, ordered from small to very thick.
			StringTable.mPropTrackPenSizeOptions = new System.String[] { "Piccolo", "Normale", "Spesso", "Molto spessa" };
			// Three point-size entries, ordered from normal to giant.
			StringTable.mPropTrackPointSizeOptions = new System.String[] { "Normale", "Molto", "Gigante" };
	
			// Color parameter		
			StringTable.mPropTrackColor = "Traccia Colore";
			// The color settings follow, each as a label with a help text.
			StringTable.mPropTrackColorInfo = "Colore viene disegnato con il brano attualmente aperta sulla mappa.";	
			
			// mPropSpurColor and mPropTrackColor differ only in the capital letter of their label
			// text.
			StringTable.mPropSpurColor = "Traccia colore";
			StringTable.mPropSpurColorInfo = "Colore in cui Ã¨ riportata la traccia o la pista appena registrata sulla mappa.";
		
			// Color setting for the position point.
			StringTable.mPropPointColor = "Punto di posizione di colore";
			StringTable.mPropPointColorInfo = "Colore viene disegnato con il centro-punto sulla mappa.";		
			
			// Label and help text for the pointer color.
			StringTable.mPropNavigationPointerColor = "Colore Pointer";
			StringTable.mPropNavigationPointerColorInfo = "Colore di Navigatonszeiger.";
			
			// Transparency setting. Its help text contains a '\n'.
			StringTable.mPropTransparency = "Trasparenza";
			StringTable.mPropTransparencyInfo = "Le voci di menu con sfondo semi-trasparente sono disegnati una volta inserite.\nTuttavia, questo Ã¨ leggermente piÃ¹ lento e necessari qualcosa con piÃ¹ memoria.";		
	
			// Other
			StringTable.mPropMapNext = "Mappe commutazione automatica";
			// Help text for automatic map switching at the map edge.
			StringTable.mPropMapNextInfo = "Porta ad un cambiamento automatico della mappa quando la mappa sul bordo corrente viene raggiunta e un'altra carta Ã¨ disponibile, che copre la regione.";
			
			// Background GPS switch. Its help text is a single long literal.
			StringTable.mPropGpsDeactBack = "Disattivazione GPS in background";
			StringTable.mPropGpsDeactBackInfo = "Se 'on', il GPS Ã¨ spento quando si sblocca ralrivel in secondo piano, anche se una traccia non viene registrato o Nessuna statistica in esecuzione. Di conseguenza, il consumo di energia Ã¨ ridotto, ma puÃ² causare sono necessari alcuni secondi fino a quando la posizione corrente Ã¨ nuovamente disponibile se si ralrivel portare alla ribalta.";
			
			// NMEA logging setting. The help text names a log file in single quotes.
			StringTable.mPropNmeaLog = "Logging GPS";
			StringTable.mPropNmeaLogInfo = "Utilizzato per l'analisi degli errori di errori GPS. Tutti i dati che fornisce il GPS 'nmea.log' scritto nel file.";
	
			//SoundView
			StringTable.SoundViewTitle = "Toni"; 
			// Four sound entries follow, each a _Name and _Description pair. SoundRecordStart and
			// SoundRecordStop come after them as single labels without descriptions.
			StringTable.SoundGpsSignalAvailableName = "GPS segnale disponibile";
			StringTable.SoundGpsSignalAvailableDescription = "Giocata quando il segnale GPS Ã¨ disponibile (anche dopo interruzioni temporanee)";
			StringTable.SoundGpsSignalLostName = "Perso il segnale GPS";
			StringTable.SoundGpsSignalLostDescription = "Giocata quando il segnale GPS non Ã¨ disponibile.";
			StringTable.SoundTrackLostName = "Pista Perso";
			// The setting name quoted in this description is literal text.
			StringTable.SoundTrackLostDescription = "Viene riprodotto quando hai rimosso troppo avanti di pista. (Vedere Impostazione 'null', sotto Tracks)";
			StringTable.SoundNmsReceivedName = "Ricevuto NMS";
			StringTable.SoundNmsReceivedDescription = "Viene riprodotto quando si riceve un nuovo NMS.";
			// Shares its text with mNavStart and mStart.
			StringTable.SoundRecordStart = "Domestico";
			StringTable.SoundRecordStop = "Arresto";
			
			// ComponentColorButton
			StringTable.mColorMagenta = "Magenta";
			// Color names used for color choices. mColorRed keeps the English word.
			StringTable.mColorRed = "Red";
			StringTable.mColorBlue = "Blu";
			StringTable.mColorGreen = "Vegetazione";
			StringTable.mColorYellow = "Giallo";
			StringTable.mColorOrange = "Arancione";
			StringTable.mColorBlack = "Nero";
			StringTable.mColorWhite = "Bianco";
			StringTable.mColorTuerkis = "Turchese";
			StringTable.mColorTuerkisLight = "Turchese brillante";
			// mColorYellowGreen and mColorGreen hold different words.
			StringTable.mColorYellowGreen = "Verde";
			StringTable.mColorLila = "Viola";
			// A menu color label, listed with the other color names.
			StringTable.mColorMenu = "Menu";
			
			// Color selection dialoge
			StringTable.mColorSelectionTitle = "Scegli un colore";
			// Dialog titles for choosing a color and for defining one.
			StringTable.mColorComposeTitle = "Definire il colore";
			
			// Labels for the current color and the color name, then the default name for a new
			// color.
			StringTable.mColorCurrent = "Colore corrente";
			StringTable.mColorName = "Nome colore";		
			
			StringTable.mColorNewName = "Nuovo colore";
			
			// Infopane
			StringTable.mInfoPaneLine1 = "Info Linea 1";
			// The info line labels. mInfoNoSat repeats the text of mSearchForSatellits.
			StringTable.mInfoPaneLine2 = "Info linea 2";
			StringTable.mInfoNoSat = "Cerca satellitare ...";
			// Shown when GPS is switched off on the phone.
			StringTable.mInfoNoSatPermanent = "GPS Ã¨ disabilitato sul telefono.";
			// Ends with the word "come" and no trailing punctuation or space. A '\n' splits it
			// across two lines.
			StringTable.mTrackSavedInfo = "Registrazione della traccia Ã¨ conclusa.\nTraccia salvata come";
			
		        // Track setings		
			StringTable.mTrackNameAutoTitle = "Selezionare i nomi delle tracce";
			// Three choices for automatic track names: date only, current address, or date plus
			// address.
			StringTable.mTrackNameInfoDefault = "Unica data";
			StringTable.mTrackNameInfoAddress = "Indirizzo attuale";
			StringTable.mTrackNameInfoAddressWithDate = "Data + indirizzo attuale";
			
			// Commands
			StringTable.mCmdMaps = "Mappe";
			// Command labels begin here and run through the map-storage commands.
			StringTable.mCmdGps = "Gps";
			StringTable.mCmdTracks = "Traccia gestione";
			StringTable.mCmdDest = "Il set point";
			StringTable.mCmdClearDest = "Elimina destinazione";
			StringTable.mCmdSearch = "Ricerca locale";
			StringTable.mCmdNavMsgs = "Gestione NMS";
			StringTable.mCmdOpenTrack = "Aprire Pista";
			StringTable.mCmdCloseTrack = "Completa pista";
			StringTable.mCmdSearchTour = "Ricerca Strada";
			StringTable.mCmdCloseMap = "Completa la mappa";
			StringTable.mCmdAbout = "Chi scimmia @ mappa";
			StringTable.mCmdEditTrack = "Modifica Traccia";
			// Command for deleting licenses. mPropClearLicenses is a separate member.
			StringTable.mCmdClearLicenses = "Elimina Licenze";	
			StringTable.mCmdSpurReset = "Ripristina traccia";
			StringTable.mCmdRecordTrack = "Track record";
			// Continue-track command label.
			StringTable.mCmdContinueTrack = "Continua o vecchia pista";
			StringTable.mCmdStepTrack = "Selezione on / off";
			// mCmdAddPoint and mCmdAddPointInfo are a short label and its longer description.
			StringTable.mCmdAddPoint = "Aggiungi Waypoint";
			StringTable.mCmdAddPointInfo = "Aggiungere un nuovo waypoint";
			// Shares its text with mHelpSendError assigned later.
			StringTable.mCmdSendLog = "Invia file di errore";
			StringTable.mCmdLoadMaps = "Ricaricare le carte";
			
			// History command and its delete-all companion.
			StringTable.mCmdHistory = "Corso";
			StringTable.mCmdHistoryDelete = "Cancellare l'intero corso";
			
			// Search command labels. The local-search label repeats the wording of mWithoutNetwork
			// in parentheses.
			StringTable.mCmdSucheErweitert = "Ricerca Avanzata";
			StringTable.mCmdSucheLokal = "Cerca in locale (senza alimentazione)";
			StringTable.mCmdNavigateToStart = "Passare al punto di partenza";
			// Holds the same word as mSave.
			StringTable.mCmdPreload = "Registrazione";
			// This value is assigned exactly as written.
			StringTable.mCmdMapScale = "Kartenvorskalierung";
			StringTable.mCmdAktualisieren = "Aggiornare";
			// Map storage and deletion commands. The label prefix before the colon names the map
			// in the same way in each.
			StringTable.mCmdKarteSpeichern = "Salva Mappa: Area";
			StringTable.mCmdKarteLoeschenArea = "Cancella mappa: Area";
			
			StringTable.mCmdKarteLoeschen = "Cancella mappa";
			StringTable.mCmdCacheLoeschen = "Cancella cache";
			// Group commands for adding, removing one, removing the group, and removing all
			// groups.
			StringTable.mCmdAddToGroup = "Aggiungi al gruppo";
			StringTable.mCmdRemoveFromGroup = "Rimuovi dal gruppo";
			StringTable.mCmdRemoveGroup = "Rimuovi gruppo";
			StringTable.mCmdRemoveAllGroups = "Rimuovere tutti i gruppi";
			// Stores a map along the track, worded to match mCmdKarteSpeichern.
			StringTable.mCmdKarteTrackSpeichern = "Salva Mappa: Pista";
			// Command for storing location data.
			StringTable.mCmdOrtsdatenSpeichern = "Memorizzare dati di localizzazione";
			
			// NMS Messages
			
			StringTable.mNmsReceived = "Ricevuto NMS";
			// Shown when the connection for NMS messages is not available.
			StringTable.mNmsNotAvailable = "La connessione non Ã¨ disponibile!";
			
		        // GPSManager
			StringTable.mGpsManagementTitle = "Gestione Gps";
			// GPS manager actions. mGpsConnectEmu differs from mGpsConnect by its "(Emu)" suffix.
			StringTable.mGpsConnect = "Connettori";
			StringTable.mGpsConnectEmu = "Collegare (Emu)";
			StringTable.mGpsDisconnect = "Sconnettere";
			StringTable.mGpsWatch = "Mostra dati GPS";
			StringTable.mGpsSearch = "Cerca periferiche";
			
			// GPS toggle command and its info text.
			StringTable.mGpsCmdOnOff = "GPS on / off";
			StringTable.mGpsCmdOnOff_Info = "Separa la connessione GPS quando Ã¨ collegato e viceversa";
			
			// Open-last-map, no-matching-map and file-not-found messages.
			StringTable.mOpenLastMap = "Aprire ultima carta";
			StringTable.mNoMapFound = "Nessuna carta di corrispondenza";
			StringTable.mFileDoesNotExist = "File non trovato";
			
		        // GPS device selection title and the watch labels for latitude, longitude and
		        // altitude.
		        StringTable.mGpsDeviceSelect = "Scegliere un dispositivo GPS";
		        StringTable.mGpsWatchLat = "Latitudine (N)";
			StringTable.mGpsWatchLon = "Lunghezza (E)";
			StringTable.mGpsWatchAlt = "Altezza";
		
		        // PropertyDialog
		        StringTable.mPropNewValueTitel = "Nuovo valore";
			
                        // Other Messages
                        StringTable.mPropApplicationDir = "Directory dell'applicazione";
                        // The info text holds exactly the same words as its label.
                        StringTable.mPropApplicationDirInfo = "Directory dell'applicazione";
			
			// mStart repeats the word in mNavStart and SoundRecordStart. mStop matches
			// SoundRecordStop.
			StringTable.mStart = "Domestico";
			StringTable.mStop = "Arresto";
			
			// Ends with a colon. The plugin names are not part of this text.
			StringTable.mPluginsDynamicallyActivated = "Il seguente plug-in (s) abilitato:";	
			
			// Heartrate  -->
			StringTable.mHeartRateDependencyNotInstalled = "Dipendenza mancante";
			StringTable.mHeartRateCanceledByUser = "Annullata dall'utente";
			StringTable.mHeartRateUnrecognized = "Versione sbagliata, forse un notwendg aggiornamento?";
			StringTable.mHeartRateUnkownError = "Errore sconosciuto";
			// Mentions logcat by name.
			StringTable.mHeartRateOtherError = "Richiesta di accesso non riuscito. Controllare logcat per i dettagli.";
			StringTable.mHeartRateChannelNotAvailable = "Non canale disponibile.";
			// The dependency message is split into three members, Info1 to Info3. Each part is a
			// separate string, and the last one is a question.
			StringTable.mHeartRateDependencyNotInstalledInfo1 = "Un servizio necessario per ANT + mancante.";
			StringTable.mHeartRateDependencyNotInstalledInfo2 = "Si prega di installare il servizio ANT + plugin o aggiornarlo.";
			StringTable.mHeartRateDependencyNotInstalledInfo3 = "Vorresti 'Google Play' aperto per installarlo ora?";
			
			// Heart-rate device list label.
			StringTable.mHeartRateDevices = "Dispositivi di HR";
			
			StringTable.mHeartRateBtLe_SearchForDevices = "Ricerca dispositivi ...";
			// Begins with the method name connectGatt, kept untranslated.
			StringTable.mHeartRateBtLe_ErrorConnectGatt = "connectGatt restituito alcun risultato";
			StringTable.mHeartRateBtLe_Disconnected = "Scollegato.";
			// The Bluetooth LE connection status and error texts for the heart-rate plugin.
			StringTable.mHeartRateBtLe_NoHeartrateServiceFound = "Nessun servizio cardiaca trovato sul dispositivo.";
			StringTable.mHeartRateBtLe_ErrorDiscoverServices = "Servizi non Ã¨ stato possibile accedere.";
			
			// Title, type and current-value labels for the heart-rate plugin.
			StringTable.mHeartRatePlugin_Title = "Frequenza cardiaca";
			StringTable.mHeartRatePlugin_Type = "Tipo";
			StringTable.mHeartRatePlugin_CurrentValue = "Valore corrente";
			// <-- Heartrate
			
			// OverlayPlugin -->
			StringTable.mOverlayPlugin_Title = "Sovrapposizioni";
			// Progress text for the overlay plugin, starting with a lowercase letter.
			StringTable.mOverlayPlugin_UpdateOverlays = "aggiornare le sovrapposizioni ...";
			// <-- OverlayPlugin
			
			// MapCanvas-Elements
			StringTable.mMapCanvas_NetPos = "Posizione con la rete";
			StringTable.mMapCanvas_Loading = "Caricamento in corso ...";
			StringTable.mMapCanvas_Connected = "Collegato GPS";
			StringTable.mMapCanvas_Disconnected = "GPS isolato";
			StringTable.mMapCanvas_MapReticle = "Posizione";
			// Label for sending the current location.
			StringTable.mMapCanvas_SendCurLoc = "Posizione della nave";
			// &lt; and &gt; are entity text kept literally in the string, the same as &quot;
			// elsewhere.
			StringTable.mMapCanvas_MapTrack = "Mappa &lt;-&gt; Traccia";
			// Map canvas menu labels. mMapCanvas_selectMap holds the same word as mZoom.
			StringTable.mMapCanvas_Sat = "Satellite";
			StringTable.mMapCanvas_hideMenu = "Menu di sinistra";
			StringTable.mMapCanvas_selectMap = "Zoom";
			StringTable.mMapCanvas_DirectionPointer = "Puntatore alla direzione attuale di movimento";
			// Shown when no valid position is available.
			StringTable.mMapCanvas_NoValidPosition = "No posizione valida per il trasporto disponibile!";
			// Label for creating a help call.
			StringTable.mMapCanvas_NoDefHelpCall = "Creare un grido d'aiuto";
			
			StringTable.mMapCanvas_Display = "Mostrare";
		        // A restart notice after the screen size changes. It contains the application name
		        // with its '@'.
		        StringTable.mMapCanvas_DisplayChangeSize = "Le dimensioni dello schermo sono state modificate, riavviare scimmia @ mappa!";
		        // Five entries, indexed 0 to 4. The last one is the English word "Compass".
		        StringTable.mMapCanvas_DirectionPointerValues = new System.String[]{"Da", "Delicato", "Reddito", "Molto lenta", "Compass"};
			// Three entries. mMapCanvas_CentralPointValues is assigned the same three words
			// separately, so the two arrays are distinct objects.
			StringTable.mMapCanvas_CompassPointerValues = new System.String[]{"Da", "Uno", "Lampeggiante"};
			// Label and help text for map rotation.
			StringTable.mPropMapCanvasMapRotation = "Ruotare la mappa";
			StringTable.mPropMapCanvasMapRotationInfo = "Determina se e in quali angoli della mappa viene ruotata.";
			// Two entries, with the same words at the same positions as mBooleanChoices.
			StringTable.mMapCanvas_MapRotationValues = new System.String[]{"Da", "Uno"};
			// Zoom-in and zoom-out info texts.
			StringTable.mMapCanvas_CmdZoomInInfo = "Zoom dettaglio di direzione";
			StringTable.mMapCanvas_CmdZoomOutInfo = "Zoom direzione Panoramica";
			// Same three entries as mMapCanvas_CompassPointerValues, in a separate array.
			StringTable.mMapCanvas_CentralPointValues = new System.String[]{"Da", "Uno", "Lampeggiante"};
			
			// Toggle commands for the map, the trail and the reticle, each a label followed by an
			// Info text.
			StringTable.mMapCanvas_CmdMapOnfOff = "Mappa on / off";
			StringTable.mMapCanvas_CmdMapOnfOffInfo = "Chiude la mappa quando aperto e viceversa";
			StringTable.mMapCanvas_CmdSpurOnOff = "Traccia on / off";
			StringTable.mMapCanvas_CmdSpurOnOffInfo = "Nasconde la pista o una schiena.";
			StringTable.mMapCanvas_CmdToggleReticle = "Reticolo on / off";
			StringTable.mMapCanvas_CmdToggleReticleInfo = "Spettacoli e di nuovo il mirino.";
			StringTable.mMapCanvas_CmdMapRotation = "Turn";
			// Rotation info text that names 90 and 270 degrees as plain wording.
			StringTable.mMapCanvas_CmdRotationInfo = "Girare la scheda di 90 o 270 gradi.";
			
			// Command label for showing GPS information.
			StringTable.mMapCanvas_CmdShowGpsInfo = "Mostra info GPS";	
			
			// MapList
			StringTable.mMapList_NoAvailableDB = "Non ci sono dati di localizzazione disponibili!";
			StringTable.mMapList_Title = "Selezionare una mappa";
			StringTable.mMapList_MapNoAvailable = "Non ci sono biglietti disponibili";
			
			// Map dialog title and its action labels. mMapDlg_Up holds the same value as
			// mKeyAssign_Up.
			StringTable.mMapDlg_Title = "Mappe";
			StringTable.mMapDlg_ShowAtlas = "Inserisci";
			StringTable.mMapDlg_Reload = "Ricaricare";
			StringTable.mMapDlg_Up = "Rauf";

			// MapDownl		
			StringTable.mMapDownl = "Caricare";
			StringTable.mMapDownlFirst = "Selezionare il primo punto per l'area download.";
			StringTable.mMapDownlSecond = "Selezionare il secondo punto per l'area download.";
			// The area limit appears only inside this message. The check is made outside this
			// constructor.
			StringTable.mMapDownlTooLarge = "Download area Ã¨ troppo grande (max 10 mila km Â²)!";
			StringTable.mMapDownlChange = "Cambiare Punti per l'area download o negozio tramite il menu.";
			// mMapDownlFinished and mMapDownlFinishedError each end with a colon and no trailing
			// space.
			StringTable.mMapDownlFinished = "Scarica di successo:";
			StringTable.mMapDownlFinishedError = "Scarica Errore:";
			StringTable.mMapDownlErrNoNetwork = "Nessuna connessione di rete disponibile";
			// Explains that offline storage is available only for network maps.
			StringTable.mMapDownlErrNoNetworkMap = "Il negozio online Ã¨ possibile solo per la scheda di rete";
			StringTable.mMapDownlNoTrack = "No pista aperta!";
			// mMapDownlMapsOk and mMapDownlMapsExisted each end with a literal <br> tag.
			StringTable.mMapDownlMapsOk = "Piastrelle sono stati caricati con successo. <br>";
			StringTable.mMapDownlMapsExisted = "Piastrelle sono stati giÃ\u00A0 archiviati. <br>";
			StringTable.mMapDownlMapsErr = "Piastrelle non potevano essere caricati!";
			StringTable.mMapDeleteMapsErr = "Piastrelle nella zona sono stati cancellati!";
			// Runtime error for a wrong map. It asks the user to refresh maps from the options
			// menu.
			StringTable.mMapLoadRuntimeErr = "Carta sbagliata. Si prega di aggiornare le schede nel menu opzioni!";

			// NMSDlg
		        StringTable.mNmsDlg_Title = "NMS";
			// NMS dialog labels: show on map, new template, delete all, request, search address
			// and load contacts.
			StringTable.mNmsDlg_ShowMap = "Ricerca sulla mappa";
			StringTable.mNmsDlg_New = "Nuovo modello";
			StringTable.mNmsDlg_DeleteAll = "Rimuovere tutti";
			StringTable.mNmsDlg_Responsable = "Richiedi NMS";
			StringTable.mNmsDlg_SearchAddress = "Cerca Indirizzo";
			StringTable.mNmsDlg_LoadContact = "Contatti di carica";
			
			StringTable.mNmsDlg_Addresses = "Indirizzi";
			// Send dialog field labels. Most end with a colon so a value can stand beside them.
			StringTable.mNmsSendDlg_Title = "Messaggio Nav";
			StringTable.mNmsSendDlg_Coord = "Coordinate:";
			StringTable.mNmsSendDlg_Address = "Indirizzo:";
			StringTable.mNmsSendDlg_No = "Numero:";
			StringTable.mNmsSendDlg_Subject = "Oggetto:";
			StringTable.mNmsSendDlg_Message = "Messaggio:";
			StringTable.mNmsSendDlg_Template = "Usa modello";
			// Error text for an invalid NMS.
			StringTable.mNmsSendDlg_Invalid = "Non cancellare valido NMS";
			StringTable.mNmsSendDlg_TxtTemplate = "Testo originale:"; 
			// Help-call labels and the too-long message warning.
			StringTable.mNmsSendDlg_HelpCall = "Grido di aiuto";
			StringTable.mNmsSendDlg_MsgToBig = "Messaggio troppo lungo!";
			StringTable.mNmsSendDlg_HelpCallCheck = "Come un grido d'aiuto";
			// Label for the NMS template, next to mNmsSendDlg_Template.
			StringTable.mNmsSendDlg_Vorlage = "Modello NMS";	 
		
			// Address search and address entry field labels, each ending with a colon.
			StringTable.mNmsAdrSearchDlg_Address = "Ricerca Indirizzo:";
			StringTable.mNmsAdrSearchDlg_List = "Indirizzi:";
			
			StringTable.mNmsAdrDlg_Address = "Indirizzo:";
			StringTable.mNmsAdrDlg_Name = "Nome:";
			StringTable.mNmsAdrDlg_Type = "Tipo:";		 
		
			// LocSerachDlg
		        StringTable.mLocSearchDlg_Search = "Cerca";
			StringTable.mLocSearchDlg_SearchNew = "Nuova ricerca";
			StringTable.mLocSearchDlg_Next = "Successivo";
			StringTable.mLocSearchDlg_Prev = "Vai alla pagina precedente";
			StringTable.mLocSearchDlg_Location = "Nome del luogo";
			StringTable.mLocSearchDlg_Dir = "Directory locale";
			StringTable.mLocSearchDlg_List = "Luogo List";
			StringTable.mLocSearchDlg_NoResults = "Non ci sono risultati";
			
			// TrackDlg
			StringTable.mTrackDlg_Title = "Traccia gestione";
			// Track dialog texts. The overwrite title repeats mQuestion's word.
			StringTable.mTrackDlg_OverwriteTitle = "Questione";
			// One '@' for the track name, then <br><br> and the overwrite question.
			StringTable.mTrackDlg_Overwrite = "Track '@' esiste giÃ\u00A0! <br><br> Sovrascrivere?";
			// mTrackDlg_StartTrack and mTrackDlg_StopTrack hold single unsplit words.
			StringTable.mTrackDlg_StartTrack = "StartTrack";
			StringTable.mTrackDlg_StartTrackName = "Nome";
			StringTable.mTrackDlg_RecordTrackName = "Traccia Nome";
			StringTable.mTrackDlg_NewTrack = "New Track";
			StringTable.mTrackDlg_DrawTrack = "Pista Distinguished";
			// The text opens a parenthesis.
			StringTable.mTrackDlg_NewTrackName = "Nome (Se lasciato vuoto, il punto non viene salvato";
			StringTable.mTrackDlg_AddPoint = "Aggiungi punto";
			StringTable.mTrackDlg_AppendTrack = "Continua a tenere traccia";
			StringTable.mTrackDlg_AddPointDesc = "Descrizione";
			// Warning shown before an operation that may delete a backup.
			StringTable.mTrackDlg_BackupWarning = "Attenzione, questa operazione puÃ² eliminare la copia di backup del database NMS o reload o";
			StringTable.mTrackDlg_StopTrack = "StopTrack";
			StringTable.mTrackDlg_OpenTrack = "Aprire Pista";
			StringTable.mTrackDlg_CloseTrack = "Chiudere pista";
			// Asks whether to take the trail data into the track.
			StringTable.mTrackDlg_AppendSpur = "Vuoi prendere i dati della traccia del brano?";
			// One '@' for the name of the last track.
			StringTable.mTrackDlg_LastTrack = "Ultima traccia '@' continuare?";
			StringTable.mTrackDlg_AlreadyLoaded = "Le carte escursioni erano giÃ\u00A0 completamente cariche!";
			// SRTM adjustment, GPX export and track processing labels.
			StringTable.mTrackDlg_SRTMAdjust = "Regolare con SRTM altezze";
			StringTable.mTrackDlg_StoreAsGPX = "Salva come file GPX";
			StringTable.mTrackDlg_StoreAsGPXProg = "Salva traccia come GPX";
			StringTable.mTrackDlg_ProcessProg = "Modifica traccia ...";
			// Label for reversing the track direction.
			StringTable.mTrackDlg_MirrorTrack = "Reverse Track-direzione";
			
			// Start, stop and add-trail labels for track recording. These are separate from the
			// mTrackRecording_ members set further down.
			StringTable.mTrackRecordStart = "Uno";
			StringTable.mTrackRecordStop = "Uscire";
			StringTable.mTrackRecordAddSpurData = "Prendere traccia";
		
			// Routing	
			StringTable.mRoutingModeName_Car = "Car";
			// Routing mode names for car, bike and foot. The car label is left in English.
			StringTable.mRoutingModeName_Bike = "Rotella";
			StringTable.mRoutingModeName_Foot = "Escursioni";
			StringTable.mTrackDrawingSettings_UseRouting = "Utilizzare il routing";
			// The append-only option. mError_0173 quotes its meaning in single quotes.
			StringTable.mTrackDrawingSettings_TrackAppendMode = "Allegare solo i punti alla fine";
		
			// Marker text for an automatic track name, starting lowercase and ending with a
			// period.
			StringTable.mTrackNameTextField_Automatic = "automatico.";
			StringTable.mTrackPane_GetRoute = "Ottenere indicazioni stradali ...";
			
			// The label mentions a 0-50 m range in its own text. The help text that follows
			// explains values below 50 m.
			StringTable.mTrackPropMaxErrorDistance = "max. Errore Distanza in metri 0-50m = off";
			StringTable.mTrackPropMaxErrorDistanceInfo = "Se si rimuove se stessi oltre questa distanza (in metri) dalla pista attualmente aperto, suonerÃ\u00A0 un allarme. I valori non sono presi in considerazione ai sensi 50m e girare completamente l'allarme. Per ErkÃ¤rung: Per piccoli valori porterebbe a molto frequente scattare l'allarme causato dalla imprecisione del GPS.";
			
			// Label and help text for the maximum recording speed.
			StringTable.mTrackPropMaxSpeed = "max. VelocitÃ\u00A0 (m / s) per Trackaufzeichnug";
			StringTable.mTrackPropMaxSpeedInfo = "Punti ad una velocitÃ\u00A0 superiore rispetto a quanto indicato non sono inclusi nel record.";
			
			// Label and help text for the waypoint marking distance.
			StringTable.mTrackProp_WaypointDistance = "Waypoint marcatura distanza (metri)";
			StringTable.mTrackProp_WaypointDistance_Desc = "La tappa successiva Ã¨ piÃ¹ vicino di quanto questo set distanza viene evidenziato e il nome visualizzato nella riga di informazioni";
			
			// TrackSelectDlg
		        StringTable.mTrackSelectDlg_Title = "Selezionare un brano";
			
			// Licence management
			StringTable.mLicenceMgr_Title = "Licenza";
			StringTable.mLicenceMgr_Sent = "Licenza Ã¨ stato richiesto.";		
			
			StringTable.mLicenceMgr_Clear = "Licenze sono state annullate.";
			StringTable.mLicenceMgr_ClearInfo = "Se siete su 'un' imposta tutte le carte rimosse queste licenze di proprietÃ\u00A0 e si puÃ² ri-chiedere da un altro telefono.";
			StringTable.mLicences = "Licenze";
			// Labels for active licenses and for entering a license.
			StringTable.mLicencesWhichActive = "Le informazioni che le licenze sono licenze attive e sospetti";
			StringTable.mLicenceActivate = "Inserisci License";
			
			// Two '@' markers: first the rejected value, then the limit. If they are filled in
			// order with 3 and 5, the text reads "...'3'! ... '5'." Keep both markers, in this
			// order.
			StringTable.mPropVal_Integer_TooSmall = "Valore non valido '@'! deve essere maggiore o uguale '@'.";
			// Same two-marker layout as mPropVal_Integer_TooSmall: the value first, then the
			// limit.
			StringTable.mPropVal_Integer_TooBig = "Valore non valido '@'! deve essere inferiore a '@'.";
			// Two '@' markers: the first inside quotes, the second bare at the end.
			StringTable.mPropVal_Integer_Unkown = "Valore non valido '@'! @";		
			// A single '@' marker for the rejected choice.
			StringTable.mPropVal_Choice_Error = "Valore non valido '@'!";
			// Key assignment
	
			StringTable.mKeyAssign_KeyAssign = "I comandi / pulsanti";
			StringTable.mKeyAssign_Execute = "Comando di marcia";
			StringTable.mKeyAssign_AssignKey = "Pulsante Assegna";
			StringTable.mKeyAssign_RemoveKey = "Pulsante Rimuovere";
			StringTable.mKeyAssign_Info = "Informazioni";
			// Prompt to press a key. The forbidden-key message below has a '\n' between its two
			// sentences.
			StringTable.mKeyAssign_PressKey = "Si prega di premere il tasto";
			StringTable.mKeyAssign_Key = "Pulsante";
			StringTable.mKeyAssign_ForbiddenKey = "L'UP, DOWN, tasti SINISTRA, DESTRA e selezionare non puÃ² essere assegnato ad altre funzioni.\nSi prega di selezionare un altro tasto.";
			// Direction key names, then the select key and two menu keys. mKeyAssign_Left keeps an
			// untranslated word.
			StringTable.mKeyAssign_Up = "Rauf";
			StringTable.mKeyAssign_Down = "GiÃ¹";
			StringTable.mKeyAssign_Left = "Links";
			StringTable.mKeyAssign_Right = "Giusto";
			StringTable.mKeyAssign_Fire = "Selezione";
			StringTable.mKeyAssign_Menue1 = "Menu1";
			StringTable.mKeyAssign_Menue2 = "Menu2";
			// Label for a command with no key assigned.
			StringTable.mKeyAssign_KeyNo = "Nessun tasto";
			
			// Track status display
			StringTable.mTrackStatistic_TrackStatistic = "Tenere traccia delle statistiche";
			StringTable.mTrackStatistic_Settings = "Una volta.";
			StringTable.mTrackStatistic_TrackInfo = "Inseguire";
			StringTable.mTrackStatistic_TrackDistance = "Pista Distanza";
			StringTable.mTrackStatistic_Height = "Altezza";
			StringTable.mTrackStatistic_HeightM = "Altezza (m):";
			// mTrackStatistic_Duration and mTrackStatistic_Time share the same word.
			// mTrackStatistic_Heightmeters and mTrackStatistic_RecordingTrackLengthAlt also share
			// one.
			StringTable.mTrackStatistic_Duration = "Volta";
			// The unit labels carry the unit in parentheses and end with a colon.
			StringTable.mTrackStatistic_DurationHours = "Tempo (h):";
			StringTable.mTrackStatistic_Length = "Lunghezza";
			StringTable.mTrackStatistic_Width = "Larghezza";
			StringTable.mTrackStatistic_Heightmeters = "Altimetro.";
			StringTable.mTrackStatistic_Speed = "VelocitÃ\u00A0";
			StringTable.mTrackStatistic_Time = "Volta";
		 	// A leading space before the tab on this line does not affect the compiled statement.
		 	StringTable.mTrackStatistic_RecordingTrackLengthAlt = "Altimetro.";
		
			// Labels for altitude adjustment and the altitude profile.
			StringTable.mTrackStatistic_AltName = "La regolazione in altezza.";
			StringTable.mTrackStatistic_AltModel = "Profilo altimetrico"; 
			
			// TrackRecordingControl
			StringTable.mTrackRecording_RecordStart = "Inizio";
			StringTable.mTrackRecording_RecordPause = "Interruzione";
			StringTable.mTrackRecording_RecordResume = "Continuare";
			StringTable.mTrackRecording_RecordStop = "Stop";
			// Short label for adding a waypoint.
			StringTable.mTrackRecording_AddWaypoint = "WP +";
			// Hint text for the track name field, plus the with-filter label.
			StringTable.mTrackRecording_AddTrackNameHint = "Inserire il nome della traccia";
			StringTable.mTrackRecording_WithFilter = "con filtro";
			
			// TrackStatisticPane
			StringTable.mTrackStatistic_Prop_ShowTrackLength = "Traccia lunghezza";
			StringTable.mTrackStatistic_Prop_ShowTrackHeight = "Traccia altitudine";
			StringTable.mTrackStatistic_Prop_ShowWeg = "Distanza / Altitudine";
			StringTable.mTrackStatistic_Prop_ShowSpeed = "VelocitÃ\u00A0";
			StringTable.mTrackStatistic_Prop_ShowTime = "Volta";
		
			// Uset Strikes
			StringTable.mTrackDraw_StartPoint = "Disegnare primo punto";
			StringTable.mTrackDraw_NextPoint = "Disegnare / cancellare il punto successivo";
			StringTable.mTrackDraw_ClearPoint = "Elimina Point";
			StringTable.mTrackDraw_EditPoint = "Modifica / Cancella il punto";
		
			// Tourensuche
			StringTable.mSportsWandern = "Escursioni";
			StringTable.mSportsMountainbiken = "Mountain bike";
			StringTable.mSportsRadfahren = "Ciclismo";
			StringTable.mSportsSkitouren = "Sci alpinismo";
			StringTable.mSportsNordicWalking = "Nordic Walking";
			StringTable.mSportsReiten = "Equitazione";
			StringTable.mSportsRodeln = "Slittino";
			StringTable.mSportsSchneeschuh = "Racchetta da neve";
			StringTable.mSportsSnowboard = "Snowboard";
			StringTable.mSportsKlettern = "Arrampicata";
			// mSportsKlettersteig receives the same word as mSportsKlettern, so the two sport
			// labels currently read alike.
			StringTable.mSportsKlettersteig = "Arrampicata";
			
			// Search origin labels: current map position, current GPS position, last GPS position
			// and last scroll position.
			StringTable.mSearchModeAktuelleKartenPos = "Carte attuali di posizione";
			StringTable.mSearchModeAktuelleGpsPos = "Posizione GPS corrente";
			StringTable.mSearchLastGPSPosition = "Ultima posizione (GPS)";
			StringTable.mSearchLastScrollPosition = "Ultima posizione (prima del GPS)";
			
			// Search by tour name or by place name.
			StringTable.mSearchModeTourenName = "Nome del Tour";
			StringTable.mSearchModeOrtsName = "Nome del luogo";
			
			// Tour service activation hint. It begins with the same character sequence used in
			// mInfoLicenses.
			StringTable.mTourenServiceActivateHint = "Ã? stato caricato un tour in grigio, per questo Ã¨ la mancata attivazione del servizio di visite pista sulla carta non appare.";
			StringTable.mTourenServiceActivate = "Attivazione del servizio di Tour";
			// The two activation choices: without activation and with activation.
			StringTable.mTourenServiceWOActivation = "senza attivazione (senza traccia)";
			StringTable.mTourenServiceWActivation = "con l'attivazione";
			
			// Tourensuche
			StringTable.mDifficultyEgal = "importa";
			StringTable.mDifficultyLeicht = "facilmente";
			StringTable.mDifficultyMittel = "medie";
			StringTable.mDifficultySchwer = "pesante";
			// Distance filter steps of 5, 20, 50 and 100 km, then time steps of 1, 2 and 4 hours,
			// and more than 4 hours.
			StringTable.mDifficulty5km = "5 km";
			StringTable.mDifficulty20km = "20 km";
			StringTable.mDifficulty50km = "50 km";
			StringTable.mDifficulty100km = "100 km";
			StringTable.mDifficulty1h = "a 1h";
			StringTable.mDifficulty2h = "a 2h";
			StringTable.mDifficulty4h = "a 4h";
			StringTable.mDifficulty4hmore = "piÃ¹ di 4 ore";
			// Sort keys for tours: name, difficulty, altitude and experience value.
			StringTable.mSortName = "Nome";
			StringTable.mSortDifficulty = "DifficoltÃ\u00A0";
			StringTable.mSortHohe = "Altitude";
			StringTable.mSortErlebnis = "Valore dell'esperienza";
			
			// Routenassistent
			StringTable.mPositionShort = "Articolo";
			StringTable.mPositionInfos = "Posizione esatta:";
			StringTable.mFlag = "Bandiera";
			StringTable.mSatellites = "Satellite";
			StringTable.mPraezision = "Di precisione";
			// Help menu entries, each as a title member followed by a _Detail member.
			StringTable.mHelpSendVoting = "Scrivi una recensione";
			StringTable.mHelpSendVotingDetail = "Quanto sono soddisfatti con il vostro voto";
			StringTable.mHelpDoku = "Documentazione e caratteristiche";		
			// Ends at "all'indirizzo" with no address inside the string.
			StringTable.mHelpDokuDetail = "La documentazione Ã¨ disponibile online all'indirizzo";
			StringTable.mHelpSendError = "Invia file di errore";
			StringTable.mHelpSendErrorDetail = "Se ci sono problemi, allora inviaci queste informazioni con una breve descrizione";
			StringTable.mHelpUSBConnect = "Connessione al PC via USB";
			// A three-sentence detail text stored as one literal.
			StringTable.mHelpUSBConnectDetail = "Collegare il telefono al PC tramite cavo USB. Se necessario, impostare su MTP connessione. Ulteriori informazioni, vedere Documentazione e caratteristiche.";
			StringTable.mHelpAbout = "Chi scimmia @ mappa";
			StringTable.mHelpVersionInfo = "Info Version";
			StringTable.mHelpFTPConnect = "Connessione al PC tramite FTP";
			// The FTP connection detail has variants for two platforms,
			// mHelpFTPConnectDetailAndroid and mHelpFTPConnectDetailApple, plus a general text.
			StringTable.mHelpFTPConnectDetailAndroid = "Per la trasmissione dei dati sulla rete (WiFi, tethering).";
			StringTable.mHelpFTPConnectDetailApple = "Per la trasmissione dei dati sulla rete (Wi-Fi, hotspot personale).";
			// Holds a '\n' and ends with a colon, with no address inside the string.
			StringTable.mHelpFTPConnectDetail = "La sincronizzazione dei dati funziona solo se il vostro PC e il telefono sono collegati tramite una rete WLAN.\nÃ? ora possibile per il tuo telefono cellulare tramite l'accesso FTP al seguente indirizzo:"; 
			StringTable.mHelpFTPConnectHint = "<br> Nota: L'applicazione deve essere in primo piano, altrimenti il \u200B\u200Btelefono si disconnette. (Schermata di spegnimento automatico Ã¨ quindi disabilitato)";
			
			// FTP server start and no-network messages.
			StringTable.mHelpFTPStartServer = "Avvio del server ...";
			StringTable.mHelpFTPNoNetwork = "Nessuna rete valida";
			StringTable.mHelpFTPNoNetworkDetail = "Non riesci a trovare una rete valida, probabilmente il telefono non Ã¨ connesso a una rete WLAN."; 
			
			// Gesucht
			StringTable.mWaypoints = "Waypoint";
			StringTable.mWaypointsNone = "Nessun waypoint";
			StringTable.mWaypointsInfo = "Visualizzare l'elenco waypoint";
			StringTable.mWaypoints_SearchMode = "Raggio di ricerca";
			StringTable.mWaypoints_SearchMode_Description = "Raggio di ricerca per i waypoint (dalla memoria waypoint globale). Con 'unica traccia da' nessun punto di Wegpunktspeichers globali essere interrogato. Per gran Circling questo valore puÃ² influire negativamente sulle prestazioni.";
			// Five entries: off, track only, then 10, 20 and 50 km.
			StringTable.mWaypoints_SearchMode_Values = new System.String[]{"Da", "Solo da pista", "10 km", "20 km", "50 km"};
			StringTable.mWaypoints_AutoPopupMode = "aprirÃ\u00A0 automaticamente";
			StringTable.mWaypoints_AutoPopupMode_Description = "Determina se i waypoint vengono aperti automaticamente (vedere 'automaticamente distanza aperto')";
			// Three entries: off, navigation points, and always.
			StringTable.mWaypoints_AutoPopupMode_Values = new System.String[]{"Da", "Punti Navi", "Sempre"};
			StringTable.mWaypoints_AutoPopupDistanz = "aprirÃ\u00A0 automaticamente: Distanza";
			StringTable.mWaypoints_AutoPopupDistanz_Description = "Specifica la distanza, si aprono automaticamente entro i waypoint.";
			// Five distance entries ascending from 10 m to 1 km. The last entry switches to the km
			// unit.
			StringTable.mWaypoints_AutoPopupDistanz_Values = new System.String[]{"10m", "50m", "100m", "500m", "1 km"};
			StringTable.mWaypoints_AutoCloseMode = "chiude automaticamente";
			StringTable.mWaypoints_AutoCloseMode_Description = "Determina se i waypoint, che Ã¨ stato aperto da da 'automaticamente' aperto, chiuso di nuovo";
			// Five entries: off, then 5, 10, 30 and 60 seconds.
			StringTable.mWaypoints_AutoCloseMode_Values = new System.String[]{"Da", "5s", "10s", "30s", "60s"};
			
			// Options label for the waypoint list.
			StringTable.mWmList_Options = "Opzioni";
			
			// Track
			StringTable.mTrack_InfoText = "[Stampa] per i dettagli";
			
			// ZoomLoad:
			StringTable.mZoomLoad_InfoText = "Tutti i livelli di zoom per offline negozio giro geÃ¶ffnente?";
			
			// Load map msg
			StringTable.mLoadNetMap = "Non ci sono schede di rete del telefono da cui partire per organizzare escursioni sono necessari. Con l'opzione 'OK', questo sarÃ\u00A0 ora caricato online.";
			// Note about using tours offline when there is no network.
			StringTable.mOlineOfflineMap = "Nota: per l'opzione 'Nessun potere' puÃ² solo tour sono giÃ\u00A0 precaricati per l'utilizzo offline.";
			
			// Generic error messages
			StringTable.mMultiPOIs = "Trovato piÃ¹ sedi, si prega di selezionare una";
			StringTable.mDelMap = "La carta attualmente in uso non puÃ² essere cancellata!";
			StringTable.mMapBadDisplaySize = "La scheda corrente non supporta le dimensioni del display!";
			StringTable.mSecLicActivation = "Per l'attivazione della licenza Ã¨ stabilita una connessione sicura e criptata.";
			StringTable.mLicenseProvider_Canceled = "Cancellato!";
			// Placeholder text for an automatic track name, ending with three dots.
			StringTable.mAutoTrackName = "Auto Track Name ...";
		        // Numbered error messages begin. This one carries its number 0001 mid-sentence and
		        // a single '@'.
		        StringTable.mError_0001 = "Componente del registro 0001 ('@') non Ã¨ riuscita, giÃ\u00A0 registrato!";
			
			// Most mError_NNNN texts begin with the four-digit number of their member name. A few
			// place it mid-sentence, including 0001, 0008, 0028, 0076, 0144, 0150 and 0168.
			StringTable.mError_0002 = "0002 Apri la mappa '@' non riuscita!";
			StringTable.mError_0003 = "0003 scimmia @ mappa NavBrowser non puÃ² essere creata!";
			StringTable.mError_0004 = "0004 scimmia @ mappa avvio fallito!";
			StringTable.mError_0005 = "0005 Save NMS fallito!";
			StringTable.mError_0006 = "0006 Aperto MapManagementDialog fallito!";
			StringTable.mError_0007 = "0007 Aperto GpsManagementDialog fallito!";
			// The number 0008 sits inside the sentence rather than first.
			StringTable.mError_0008 = "Apri finestra di Gestione Pista 0008 non Ã¨ riuscita!";
			 
			StringTable.mError_0009 = "0009 Aperto NmsManagementDialog fallito!";
			StringTable.mError_0010 = "0010 Apertura dialogo delle proprietÃ\u00A0 non Ã¨ riuscita!";
			StringTable.mError_0011 = "0011 Apri finestra di dialogo Informazioni fallito!";
			// A single '@' inside quotes and parentheses, after a method name given in the text.
			StringTable.mError_0012 = "0012 NavBrowserApplication.getDirectory ('@') directory Unkown!";
			 
			// mError_0013 and mError_0016 each end with a single bare '@' after the word for
			// timeout value.
			StringTable.mError_0013 = "0013 Dispositivo di ricerca timeout, valore di timeout: @";
			 
			StringTable.mError_0014 = "0014 Impossibile ottenere FriendlyName";
			
			StringTable.mError_0015 = "0015 Lettori creano () - nessun servizio trovato!";
			
			StringTable.mError_0016 = "0016 ricerca timeout servizio, valore di timeout: @";
			
			StringTable.mError_0017 = "0017 Connect riuscita con GPS!";
			 
			StringTable.mError_0018 = "0018 Connessione al GPS emulatore fallito!";
			 
			StringTable.mError_0019 = "0019 Scollegare dal dispositivo GPS non Ã¨ riuscito!";
			 
			StringTable.mError_0020 = "0020 di ricerca Ã¨ riuscito a dispositivi GPS!";
			StringTable.mError_0021 = "0021 Impossibile aprire il file! '@'";
			StringTable.mError_0022 = "0022 ProprietÃ\u00A0 '@' prevede una stringa come argomento!";
			StringTable.mError_0023 = "0023 ProprietÃ\u00A0 non '@' trovato!";
			
			StringTable.mError_0024 = "0024 Crea reader - Nessun lettore trovato.";
			StringTable.mError_0025 = "0025 GpsReceiver creazione Proprieta (s) non riuscita! @";
			StringTable.mError_0026 = "0026 giÃ\u00A0 in contatto!";
			StringTable.mError_0027 = "0027 gestore di protocollo create () - non implementato";
			StringTable.mError_0028 = "GiÃ\u00A0 0028 thread che ha iniziato!";
			StringTable.mError_0029 = "0029 Impossibile connettersi al GPS! Prova: @ <br><br> Si prega di accendere il cellulare spento e riacceso e poi iniziare scimmia @ mappa di nuovo.";
			// Two '@' markers: one after "!" and one after "Max:".
			StringTable.mError_0030 = "0030 CoordinateDialog :: addEntry () indice fuori dai limiti! @ Max: @";
			// mError_0031 and mError_0032 each end with one bare '@'.
			StringTable.mError_0031 = "0031 larghezza non valida: @";
			StringTable.mError_0032 = "0032 Lunghezza non valida: @";
			
			StringTable.mError_0033 = "0033 Aggiungi punto fallito!";
			
			StringTable.mError_0034 = "0034 Elimina file non riuscita!";
			StringTable.mError_0035 = "0035 Creazione di directory non riuscita!";
			StringTable.mError_0036 = "0036 Copia / Taglia fallito!";
			
			StringTable.mError_0037 = "0037 Questo intervento non Ã¨ attualmente supportato per le directory!";
			StringTable.mError_0038 = "0038 Paste fallito!";
			StringTable.mError_0039 = "0039 Rinomina fallita!";
			StringTable.mError_0040 = "0040 '@' non Ã¨ una directory!";
			StringTable.mError_0041 = "0041 '@' non esiste!";
			StringTable.mError_0042 = "0042 directory Opening '@' fallito!";
			 
			StringTable.mError_0043 = "0043 Mostra - esposizione == null, hai dimenticato di chiamare 'GuiMaster.setDisplay (...)'?";
			StringTable.mError_0044 = "0044 hide - visualizzazione == null, hai dimenticato di chiamare 'GuiMaster.setDisplay (...)'?";
			 
			StringTable.mError_0045 = "0045 Impossibile creare PropertyViewerMe!";
			StringTable.mError_0046 = "0046 Rimozione @ proprietÃ\u00A0 non Ã¨ riuscita!";
			StringTable.mError_0047 = "0047 Modifica proprietÃ\u00A0 '@' non riuscita!";
			// Three '@' markers in order: property name, value, then the error after a '\n'.
			StringTable.mError_0048 = "0048 proprietÃ\u00A0 Setting '@' al valore '@' non riuscita!\nErrore: @";
			StringTable.mError_0049 = "0049 File non trovato: '@'!";
			StringTable.mError_0050 = "0050 Directory giÃ\u00A0 esiste: '@'";
			// A '\n' separates the two sentences.
			StringTable.mError_0051 = "0051 directory Rinomina '@' non riuscita!\nDirectory non trovata!";
			 
			 
			StringTable.mError_0052 = "0052 Invalid latitudine: @";
			StringTable.mError_0053 = "0053 Invalid longitudine: @";
			 
			StringTable.mError_0054 = "0054 Calibration FAILED (RS WriteError)";
			// mError_0055, mError_0057 and mError_0072 differ only in their number prefix, so that
			// number is what tells them apart.
			StringTable.mError_0055 = "0055 set di mappe ancora non Ã¨ riuscita!";
			StringTable.mError_0056 = "0056 InfoPane - Creazione di proprietÃ\u00A0 non Ã¨ riuscita!";
			StringTable.mError_0057 = "0057 set di mappe ancora non Ã¨ riuscita!";
			StringTable.mError_0058 = "0058 MapAtlas.reload () - deve essere un diretory root!";
			StringTable.mError_0059 = "0059 setAnchor fallito!";
			 
			StringTable.mError_0060 = "0060 Imposta localitÃ\u00A0 falied";
			StringTable.mError_0061 = "0061 Mappa vernice fallito!";
			StringTable.mError_0062 = "0062 reload () - richiede un mMapPath valido!";
			StringTable.mError_0063 = "0063 Write MapDescriptor omesso di RS";
			StringTable.mError_0064 = "0064 No MapDescriptor id valido";
			
			StringTable.mError_0065 = "0065 Carico MapDescriptor da RS fallito";
			
			StringTable.mError_0066 = "0066 Ricarica fallito!";
			
			// Ends with a space and a hyphen.
			StringTable.mError_0067 = "0067 File Name '@' non Ã¨ da interpretare per un'immagine in maiolica -";
			 
			StringTable.mError_0068 = "0068 No. immagini piastrellati trovati";
			 
			StringTable.mError_0069 = "0069 Il percorso non esiste";
			
			StringTable.mError_0070 = "0070 Tiledimage '@' non esiste.";
			
			StringTable.mError_0071 = "0071 immagine load failed!";
			 
			StringTable.mError_0072 = "0072 set di mappe ancora non Ã¨ riuscita!";
			
			StringTable.mError_0073 = "0073 NMS Sconosciuto Tipo Mime: '@'";
			
			StringTable.mError_0074 = "0074 stazione NMS non Ã¨ inizializzato";
			 
			// mError_0075 ends with '@'. mError_0076 puts its '@' mid-text.
			StringTable.mError_0075 = "0075 ricarica negozio NMS @";
			StringTable.mError_0076 = "Memoria @ 0076 NMS";
			StringTable.mError_0077 = "0077 Impossibile aprire il negozio di NMS";
			 
			StringTable.mError_0078 = "0078 Posizione fallito!";
			 
			StringTable.mError_0079 = "0079 Senderror NMS";
			StringTable.mError_0080 = "0080 NMS Salva Errore";
			 
			// Quotes a method name and a member name exactly, untranslated.
			StringTable.mError_0081 = "0081 readGpsInformation () - MReader == null";
			StringTable.mError_0082 = "0082 readGpsInformation - troppe frasi non validi! @";
			StringTable.mError_0083 = "0083 hhmmss stringa non valida: '@'";
			StringTable.mError_0084 = "0084 direzione carattere non valido: '@'";
			
			StringTable.mError_0085 = "0085 Pista :: CheckType (@) Tipo non valido!";
			
			// Two '@' markers: the requested index, then the maximum.
			StringTable.mError_0086 = "0086 getTrackPoint (n = @) argomento fuori campo, max: @";
			
			StringTable.mError_0087 = "0087 Track.save () - il nome del brano == null!";
			StringTable.mError_0088 = "0088 Salvataggio di una traccia, che Ã¨ stato scaricato con anteprima non Ã¨ permesso!";
			
			StringTable.mError_0089 = "0089 gettone illegali in startsection '@'";
			
			StringTable.mError_0090 = "0090 Track.sectiontype2str (@)";
			
			StringTable.mError_0091 = "0091 Salvataggio automatico non Ã¨ riuscita!";
			StringTable.mError_0092 = "0092 inizio pista fallito!";
			StringTable.mError_0093 = "0093 Arresto pista fallito!";
			// mError_0094 and mError_0096 read the same apart from their number prefix.
			StringTable.mError_0094 = "0094 pista aperta fallito!";
			StringTable.mError_0095 = "0095 pista Ã¨ vuoto!";
			StringTable.mError_0096 = "0096 pista aperta fallito!";
			StringTable.mError_0097 = "0097 Creazione di finestra pista select fallito!";
			StringTable.mError_0098 = "0098 Aggiungi punto fallito!";
			// Reads like mError_0010 apart from its number.
			StringTable.mError_0099 = "0099 Apertura dialogo delle proprietÃ\u00A0 non Ã¨ riuscita!";
			StringTable.mError_0100 = "0100 Pista - Creazione di proprietÃ\u00A0 non Ã¨ riuscita!";
			StringTable.mError_0101 = "0101 TrackPoint - str == null";
			StringTable.mError_0102 = "0102 TrackPoint ('@') nessuna parte trovato!";
			// The "2-4" range is only part of the message wording.
			StringTable.mError_0103 = "0103 TrackPoint - '@' non Ã¨ un vettore di dimensioni 2-4!";
			StringTable.mError_0104 = "0104 Impossibile creare la directory di applicazione!";
			StringTable.mError_0105 = "0105 Impossibile aprire il file system di root @";
			StringTable.mError_0106 = "0106 non Ã¨ una directory di root? @";
			 
			StringTable.mError_0107 = "0107 (2) Impossibile aprire il file system di root @";
			StringTable.mError_0108 = "0108 Directory Crea (@) un file con lo stesso nome esiste giÃ\u00A0!";
			StringTable.mError_0109 = "0109 immagine non puÃ² essere caricato (non abbastanza memoria)";
			StringTable.mError_0110 = "0110 Immagine non esiste.";
			StringTable.mError_0111 = "0111 InputStream non deve essere nullo!";
			StringTable.mError_0112 = "0112 Carico (Collegamento File) - fc == null";
			
			StringTable.mError_0113 = "0113 Mapdescriptor ('@') non esiste piÃ¹, riavvia.";
			
			StringTable.mError_0114 = "0114 Mapdescriptor ('@') Impossibile aprire il flusso di input!";
			
			StringTable.mError_0115 = "0115 Mapdescriptor ('@')";
			
			StringTable.mError_0116 = "0116 Carico (file_name) - file_name == null!";
			StringTable.mError_0117 = "0117 map Ã¨ stato generato per un altro telefono!";
			StringTable.mError_0118 = "0118 contentkey non puÃ² essere creato!";
			StringTable.mError_0119 = "0119 scimmia @ mappa deve al primo avvio Acceso Bluetooth.\nSi prega di attivare il Bluetooth e poi ricominciare.";
			// The text is the number followed by a question mark.
			StringTable.mError_0120 = "0120?";
			StringTable.mError_0121 = "0121 Questa Ã¨ operativo su una traccia esistente non Ã¨ possibile!";
			StringTable.mError_0122 = "0122 Il telefono non supporta tutte le API Java erofderlichen!\nJSR75, JSR82, JSR120 (205) Mi dispiace.";
			StringTable.mError_0123 = "0123 Si prega di contattare i diritti sui programmi prima della partenza!\nPer informazioni, Ã¨ possibile trovare di seguito www.mapvendor.example / rights.shtml <br><br> Uscire programma?";
			// Two '@' markers for the two map dimensions, after a '\n'.
			StringTable.mError_0124 = "0124 mappa troppo grande!\nVersione non commerciale Ã¨ limitata alle dimensioni delle carte @ x @.";
			StringTable.mError_0125 = "0125 scimmia @ mappa la licenza Ã¨ scaduta, please'll ottenere una nuova versione di www.mapvendor.example!";
			StringTable.mError_0126 = "0126 punto di traccia non valido! (Binario)";
			StringTable.mError_0127 = "0127 punto di traccia non valido! (String)";
			StringTable.mError_0128 = "0128 Apri la mappa '@' da Atlas fallito!";
			// Contains the same &gt; entity text discussed earlier, here inside a path of settings
			// names.
			StringTable.mError_0129 = "0129 Nessun server NMS disponibile!\nSi prega di 'Impostazioni' =&gt; 'Comunicazioni' = 'uso NMS'&gt; a 'a' mettere!";
			StringTable.mError_0130 = "0130 Creazione del gestore della licenza non riuscita!";
			// The text consists of the number alone.
			StringTable.mError_0131 = "0131";
			// Two '@' markers, for the map name and the number in parentheses, then <br><br> and a
			// '\n'.
			StringTable.mError_0132 = "0132 Tu non hanno alcuna licenza per la '@' (n. @)! <br><br> Per ottenere la licenza Ã¨ necessario richiedere una licenza (via SMS).\nRichiesta licenza adesso?";
			StringTable.mError_0133 = "0133 Tu non hanno alcuna licenza per la '@'! <br><br> Questa (gratuito) scimmia @ mappa versione non supporta licenze. Si prega di verificare www.mapvendor.example e imparare di piÃ¹.";
			StringTable.mError_0134 = "0134 Tu non hanno alcuna licenza. Si prega di aprire prima di applicare la mappa corrispondente per la licenza!";
			StringTable.mError_0135 = "0135 inviando la richiesta di licenza non riuscita!";
			StringTable.mError_0136 = "0136 Nessuna licenza trovato!";
			StringTable.mError_0137 = "0137 Impossibile rilasciare la licenza.\nSi prega di contattare il support@mapvendor.example";
			StringTable.mError_0138 = "0138 Impossibile rilasciare la licenza.\nRaggiunto numero max.\nSi prega di contattare il support@mapvendor.example";
			StringTable.mError_0139 = "0139 Licenza rilasciata con successo.\nOra Ã¨ possibile richiedere una licenza da un altro telefono!";
			StringTable.mError_0140 = "0140 gruppi di controllo di lancio fallito!";
			// Holds two '\n' escapes and quoted answer words. Its '@' belongs to the application
			// name.
			StringTable.mError_0141 = "0141 Si avvia scimmia @ map ora per la prima volta\nNel seguito, viene richiesto se si desidera consentire diverse richieste provenienti dal telefono.\nSi prega di rispondere 'SÃ¬' o 'SÃ¬, sempre'.";
			StringTable.mError_0142 = "0142 Impossibile caricare il profilo!";
			StringTable.mError_0143 = "0143 Impossibile salvare il profilo!";
			StringTable.mError_0144 = "Invia a 0144 Heli fallito!";
			StringTable.mError_0145 = "0145 Solo la posizione dei messaggi in arrivo possono essere inviati alla heli!";
			StringTable.mError_0146 = "0146 No Heli Telefonnr di spedizione disponibile!";
			StringTable.mError_0147 = "0147 Impossibile rilasciare la licenza!";
			StringTable.mError_0148 = "0148 licenze non disponibile!";
			StringTable.mError_0149 = "0149 documento pista aperta fallito!";
			StringTable.mError_0150 = "Aprire il documento di 0150 Waypoint fallito!";
			StringTable.mError_0151 = "0151 UTM non valido Coordinare!";
			StringTable.mError_0152 = "0152 Nessun valore inserito!";
			// mError_0153 to mError_0158 describe coordinate formats in single quotes. Their
			// example numbers are part of the text.
			StringTable.mError_0153 = "0153 'Nel formato di coordinate' DD: MM: SS 'non Ã¨ possibile utilizzare un numero decimale, si prega di utilizzare il formato' GG: MM: SS.SSS '";
			StringTable.mError_0154 = "0154 'Nel formato di coordinate' DD: MM: SS.SSS 'Prego inserire un punto decimale per i secondi.";
			StringTable.mError_0155 = "0155 'Una coordinata nel formato di coordinate' DD: MM: SS 'deve essere di almeno 5 caratteri. ad esempio: 471214";
			StringTable.mError_0156 = "0156 'Nel formato di coordinate' DD: MM.MMMMM 'Prego inserire un punto decimale per i secondi. es: 4.712,14";
			StringTable.mError_0157 = "0157 'Una coordinata nel formato di coordinate' DD: MM.MMMMM 'deve essere di almeno 5 caratteri. es: 4.712,14";
			StringTable.mError_0158 = "0158 'Una coordinata nel formato di coordinate' DD: MM: SS.SSSS 'deve essere lunga almeno 7 caratteri. ad esempio: 471.214,0";
			StringTable.mError_0159 = "0159 Ricerca online per itinerari non Ã¨ riuscita. Prego (nessuna APN come attivo?) Controlla la tua Netzverwbindung.";
			StringTable.mError_0160 = "0160 Local Search Tours fallito. Forse la tua scheda di memoria non Ã¨ disponibile. (Telefono non deve essere collegato con il PC)";
			// The only error text in this run without a number prefix.
			StringTable.mError_0161 = "Scaricare i dati cancellati.";
			StringTable.mError_0162 = "0162 O un errore con la connessione di rete, o non abbastanza spazio sulla scheda di memoria disponibile.";
			StringTable.mError_0163 = "0163 Nessuna scheda prodotto risultati. Si sta lavorando con una versione non definitiva dei servizi turistici. In questo solo mappe di Austria e la regione del lago di Costanza sono integrati.\nDal 09/2010, la versione finale sarÃ\u00A0 disponibile.";
			StringTable.mError_0164 = "0164 Impossibile ottenere la licenza!";
			// Ends with a single quote character and no closing quote.
			StringTable.mError_0165 = "0165 Durante l'esecuzione '";
			StringTable.mError_0166 = "0166 Si prega di assicurarsi che 'Usa impostazioni =&gt; Comunicazioni =&gt; NMS' che a 'A' Ã¨ impostato, e che i diritti dei programmi sono impostati correttamente.";
			StringTable.mError_0167 = "0167 Errore di digitazione!";
			// The number 0168 sits inside the sentence, with one '@' for the item name.
			StringTable.mError_0168 = "Si prega di scegliere 0168 per '@' affare!";
			StringTable.mError_0169 = "0169 Non vi Ã¨ alcuna connessione di rete disponibile. Il percorso richiede una connessione Internet!";
			StringTable.mError_0170 = "0170 Impossibile cambiare il nome della traccia!";
			StringTable.mError_0171 = "0171 per la determinazione automatica del nome della traccia, un indirizzo Ã¨ determinata dalla posizione corrente sulla mappa. Questo servizio online Ã¨ utilizzato, per cui questa funzione Ã¨ disponibile solo quando una connessione a Internet Ã¨ disponibile. <br><br> Ã? attualmente alcuna connessione a Internet.";
			StringTable.mError_0172 = "0172 per la determinazione automatica del nome della traccia, un indirizzo Ã¨ determinata dalla posizione corrente sulla mappa. Non Ã¨ stato possibile determinare la posizione corrente, hai aperto un ticket?";
			// Quotes the append-only option by its meaning in single quotes.
			StringTable.mError_0173 = "0173 di routing Ã¨ possibile solo con 'soli punti alla fine inserto' di routing Ã¨ stato disabilitato.";
			StringTable.mError_0174 = "0174 No undo passo disponibile.";
			StringTable.mError_0175 = "0175 La mancata utilizzando il nome della traccia generato automaticamente.";
			StringTable.mError_0176 = "0176 Search Errore (dati di posizione non possono essere letti)";
			StringTable.mError_0177 = "0177 Operazione non riuscita!";
			
			// Assigned as an opaque string of digits. Nothing in this constructor reads, splits or
			// transforms it.
			StringTable.mID = "3335333136343035333432333831373335333136";	
			
			// Statistics plugin
			StringTable.mOverlayHeader = "Statistiche";
			// mPropertyHeader and mValueHeader are assigned identical text.
			StringTable.mPropertyHeader = "Valori statistici";
			StringTable.mValueHeader = "Valori statistici";
			// Header for the statistics settings.
			StringTable.mSettingHeader = "Impostazione Statistiche";
			
			// Statistic manager
			StringTable.mStatisticManagement = "Statistiche Amministrazione";
			
			// Properties
			StringTable.mPropertyPageSliding = "Pagina tasso di cambio (s)";
			// Help text for the page change rate.
			StringTable.mPropertyPageSlidingInfo = "Questo valore determina la velocitÃ\u00A0 di cambio pagina lÃ¤gt per i valori statistici nella vista cabina di pilotaggio.";
			// Weight, size and age labels each name their unit in parentheses. Their info texts
			// each say the value is needed for the calorie calculation.
			StringTable.mPropertyWeight = "Peso corporeo (kg)";
			StringTable.mPropertyWeightInfo = "Questo valore include peso corpo dell'utente. E 'richiesto per il calcolo delle calorie consumate.";
			StringTable.mPropertySize = "Altezza (cm)";
			StringTable.mPropertySizeInfo = "Questo valore include dimensioni del corpo dell'utilizzatore. E 'richiesto per il calcolo delle calorie consumate.";
			StringTable.mPropertyAge = "EtÃ\u00A0 (anni)";
			StringTable.mPropertyAgeInfo = "Questo valore include etÃ\u00A0 dell'utente. E 'richiesto per il calcolo delle calorie consumate.";
			// Auto page-change switch and its info text.
			StringTable.mPropertyActivateSwap = "Attivazione di auto. Interruzione di pagina";
			StringTable.mPropertyActivateSwapInfo = "Con questa opzione, Ã¨ possibile modificare l'automatico valori statistici aktvieren o spento.";
			// Label for the sex setting, followed by its info text and the two value labels.
			// mPropertySex_Man keeps the English word.
			StringTable.mPropertySex = "Famiglia";
			StringTable.mPropertySexInfo = "Questo valore include il sesso di una persona.";	
			StringTable.mPropertySex_Man = "Man";
			StringTable.mPropertySex_Woman = "Donna";
			StringTable.mPropertyMovement = "AttivitÃ\u00A0";
			
			// Alert Box
			StringTable.mAlertBoxReset = "Ripristina valori delle statistiche";
			StringTable.mAlertBoxResetSu = "Sei sicuro di voler ripristinare i valori delle statistiche attuali?";
			
			// Icon
			StringTable.mIconProperty = "Campo IconProperty";
			StringTable.mIconReset = "IconReset";
			StringTable.mIconSetting = "IconSetting";
			StringTable.mIconValues = "IconValues";
			
			// Values
			StringTable.mValueCurSpeed_Name = "VelocitÃ\u00A0 (km / h)";
			StringTable.mValueCurSpeed_Desc = "Questo valore indica la velocitÃ\u00A0 attuale di un utente!";
			StringTable.mValueMaxSpeed_Name = "Gal. (Km / h)";
			StringTable.mValueMaxSpeed_Desc = "Questo valore indica il max. VelocitÃ\u00A0 di un utente!";
			// The minimum speed name keeps a non-Italian abbreviation as written.
			StringTable.mValueMinSpeed_Name = "Min.Geschw. (Km / h)";
			StringTable.mValueMinSpeed_Desc = "Questo valore indica i minuti. VelocitÃ\u00A0 di un utente!";
			StringTable.mValueAvgSpeed_Name = "Attraverso. VelocitÃ\u00A0 (km / h)";
			StringTable.mValueAvgSpeed_Desc = "Questo valore indica la velocitÃ\u00A0 media di un utente!";
			// The unit in this name's parentheses is not kilometres.
			StringTable.mValueDistance_Name = "Distanza (miglia)";
			StringTable.mValueDistance_Desc = "Questo valore indica la distanza percorsa di un utente!";
			StringTable.mValueTarget_Name = "Distanza del bersaglio (km)";
			// The name above gives km as the unit while this description speaks of metres. Both
			// are plain text.
			StringTable.mValueTarget_Desc = "Questo valore indica la distanza in metri dalla posizione attuale alla destinazione tour!";
			StringTable.mValueTargetTotal_Name = "Lunghezza del Tour (km)";
			StringTable.mValueTargetTotal_Desc = "Questo valore indica la lunghezza del tour attuale!";
			StringTable.mValueCurAltitude_Name = "Altezza (m)";
			StringTable.mValueCurAltitude_Desc = "Questo valore indica l'altezza corrente di un utente!";
			StringTable.mValueMaxAltitude_Name = "Altezza massima (m)";
			StringTable.mValueMaxAltitude_Desc = "Questo valore indica il livello piÃ¹ alto che fino ad ora ha raggiunto un utente!";
			StringTable.mValueMinAltitude_Name = "Min.HÃ¶he (m)";
			StringTable.mValueMinAltitude_Desc = "Questo valore indica il livello piÃ¹ basso che ha finora ottenuto un utente!";
			StringTable.mValueGaiAltitude_Name = "Guadagnare in altezza (m)";
			StringTable.mValueGaiAltitude_Desc = "Questo valore indica la quantitÃ\u00A0 totale di tutti i profitti di un utente!";
			StringTable.mValueLosAltitude_Name = "Perdita di altezza (m)";
			StringTable.mValueLosAltitude_Desc = "Questo valore indica la quantitÃ\u00A0 totale di tutte le perdite di un utente!";
			// The time format "(h: m: s)" is part of the label text only.
			StringTable.mValueTime_Name = "Tempo (h: m: s)";
			StringTable.mValueTime_Desc = "Questo valore indica il tempo trascorso dall'inizio delle statistiche di registrazione!";
			StringTable.mValueCurPace_Name = "Pace (min / km)";
			StringTable.mValueCurPace_Desc = "Questo valore indica la velocitÃ\u00A0 attuale di un utente!";
			// mValueAvgPace_Name and mValueMaxPace_Name keep non-Italian abbreviations as written.
			StringTable.mValueAvgPace_Name = "Durch.Tempo (min / km)";
			StringTable.mValueAvgPace_Desc = "Questo valore indica la velocitÃ\u00A0 media di un utente!";
			StringTable.mValueMaxPace_Name = "Max.Tempo (min / km)";
			StringTable.mValueMaxPace_Desc = "Questo valore indica la velocitÃ\u00A0 massima di un utente!";
			// Calorie value name and description.
			StringTable.mValueCalo_Name = "Calorie (kcal)";
			StringTable.mValueCalo_Desc = "Questo valore indica le calorie bruciate!";
			// Compass angle name, with the unit "Deg" kept in English, and its description.
			StringTable.mValueCompAngle_Name = "Compass Angle (Deg)";
			StringTable.mValueCompAngle_Desc = "Questo valore indica l'angolo bussola corrente!";
			
			// Voting
			StringTable.mVotingMessage = "Ciao, se ti piace la nostra applicazione, saremmo molto lieti di ottenere un voto!\nSi puÃ² usare per aiutare la nostra squadra (piccolo)! <br><br> Vuoi lasciare un feedback (online) ora?";

			// Display_Priorities
			StringTable.mPrioStatItemInfo = "PrioritÃ\u00A0 di visualizzazione (ordine)";
			StringTable.mPrioValueStatItemInfo = "Valore di prioritÃ\u00A0";
			StringTable.mSizeStatItemInfo = "Dimensione Display";
			StringTable.mBigSizeStatItemInfo = "Grande presentazione";
			// Four range labels in descending order, 30-39, 20-29, 10-19 and 0-9. Together they
			// cover 0 to 39 without gaps.
			StringTable.mPrioRange1StatItemInfo = "Molto alta (30-39)";
			StringTable.mPrioRange2StatItemInfo = "High (20-29)";
			StringTable.mPrioRange3StatItemInfo = "Mezzi (10-19)";
			StringTable.mPrioRange4StatItemInfo = "Indifferente (0-9)";	

			// 20111102
			StringTable.mWarn3DNotOpenDirect = "Mappe 3D non possono essere aperti direttamente.";
			StringTable.mWarn3DNoDataAvailable = "Non ci sono dati 3D per quest'area non!";
			// A list written inline with '\n' escapes: one heading line and five dash-prefixed
			// lines.
			StringTable.mWarn3DMapNotAvailable = "Scheda attuale non Ã¨ possibile in modalitÃ\u00A0 3D.\nAttuali schede 3D:\n- Bussola carta escursionistica,\n- Austria / Tirolo,\n- Germania,\n- OpenStreetMap\n- OpenCycleMap.";
			StringTable.mWarn3DMapNotInOS = "Scheda 3D non Ã¨ disponibile su questo sistema operativo.";
			// Two sentences joined by a '\n', the second a question.
			StringTable.mWarnNewContentServer = "Contenuto Ã¨ stato aggiornato sul server e non possono essere utilizzati senza un aggiornamento locale.\nAggiorna Ora?";
            
            // 8.11.2011
			StringTable.mWarnAllProgrammRights = "Fai clic su 'Consenti sempre' impostare tutti i diritti di programma! Se questo non Ã¨ possibile, i diritti devono essere impostate prima di avviare il programma (Ã¨ possibile trovare queste informazioni sotto www.mapvendor.example / rights.shtml).";
			
			// 9.11.2011
			StringTable.mWarnCopyWillLastLong = "Copia ed eliminazione carte possono richiedere molto tempo, si prega di accertarsi che la batteria sia carica!";
			
			// 11.11.2011
			StringTable.mWarnLowMemory = "Molto poca memoria libera sulla scheda di memoria!"; 
			StringTable.mWarnMaybeDeleteStuff = "Forse una rete. Scheda o eliminare i dati non necessari.";
			// This spelling of the application name differs from the one used in most other texts.
			StringTable.mWarnFreeForOneYear = "Questo @ mappa versione scimmia Ã¨ stato rilasciato a voi per un anno!";
			// Shown when no external memory card is found.
			StringTable.mWarnNoExtMemoryCard = "Non c'era la scheda di memoria esterna trovato. Quando 'OK', i dati vengono scritti nella memoria interna (piccolo).";
			
			// 14.11.2011
			StringTable.mWarnGmailReopenTrack = "Si prega di completare ape @ mappa con uscita e quindi aprire nuovamente l'allegato di posta elettronica!";
			// Label for the copy options.
			StringTable.mChoiceCopyOptions = "Opzioni di copia";
			// Two entries: copy maps at index 0 and delete the old directory at index 1.
			StringTable.mChoiceCopyOptionsValues = new System.String[] {"Le carte sono copiati", "La directory vecchia viene eliminata" };
			// Ends with a literal <br> tag.
			StringTable.mChoiceCopyOldDirUsed = "La vecchia directory viene mantenuta! <br>";
			
			// 13.01.2012
			StringTable.mChoiceRalrivelDir = new System.String[] { "Directory Ralrivel", "su", ". Modifica" };
			
			// 14.11.2012
			StringTable.mChoiceTermsOfUse = new System.String[] { "Condizioni di utilizzo", "Rifiutare", "Concordare" };
			// Open-maps and tour-search choices, each a title member with a _Details text.
			StringTable.mChoiceMapOpen = "Aperte Maps";
			StringTable.mChoiceMapOpenDetails = "Scegliere le carte del menu da una scheda!";
			StringTable.mChoiceTourSearch = "Tour Ricerca";
			StringTable.mChoiceTourSearchDetails = "Ricerca di Tours";
			// Tour info label, then the connection error title with its _Details question.
			StringTable.mChoiceTourInfo = "Info Tour";
			StringTable.mChoiceConnectErr = "Errore di connessione";
			StringTable.mChoiceConnectErrDetails = "Provare un altro?";
			
			// 17.11.2012
			StringTable.mAppCommandExecutionListTitle = "Operazioni";
		}
	}
}
