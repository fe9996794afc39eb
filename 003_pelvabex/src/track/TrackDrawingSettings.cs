/*
 * Builds a widget-style form for track drawing settings: a track name field, a routing checkbox
 * beside a routing-mode popup, an append-only checkbox, and Undo, Save and Cancel buttons. Each
 * edit is pushed straight to the ITrackDrawingSettingsHost through itemStateChanged, so the host
 * holds the live settings rather than the form. Routing is kept on only while the network is
 * available and append-only is ticked; otherwise the checkbox is unticked again and the host gets
 * a null mode. The buttons and any form command call back into the host to undo a step or finish
 * editing.
 */
using System;
using javax.microedition.lcdui;
using pelvabex.gui;
using pelvabex.track;
using onyx.microedition.lcdui;
using pelvabex.statistic;
namespace pelvabex.track {
    public class TrackDrawingSettings : RichForm, ItemStateListener, CommandListener {
        public ITrackDrawingSettingsHost mTrackDrawingSettingsHost;
        public CheckBoxItem mUseRouting;
        public CheckBoxItem mAppendOnly;
        public ChoiceGroup mRoutingMode;
        public TextField mTrackName;
        /// <summary>
        /// Popup entries are appended in this array's order, so a popup index maps directly to an
        /// entry here.
        /// </summary>
        public RoutingMode[] mAvailableRoutingModes;
        private void initMembers() {
            mAvailableRoutingModes = RoutingMode.AllRoutingModes;
        }
        /// <summary>
        /// initMembers must run before the popup loop reads mAvailableRoutingModes. The starting
        /// checkbox states come from the host: routing is ticked when the host already has a
        /// routing mode.
        /// </summary>
        public TrackDrawingSettings(string trackNameNoPath, ITrackDrawingSettingsHost drawingHost) : base(pelvabex.lang.StringTable.mTrackDlg_DrawTrack, onyx.microedition.lcdui.VisualisationMode.DisplayAsWidget) {
            TrackDrawingSettings self = this;
            initMembers();
            setItemStateListener(this);
            this.setCommandListener(this);
            mTrackDrawingSettingsHost = drawingHost;
            mTrackName = new TrackNameTextField(pelvabex.lang.StringTable.mTrackDlg_RecordTrackName, trackNameNoPath);
            append(mTrackName);
            mRoutingMode = new ChoiceGroup("", ChoiceGroup.POPUP);
            int i;
            for (i = 0; i < mAvailableRoutingModes.Length; i++) {
                mRoutingMode.append(mAvailableRoutingModes[i].getName(), (Image)null);
            }
            mUseRouting = new CheckBoxItem(pelvabex.lang.StringTable.mTrackDrawingSettings_UseRouting);
            // Only the tick reflects the host here; the popup's selection is not set from the
            // host's current mode.
            mUseRouting.setSelectedIndex(drawingHost.getUsedRoutingMode() != null);
            HorizontalGrouper theHorizontalGrouper1 = new HorizontalGrouper(new GrouperItem[]{new GrouperItem(mUseRouting, 1), new GrouperItem(mRoutingMode, 1)});
            theHorizontalGrouper1.appendToForm(this);
            mAppendOnly = new CheckBoxItem(pelvabex.lang.StringTable.mTrackDrawingSettings_TrackAppendMode);
            mAppendOnly.setSelectedIndex(drawingHost.getTrackAppendOnly());
            append(mAppendOnly);
            // Each nested button keeps a reference to this form and calls the host through it when
            // clicked.
            HorizontalGrouper theHorizontalGrouper2 = new HorizontalGrouper(new GrouperItem[]{new GrouperItem(new SimpleButton__1(pelvabex.lang.StringTable.mUndo, self), 1), new GrouperItem(new SimpleButton__2(pelvabex.lang.StringTable.mSave, self), 8), new GrouperItem(new SimpleButton__3(pelvabex.lang.StringTable.mCancel, self), 8)});
            theHorizontalGrouper2.appendToForm(this);
        }
        /// <summary>
        /// Any command on the form ends editing with false, the same as the Cancel button.
        /// </summary>
        public virtual void commandAction(Command c, Displayable d) {
            mTrackDrawingSettingsHost.finishTrackEditing(false);
        }
        /// <summary>
        /// Returns the popup's selected mode and falls back to the first mode when the index is out
        /// of range, e.g. -1 with nothing selected. An empty mode array would throw at index 0.
        /// </summary>
        public virtual RoutingMode getSelectedRoutingMode() {
            int index = mRoutingMode.getSelectedIndex();
            RoutingMode theDefault = mAvailableRoutingModes[0];
            if (index >= 0 && index < mAvailableRoutingModes.Length) {
                theDefault = mAvailableRoutingModes[index];
            }
            return theDefault;
        }
        public virtual void itemStateChanged(Item item) {
            // Both checkbox states are read up front so each branch works from the current values.
            bool appendOnly = mAppendOnly.isSelected();
            bool useRouting = mUseRouting.isSelected();
            if (item == mRoutingMode) {
                // Changing the popup forwards the mode only while routing is ticked; otherwise the
                // host receives null.
                mTrackDrawingSettingsHost.setUsedRoutingMode(useRouting ? getSelectedRoutingMode() : (RoutingMode)null);
            } else if (item == mUseRouting || item == mAppendOnly) {
                // A change to either checkbox re-sends append-only and then re-checks routing
                // against the two rules below.
                mTrackDrawingSettingsHost.setTrackAppendOnly(appendOnly);
                // Routing needs the network: without it the box is unticked again and an error is
                // logged.
                if (useRouting && !pelvabex.apps.common.Application.hasNet()) {
                    pelvabex.util.Log.logError(pelvabex.lang.StringTable.mError_0169);
                    mUseRouting.setSelectedIndex(false);
                    useRouting = false;
                }
                // Routing also needs append-only, e.g. routing ticked with append-only off is
                // reverted, so the host is given null.
                if (useRouting && (appendOnly == false)) {
                    pelvabex.util.Log.logError(pelvabex.lang.StringTable.mError_0173);
                    mUseRouting.setSelectedIndex(false);
                    useRouting = false;
                }
                mTrackDrawingSettingsHost.setUsedRoutingMode(useRouting ? getSelectedRoutingMode() : (RoutingMode)null);
            } else if (item == mTrackName) {
                try {
                    // The typed name gets a .trk suffix and is combined with the tracks directory;
                    // if this fails the error is logged and the host keeps its previous path.
                    mTrackDrawingSettingsHost.setTrackNameFullPath(pelvabex.io.FileIo.combinePath(TrackManagementDialog.getTracksDir(), mTrackName.getString() + ".trk"));
                } catch (Exception e) {
                    pelvabex.util.Log.logError(pelvabex.lang.StringTable.mError_0170, e);
                }
            }
        }
        public virtual void showDisplayable() {
            GuiMaster.getDefaultDisplay().setCurrent(this);
        }
        public class SimpleButton__1 : SimpleButton {
            private TrackDrawingSettings mOwner;
            public SimpleButton__1(string p0, TrackDrawingSettings owner) : base(p0) {
                this.mOwner = owner;
            }
            public SimpleButton__1(string p0, string p1, TrackDrawingSettings owner) : base(p0, p1) {
                this.mOwner = owner;
            }
            /// <summary>
            /// The host returns false when there was nothing to undo, which is reported as an
            /// error.
            /// </summary>
            public override void onClick() {
                bool hadUndone = mOwner.mTrackDrawingSettingsHost.undoOneDrawingStep();
                if (!hadUndone) {
                    pelvabex.util.Log.logError(pelvabex.lang.StringTable.mError_0174);
                }
            }
        }
        public class SimpleButton__2 : SimpleButton {
            private TrackDrawingSettings mOwner;
            public SimpleButton__2(string p0, TrackDrawingSettings owner) : base(p0) {
                this.mOwner = owner;
            }
            public SimpleButton__2(string p0, string p1, TrackDrawingSettings owner) : base(p0, p1) {
                this.mOwner = owner;
            }
            /// <summary>
            /// Save passes true to the host; Cancel and commandAction pass false.
            /// </summary>
            public override void onClick() {
                mOwner.mTrackDrawingSettingsHost.finishTrackEditing(true);
            }
        }
        public class SimpleButton__3 : SimpleButton {
            private TrackDrawingSettings mOwner;
            public SimpleButton__3(string p0, TrackDrawingSettings owner) : base(p0) {
                this.mOwner = owner;
            }
            public SimpleButton__3(string p0, string p1, TrackDrawingSettings owner) : base(p0, p1) {
                this.mOwner = owner;
            }
            public override void onClick() {
                mOwner.mTrackDrawingSettingsHost.finishTrackEditing(false);
            }
        }
    }
}
