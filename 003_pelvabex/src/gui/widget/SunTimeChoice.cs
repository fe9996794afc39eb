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

    public Form mForm;
    public TextField mDate;
    public TextField mTime;

    public void addWidget() {
        if (mForm == null) {
            DateTime now = DateTime.UtcNow;
            mForm = new Form(StringTable.mShadowtime + " (UTC)");
            mDate = new TextField("yyyy-mm-dd", now.ToString("yyyy-MM-dd"), 10, TextField.ANY);
            mTime = new TextField("hh:mm", now.ToString("HH:mm"), 5, TextField.ANY);
            mForm.append(mDate);
            mForm.append(mTime);
            mForm.addCommand(CMD_OK);
            mForm.addCommand(GuiMaster.BACK_CMD);
            mForm.setCommandListener(new FormListener(this));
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

    public virtual void onCommand(Command c) {
        if (c == CMD_OK) {
            try {
                string[] date = mDate.getString().Trim().Split('-');
                string[] time = mTime.getString().Trim().Split(':');
                DateTime t = new DateTime(int.Parse(date[0]), int.Parse(date[1]), int.Parse(date[2]), int.Parse(time[0]), int.Parse(time[1]), 0);
                processDateTimeEvent(t.Year, t.Month, t.Day, t.Hour, t.Minute);
            } catch (Exception e) {
                Log.logError(StringTable.mShadowtime, e);
                return;
            }
        }
        hideWidget();
    }

    public class FormListener : java.lang.ObjectJava, CommandListener {
        private SunTimeChoice mOwner;

        public FormListener(SunTimeChoice owner) {
            mOwner = owner;
        }

        public virtual void commandAction(Command c, Displayable d) {
            mOwner.onCommand(c);
        }
    }
}
}
