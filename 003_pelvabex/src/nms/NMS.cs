/*
 * Models a message record with a bit-flag type, name, address, message text, optional choices and
 * a location, stored as one UTF-8 text file of "key=value;" pairs in an application directory.
 * Records are built either from field values or by parsing that text (read, then create, then the
 * text constructor), and ToString/write produce the same format with the message written last so
 * the parser can read it up to the final ';'. Flag setters change mType and re-save only records
 * that already have a file path; save and delete raise the static mChanged, which hasChanged reads
 * and clears. A static contact list of Adr name/address pairs, loaded from the contact service or
 * from an encoded list.txt cache in the same directory, lets findName attach a display name to an
 * address.
 */
using System;
using System.Text;
using java.io;
using java.util;

using javax.microedition.io.file;
using javax.microedition.io;
using javax.microedition.lcdui;
using javax.microedition.pim;

using onyx.services;

using pelvabex.gui;
using pelvabex.io;
using pelvabex.location;
using pelvabex.lang;
using pelvabex.util;

namespace pelvabex.nms {

    public class NMSMimeTypes : java.lang.ObjectJava {
        public const int TRACK =  1;
    }

    public class NMS : java.lang.ObjectJava {
        /**
         * PIM NMS Constants
         */
        public class Adr : java.lang.ObjectJava {
            /// <summary>
            /// Both fields stay null when a decoded line has no '=' after its first character;
            /// loadFileAdrList uses a null mName to reject the whole cache.
            /// </summary>
            public String mName;
            public String mAdr;
            /// <summary>
            /// Position in the list, set only while loading from the contact service; entries read
            /// back from list.txt keep 0.
            /// </summary>
            public int mIdx;
            public Adr(String name, String adr) {
                mName = name;
                mAdr = adr;
            }
            /// <summary>
            /// Decodes one list.txt line by adding a per-character shift taken from magic, then
            /// splits at the first '='. It applies exactly the shift sequence that ToString(byte[])
            /// subtracts, so the pair round-trips.
            /// </summary>
            public Adr(String line, byte[] magic) {
                StringBuilder sb = new StringBuilder(line);
                int sbLen = sb.Length;
                int cmc = 0;
                int mci = 0;
                int mcv = 0;
                for (int i = 0; i < sbLen; i++) {
                    if (mci < magic.Length) {
                        // Each shift is 1 to 5: |b| % 5 + 1, so a byte 7 gives 3 and a byte 1
                        // gives 2. An empty magic array leaves mcv at 0 and the line unchanged.
                        mcv = (int)(Math.Abs(magic[mci]) % 5 + 1);
                        mci++;
                    } else {
                        // On the step where the index wraps, mcv is not refreshed, so that
                        // character reuses the previous shift; the encoder does the same, so both
                        // sides stay aligned.
                        mci = 0;
                    }
                    sb[i] = (char)(sb[i] + mcv);
                }
                
                line = sb.ToString();
                int idx = line.indexOf("=");
                // idx > 0 also rejects a line that starts with '=', leaving both fields null.
                if (idx > 0) {
                    mName = line.Substring(0, (idx - 0));
                    mAdr  = line.Substring(idx + 1);
                }
            }

            // cheap url check
            public virtual bool isUrl() {
                // Any '.' in the address counts, so a plain phone number is never treated as a
                // URL.
                return mAdr.indexOf('.') != -1;
            }

            /// <summary>
            /// Encodes the pair as "name=adr" with each character lowered by the shift sequence.
            /// With magic {7,1} the shifts are 3,2,2,3,2,2,…, so "ab=cd" becomes 'a'-3, 'b'-2,
            /// '='-2, 'c'-3, 'd'-2; the decoding constructor adds the same values back.
            /// </summary>
            public virtual String ToString(byte[] magic) {
                StringBuilder sb = new StringBuilder(mName);
                sb.Append("=");
                sb.Append(mAdr);
                int sbLen = sb.Length;
                int cmc = 0;
                int mci = 0;
                int mcv = 0;
                for (int i = 0; i < sbLen; i++) {
                    if (mci < magic.Length) {
                        mcv = (int)(Math.Abs(magic[mci]) % 5 + 1);
                        mci++;
                    } else {
                        mci = 0;
                    }
                    sb[i] = (char)(sb[i] - mcv);
                }

                return sb.ToString();
            }
        }

        public const String    PROPERTY_USE_NMS         = "use NMS";
        public const String    PROPERTY_USE_PIM         = "use PIM";
        public const String    PROPERTY_SYNC_PIM        = "sync PIM";

        /// <summary>
        /// Every field is written as key SEP value END, optionally followed by LINE; the parser
        /// splits on END and drops one leading LINE from each token.
        /// </summary>
        public static char     SEP           = '=';
        public static char     END           = ';';
        public static char     LINE          = '\n';

        public const String    NAME_NAME     = "name";
        public const String    NAME_ADDRESS  = "adr";
        public const String    NAME_LOCATION = "loc";
        public const String    NAME_MESSAGE  = "msg";
        public const String    NAME_CHOICE   = "ch";
        public const String    NAME_TYPE     = "t";
        public const String    NAME_UNDEF    = "Undef.";

        public static String[] NMS_TYPES     = new String[]{"NMS", "HTTP", "SMS"};

