/*
 * Small listener, runnable, provider and helper subclasses that LicenseManager hands to the GUI,
 * the network provider, file IO and the thread helper. Two ApemapLicenseProvider subclasses handle
 * the server reply in show(). The first adds a returned license and reports the result of a
 * restored payment transaction to a callback. The second also records a magic code that the server
 * reports as disabled. The FileIo subclasses import a hex-encoded license from the first line of a
 * file, and the ThreadLight subclasses wipe every license once a boolean property is set.
 */
using System;
using javax.microedition.lcdui;
using pelvabex.gui;
using pelvabex.io;
using pelvabex.lang;
using pelvabex.license.payment;
using pelvabex.license.paymentapp;
using pelvabex.util;

namespace pelvabex.license {
    /// <summary>
    /// Property listener that reacts to a change by starting a background thread, so the license
    /// wipe in AnonymousThreadLight does not run on the notifying thread.
    /// </summary>
    public class IPropertyListener : pelvabex.util.IPropertyListener {
        public virtual void propertyChanged(string name) {
            // The first argument goes to the ThreadLight base constructor. The changed property's
            // name is kept so the thread can read that same property back.
            new AnonymousThreadLight(StringTable.mError_0147, name).start();
        }
    }
}

namespace pelvabex.license {
    /// <summary>
    /// Yes/no dialog handler built by LicenseManager.requestLicenseForContentUiYesNo. Any command
    /// other than AlertBox.YES is ignored, so the dialog is simply dismissed.
    /// </summary>
    public class AnonymousCommandListener : CommandListener {
        private ContentIdAndStatus content;

        private LicenseManager outerInstance;

        public AnonymousCommandListener(ContentIdAndStatus content, LicenseManager outerInstance) {
            this.content = content;
            this.outerInstance = outerInstance;
        }

        public virtual void commandAction(Command c, Displayable d) {
            if (c == AlertBox.YES) {
                // Goes back to the manager that created the dialog, which rechecks the license and
                // opens the product list only when none is found.
                outerInstance.requestLicenseForContentUi(content);
            }
        }
    }
}

namespace pelvabex.license {
    /// <summary>
    /// Wraps one plugin initializer so LicenseManager can queue it with GuiMaster.callSerially
    /// instead of initializing inline while it builds the activation text.
    /// </summary>
    public class AnonymousRunnable2 : java.lang.Runnable {
        private pelvabex.plugins.IPluginInitializer pluginInit;

        public AnonymousRunnable2(pelvabex.plugins.IPluginInitializer pluginInit) {
            this.pluginInit = pluginInit;
        }

        public virtual void run() {
            pluginInit.requestInitPlugin();
        }
    }
}

namespace pelvabex.license {
    /// <summary>
    /// Provider for a restored payment transaction. Every path through show(), success, server-side
    /// refusal or exception, ends in a call to cb, so the caller always gets an answer.
    /// </summary>
    public class AnonymousApemapLicenseProvider : ApemapLicenseProvider {
        private ILicenseForRestoredPaymentTransactionReceived cb;
        private AppPaymentResult restoredPaymentTransaction;

        public AnonymousApemapLicenseProvider(ILicenseForRestoredPaymentTransactionReceived cb, AppPaymentResult restoredPaymentTransaction) {
            this.cb = cb;
            this.restoredPaymentTransaction = restoredPaymentTransaction;
        }

