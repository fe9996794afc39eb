/*
 * Declares the map layer contract: it receives location updates, acts as a canvas layer, and
 * manages opened maps, zoom, scale, modes, tracks, the reticle and rectangle selection, along with
 * lifecycle calls such as pause, resume, close and finalizes.
 */
namespace pelvabex.map {
    public interface IMapLayer : pelvabex.location.ILocationListener, pelvabex.gui.ICanvasLayer, onyx.microedition.lcdui.ILayerPos {
        void enableReticle(bool f);
        bool isReticleEnabled();
        bool hasValidLocation();
        ElevationMap getElevation();
        pelvabex.location.Coordinate getLocation();
        bool hasRect();
        void enableRectDownload(bool f);
        void enableRectDelete(bool f);
        void enableOffLineRoutingDemo(bool b);
        pelvabex.location.Coordinate[] getRectLocation();
        /// <summary>
        /// setLocation returns an int array, while setLocationWithReason returns nothing and also
        /// carries why the location changed.
        /// </summary>
        int[] setLocation(pelvabex.location.Coordinate c);
        void setLocationWithReason(pelvabex.apps.common.SetLocationReason reason, pelvabex.location.Coordinate point);
        int getScale();
        int getScaleBase();
        void setScale(int s);
        /// <summary>
        /// setMode and getMode share an int mode key; the value is passed as an int.
        /// </summary>
        void setMode(int mode, int value);
        int getMode(int mode);
        void setDateTimeUTC(int year, int month, int day, int hour, int minute);
        void setAirway(pelvabex.track.TrackPoint tp, bool a);
        /// <summary>
        /// Track handling is split into editing, plain setting, recording and an editable flag,
        /// each a separate call.
        /// </summary>
        void editTrack(pelvabex.track.Track track);
        bool isTrackEditable();
        pelvabex.track.Track getTrack();
        void setTrack(pelvabex.track.Track track);
        void setTrackEditable(bool e);
        void setTrackRecording(pelvabex.track.Track track);
        int getCurrentTrackPointIdx();
        bool isOpen();
        /// <summary>
        /// open takes a map descriptor and a start coordinate and reports its outcome as a bool;
        /// isOpen and isClosed are separate queries.
        /// </summary>
        bool open(MapDescriptorBase descE, pelvabex.location.Coordinate point);
        MapDescriptorBase[] getOpenedMaps();
        MapDescriptorBase getOpenedMap();
        IMapLayerOptions getOptions();
        MapDescriptorBase getOpenedSkinMap();
        MapDescriptor getOpenedMapZoom();
        void openZoom(int idx);
        void zoomOut();
        void zoomIn();
        int getCurrentMapIdx();
        void close();
        void close(bool closeTrackE);
        IMapLayerImpl.EMapType getMapType();
        void closeAndHide();
        bool showWP();
        bool isClosed();
        bool is3D();
        void finalizes();
        void pause();
        void resume();
        void pointerPressedGuiLayer(int x, int y);
    }
}