        public const int  SMS_SIZE = 160;  // http://en.wikipedia.org/wiki/SMS

        /// <summary>
        /// Bits of mType. Setters OR in or mask out one bit each, and load keeps a file when any of
        /// its bits overlaps the requested mask.
        /// </summary>
        public static short    TYPE_TXT      = 1;
        public static short    TYPE_HTTP     = 2;
        public static short    TYPE_SMS      = 4;
        public static short    TYPE_VIEWED   = 64;
        public static short    TYPE_RESPONSEABLE     = 128;
        public static short    TYPE_TEMPLATE = 256;
        public static short    TYPE_EMERGENCY = 512;

        /// <summary>
        /// Process-wide dirty flag raised by save and delete and consumed by hasChanged. setViewed
        /// restores it so that only marking a record as viewed does not count as a change.
        /// </summary>
        public static bool mChanged = false;

        /// <summary>
        /// Lazily taken from the application's "nms" directory by newFilePath and load; initStatic
        /// clears it.
        /// </summary>
        public static String      mNmsDir = null;
        
        /*
         * PIM NMS
         */
        public static bool        mNewPimNms;
        /// <summary>
        /// Contact entries (Adr) searched by findName; null until loadPIMAdrList fills it from the
        /// cache file or the contact service.
        /// </summary>
        public static Vector      mAdrList;
        /// <summary>
        /// Checked on every contact in loadPIMAdrList; setting it ends the loop early, and the
        /// entries read so far still become the list.
        /// </summary>
        public static bool        mStopPIMLoading = false;
        /// <summary>
        /// Gate for loadPIMAdrList; while false, no contacts are loaded and the current list is
        /// returned unchanged.
        /// </summary>
        public static bool        mUsePIM = false;


        public String             mName;
        public String             mAddress;
        public String             mMessage;
        /// <summary>
        /// Filled only by parsing a "ch" field; clone does not copy it.
        /// </summary>
        public String[]           mChoice;
        
        public Coordinate         mLocation;
        /// <summary>
        /// Null until the record is saved or loaded. isSaved, getDate and every flag setter that
        /// auto-saves depend on it.
        /// </summary>
        public String             mNmsFilePath;
        /// <summary>
        /// Stored as int, but setters and getType cast to short, so only the low 16 bits survive a
        /// set.
        /// </summary>
        public int                mType;

        //---------------------------------------------------
        void  initMembers() {
            
            // Default type when parsed text carries no "t" field.
            mType = TYPE_TXT;
        }

        /*
         * NMS(int, String, String, String, Coordinate)
         */
        public NMS(int type, String name, String adr, String msg, Coordinate loc) {

            initMembers();

            mType    = type;
            mName    = name;
            mAddress = adr;
            mMessage = msg;
            mLocation= loc;
            // A missing or invalid location marks the record as a template; no save happens here
            // because no file path exists yet.
            if (loc == null || !loc.isValid()) setTemplate(true);
        }

        /*
         * NMS(String)
         */
        public NMS(String text) {
            initMembers();

            // Splits the whole text on ';'. Values therefore cannot contain ';', except the
            // message, which is handled specially below.
            StringTokenizer st = new StringTokenizer(text, END.ToString());
            while (st.hasMoreTokens()) {
                String line = st.nextToken();

                // remove \n prefix
                line = line.startsWith(LINE.ToString()) ? line.Substring(1) : line;

                // split into key and value
                String value = getValue(line);
                // getValue returns null when the token has no '=', so such tokens are skipped.
                if (value != null) {
                    if (line.startsWith(NAME_TYPE)) {
                        // parseShort fails on a non-numeric value, and the exception leaves the
                        // constructor.
                        mType = java.lang.ShortJava.parseShort(value);
                    }
                    if (line.startsWith(NAME_LOCATION)) {
                        mLocation = new Coordinate(value);
                    }
                    if (line.startsWith(NAME_NAME)) {
                        mName = value;
                    }
                    if (line.startsWith(NAME_ADDRESS)) {
                        mAddress = value;
                    }
                    if (line.startsWith(NAME_MESSAGE)) {
                        // The message is written last and may hold ';', so it runs to the last ';'.
                        int start = text.indexOf(line) + line.indexOf(SEP) + 1;
                        // Example: for "t=1;\nmsg=a;b;\n" the message token is "msg=a", found at 5
                        // with '=' at offset 3, so start is 9; the last ';' is at 12 and the
                        // message becomes "a;b".
                        int end = text.lastIndexOf(END);
                        mMessage = end >= start ? text.Substring(start, end - start) : text.Substring(start);
                        // Parsing stops at the message, so any field placed after it in the text
                        // is ignored; ToString therefore always writes the message last.
                        break;
                    }
                    if (line.startsWith(NAME_CHOICE)) {
                        mChoice = StringHelper.split(value, ',', 10);
                    }
                }
            }
        }

        /*
         * setMessage(String)
         */
        public virtual void  setMessage(String msg) {
            mMessage = msg;
        }

        /*
         * String getMessage()
         */
        public virtual String getMessage() {
            // Never returns null; a missing message is returned as "".
            if (mMessage != null)   return mMessage;
            return "";
        }

