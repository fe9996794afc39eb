/*
 * Singleton, reached through me(), that stores licenses in one RMS record store and answers which
 * content is licensed. addLicense verifies a license blob and adds it as a new record or
 * overwrites a matching one, then queues initialization of the plugins tied to its content.
 * Lookups go through findLicense and findLicenseMulti, which cache the last result, while each
 * ContentIdAndStatus in AllContentIds caches a per-content yes/no in LicenseStatus.
 * resetLicenseStatus must run before any change that can alter the answer, which is why the
 * request and add methods start with it. The request methods start server requests through
 * ApemapLicenseProvider subclasses, a product list or an outgoing message, depending on where the
 * license comes from.
 */
using System;
using java.util;
using java.lang;
using javax.microedition.rms;
using javax.microedition.lcdui;
using pelvabex.apps.common;
using pelvabex.apps.navBrowser;
using pelvabex.gui;
using pelvabex.io;
using pelvabex.lang;
using pelvabex.license.payment;
using pelvabex.license.paymentapp;
using pelvabex.map;
using pelvabex.nms;
using pelvabex.plugins;
using pelvabex.util;

namespace pelvabex.license {

    public class LicenseManager : java.lang.ObjectJava, ILicenseManager {

        /// <summary>
        /// Every content id the manager knows. resetLicenseStatus, initStatic and
        /// findContentIdAndStatusByContentId walk it in this order, so the first entry whose id
        /// matches wins.
        /// </summary>
        public static ContentIdAndStatus[] AllContentIds = new ContentIdAndStatus[] { ILicenseManagerImpl.ContentIdApemap,
    ILicenseManagerImpl.ContentIdTourenService, ILicenseManagerImpl.ContentIdMap3D, ILicenseManagerImpl.KompassOnlineMapInternal, ILicenseManagerImpl.KompassOnlineMapDE, ILicenseManagerImpl.KompassOnlineMapAT, ILicenseManagerImpl.KompassOnlineMapIT, ILicenseManagerImpl.KompassOnlineMapAll, ILicenseManagerImpl.SwissMapInternal, ILicenseManagerImpl.SwissMapNw, ILicenseManagerImpl.SwissMapNe, ILicenseManagerImpl.SwissMapSw, ILicenseManagerImpl.SwissMapSe, ILicenseManagerImpl.PluginOverlay };

        /// <summary>
        /// Drops the cached multi-record lookup, resets each content entry and resets Permissions.
        /// The single-record cache mLastFoundLicenseRecord is left as it is.
        /// </summary>
        public virtual void resetLicenseStatus() {
            mLastFoundLicenseRecords = null;
            for (int i = 0; i < AllContentIds.Length; i++) {
                ContentIdAndStatus cis = AllContentIds[i];
                cis.reset();
            }
            Permissions.reset();
        }

        public virtual ContentIdAndStatus findContentIdAndStatusByContentId(byte[] contentId) {
            for (int i = 0; i < AllContentIds.Length; i++) {
                ContentIdAndStatus cis = AllContentIds[i];
                // Compares only as many bytes as the argument has, so a shorter id matches any
                // entry that starts with it. contentId must not be null.
                if (StringHelper.Equals(contentId, cis.mContentId, contentId.Length)) {
                    return cis;
                }
            }
            return null;
        }

        public LicenseManager() {
            initMembers();
        }

        private void initMembers() {
            mSealLight = null;
            mLastFoundLicenseRecord = null;
            mLastFoundLicenseRecords = null;
        }

        /// <summary>
        /// Recipient number for license request messages sent in requestLicenseUi.
        /// </summary>
        public const string mDestinationPhoneNr = "+430000000000";
        /// <summary>
        /// Record store holding one serialized LicenseRS per record. findLicenseRecords reads every
        /// record in it.
        /// </summary>
        public const string RECORD_STORE_NAME = "A0001";

        public const string PROPERTY_CLEAR_LICENSES = "clear Licenses";