        public override void show() {
            // Declared outside the try so the catch blocks can still report the content id when
            // the failure happens after it was read.
            string contentId = null;
            try {
                if (mErr != null) {
                    // A transport error stored by the base provider is rethrown here, so it is
                    // handled by the same catch blocks as a parse or add failure.
                    throw mErr;
                }

                ApemapLicenseResponse lr = getResponse();

                contentId = (string) lr.getProperties().get("contentid");
                String license = (string) lr.getProperties().get("license");
                String groupidshort = (string) lr.getProperties().get("groupidshort");
                if (license != null) {
                    // The license arrives hex-encoded. addLicense returns null when the decoded
                    // license fails verification, and that case is turned into an exception so the
                    // callback receives an error message.
                    String result = LicenseManager.me().addLicense(StringHelper.hex2bytes(license), null);
                    if (result == null) {
                        throw new Exception("Adding License failed: " + license);
                    }
                    // A null third argument tells the callback the license was stored. A non-null
                    // one carries the server's error text.
                    cb.OnLicenseForRestoredPaymentTransactionReceived(contentId,groupidshort,null);

                }
                else {
                    String info = lr.getErrorInfo();

                    Log.logErrorNoUi(restoredPaymentTransaction + ":" + info);

                    // With no license in the reply, the server's error info is logged together
                    // with the transaction and passed on as the failure reason.
                    cb.OnLicenseForRestoredPaymentTransactionReceived(contentId,groupidshort,info);
                }
            }
            catch (java.io.IOException e) {
                ExceptionEx.printStackTrace(e);
                Log.logError("Lizenz(1) " + restoredPaymentTransaction, mErr);
                // On failure groupidshort is reported as null even if it was read. contentId may
                // also still be null when the error came before the properties were read.
                cb.OnLicenseForRestoredPaymentTransactionReceived(contentId, null, ExceptionEx.getMessage(e));
            }
            catch (Exception e) {
                ExceptionEx.printStackTrace(e);
                Log.logErrorNoUi("Lizenz(2)" + restoredPaymentTransaction, mErr);
                cb.OnLicenseForRestoredPaymentTransactionReceived(contentId, null, ExceptionEx.getMessage(e));
            }
        }
    }
}

namespace pelvabex.license {
    /// <summary>
    /// Provider for a preinstalled content request. It can mark its magic code as disabled and may
    /// add a license, but it reports nothing to a caller and only logs failures.
    /// </summary>
    public class AnonymousApemapLicenseProvider2 : ApemapLicenseProvider {
        private string preinstallMagic;

        public AnonymousApemapLicenseProvider2(string preinstallMagic) {
            this.preinstallMagic = preinstallMagic;
        }

        public override void show() {
            try {
                if (mErr != null) {
                    throw mErr;
                }
                ApemapLicenseResponse lr = getResponse();
                String disabledmagic = (string) lr.getProperties().get("disabledmagic");
                // The disable flag is honoured only when the server names the same magic this
                // request was made with. Writing "magic_<code>"="true" makes
                // LicenseManager.requestLicenseForContentPreinstalled skip later requests for that
                // code.
                if (disabledmagic != null && disabledmagic.Equals(preinstallMagic)) {
                    PropertyManagerMe.getInstance().setProperty("magic_" + disabledmagic, "true");
                    Log.logErrorNoUi("Magic deactivated by server: \"" + disabledmagic + "\"");
                }

                // A reply can both disable the magic and carry a license. Both are handled
                // independently.
                String license = (string) lr.getProperties().get("license");
                if (license != null) {
                    String result = LicenseManager.me().addLicense(StringHelper.hex2bytes(license), null);
                    if (result == null) {
                        throw new Exception("Adding License failed: " + license);
                    }
                }
            }
            catch (java.io.IOException) {
                // IO errors go through Log.logError, all other errors through Log.logErrorNoUi.
                Log.logError("Lizenz", mErr);
            }
            catch (Exception) {
                Log.logErrorNoUi("Lizenz", mErr);
            }
        }
    }
}

namespace pelvabex.license {
    /// <summary>
    /// Variable resolver used by LicenseManager.translate to expand placeholders in a license's
    /// info text into string-table entries.
    /// </summary>
    public class AnonymousStringHelper : StringHelper {
        public override String getVariable(String name) {
            if (name.Equals("#0136")) {
                return StringTable.mError_0136;
            }
            if (name.Equals("#0137")) {
                return StringTable.mError_0137;
            }
            if (name.Equals("#0138")) {
                return StringTable.mError_0138;
            }
            if (name.Equals("#0139")) {
                return StringTable.mError_0139;
            }
            // Names outside the four handled placeholders resolve to null.
            return null;
        }
    }
}

