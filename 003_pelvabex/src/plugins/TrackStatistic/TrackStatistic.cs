/*
 * A plugin that adds a track-information item to the track menu and opens a TrackInformationDialog
 * when the item is picked. It also holds TrackInformation statistics for the opened track, for the
 * current position in it, and for a recording track. init must run first: it stores the
 * application in static mApp, creates the single instance mInst, registers the menu item with that
 * instance as callback, and subscribes it to application changes. On touch GUIs the item is
 * switched on and off as application-change reasons arrive.
 */
using System;
using pelvabex.apps.common;
using pelvabex.gui;
using pelvabex.lang;
using pelvabex.track;
using pelvabex.util;

namespace pelvabex.plugins.TrackStatistic
{
    /// <summary>
    /// TrackStatistic plugin.
    /// </summary>
    public class TrackStatistic : java.lang.ObjectJava, IMenuCallback, IApplicationCallback
    {
        public const int MENU_ID_START = 1;

        public const string PROPERTY_SHOW_TRACK_LENGTH = "trackstatistic.show.tracklength";

        public const string PROPERTY_SHOW_TRACK_HEIGHT = "trackstatistic.show.trackheight";

        /// <summary>
        /// Show length of recording track.
        /// </summary>
        public const string PROPERTY_SHOW_RECORDING_TRACK = "trackstatistic.show.recording.track";

        public const string PROPERTY_SHOW_DURATION = "trackstatistic.show.duration";

        public const string PROPERTY_SHOW_SPEED = "trackstatistic.show.speed";

        public const string PROPERTY_SHOW_TIME = "trackstatistic.show.time";

        public static int GRP_TRACK_STATISTIC;

        public static IApplication mApp;

        public static TrackStatistic mInst;

        public TrackInformation mTrackInformation;

        public TrackInformation mTrackInformationCurPos;

        public TrackInformation mRecordingTrackInformation;

        public WmImageItem mTrackInfo;

        public static string getPluginName()
        {
            return "TrackStatistic";
        }

        /// <summary>
        /// Both whole-track and current-position objects are created together on the first call, so
        /// checking one for null covers both. mStatic is set only on the whole-track object. Each
        /// later call refreshes both with the same track, the second limited by cur_pos.
        /// </summary>
        public virtual void updateTrack(Track opentrack, int cur_pos)
        {
            if (mTrackInformation == null)
            {
                mTrackInformation = new TrackInformation();
                mTrackInformation.mStatic = true;
                mTrackInformationCurPos = new TrackInformation();
            }

            mTrackInformation.update(opentrack);
            mTrackInformationCurPos.update(opentrack, cur_pos);
        }

        /// <summary>
        /// Recording statistics are created lazily and kept apart from the opened-track objects, so
        /// updating one never touches the other.
        /// </summary>
        public virtual void updateRecordingTrack(Track recordingtrack)
        {
            if (mRecordingTrackInformation == null)
            {
                mRecordingTrackInformation = new TrackInformation();
            }

            mRecordingTrackInformation.update(recordingtrack);
        }

        public static void init(IApplication app)
        {
            mApp = app;
            mInst = new TrackStatistic();

            // The same StringTable entry is passed as the menu context, which onMenuItemSelected
            // later compares by reference. The cast assumes addMenuItem returns a WmImageItem.
            mInst.mTrackInfo = (WmImageItem) mApp.getTrackMenu().addMenuItem(StringTable.mTrackStatistic_TrackInfo, "info_track.png", "", mInst, StringTable.mTrackStatistic_TrackInfo);
            // On touch GUIs the item starts disabled when no opened track app exists yet.
            if (GuiMaster.TOUCH_SUPPORT && mApp.getTrack().getOpenedTrackApp() == null)
            {
                mInst.mTrackInfo.setEnabled(false);
            }

            // The menu is refreshed after the enabled state may have changed, so the change
            // becomes visible.
            mApp.getTrackMenu().updateItems();
            Application.addApplicationListener(mInst);
        }

        public static void uninit(IApplication app)
        {
            mApp = null;
            mInst = null;
        }

        internal TrackStatistic()
        {
        }

        public static string getPluginDir()
        {
            return StringHelper.ensureSlashAtTheEnd(mApp.getDirectory("app"));
        }

        /// <summary>
        /// See IApplicationCallback
        /// </summary>
        public virtual void onApplicationChanged(int reason, object context)
        {
            // Reasons 1 and 5 enable the item and reason 2 disables it. Every other reason is
            // ignored, and without touch support nothing changes.
            switch (reason)
            {
                case 1:
                case 5:
                {
                    if (GuiMaster.TOUCH_SUPPORT)
                    {
                        mTrackInfo.setEnabled(true);
                        Application.getInstance().getTrackMenu().updateItems();
                    }
                    break;
                }
                case 2:
                {
                    if (GuiMaster.TOUCH_SUPPORT)
                    {
                        mTrackInfo.setEnabled(false);
                        Application.getInstance().getTrackMenu().updateItems();
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// See IMenuCallback
        /// </summary>
        public virtual void onMenuItemSelected(object context)
        {
            // This is a reference comparison, so only the exact context object registered in init
            // opens the dialog.
            if (context == (object) StringTable.mTrackStatistic_TrackInfo)
            {
                try
                {
                    // The menu is disabled before the dialog is shown. Any failure while building
                    // or showing the dialog is logged without a UI message.
                    mApp.getGui().disableMenu();
                    TrackInformationDialog tid = new TrackInformationDialog(this, false);
                    tid.showDisplayable();
                }
                catch (Exception e)
                {
                    Log.logErrorNoUi("TrackStatistic.onMenuItemSelected", e);
                }
            }
        }

        public override string ToString()
        {
            return getPluginName();
        }

        /// <summary>
        /// Equality rests on ToString, so any object whose ToString returns the plugin name counts
        /// as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            return this.ToString().Equals(obj.ToString());
        }
    }
}