        public static LicenseManager mInstance;

        /// <summary>
        /// Shared listener that starts AnonymousThreadLight to wipe licenses when the watched
        /// property changes.
        /// </summary>
        public static pelvabex.util.IPropertyListener mClearLicensesChanged = new IPropertyListener();

        /// <summary>
        /// Clears the singleton so the next me() builds a new manager, and lets every content entry
        /// reset its static state.
        /// </summary>
        public static void initStatic() {
            mInstance = null;

            for (int i = 0; i < AllContentIds.Length; i++) {
                ContentIdAndStatus cis = AllContentIds[i];
                cis.initStatic();
            }
        }

        /// <summary>
        /// Lazily creates the singleton. If the constructor throws, the error is logged and null is
        /// returned, and the next call tries again.
        /// </summary>
        public static LicenseManager me() {
            if (mInstance == null) {
                try {
                    mInstance = new LicenseManager();
                } catch (Exception ex) {
                    Log.logErrorNoUi(StringTable.mError_0130 + ex);
                }
            }

            return mInstance;
        }

        /// <summary>
        /// Clears both lookup caches and per-content status, then deletes the whole record store. A
        /// delete failure is rethrown with a string-table message, and resetInstallationId runs
        /// only when the delete succeeded.
        /// </summary>
        public virtual void clearAllLicenses() {
            mLastFoundLicenseRecord = null;
            resetLicenseStatus();

            try {
                RecordStore.deleteRecordStore(RECORD_STORE_NAME);
            } catch (Exception) {
                throw new Exception(StringTable.mError_0148);
            }

            NavBrowserInfoPublisher.resetInstallationId();

        }

        public static void initProperties() {
        }

        /// <summary>
        /// Returns null when the license fails verification. Otherwise it returns the license's
        /// info text with placeholders translated, even when the content id is not valid and
        /// nothing was stored. Exceptions are printed and rethrown, and the store is closed in
        /// every case.
        /// </summary>
        public virtual String addLicense(byte[] data, AddLicenseResultInfo retInfo) {
            String retVal = null;
            resetLicenseStatus();
            RecordStore rs = null;
            try {
                rs = RecordStore.openRecordStore(RECORD_STORE_NAME, true);
                License license = new License(data);

                // This early return still closes the store in finally but skips
                // Application.initPermissions.
                if (!license.verifyLicense())
                    return null;
                if (license.isValidContentId()) {
                    LicenseRS lic = new LicenseRS(license);
                    byte[] b = lic.getBytes();
                    // currentTime 0 disables the time check, so an expired record with the same
                    // content id is still found and overwritten rather than duplicated. The passed
                    // LicenseRS narrows the match to records that LicenseComparePolicy treats as
                    // equal.
                    ILicense[] oldLic = findLicenseRecords(rs, license.mContentId, lic, 0);
                    if (oldLic == null || oldLic.Length == 0) {
                        rs.addRecord(b, 0, b.Length);
                    }
                    else {
                        // Only the first match is replaced. Any further matches stay in the store.
                        rs.setRecord(((LicenseRS)oldLic[0]).mRecordId, b, 0, b.Length);
                    }
                    onAddLicense(license, retInfo);
                }
                retVal = license.mInfo;
            }
            catch (Exception ex) {
                ExceptionEx.printStackTrace(ex);
                throw ex;
            }
            finally {
                if (rs != null)
                    rs.closeRecordStore();
            }
            // Permissions are rebuilt only after the store has been closed.
            Application.initPermissions(false);
            return translate(retVal);
        }

        /// <summary>
        /// Maps the new license to its known content entry. A license for an unknown content id is
        /// stored but only logged here, and no plugins are started.
        /// </summary>
        public virtual void onAddLicense(License lic, AddLicenseResultInfo retInfo) {
            ContentIdAndStatus cis = findContentIdAndStatusByContentId(lic.mContentId);
            if (cis != null) {
                requestInitializeConnectedPlugins(cis, retInfo);
            }
            else {
                Log.logErrorNoUi("onAddLicense - contentIdAndStatus==null! for lic:" + lic);
            }
        }

