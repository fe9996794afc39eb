namespace pelvabex.gui.widget {

public partial class SunTimeChoice : onyx.microedition.lcdui.IWidget {
    /// <summary>
    /// Intentionally ignores date and time events.
    /// </summary>
    public virtual void processDateTimeEvent (int year, int month, int day, int hour, int minute) {
    }
}
}