namespace pelvabex.license {
    /// <summary>
    /// File importer used by LicenseManager.requestImportApemapLicense. The constructors only
    /// forward their leading arguments to FileIo and keep the manager that receives the license.
    /// </summary>
    public class AnonymousFileIOAnonymousInnerClass : FileIo {
        private LicenseManager outerInstance;

        public AnonymousFileIOAnonymousInnerClass(String p0, LicenseManager outerInstance) : base(p0) {
            this.outerInstance = outerInstance;
        }

        public AnonymousFileIOAnonymousInnerClass(String p0, int p1, LicenseManager outerInstance) : base(p0, p1) {
            this.outerInstance = outerInstance;
        }

        public AnonymousFileIOAnonymousInnerClass(String p0, int p1, int p2, LicenseManager outerInstance) : base(p0, p1, p2) {
            this.outerInstance = outerInstance;
        }

        public AnonymousFileIOAnonymousInnerClass(String p0, int p1, object p2, LicenseManager outerInstance) : base(p0, p1, p2) {
            this.outerInstance = outerInstance;
        }

        /// <summary>
        /// Only the first line of the stream is read and it is expected to be the whole license as
        /// hex. A failed import is logged, never thrown, so the caller cannot tell whether it
        /// worked.
        /// </summary>
        public override void process(java.io.InputStream istream, java.io.OutputStream ostream, object context) {
            try {
                BufferedReader2 br = new BufferedReader2(istream);
                // den Inhalt der Lizenz auslesen
                // einlesen
                String content = br.readLine();
                byte[] license = StringHelper.hex2bytes(content);
                br.close();
                // A null result means addLicense rejected the license as not verified.
                String errmsg = outerInstance.addLicense(license, null);
                if (errmsg == null)
                    Log.logErrorNoUi("Keine gültige Lizenz! \"" + content + "\"");
            }
            catch (Exception ex) {
                Log.logErrorNoUi("Fehler beim Lizenz Importieren!", ex);
            }
        }
    }
}

namespace pelvabex.license {
    /// <summary>
    /// Same import logic as AnonymousFileIOAnonymousInnerClass: first line, hex-decoded, added
    /// through the stored LicenseManager, failures only logged.
    /// </summary>
    public class AnonymousFileIOAnonymousInnerClass2 : FileIo {
        private LicenseManager outerInstance;

        public AnonymousFileIOAnonymousInnerClass2(String p0, LicenseManager outerInstance) : base(p0) {
            this.outerInstance = outerInstance;
        }

        public AnonymousFileIOAnonymousInnerClass2(String p0, int p1, LicenseManager outerInstance) : base(p0, p1) {
            this.outerInstance = outerInstance;
        }

        public AnonymousFileIOAnonymousInnerClass2(String p0, int p1, int p2, LicenseManager outerInstance) : base(p0, p1, p2) {
            this.outerInstance = outerInstance;
        }

        public AnonymousFileIOAnonymousInnerClass2(String p0, int p1, object p2, LicenseManager outerInstance) : base(p0, p1, p2) {
            this.outerInstance = outerInstance;
        }

        public override void process(java.io.InputStream istream, java.io.OutputStream ostream, object context) {
            try {
                BufferedReader2 br = new BufferedReader2(istream);
                // den Inhalt der Lizenz auslesen
                // einlesen
                String content = br.readLine();
                byte[] license = StringHelper.hex2bytes(content);
                br.close();
                String errmsg = outerInstance.addLicense(license, null);
                if (errmsg == null)
                    Log.logErrorNoUi("Keine gültige Lizenz! \"" + content + "\"");
            }
            catch (Exception ex) {
                Log.logErrorNoUi("Fehler beim Lizenz Importieren!", ex);
            }
        }
    }
}

