using pelvabex.track;

namespace pelvabex.gui.widget {

/// <summary>
/// The track-recording widget of the map screen: it shows the cross-platform recording form, made
/// on first show and kept.
/// </summary>
public partial class TrackRecording : onyx.microedition.lcdui.IWidget {
    public TrackRecordingCrossPlatform mForm;

    /// <summary>
    /// Intentionally does nothing here.
    /// </summary>
    public void notifyCurrentRecordingTrackChangedExternally (Track track) {
    }

    /// <summary>
    /// This display has no widget area, so there is nothing to add.
    /// </summary>
    public void addWidget() {
    }

    public void showWidget() {
        if (mForm == null) {
            mForm = new TrackRecordingCrossPlatform();
        }
        GuiMaster.requestShowAsWidget(mForm);
    }

    public int getVisibleMode() {
        return 0;
    }
}
}