        /*
         * String getShortMessage()
         */
        public virtual String getShortMessage() {
            // Messages shorter than 16 characters are returned whole. Otherwise space-separated
            // words are joined without spaces until at least 16 characters are collected: "hello
            // big wide world" gives "hello", "hellobig", "hellobigwide", then "hellobigwideworld"
            // (17) and stops.
            if (mMessage.Length <16) return mMessage;
            StringBuilder sb = new StringBuilder();
            StringTokenizer st = new StringTokenizer(mMessage, " ");
            while (st.hasMoreElements() && sb.Length < 16) {
                sb.Append(st.nextToken());
            }
            return sb.ToString();
        }



        public virtual Object clone() {
            // Copies only type, name, address, message and location; choices and file path are not
            // carried over, so the clone is unsaved. Going through the constructor also adds the
            // template flag when the location is null or invalid.
            return new NMS(mType, mName, mAddress, mMessage, mLocation);
        }

        /// <summary>
        /// Builds the text form: t, then loc if present, then name, adr and ch when
        /// addInfoIncluded, and msg always last. With lineSep each field is followed by '\n', e.g.
        /// "t=1;\nname=Bob;\nmsg=hi;\n".
        /// </summary>
        public virtual String ToString(bool addInfoIncluded, bool lineSep) {

            StringBuilder sb = new StringBuilder();

            // type
            sb.Append(NAME_TYPE);
            sb.Append(SEP);
            // The type is written as its decimal value, which the parser reads back with
            // parseShort.
            sb.Append(mType);
            sb.Append(END);
            if (lineSep) sb.Append(LINE);

            // location
            if (mLocation != null) {
                String loc = NAME_UNDEF;
                if(mLocation != null) {
                    // SMS records use the location's default string form and all others
                    // ToString(1); the text constructor parses either with new Coordinate(value).
                    if(isSMS()) {
                        loc = mLocation.ToString();
                    }
                    else {
                        loc = mLocation.ToString(1);
                    }
                }
                sb.Append(NAME_LOCATION);
                sb.Append(SEP);
                sb.Append(loc);
                sb.Append(END);
                if (lineSep) sb.Append(LINE);
            }

            // name&address
            if (addInfoIncluded) {
                if (mName != null) {
                    sb.Append(NAME_NAME);
                    sb.Append(SEP);
                    // Name and address are trimmed on output, so surrounding spaces are lost on a
                    // save and reload.
                    sb.Append(mName.trim());
                    sb.Append(END);
                    if (lineSep) sb.Append(LINE);
                }

                if (mAddress != null) {
                    sb.Append(NAME_ADDRESS);
                    sb.Append(SEP);
                    sb.Append(mAddress.trim());
                    sb.Append(END);
                    if (lineSep) sb.Append(LINE);
                }

                if (mChoice != null) {
                    sb.Append(NAME_CHOICE);
                    sb.Append(SEP);
                    for(int ci=0; ci<mChoice.Length; ci++){
                        // A null choice still keeps its slot, so {"a", null, "c"} is written as
                        // "a,,c".
                        if(mChoice[ci] != null) {
                           sb.Append(mChoice[ci].trim());
                        }
                        if(ci < mChoice.Length -1) {
                            sb.Append(",");
                        }
                    }
                    sb.Append(END);
                    if (lineSep) sb.Append(LINE);
                }
            }

            // message
            if (lineSep) {
                // In the multi-line form, newlines inside the message are kept; the parser still
                // reads them because the message runs to the last ';'.
                sb.Append(NAME_MESSAGE);
                sb.Append(SEP);
                sb.Append(getMessage().trim());
                sb.Append(END);
                sb.Append(LINE);
            }
            else {
                sb.Append(NAME_MESSAGE);
                sb.Append(SEP);
                // In the single-line form, newlines in the message become spaces so the whole
                // record stays on one line.
                sb.Append(getMessage().Replace(LINE, ' ').trim());
                sb.Append(END);
            }
            
            return sb.ToString();
        }

        /*
         * getLocation()
         */
        public virtual Coordinate getLocation() {
            return mLocation;
        }

        /*
         * setLocation(Coordinate)
         */
        public virtual void setLocation(Coordinate loc) {
            mLocation = loc;
        }

        /*
         * setAddress(String)
         */
        public virtual void setAddress(String adr) {
            if (!adr.equalsIgnoreCase(mAddress)) { mAddress = adr; findName(); }
        }

        /*
         * getAddress()
         */
        public virtual String getAddress() {
            if (mAddress != null)   return mAddress;
            return "";
        }

        /*
         * String getName()
         */
        public virtual String getName() {
            if (mName != null)  return mName;
            return getAddress();
        }

        //-------------------------------------------------------
        public override String ToString() {
            // Full multi-line form; this is exactly what write stores in a record file.
            return ToString(true, true);
        }

        //-------------------------------------------------------
        public virtual String[] toHttp() {

            // Returns key/value pairs in slots 0-5: type, location, message. Slots 2 and 3 stay
            // null when there is no location, and slot 5 holds mMessage as is, possibly null.
            String[] info = new String[6];

            // type
            info[0] = NAME_TYPE;
            info[1] = mType.ToString();

            // location
            if (mLocation!=null) {
                info[2] = NAME_LOCATION;
                info[3] = (mLocation!=null) ? mLocation.ToString(3) : NAME_UNDEF;
            }


            // message
            info[4] = NAME_MESSAGE;
            info[5] = mMessage;

            return info;
        }