namespace pelvabex.license {
    public class AnonymousCommandListener2 : CommandListener {
        private TextField licenceCode;
        /// <summary>
        /// The field initializer runs during construction, so this captures the screen that was
        /// current before showLicDialog opens its dialog. Both branches return to that screen.
        /// </summary>
        public Displayable prev = GuiMaster.getDefaultDisplay().getCurrent();

        public AnonymousCommandListener2(TextField licenceCode) {
            this.licenceCode = licenceCode;
        }

        public virtual void commandAction(Command c, Displayable d) {
            if (c == AlertBox.CONTINUING) {
                String v = licenceCode.getString();
                // An empty entry skips the request, but the dialog is still closed.
                if (StringEx.Length(v) > 0) {
                    LicenseManager.me().requestLicenseForGroupidshortUi(v);
                }
                GuiMaster.getDefaultDisplay().setCurrent(prev);
            }
            else {
                GuiMaster.getDefaultDisplay().setCurrent(prev);
            }
        }
    }
}

namespace pelvabex.license
{
	/// <summary>
	/// Background job that clears every license when the boolean property whose name it holds is
	/// true.
	/// </summary>
	public class AnonymousThreadLight : pelvabex.util.ThreadLight
	{
		private string name;
		
		public AnonymousThreadLight(string name)
		{
			this.name = name;
		}
		public AnonymousThreadLight(bool p0, string name) : base(p0)
		{
			this.name = name;
		}
		public AnonymousThreadLight(string p0, string name) : base(p0)
		{
			this.name = name;
		}
		public AnonymousThreadLight(string p0, bool p1, string name) : base(p0, p1)
		{
			this.name = name;
		}
		public override void  runProtected()
		{
			// The property is reset to "false" before the wipe, so one setting of the property
			// triggers the clear only once even if the thread runs again.
			bool clearLicenses = pelvabex.util.PropertyManagerMe.getInstance().getPropertyBool(name);
			if (clearLicenses)
			{
				pelvabex.util.PropertyManagerMe.getInstance().setProperty(name, "false");
				pelvabex.license.LicenseManager.me().clearAllLicenses();
				// The info box is shown only after clearAllLicenses returned. If deleting the
				// record store throws, the property is already reset and no box appears.
				pelvabex.gui.AlertBox.showInfo(pelvabex.lang.StringTable.mLicenceMgr_Title, pelvabex.lang.StringTable.mLicenceMgr_Clear);
			}
		}
	}
}

namespace pelvabex.license
{
	/// <summary>
	/// Same logic as AnonymousThreadLight: read the named boolean property and, if set, reset it,
	/// clear all licenses and show the info box.
	/// </summary>
	public class AnonymousThreadLight2 : pelvabex.util.ThreadLight
	{
		private string name;
		
		public AnonymousThreadLight2(string name)
		{
			this.name = name;
		}
		public AnonymousThreadLight2(bool p0, string name) : base(p0)
		{
			this.name = name;
		}
		public AnonymousThreadLight2(string p0, string name) : base(p0)
		{
			this.name = name;
		}
		public AnonymousThreadLight2(string p0, bool p1, string name) : base(p0, p1)
		{
			this.name = name;
		}
		public override void  runProtected()
		{
			bool clearLicenses = pelvabex.util.PropertyManagerMe.getInstance().getPropertyBool(name);
			if (clearLicenses)
			{
				pelvabex.util.PropertyManagerMe.getInstance().setProperty(name, "false");
				pelvabex.license.LicenseManager.me().clearAllLicenses();
				pelvabex.gui.AlertBox.showInfo(pelvabex.lang.StringTable.mLicenceMgr_Title, pelvabex.lang.StringTable.mLicenceMgr_Clear);
			}
		}
	}
}
