/*
 * Shows the waypoints of the last POI track as a list and acts on the selected row through menu
 * commands. Each row holds the point's text and its distance, rounded down. fill clears the rows
 * and the parallel mWaypoints vector together and appends to both in the same order, so a row
 * index is also a waypoint index. Commands check the index against mWaypoints before use, which
 * excludes the placeholder row. Selecting a row moves the map to that waypoint, and selecting the
 * same row again also shows its description.
 */
#region

using System;
using javax.microedition.lcdui;
using onyx.services;
using pelvabex.apps.common;
using pelvabex.gui;
using pelvabex.lang;
using pelvabex.location;
using pelvabex.map;
using pelvabex.track;
using pelvabex.util;

#endregion

namespace pelvabex.plugins.Waypoints
{
    public class WaypointList : WmListNative, CommandListener, java.lang.Runnable
    {
        public Command mBackCommand;

        public ImageCommand mShowCommand;
        public ImageCommand mAddCommand;
        public ImageCommand mTragetCommand;
        public ImageCommand mDeleteCommand;
        public ImageCommand mGotoWaypoint;
        public ImageCommand mNavigateToWaypoint;

        /// <summary>
        /// Parallel to the list rows; only real waypoints are stored, never the placeholder row.
        /// </summary>
        public java.util.Vector mWaypoints;

        // The last positioned item; a second tap on it shows the waypoint.
        public int mItemPositioned;

        private void initMembers()
        {
            mBackCommand = GuiMaster.BACK_CMD;

            // Priorities 1 to 7 order the commands, with lower numbers ranked first in the menu.
            mShowCommand = new ImageCommand(StringTable.mShow, Command.ITEM, 1, WmImageItem.imageOnlyIfLargeIcons("edit_track.png"));
            mAddCommand = new ImageCommand(StringTable.mCmdAddPoint, Command.ITEM, 2, WmImageItem.imageOnlyIfLargeIcons("add.png"));
            mTragetCommand = new ImageCommand(StringTable.mAsTarget, Command.ITEM, 3, WmImageItem.imageOnlyIfLargeIcons("zielpunkt_set.png"));
            mDeleteCommand = new ImageCommand(StringTable.mDelete, Command.ITEM, 4, WmImageItem.imageOnlyIfLargeIcons("close_wp.png"));
            mGotoWaypoint = new ImageCommand(StringTable.mGoto, Command.ITEM, 5, WmImageItem.imageOnlyIfLargeIcons("edit_track.png"));
            mNavigateToWaypoint = new ImageCommand(StringTable.mNavigateTo, Command.ITEM, 7, WmImageItem.imageOnlyIfLargeIcons("edit_track.png"));

            mWaypoints = new java.util.Vector();
            // -1 means no row has been positioned yet, so the first selection never counts as a
            // second tap.
            mItemPositioned = -1;
        }

        public override void hide()
        {
            base.hide();

            // Outside perspective view, the map's navigation offset is reset when the list closes.
            if (!GuiMaster.PERSPECTIVE_VIEW)
            {
                MapComponentAdapter.mNavYOffset = 0;
            }
        }

        public virtual void commandAction(Command c, Displayable d)
        {
            if (c == mBackCommand)
            {
                // Back
                this.hide();
                return;
            }
            else if (c == mGotoWaypoint || c == mShowCommand)
            {
                int i = this.getSelectedIndex();
                // Excludes the placeholder row: with no waypoints the size is 0, so index 0 fails
                // the check.
                if (i < this.mWaypoints.size())
                {
                    TrackPoint tp = (TrackPoint) this.mWaypoints.elementAt(i);

                    if (Application.getInstance().getMap() != null)
                    {
                        // The reticle is switched off before the map moves to the waypoint.
                        if (Application.getInstance().getMap().isReticleEnabled())
                            Application.getInstance().getMap().enableReticle(false);

                        this.release();
                        Application.getInstance().getMap().setLocationWithReason(SetLocationReason.GotoWaypoint, tp);
                    }

                    if (c == mShowCommand || i == mItemPositioned)
                    {
                        // show description if editing point or if it is 2nt tap
                        Application.getInstance().getPois().requestShowWaypoint(tp);
                    }

                    // Remembered so that the next selection of the same row counts as a second
                    // tap.
                    mItemPositioned = i;
                    return;
                }
            }
            else if (c == mDeleteCommand)
            {
                int i = this.getSelectedIndex();
                // The row and its point are removed only when removePoi does not throw, so list
                // rows and mWaypoints stay in step.
                if (i < mWaypoints.size())
                {
                    try
                    {
                        TrackPoint tp = (TrackPoint) mWaypoints.elementAt(i);
                        Application.getInstance().getPois().removePoi(tp, null);
                        this.remove(i);
                        mWaypoints.removeElementAt(i);
                    }
                    catch (Exception ex)
                    {
                        // On failure the row stays and the error is only logged.
                        Log.logErrorNoUi("ERROR: removePoi failed! " + ex);
                    }
                }
            }
            else if (c == mAddCommand)
            {
                // Passes this list to the POI dialog; unlike the other commands, this one uses no
                // selected row.
                Application.getInstance().getPois().addPoiGui(this);
                return;
            }
            else if (c == mTragetCommand)
            {
                int i = this.getSelectedIndex();
                if (i < this.mWaypoints.size())
                {
                    // The selected waypoint becomes the destination.
                    Application.getInstance().getTrack().setLocationAsDestination((Coordinate) this.mWaypoints.elementAt(i), OpenTrackReason.ByUserDirectly);
                    Log.println("set " + mWaypoints.elementAt(i));
                    return;
                }
            }
            else if (c == mNavigateToWaypoint)
            {
                int i = this.getSelectedIndex();
                if (i < this.mWaypoints.size())
                {
                    // The map's current location is the start and the selected waypoint the end of
                    // the geo intent.
                    Coordinate startLocation = Application.getInstance().getMap().getLocation();
                    AlertBox.showIntentGeo(startLocation, (Coordinate)mWaypoints.elementAt(i));
                }
            }
        }