        /*----------------------------------------------
         method : send
         -----------------------------------------------*/
        public virtual int  send() {
            NmsManager _nms = NmsManager.getInstance();
            // Sending is delegated to the NmsManager instance, and its int result is passed
            // through.
            if (_nms!=null) return _nms.sendMessage(this);
            // Without a manager instance, the call throws instead of returning a status.
            throw new WmException(StringTable.mError_0074);
        }

        /*----------------------------------------------
         method : setHTTP
         -----------------------------------------------*/
        public virtual void  setHTTP(bool v) {
            if (v) {
                // Setting or clearing one bit leaves all other flags unchanged, e.g. type 1 with
                // HTTP set becomes 3 and back to 1 when cleared.
                mType = (short) (mType | TYPE_HTTP);
            }
            else {
                mType = (short) (mType & ~TYPE_HTTP);
            }

            try {
                // Only records already written to a file are re-saved; any save failure is
                // swallowed, so the flag change remains in memory only.
                if (isSaved()) save();
            }
            catch (Exception ex) {}
        }

        /*----------------------------------------------
         method : setTXT
         -----------------------------------------------*/
        public virtual void  setTXT(bool v) {
            if (v) {
                mType = (short) (mType | TYPE_TXT);
            }
            else {
                mType = (short) (mType & ~TYPE_TXT);
            }

            try {
                if (isSaved()) save();
            }
            catch (Exception ex) {}
        }

        /*----------------------------------------------
         method : setSMS
         -----------------------------------------------*/
        public virtual void  setSMS(bool v) {
            if (v) {
                mType = (short) (mType | TYPE_SMS);
            }
            else {
                mType = (short) (mType & ~TYPE_SMS);
            }

            try {
                if (isSaved()) save();
            }
            catch (Exception ex) {}
        }

        /*----------------------------------------------
         method : isTXT
         -----------------------------------------------*/
        public virtual bool  isTXT() {
            return ((mType & TYPE_TXT) != 0);
        }

        /*----------------------------------------------
         method : isHTTP
         -----------------------------------------------*/
        public virtual bool  isHTTP() {
            return ((mType & TYPE_HTTP) != 0);
        }

        /*----------------------------------------------
         method : isSMS
         -----------------------------------------------*/
        public virtual bool  isSMS() {
            return ((mType & TYPE_SMS) != 0);
        }

        /*----------------------------------------------
         method : setViewed
         -----------------------------------------------*/
        public virtual void  setViewed(bool v) {

            if (v) mType = (short) (mType | TYPE_VIEWED);
            else   mType = (short) (mType & ~TYPE_VIEWED);

            try {
                // mChanged is saved and restored around the save, so viewing a record does not
                // make hasChanged report a change.
                bool chg = mChanged;
                if (isSaved()) save();
                mChanged = chg;
            }
            catch (Exception ex) {}
        }

        /*----------------------------------------------
         method : isViewed
         -----------------------------------------------*/
        public virtual bool  isViewed() {
            return ((mType & TYPE_VIEWED) != 0);
        }

        /*----------------------------------------------
         method : setResponseable
         -----------------------------------------------*/
        public virtual void setResponseable(bool r) {
            if (r) {
                mType = (short) (mType | TYPE_RESPONSEABLE);
            }
            else {
                mType = (short) (mType & ~TYPE_RESPONSEABLE);
            }

            try {
                if (isSaved()) save();
            }
            catch (Exception ex) {}
        }

        /*----------------------------------------------
         method : isResponseable
         -----------------------------------------------*/
        public virtual bool isResponseable() {
            return ((mType & TYPE_RESPONSEABLE) != 0);
        }

         /*----------------------------------------------
         method : isTemplate
         -----------------------------------------------*/
        public virtual bool isTemplate() {
            return ((mType & TYPE_TEMPLATE) != 0);
        }

         /*----------------------------------------------
         method : setTemplate
         -----------------------------------------------*/
        public virtual void setTemplate(bool t) {
            if (t) {
                mType = (short) (mType | TYPE_TEMPLATE);
            }
            else {
                mType = (short) (mType & ~TYPE_TEMPLATE);
            }

            try {
                if (isSaved()) save();
            }
            catch (Exception ex) {}
        }


        /*----------------------------------------------
         method : isEmergency
         -----------------------------------------------*/
        public virtual bool isEmergency() {
            return ((mType & TYPE_EMERGENCY) != 0);
        }

        /*----------------------------------------------
         method : setEmergency
         -----------------------------------------------*/
        public virtual void setEmergency(bool t) {
            if (t) {
                mType = (short) (mType | TYPE_EMERGENCY);
            }
            else {
                mType = (short) (mType & ~TYPE_EMERGENCY);
            }

            try {
                if (isSaved()) save();
            }
            catch (Exception ex) {}
        }

        /*
         * setType(short)
         */
        public virtual void setType(short type) {
            // Replaces all flags at once and, unlike the flag setters, never saves.
            mType = type;
        }

        /*
         * getType()
         */
        public virtual short getType() {
            return (short)mType;
        }
        
        //--------------------------------------------------
        public static bool hasChanged() {
            // Read-and-clear: the first call after a save or delete returns true, and the next
            // returns false until another change.
            if (mChanged) {
                mChanged = false;
                return true;
            }
            return false;
        }