        /// <summary>
        /// Queues each plugin initializer of the content on the GUI thread and builds a bullet list
        /// of their names for the caller. Names "A", null, "B" give "- A\n- B", and a null name is
        /// left out of the list but its plugin still starts.
        /// </summary>
        public virtual void requestInitializeConnectedPlugins(ContentIdAndStatus contentIdAndStatus,
            AddLicenseResultInfo retInfo) {

            IPluginInitializer[] initParams = contentIdAndStatus.getPluginInitilizer();
            if (initParams != null) {
                StringBuffer text = new StringBuffer();
                foreach (IPluginInitializer pluginInit in initParams) {
                    String name = pluginInit.getName();

                    if (name != null) {
                        if (text.Length() != 0)
                            text.append("\n");

                        text.append("- ");
                        text.append(name);
                    }
                    GuiMaster.callSerially(new AnonymousRunnable2(pluginInit));
                }

                if (retInfo != null) {
                    // Filled only when the content has initializers at all. With no initializers
                    // retInfo is left untouched.
                    retInfo.mPluginsActivatedInfo = StringTable.mPluginsDynamicallyActivated + "\n" + text;
                }
            }
        }

        public virtual void requestLicenseForContentUiYesNo(string info, ContentIdAndStatus content) {
            AlertBox.showYesNo("Frage", info, new AnonymousCommandListener(content, this));
        }

        /// <summary>
        /// Resets the cache first so a license added since the last check is seen, and opens the
        /// product list only for missing content.
        /// </summary>
        public virtual void requestLicenseForContentUi(ContentIdAndStatus content) {
            resetLicenseStatus();
            if (hasLicenseForContent(content)) {
                return;
            }
            pelvabex.license.product.ProductManager.me().showProductList(this, new ContentId[] { content });
        }

        /// <summary>
        /// Starts a server request keyed by the code typed in showLicDialog. The plain provider is
        /// used, so the reply is handled by ApemapLicenseProvider itself.
        /// </summary>
        public virtual void requestLicenseForGroupidshortUi(String groupidshort) {
            resetLicenseStatus();
            ApemapLicenseProvider alizenz = new ApemapLicenseProvider();
            alizenz.startGetLicenseForGroupidshort(groupidshort);
        }


        /// <summary>
        /// The reply arrives later in AnonymousApemapLicenseProvider.show. A failure while starting
        /// the request is reported to cb right away, with null content id and groupidshort.
        /// </summary>
        public virtual void requestLicenseForRestoredPaymentTransaction(AppPaymentResult restoredPaymentTransaction, ILicenseForRestoredPaymentTransactionReceived cb) {
            try {
                resetLicenseStatus();
                ApemapLicenseProvider alizenz = new AnonymousApemapLicenseProvider(cb,restoredPaymentTransaction);
                String contentId = pelvabex.license.product.ProductManager.me().getContentIdForProductId(restoredPaymentTransaction.mProductId);
                alizenz.startGetLicense(contentId, restoredPaymentTransaction);
            }
            catch (Exception ex) {
                Log.logErrorNoUi("requestLicenseForContentPreinstalled " + restoredPaymentTransaction, ex);
                cb.OnLicenseForRestoredPaymentTransactionReceived(null,null,ExceptionEx.getMessage(ex));
            }
        }

        /// <summary>
        /// Skips the request when the content is already licensed or when the server earlier
        /// disabled this magic code, which AnonymousApemapLicenseProvider2 records as property
        /// "magic_&lt;code&gt;"="true". The content id is sent hex-encoded.
        /// </summary>
        public virtual void requestLicenseForContentPreinstalled(string preinstallMagic,ContentIdAndStatus content) {
            try {
                resetLicenseStatus();
                if (hasLicenseForContent(content)) {
                    return;
                }
                String magicProperty = PropertyManagerMe.getInstance().getProperty("magic_" + preinstallMagic);
                if (magicProperty != null && magicProperty.Equals("true")) {
                    return;
                }
                ApemapLicenseProvider alizenz = new AnonymousApemapLicenseProvider2(preinstallMagic);
                alizenz.mMagic = preinstallMagic;
                alizenz.startGetLicense(StringHelper.bytes2hex( content.mContentId ));
            }
            catch (Exception ex) {
                Log.logErrorNoUi("requestLicenseForContentPreinstalled " + ex);
            }
        }

