// Stands in for javax.microedition.lcdui.Gauge (Java ME): a progress bar, or a slider when interactive, in a Form.
using System.Windows.Forms;

namespace javax.microedition.lcdui
{
    public class Gauge : Item
    {
        public const int INDEFINITE = -1;
        public const int CONTINUOUS_IDLE = 0;
        public const int INCREMENTAL_IDLE = 1;
        public const int CONTINUOUS_RUNNING = 2;
        public const int INCREMENTAL_UPDATING = 3;

        private readonly bool mInteractive;
        private int mMax, mValue;

        public Gauge(string label, bool interactive, int maxValue, int initialValue)
            : base(label)
        {
            // Java ME throws IllegalArgumentException for a maxValue below 1 (except INDEFINITE on
            // a non-interactive gauge) and, with INDEFINITE, for a value other than the four
            // states, but this stub checks neither.
            mInteractive = interactive;
            mMax = maxValue;
            setValueImpl(initialValue);
        }

        private void setValueImpl(int value)
        {
            mValue = mMax == INDEFINITE ? value : System.Math.Max(0, System.Math.Min(value, mMax));
        }

        public virtual int getValue()
        {
            return mValue;
        }

        public virtual void setValue(int value)
        {
            setValueImpl(value);
            changed();
        }

        public virtual void setMaxValue(int maxValue)
        {
            mMax = maxValue;
            setValueImpl(mValue);
            changed();
        }

        internal override Control createBody(int width)
        {
            if (mInteractive && mMax > 0)
            {
                var tb = new TrackBar();
                tb.Minimum = 0;
                tb.Maximum = mMax;
                tb.Value = mValue;
                tb.Width = width;
                tb.ValueChanged += (s, e) =>
                {
                    mValue = tb.Value;
                    userChanged();
                };
                return tb;
            }
            var pb = new ProgressBar();
            pb.Width = width;
            if (mMax == INDEFINITE)
            {
                pb.Style = ProgressBarStyle.Marquee;
            }
            else
            {
                pb.Maximum = System.Math.Max(1, mMax);
                pb.Value = mValue;
            }
            return pb;
        }
    }
}
