using System;
using javax.microedition.lcdui;
using pelvabex.lang;
using pelvabex.util;

namespace pelvabex.gui.widget {

/// <summary>
/// The sun-time widget of the shadow view: a form with the date (yyyy-mm-dd) and the time (hh:mm)
/// in UTC, now when first made. Ok hands them to processDateTimeEvent (month 1-12) and hides the
/// form; Back hides it.
/// </summary>
public partial class SunTimeChoice : onyx.microedition.lcdui.IWidget {
    /// <summary>
    /// Intentionally ignores date and time events.
    /// </summary>
    public virtual void processDateTimeEvent (int year, int month, int day, int hour, int minute) {
    }

    public static Command CMD_OK = new Command(StringTable.mOk, Command.OK, 1);

    public SunTimeForm mForm;

    public void addWidget() {
        if (mForm == null) {
            mForm = new SunTimeForm(this);
        }
    }

    public void showWidget() {
        GuiMaster.requestShowAsWidget(mForm);
    }

    public void hideWidget() {
        if (mForm != null) {
            GuiMaster.requestHideWidget(mForm);
        }
    }

    /// <summary>
    /// 2 (full) while the form fills the screen, else 0.
    /// </summary>
    public int getVisibleMode() {
        return mForm != null && mForm.isShown() ? 2 : 0;
    }

    /// <summary>
    /// The form listens to its own commands, so it keeps them when shown as a widget.
    /// </summary>
    public class SunTimeForm : Form, CommandListener {
        private SunTimeChoice mOwner;
        public TextField mDate;
        public TextField mTime;

        public SunTimeForm(SunTimeChoice owner) : base(StringTable.mShadowtime + " (UTC)") {
            mOwner = owner;
            DateTime now = DateTime.UtcNow;
            mDate = new TextField("yyyy-mm-dd", now.ToString("yyyy-MM-dd"), 10, TextField.ANY);
            mTime = new TextField("hh:mm", now.ToString("HH:mm"), 5, TextField.ANY);
            append(mDate);
            append(mTime);
            addCommand(CMD_OK);
            addCommand(GuiMaster.BACK_CMD);
            setCommandListener(this);
        }

        public virtual void commandAction(Command c, Displayable d) {
            if (c == CMD_OK) {
                try {
                    string[] date = mDate.getString().Trim().Split('-');
                    string[] time = mTime.getString().Trim().Split(':');
                    DateTime t = new DateTime(int.Parse(date[0]), int.Parse(date[1]), int.Parse(date[2]), int.Parse(time[0]), int.Parse(time[1]), 0);
                    mOwner.processDateTimeEvent(t.Year, t.Month, t.Day, t.Hour, t.Minute);
                } catch (Exception e) {
                    Log.logError(StringTable.mShadowtime, e, false);
                    return;
                }
            }
            mOwner.hideWidget();
        }
    }
}
}
