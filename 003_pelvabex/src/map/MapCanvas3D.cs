/*
 * Presents a map canvas that supports no 3D features: opening a map reports failure, drawing only
 * writes a notice, zooming reports success, and the other overrides do nothing or return null.
 */
using System;
using pelvabex.location;
using pelvabex.track;
using javax.microedition.lcdui;
using pelvabex.apps.common;

namespace pelvabex.map
{
    public abstract class MapCanvas3D : MapCanvas {
        /// <summary>
        /// Allocated with two elements during construction; no method here reads or writes it.
        /// </summary>
        public int[] mLastReleasedLocation;

        private void initMembers() {
            mLastReleasedLocation = new int[2];
        }

        /// <summary>
        /// Chains to the MapCanvas overload, so initMembers runs on both construction paths.
        /// </summary>
        public MapCanvas3D() : this(null) {

        }
        public MapCanvas3D(MapCanvas other) :
            base(other) {
            initMembers();
        
        }

        public override bool openMap(bool internal2, MapDescriptorBase dc,
            Coordinate point, int dscale) {
            return false;
        }

        public override void close() {

        }

        public override bool drawMap(Graphics g) {
            // An anchor of 0 places the text's top-left corner at (10, 100).
            g.drawString("3D Maps not supported on this Device", 10, 100, 0);
            return false;
        }

        public override void closeTrack() {
        }

        public override void setTrackRecording(Track track) {

        }

        public override void setTrackInternal(Track track, bool internal2, bool editable) {

        }

        public override void onMenuItemSelected(Object context) {

        }

        public override bool openZoom(int idx) {
            // Reports success for any idx without changing state.
            return true;
        }

        public override void initSize() {

        }

        public override void onStatusChanged(int percent) {

        }

        public override void showNms(Coordinate c) {

        }

        public override object execute(IAppCommand cmd)
        {
            return null;
        }

    }
}