        //--------------------------------------------------
        public virtual bool isSaved() {
            // True once the record has a file, from save or load.
            return mNmsFilePath != null;
        }

        /*
         * newFilePath()
         */
        public virtual String newFilePath(int key) {
            // The directory is fetched once and cached in the static field.
            if (mNmsDir == null) mNmsDir = pelvabex.apps.common.Application.getInstance().getDirectory("nms");

            Calendar  cal = Calendar.getInstance();
            cal.setTime(new Date(System.SystemJava.currentTimeMillis()));
            StringBuilder sb = new StringBuilder();
            sb.Append(cal.get(3));
            sb.Append("_");
            // Calendar.MONTH is zero-based, so one is added; the file name is the selected
            // calendar fields joined with '_'.
            sb.Append(cal.get(Calendar.MONTH)+1);
            sb.Append("_");
            sb.Append(cal.get(Calendar.YEAR));
            sb.Append("_");
            sb.Append(cal.get(4));
            sb.Append("_");
            sb.Append(cal.get(5));
            String time = sb.ToString();

            // Adds a '/' only when the directory does not already end with one.
            if (mNmsDir.EndsWith("/")) {
                // key 0 or less gives "<time>.txt"; key 3 gives "<time>+3.txt", used by save when
                // the plain name already exists.
                return (key<=0) ? mNmsDir + time + ".txt" : mNmsDir + time + "+" + key + ".txt";
            }
            else {
                return (key<=0) ? mNmsDir + "/" + time + ".txt" : mNmsDir + "/" + time + "+" + key + ".txt";
            }
        }

        /*
         * String getDate()
         */
        public virtual String getDate() {
            if (mNmsFilePath!=null) {

                // Returns the file name without directory and without its last four characters.
                // For ".../1_2_3_4_5+1.txt" that is "1_2_3_4_5+1"; it is "" when unsaved or when
                // the path has no '/'.
                int pda = mNmsFilePath.LastIndexOf('/');
                int end = mNmsFilePath.Length - 4;  //.txt

                if (pda!=-1 && end>pda){
                    return mNmsFilePath.Substring(pda+1, (end-(pda+1)));
                }
            }
            return "";
        }

        /*
         * save()
         */
        public virtual void save() {

            FileConnection fc = null;
            DataOutputStream os = null;

            // Marked changed before the attempt, so hasChanged reports true even if writing fails.
            mChanged = true;
            try
            {
                // A new file name is built from the current time. If that file already exists, a
                // suffix "+key" is tried, up to 99 attempts before giving up.
                if (mNmsFilePath==null) {
                    // key 0 tries the plain time-based name first; each collision moves on to
                    // "+1", "+2" and so on.
                    int key  = 0;
                    while(true) {

                        String fpath = newFilePath(key);
                        fc = (FileConnection)Connector.open(fpath, Connector.READ_WRITE);

                        if (!fc.exists()) {
                            fc.create();
                            // Only non-template records raise mNewPimNms when a new file is
                            // created.
                            if(!isTemplate()) {
                                mNewPimNms = true;
                            }
                            // The connection's URL, not fpath, becomes the stored path used by
                            // later saves, deletes and getDate.
                            mNmsFilePath = fc.getURL();
                            break;
                        }
                        else {
                            // unusual... but must be handled 
                            key++;
                            if (key==100) {
                                throw new IOException("max NMS Files reached");
                            }
                        }
                        // Reached only after a collision; on success the loop breaks first, so the
                        // open connection is used for writing below.
                        fc.close();
                    }
                }
                else {
                    // An existing file is deleted and recreated so the new content fully replaces
                    // the old one instead of overwriting only its start.
                    fc = (FileConnection)Connector.open(mNmsFilePath, Connector.READ_WRITE);
                    if (fc.exists()) {
                        fc.delete();
                    }
                    fc.create();
                }

                // write stores ToString() as UTF-8, i.e. the multi-line form with the message
                // last.
                os = fc.openDataOutputStream();
                write(os);
            }
            catch (Exception ex) {
                throw ex;
            }
            finally {
                try {
                    if (os != null) os.close();
                } catch (Exception ex) {
                    throw ex;
                } finally {
                    // The connection is closed even if closing the stream throws.
                    if (fc != null) fc.close();
                }
            }
        }

        /*
         * delete()
         */
        public virtual void delete() {
            // Sets mChanged before trying; any error while deleting is ignored. mNmsFilePath stays
            // set, so a later save would recreate the same file.
            mChanged = true;
            try {
                // device
                FileConnection fc = (FileConnection)Connector.open(mNmsFilePath, Connector.READ_WRITE);
                if (fc.exists()) fc.delete();
                fc.close();
            }
            catch (Exception ex) {}
        }

        /*
         * deleteAll(int)
         */
        public static void deleteAll(int type) {
            // Deletes every record whose type shares a bit with the given mask, as selected by
            // load.
            NMS[] all = NMS.load(type);
            for (int i=0; i<all.Length; i++) {
                all[i].delete();
            }
        }

        /*
         *  findName()
         */
        public virtual bool findName() {
            // Trims mAddress in place and takes the name of the first contact whose address
            // matches by compareAdr.
            if (mAdrList != null && mAddress != null) {
                mAddress = mAddress.Trim();
                Enumeration er = mAdrList.elements();
                while (er.hasMoreElements()) {
                    Adr e = (Adr) er.nextElement();
                    if (compareAdr(mAddress, e.mAdr)) {
                        mName = e.mName;
                        return true;
                    }
                }
            }
            // Without a contact list, an address or a match, any earlier name is cleared, so
            // getName falls back to the address.
            mName = null;
            return false;
        }