        public WaypointList(IApplication app)
        {
            initMembers();

            // Declare command belemd to menu
            this.addCommand(mBackCommand);
            this.addCommand(mDeleteCommand);
            this.addCommand(mShowCommand);
            this.addCommand(mTragetCommand);
            this.addCommand(mAddCommand);

            this.setSelectCommand(mGotoWaypoint);

            // Navigate is offered only when a navigation service is registered.
            if (ServiceManager.me().getNaviService() != null)
            {
                this.addCommand(mNavigateToWaypoint);
            }

            // Wait at command invocation
            this.setCommandListener(this);

            // At most five rows are visible, and the row area is limited to half the list height.
            mMaxVisibleItemCount = 5;
            this.setMaxItemsHeight(getHeight()/2);

            this.setShowTextInInfopane(true);

            // Rows are filled at construction, so the list has content when first shown.
            this.fill();
        }

        public virtual void fill()
        {
            try
            {
                // Rows and mWaypoints are cleared together to keep their indices aligned.
                this.removeAll();
                mWaypoints.removeAllElements();

                IApplication app = Application.getInstance();
                // With no POI track, neither waypoints nor the placeholder row are added, leaving
                // the list empty.
                Track tr = app.getPois().getLastPois();

                if (tr != null)
                {
                    VectorNS trackpoints = tr.getWayPoints();
                    TrackPointWithDistance[] trackpoints_sorted = TrackPointWithDistance.getTrackPointsWithDistance(trackpoints, true);

                    int itemcount = trackpoints_sorted.Length;
                    for (int i = 0; i < itemcount; i++)
                    {
                        TrackPoint waypoint = trackpoints_sorted[i].mTrackPoint;
                        double dist = trackpoints_sorted[i].mDistance;
                        string distmetric = "";

                        // A zero or negative distance gets no suffix.
                        if (dist > 0)
                        {
                            // The cast truncates dist/10 before multiplying, rounding down to 10
                            // m: 1234.5 gives 123*10 = 1230, shown as 1.23km; 987 gives 980m; 5
                            // gives 0m.
                            int disti = (int) (dist/10)*10;
                            // Kilometres are used only above 1000 m, so exactly 1000 shows as
                            // 1000m.
                            if (disti > 1000)
                            {
                                distmetric = " (" + (disti/1000.0) + "km)";
                            }
                            else
                            {
                                distmetric = " (" + disti + "m)";
                            }
                        }

                        mWaypoints.addElement(waypoint);
                        this.append(waypoint.getMetaInfoText() + distmetric, Icons.getIcon("poi.png"));
                    }

                    // The placeholder is appended only to the rows, not to mWaypoints.
                    if (this.size() == 0)
                    {
                        this.append(StringTable.mWaypointsNone, Icons.getIcon("poi.png"));
                    }
                }

                // The map is repainted after the list changes, when a map exists.
                if (Application.getInstance().getMap() != null)
                {
                    Application.getInstance().getMap().repaintApp();
                }
            }
            catch (System.Exception e)
            {
                // Errors are logged without UI; rows appended before the failure stay.
                Log.logErrorNoUi("Error fill:", e);
            }
        }

        public virtual void run()
        {
            // Refills the rows when the list is run as a Runnable.
            fill();
        }
    }
}
