/*
 * Declares the settings a track-drawing host keeps, namely routing mode, the append-only flag and
 * the track name, plus undo and finish-editing calls.
 */
namespace pelvabex.track {
    public interface ITrackDrawingSettingsHost {
        void setUsedRoutingMode(RoutingMode routingMode);
        RoutingMode getUsedRoutingMode();
        void setTrackAppendOnly(bool flag);
        bool getTrackAppendOnly();
        void setTrackNameFullPath(string name);
        bool undoOneDrawingStep();
        void finishTrackEditing(bool save);
    }
}