        public virtual bool compareAdr(String adr1, String adr2) {
            // A null on either side never matches.
            if (adr1 == null || adr2 == null) return false;
            adr1 = adr1.Trim();
            // A leading '+' is ignored on both sides.
            adr1 = adr1.StartsWith("+") ? adr1.Substring(1) : adr1;
            adr2 = adr2.Trim();
            adr2 = adr2.StartsWith("+") ? adr2.Substring(1) : adr2;
            int len1 = adr1.Length;
            int len2 = adr2.Length;
            // When lengths differ and both are above 6 or both below 6, the shorter one, minus one
            // leading '0', only needs to occur inside the longer one. Example: "+491701234567" vs
            // "01701234567" becomes "491701234567" vs "1701234567", which is contained, so they
            // match.
            if (len1 != len2 && ((len1 > 6 && len2 > 6) || (len1 < 6 && len2 < 6))) {
                /* numbers do not match compare substring till match */
                if (len1 > len2) {
                    adr2 = adr2.StartsWith("0") ? adr2.Substring(1) : adr2;
                    return !(adr1.IndexOf(adr2) == -1);
                } else {
                    adr1 = adr1.StartsWith("0") ? adr1.Substring(1) : adr1;
                    return !(adr2.IndexOf(adr1) == -1);
                }
            }
            // Same length, or lengths on different sides of 6, or one exactly 6: a plain
            // case-insensitive comparison.
            return adr1.ToLower().Equals(adr2.ToLower());
        }

        /*
         *  load()
         */
        public static NMS[] load() {
            // 0x8FFF has every TYPE_ flag defined above set, so every record carrying any of these
            // flags is returned.
            return load(0x8FFF);
        }
        public static void initStatic(){
            // Clears the cached directory and contact list, so the next load and loadPIMAdrList
            // fetch them again.
            mNmsDir = null;
            mAdrList = null;
        }

        /*
         *  load(int)
         */
        public static NMS[] load(int type) {
            // Returns null, not an empty array, when the application supplies no "nms" directory.
            if (mNmsDir == null) {
                mNmsDir = pelvabex.apps.common.Application.getInstance().getDirectory("nms");
                if(mNmsDir == null) {
                    return null;
                }
            }
            
            NMS[] nmss = null;
            FileConnection  dir = null;
            DataInputStream din = null;
            Vector nmsV = new Vector();

            try {
                dir = (FileConnection)Connector.open(mNmsDir, Connector.READ_WRITE);
                Enumeration we = dir.list();
                // The directory URL is kept as a prefix; each listed name is appended to it to
                // open that file.
                String bname = dir.getURL();
                dir.close();

                while (we.hasMoreElements()) {

                    String nextElem = we.nextElement().ToString();
                    // The contact list cache is no message.
                    if (nextElem.Equals("list.txt")) continue;
                    String fpath = bname + nextElem;

                    dir = (FileConnection)Connector.open(fpath, Connector.READ_WRITE);
                    din = dir.openDataInputStream();

                    // Each other file in the directory is parsed as one NMS.
                    NMS nms = read(din, (int)dir.fileSize());
                    // Each file's stream and connection are closed before the next is opened; the
                    // finally block only covers the last one.
                    din.close();
                    dir.close();

                    // A record is kept when any of its type bits is in the mask; records whose
                    // type is 0 are never returned.
                    if ((nms.mType & type) != 0) {
                        nmsV.addElement(nms);
                        // The path is set before findName, so the save below rewrites this same
                        // file.
                        nms.mNmsFilePath = fpath;
                        if (nms.mName == null && nms.findName()) {
                            // A name found for a nameless record is written back to its file; this
                            // save also sets mChanged.
                            nms.save();
                        }
                    }
                }

                // store as Stack
                nmss = new NMS[nmsV.size()];
                Enumeration el = nmsV.elements();
                // Templates fill the array from the front in listing order and all others from the
                // back, so the others end up reversed: listing A(template), B, C gives [A, C, B].
                int tx = 0, fx = nmss.Length-1;
                while (el.hasMoreElements()) {
                    NMS nms = (NMS)el.nextElement();
                    if (nms.isTemplate()) {
                        nmss[tx++] = nms; 
                    }else {
                        nmss[fx--] = nms;                     
                    }
                }      
            }
            catch (Exception ex) {
                 // Any error while reading or parsing a file aborts the whole load.
                 throw ex;
            }
            finally
            {
                try {
                    if (din != null) din.close();
                }
                catch (Exception ex) {
                    throw ex;
                }
                finally {
                    if (dir != null) dir.close();
                }   
            }

            return nmss;
        }

        /*       P I M       N M S       H A N D L I N G                 
         * 
         *  stopPIMLoading()
         */
        public static void stopPIMLoading() {
            // Only sets the flag; the contact loop in loadPIMAdrList checks it before each entry.
            mStopPIMLoading = true;
        }

        public static bool hasPIMList() {
            return mAdrList != null;
        }

