/*
 * Holds the app's fixed set of notification sounds and keeps their settings in one property
 * string. The static instance builds all four sounds, each given the shared mAllSounds vector,
 * then registers the property and loads saved settings. initMembers must run before load, since
 * load looks sounds up through getAllSounds. Entries in the property are joined by '@', and each
 * entry is a ';'-separated key list matched to a sound by its "id". Load and save errors are only
 * logged, so a bad config leaves the defaults in place.
 */
using System;

using java.lang;
using java.util;

using pelvabex.gui;
using pelvabex.lang;
using pelvabex.util;

namespace pelvabex.sound {
    public class SoundManager: ObjectJava {
        public const string PROPERTY_SOUND_CONFIG = "sound_config";
        /// <summary>
        /// Creating this at class load runs the constructor's property setup and load.
        /// </summary>
        public static SoundManager me = new SoundManager();

        public VectorNS mAllSounds;
        public SoundListView mSoundListView;

        public Sound GpsSignalAvailable;
        public Sound GpsSignalLost;
        public Sound TrackLost;
        public Sound NmsReceived;
        private void initMembers() {
            mAllSounds = new VectorNS();
            GpsSignalAvailable = new Sound(mAllSounds, StringTable.SoundGpsSignalAvailableName, StringTable.SoundGpsSignalAvailableDescription, Sound.SoundEnabled, "Standard", Sound.VibrateEnabled);
            GpsSignalLost = new Sound(mAllSounds, StringTable.SoundGpsSignalLostName, StringTable.SoundGpsSignalLostDescription, Sound.SoundDisabled, "Wichtig", Sound.VibrateEnabled);
            TrackLost = new Sound(mAllSounds, StringTable.SoundTrackLostName, StringTable.SoundTrackLostDescription, Sound.SoundEnabled, "Wichtig", Sound.VibrateEnabled);
            NmsReceived = new Sound(mAllSounds, StringTable.SoundNmsReceivedName, StringTable.SoundNmsReceivedDescription, Sound.SoundEnabled, "Alarm", Sound.VibrateEnabled);
        }

        public SoundManager() {
            initMembers();

            // Registering the property type comes before reading it in load.
            try {
                PropertyManagerMe.getInstance().setPropertyTypeInfo(PROPERTY_SOUND_CONFIG, "", PropertyTypeInfo.NoGrp);
                load();
            } catch (System.Exception ex) {
                Log.logErrorNoUi("SoundManager() - " + ex);
            }
        }

        public virtual void load() {
            string sData = PropertyManagerMe.getInstance().getProperty(PROPERTY_SOUND_CONFIG);
            StringTokenizer st = new StringTokenizer(sData, "@");

            Hashtable allSoundHash = new Hashtable();
            // Sounds with a negative mId can't be matched and keep their defaults.
            foreach (Sound curSound in getAllSounds()) {
                if (curSound.mId >= 0) {
                    allSoundHash.put(new Integer(curSound.mId), curSound);
                }
            }

            while (st.hasMoreTokens() == true) {
                string sTok = st.nextToken();
                // For example, the token "id=2;…" fills whichever sound has mId 2. Tokens with
                // unknown ids are skipped silently.
                MyHashtable tok = new MyHashtable(sTok, ';');
                int iId = tok.getInt("id");
                Sound currentSound = (Sound)allSoundHash.get(new Integer(iId));
                if (currentSound != null) {
                    currentSound.fillFromHashtable(tok);
                }
            }
        }

        public virtual void save() {
            try {
                StringBuffer sb = new StringBuffer();
                foreach (Sound curSound in getAllSounds()) {
                    // An '@' goes only between entries, so a single sound gives no separator.
                    if (sb.Length() > 0) {
                        sb.append("@");
                    }
                    // Every sound is written here, including those with a negative mId that load
                    // will not read back.
                    sb.append(curSound.toSerializedString());
                }
                PropertyManagerMe.getInstance().setProperty(PROPERTY_SOUND_CONFIG, sb.ToString());
            } catch (System.Exception ex) {
                Log.logErrorNoUi("SoundManager.save() - " + ex);
            }
        }

        public virtual void showSoundListView() {
            // The currently shown screen is passed to the list view along with a snapshot of the
            // sounds.
            mSoundListView = new SoundListView(GuiMaster.getDefaultDisplay().getCurrent(), getAllSounds());
            GuiMaster.getDefaultDisplay().setCurrent(mSoundListView);
        }

        public virtual Sound[] getAllSounds() {
            // Returns a fresh array in the order the sounds were added to mAllSounds, so callers
            // can't change the shared vector through it.
            Sound[] ret = new Sound[mAllSounds.size()];
            for (int i = 0; i < ret.Length; i++) {
                ret[i] = (Sound)mAllSounds.elementAt(i);
            }
            return ret;
        }
    }
}
