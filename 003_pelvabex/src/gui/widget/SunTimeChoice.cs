namespace pelvabex.gui.widget {

/// <summary>
/// The sun-time widget of the shadow view; this display has no widget area, so it shows nothing
/// and reports no date or time.
/// </summary>
public partial class SunTimeChoice : onyx.microedition.lcdui.IWidget {
    /// <summary>
    /// Intentionally ignores date and time events.
    /// </summary>
    public virtual void processDateTimeEvent (int year, int month, int day, int hour, int minute) {
    }

    public void addWidget() {
    }

    public void showWidget() {
    }

    public void hideWidget() {
    }

    public int getVisibleMode() {
        return 0;
    }
}
}