        /// <summary>
        /// Always requests the first two content ids. Bit 0 of licenseFlags adds a third, so flags
        /// 3 give three requests and flags 2 give two.
        /// </summary>
        public virtual void requestLicenseForAllContentPreinstalled(String preinstallMagic,int licenseFlags) {
            requestLicenseForContentPreinstalled(preinstallMagic, ILicenseManagerImpl.ContentIdApemap);
            requestLicenseForContentPreinstalled(preinstallMagic, ILicenseManagerImpl.ContentIdTourenService);
            if ((licenseFlags & 1) != 0) {
                requestLicenseForContentPreinstalled(preinstallMagic, ILicenseManagerImpl.KompassOnlineMapInternal);
            }

        }

        /// <summary>
        /// Asks the user to confirm, then sends a license request message built from the map's
        /// content id, license id and remote key number. Returns true only after sending. A
        /// declined prompt, a missing NmsManager after the prompt or an exception all end in the
        /// mError_0133 log and false.
        /// </summary>
        public virtual bool requestLicenseUi(MapDescriptorBase mapbase)
        {
            resetLicenseStatus();
            try
            {
                if (NmsManager.getInstance() == null)
                {
                    Log.logError(StringTable.mError_0129);
                    return false;
                }

                MapDescriptor mapd = mapbase.getMapDescriptor();
                if( mapd.getDetail().mLicenseId==null )  {
                    throw new Exception("Empty licenseid is not allowed here!");
                }
                // The number shown to the user is the first int decoded from the license id bytes.
                int userLicenseNr = ApplicationKeyBase.byte2int(mapd.getDetail().mLicenseId)[0];

                // A result of 2 from showYesNoBox is treated as confirmation. Any other value
                // falls through to the failure log.
                if (MessageBoxMe.showYesNoBox(StringHelper.replaceVariables(StringTable.mError_0132, new string[] { mapbase.mMapNickName, "" + userLicenseNr }), "") == 2)
                {
                    // Checked again because the prompt blocks and the NMS manager may be gone by
                    // the time the user answers.
                    if( NmsManager.getInstance() == null )
                    {
                        Log.logError(StringTable.mError_0129);
                        return false;
                    }

                    if (mapd.getDetail().mLicenseId == null)
                    {
                        throw new Exception("Empty licenseid is not allowed here!");
                    }
                    LicenseRequest licReq = new LicenseRequest(mapd.getContentId().mContentId, mapd.getDetail().mLicenseId, 
                                                                mapd.getDetail().mRemotekeynr);
                    byte[] messageData = licReq.getBytes();
                    for( int i = 0; i < 1; i++ )
                    {
                        AlertBox.showInfo(StringTable.mLicenceMgr_Title, StringTable.mLicenceMgr_Sent);
                        NmsManager.getInstance().sendMessage(LicenseMimeContainer.packageData(LicenseMimeContainer.MIME_LICENSE_REQUEST, messageData),
                                        mDestinationPhoneNr);
                        Log.logInfo("Send License Request " + i, 0);
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.logError(StringTable.mError_0135, ex);
            }
            Log.logError(StringTable.mError_0133, new string[] { mapbase.mMapNickName });
            return false;
        }

        public SealLight mSealLight;

        /// <summary>
        /// Returns the single shared SealLight keyed for content_id, or null if no license exists
        /// for it. Callers share one object, so a call for another id re-keys the seal that earlier
        /// callers hold.
        /// </summary>
        public virtual SealLight getSealLight( byte[] content_id ) {
            SealLight retVal = null;

            if (mSealLight == null)
                mSealLight = new SealLight();

            retVal = setupSeal(mSealLight, content_id);

            return retVal;
        }

        /// <summary>
        /// Reuses the seal unchanged when it already carries this id. Otherwise it derives a key
        /// from the license's content id and remote key, or a default content key when content_id
        /// is null, and stores the id. Any exception yields null.
        /// </summary>
        public virtual SealLight setupSeal( SealLight seal, byte[] content_id ) {
            try {
                if( seal == null )
                    return null;

                if( seal.compareId( content_id ) )
                    return seal;

                byte[] key = null;

                if( content_id != null ) {
                    ILicense lic = findLicense(content_id);
                    if (lic == null)
                        return null;
                    key = ApplicationKeyEx.generate(lic.getContentIdAndRemoteKey());
                } else {
                    key = ApplicationKey.createContentKey(null, 0).Key;
                    }

                seal.seal_key( key, 0 );
                seal.mId = content_id;

                return seal;
            }
            catch (Exception) {
                return null;
            }
        }

        public ILicense mLastFoundLicenseRecord;

        public ILicense[] mLastFoundLicenseRecords;

        /// <summary>
        /// Returns the valid, time-checked licenses for content_id, or null when none exist. A hit
        /// is cached only when non-empty, and the cache is used only when content_id is non-null
        /// and prefix-matches the first cached record.
        /// </summary>
        public virtual ILicense[] findLicenseMulti(byte[] content_id) {
            if( mLastFoundLicenseRecords!=null && mLastFoundLicenseRecords.Length > 0 && content_id !=null && StringHelper.Equals(content_id, mLastFoundLicenseRecords[0].getContentId(), content_id.Length) ) {
                    return mLastFoundLicenseRecords;
                }

            RecordStore rs = null;
            try {
                rs = RecordStore.openRecordStore(RECORD_STORE_NAME, true);
                // Passing the current time enables the start/end check in findLicenseRecords, so
                // expired licenses are not returned.
                ILicense[] lics = findLicenseRecords(rs, content_id, null, System.SystemJava.currentTimeMillis());
                if (lics == null || lics.Length == 0)
                    return null;
                mLastFoundLicenseRecords = lics;
                return lics;
            }
            catch (Exception ex) {
                ExceptionEx.printStackTrace(ex);
                throw ex;
            }
            finally {
                if (rs != null)
                    rs.closeRecordStore();
            }
        }


        /// <summary>
        /// Returns the first license from findLicenseMulti and remembers it. The cache check reads
        /// content_id.Length, so content_id must not be null.
        /// </summary>
        public virtual ILicense findLicense(byte[] content_id) {
            if (mLastFoundLicenseRecord != null && StringHelper.Equals(content_id, mLastFoundLicenseRecord.getContentId(), content_id.Length)) {
                return mLastFoundLicenseRecord;
            }
            ILicense[] lic = findLicenseMulti(content_id);
            if (lic == null || lic.Length == 0)
                return null;
            mLastFoundLicenseRecord = lic[0];
            return lic[0];
        }

        public virtual bool hasCommercialLicenses() {
            return isApemapLicense();
        }

        /// <summary>
        /// Scans every record and keeps those whose content id starts with content_id (null matches
        /// all), that pass the time check and that equal compareLicense when one is given. Returns
        /// an empty array when nothing matches and null if reading fails.
        /// </summary>
        public static ILicense[] findLicenseRecords(RecordStore rs, byte[] content_id, ILicense compareLicense, long currentTime) {
            try {
                RecordEnumeration records = rs.enumerateRecords(null, null, false);

                java.util.Vector v = new java.util.Vector();
                while (records.hasNextElement()) {
                    int recId = records.nextRecordId();
                    LicenseRS license = new LicenseRS(rs.getRecord(recId));
                    license.mRecordId = recId;
                    if (content_id == null || StringHelper.Equals(content_id, 0, license.mContentId, 0, content_id.Length)) {
                        // currentTime 0 or an end time of 0 skips the check. Otherwise start must
                        // be before now and now before end: start 1000, end 2000 keeps now 1500
                        // but drops 1000 and 2000.
                        if ((currentTime != 0) && (license.mEndTime != 0)) {
                            if((license.mStartTime >=  currentTime) || (currentTime >= license.mEndTime)) {
                                Log.logErrorNoUi("License Time check failed! start:" + license.mStartTime + " current:" + currentTime + " end:" + license.mEndTime +
                                    " contentId: " + StringHelper.bytes2hex(license.mContentId));
                                continue;
                            }
                        }
                        if (compareLicense == null || LicenseComparePolicy.areLicensesEqual(compareLicense, license)) {
                            v.addElement( license );
                        }
                    }
                }
                ILicense[] retVal = new ILicense[v.size()];
                for (int i = 0; i < retVal.Length; i++) {
                    retVal[i] = (ILicense)v.elementAt(i);
                    }
                return retVal;
            }
            catch (Exception ex) {
                Log.logErrorNoUi(StringTable.mError_0131 + ex);
            }
            return null;
        }

        /// <summary>
        /// Expands placeholders in a license info text through AnonymousStringHelper's four
        /// string-table entries.
        /// </summary>
        public static String translate(String value) {
            StringHelper Stringhelper = new AnonymousStringHelper();
            return Stringhelper.replaceVariables(value);
        }

        /// <summary>
        /// Imports apemap.lic from the app directory only while the main content is unlicensed. The
        /// directory string is joined directly to the file name, and every error is swallowed.
        /// </summary>
        public virtual void requestImportApemapLicense() {
            try {
                resetLicenseStatus();
                if (!isApemapLicense()) {
                    String appDirName = Application.getInstance().getDirectory("app");

                    String licFileName = appDirName + "apemap.lic";
                    if (FileIo.exists(licFileName)) {
                        new AnonymousFileIOAnonymousInnerClass(licFileName, 1, this).process();
                    }
                }
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// LicenseStatus 0 means not yet checked, 1 no license, 2 licensed. The first call stores
        /// the result, so later calls skip the store until the status is reset. Errors count as no
        /// license and are not stored.
        /// </summary>
        public virtual bool hasLicenseForContent(ContentIdAndStatus content) {
            try {
                if (content.LicenseStatus == 0) {
                    ILicense lic = findLicense(content.mContentId);
                    content.LicenseStatus = (lic != null) ? 2 : 1;
                    return lic != null;
                }
                return content.LicenseStatus == 2;
            }
            catch (Exception ex) {
                Log.logErrorNoUi("hasLicenseForContent: " + StringHelper.bytes2hex(content.mContentId), ex);
                return false;
            }
        }

        public virtual bool isApemapLicense() {
            return hasLicenseForContent(ILicenseManagerImpl.ContentIdApemap);
        }

        public virtual bool isTourenserviceLicense() {
            return hasLicenseForContent(ILicenseManagerImpl.ContentIdTourenService);
        }

        public virtual bool isMap3DLicense() {
            return hasLicenseForContent(ILicenseManagerImpl.ContentIdMap3D);
        }

        /// <summary>
        /// The entry field accepts at most 16 decimal characters. AnonymousCommandListener2 is
        /// created before the dialog is shown so it captures the screen to return to.
        /// </summary>
        public virtual void showLicDialog() {
            String name = "Lizenzeingabe ";

            TextField licenceCode = new TextField(name, "", 16, TextField.DECIMAL);
            CommandListener c = new AnonymousCommandListener2(licenceCode);

            Item[] choices = { licenceCode };
            AlertBox.showChoice("Lizenzen", choices, Icons.getIcon("trust.png"), c, null,new Command[] { GuiMaster.BACK_CMD, AlertBox.CONTINUING });
            }
    }
}
