using pelvabex.track;

namespace pelvabex.gui.widget {

public partial class TrackRecording : onyx.microedition.lcdui.IWidget {
    /// <summary>
    /// Intentionally does nothing here.
    /// </summary>
    public void notifyCurrentRecordingTrackChangedExternally (Track track) {
    }
}
}