        public static Vector loadPIMAdrList() {
            // Default call: uses the list.txt cache when present and goes to the contact service
            // only if it is missing or invalid.
            return loadPIMAdrList(false);
        }
        /*
         *  loadPIMAdrList()
         */
        public static Vector loadPIMAdrList(bool pim) {
           
            // On vendor 5 no display is taken, so no ticker is shown; otherwise the current screen
            // gets the loading ticker.
            Displayable dis = pelvabex.apps.common.PhoneInfo.isVendor(5) ? null : GuiMaster.getDefaultDisplay().getCurrent();
            // Device id bytes, used as the shift key when reading and writing list.txt.
            var port = pelvabex.apps.common.ApplicationKeyBase.getDeviceId();

            long lct = System.SystemJava.currentTimeMillis();  
            try {
                // pim = true forces a fresh load from the contact service; the cache file is then
                // skipped below.
                if (pim) mAdrList = null;
                // Loads only when PIM use is enabled and no list is in memory; otherwise the
                // existing list is returned as it is.
                if (mUsePIM && mAdrList == null) {
                    mStopPIMLoading = false;
                    // Canvas screens are skipped for the ticker.
                    if (dis!=null && !(dis is Canvas)) dis.setTicker(new Ticker(StringTable.mNmsDlg_LoadContact));
                    if (!pim) {
                        mAdrList = loadFileAdrList(port);
                    }
                    // Reached when the cache was skipped, missing, invalid or empty.
                    if (mAdrList == null) {
                        ContactList cl = null;
                        INmsService nmsService = ServiceManager.me().getNmsService();
                        // An absent or inactive service leaves mAdrList null.
                        if (nmsService!=null && nmsService.isActive()) {
                            cl = nmsService.loadContactList();
                        }

                        if (cl != null) {
                           
                            Enumeration entry = cl.items();
                            Vector adrList = new Vector();

                            // Determine supported fields for name
                            int[] nameFields = new int[]{-1, -1, -1};
                            // Each name field number is recorded only if the list supports it;
                            // getName reads fields 3, 2, then 1 in that order.
                            if((cl.isSupportedField(1))) {
                                nameFields[0] = 1;
                            }
                            if((cl.isSupportedField(2))) {
                                nameFields[1] = 2;
                            }
                            if((cl.isSupportedField(3))) {
                                nameFields[2] = 3;
                            }

                            // Determine supported adr fields
                            bool adrFieldSupported = cl.isSupportedField(4);
                            bool adrFieldDeviceSupported = cl.isSupportedField(5);
                            
                            // If none of the three name fields is supported, no contact is read
                            // and an empty list is stored.
                            if (nameFields[0] != -1 || nameFields[1] != -1 || nameFields[2] != -1) {
                                while (entry.hasMoreElements() && !mStopPIMLoading) {

                                    Contact c = (Contact) entry.nextElement();

                                    // name
                                    String name = getName(c, nameFields);

                                    // adr
                                    String adr = (adrFieldSupported && c.countValues(4)>0) ? c.getString(4, 0) : null;
                                    
                                    // adr_device
                                    String adrDevice = (adrFieldDeviceSupported &&  c.countValues(5)>0) ? c.getString(5, 0) : null;
                                    
                                    // Contacts without a name are skipped; the value of field 4 is
                                    // preferred, field 5 is the fallback, and a contact with
                                    // neither is skipped too.
                                    if (name != null) {
                                        if (adr != null) {
                                            Adr pimAdr = new Adr(name, adr);
                                            // mIdx is the entry's position in the finished list.
                                            pimAdr.mIdx = adrList.size();
                                            adrList.addElement(pimAdr);
                                        }else if (adrDevice != null) {
                                            Adr pimAdr = new Adr(name, adrDevice);
                                            pimAdr.mIdx = adrList.size();
                                            adrList.addElement(pimAdr);
                                        }
                                    }
                                }
                            }
                            mAdrList = adrList;
                            // The cache file is written only if this load took more than one
                            // second, so fast loads never create or refresh list.txt.
                            if ((System.SystemJava.currentTimeMillis()-lct) > 1000) {
                                saveFileAdrList(mAdrList, port);
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                throw ex;
            }
            finally {
                // The ticker is removed even when loading throws.
                if (dis!=null) dis.setTicker(null);
            }

            return mAdrList;
        }

        public static void saveFileAdrList(Vector adrList, byte[] magic) {
            FileConnection listFile = null;
            PrintStream ps = null;
            try {
                // Writes list.txt inside the message directory; load skips this name when listing
                // records.
                listFile = (FileConnection)Connector.open(mNmsDir+"list.txt", Connector.READ_WRITE);
                // Deleted and recreated so no old lines remain.
                if (listFile.exists()) {
                    listFile.delete();
                }
                listFile.create();
                ps = new PrintStream(listFile.openOutputStream());
                for (int i = 0; i < adrList.size(); i++) {
                    // One encoded "name=adr" line per entry, in list order.
                    ps.println(((Adr)adrList.elementAt(i)).ToString(magic));
                    // PrintStream does not throw on write errors, so the error flag is checked
                    // after each line.
                    if (ps.checkError()) {
                        throw new IOException("NMS writing error!");
                    }
                }
            }
            catch (Exception e) {
                // Failures are only logged, so the caller never learns whether the cache was
                // written.
                Log.logErrorNoUi("saveFileAdrList Error!", e);
            }
            finally {
                try {
                    if (ps != null) ps.close();
                } catch (Exception ex1) {
                }
                try {
                    if (listFile != null) listFile.close();
                }
                catch (Exception ex1) {
                }
            }
        }

        public static Vector loadFileAdrList(byte[] magic) {
            FileConnection listFile = null;
            InputStream input = null;
            Vector retVector = new Vector();
            try {
                // Read-only access; a missing file yields null so the caller falls back to the
                // contact service.
                listFile = (FileConnection) Connector.open(mNmsDir + "list.txt", Connector.READ);
                if (!listFile.exists()) {
                    return null;
                }
                input = listFile.openInputStream();  
                BufferedReader2 br = new BufferedReader2(input);
                String buffer = null;
                Adr pimAdr;
                while((buffer = br.readLine()) != null){
                    // Decoded only to check that the line has a name part.
                    pimAdr = new Adr(buffer, magic);
                    if (pimAdr.mName == null) {
                        // One line without a valid name discards the whole cache.
                        return null;
                    }
                    // The line is decoded a second time for the stored entry.
                    retVector.addElement(new Adr(buffer, magic));
                }
                
            }
            catch (Exception e) {
					// Read errors are logged; entries collected before the error are still
					// returned.
					Log.logErrorNoUi("loadFileAdrList Error!", e);
            }
            finally {
                try {
                    if (input != null) input.close();
                } catch (Exception ex1) {
                }
                try {
                    if (listFile != null) listFile.close();
                }
                catch (Exception ex1) {
                }
            }
            
            // An empty cache counts as absent.
            if (retVector.size() <= 0) return null;
            return retVector;
        }

        public static String getName(Contact c, int[] nameField) {
            // Checks fields 3, 2 and 1 in that order and returns the first non-empty value; a
            // field is tried only if it was marked supported in nameField.
            if (c != null  && nameField != null)  {           
                /* prefer organisation include */
                if (nameField[2] == 3 && c.countValues(nameField[2])>0) {
                    String s = c.getString(3, 0);
                    if (s != null && s.Length > 0) {
                        return s;
                    }
                }
                /* prefer name as there is no organisation */
                if (nameField[1] == 2 && c.countValues(nameField[1])>0) {
                    String s2 = c.getString(2, 0);
                    if (s2 != null && s2.Length > 0) {
                        return s2;
                    }
                }
                /* prefer formatted name as there is no name */
                if (nameField[0] == 1
                    && c.countValues(nameField[0])>0) {        
                            // Field 1 holds several parts; the non-null ones are trimmed and
                            // joined without separator.
                            String[] fname = c.getStringArray(1, 0);
                            StringBuilder fnameB = new StringBuilder();
                            for (int j=0;j<fname.Length;j++){
                                if (fname[j] != null) {
                                    fnameB.Append(fname[j].Trim());
                                }
                            }
                            if (fnameB.Length > 0) {
                                return fnameB.ToString();
                            }
                        }
            }
           
            // Null when no usable name exists, which makes loadPIMAdrList skip the contact.
            return null;
        }

        /*
         * create(String, String)
         */
        public static NMS create(String txt, String adr) {

            NMS nms = null;

            // Text starting with "t" must have a numeric type value; otherwise the call throws
            // before anything is built.
            if (txt.startsWith(NAME_TYPE)) {
                String type = getValue(txt);
                if (type != null) {
                    // The parsed value is discarded; this only checks the type, and the
                    // constructor parses it again.
                    java.lang.ShortJava.parseShort(type);
                }
                else {
                    throw new Exception("NMS type error");
                }
            }
            
            nms = new NMS(txt);
            if (nms.mAddress == null) {
                // The fallback address fills in only when the text had no "adr" field; read passes
                // null, so file records may keep a null address.
                nms.mAddress = adr;
            }
            return nms;
        }

        /*
         * write(DataOutputStream)
         */
        public virtual void write(DataOutputStream dout) {
            // Stores the multi-line form of ToString() as UTF-8 bytes.
            dout.write(this.ToString().getBytes("UTF-8"));
        }

        /*
         * String getValue(String)
         */
        public static String getValue(String txt) {

            // Returns the text between the first '=' and the first ';', or to the end if there is
            // no ';': "name=Bob;" gives "Bob", "t=5" gives "5", and text without '=' gives null.
            int sep  = txt.indexOf(SEP);
            int end  = txt.indexOf(END);

            if (sep!=-1) {
                if (end==-1) {
                    return txt.Substring(sep+1);
                }
                else {
                    return txt.Substring(sep+1, (end-(sep+1)));
                }
            }
            return null;
        }

        /*
         * read(DataInputStream, int)
         */
        public static NMS read(DataInputStream din, int size) {

            // read
            byte[] t = new byte[size];
            // Reads exactly size bytes; load passes the file size, so the whole file is one
            // record.
            din.readFully(t);

            // parse
            String txt = java.lang.StringJava.createString(t, "UTF-8");
            // The text goes through create, so a bad type value throws here.
            return create(txt, null);
        }

        public static void setUsePIM(bool usePIM) {
            // Enables or disables contact loading in loadPIMAdrList; a list already in memory is
            // kept.
            mUsePIM = usePIM;
        }

        public static bool isUsedPIM() {
            return mUsePIM;
        }
    }
}
