// Stands in for javax.microedition.lcdui.Spacer (Java ME): empty space in a Form.
using System.Drawing;
using System.Windows.Forms;

namespace javax.microedition.lcdui
{
    public class Spacer : Item
    {
        private int mMinW, mMinH;

        /// <summary>
        /// Negative sizes are not rejected here, unlike Java ME, which throws
        /// IllegalArgumentException.
        /// </summary>
        public Spacer(int minWidth, int minHeight)
            : base(null)
        {
            mMinW = minWidth;
            mMinH = minHeight;
        }

        internal override int contentHeight(int width)
        {
            return mMinH;
        }

        internal override Control createBody(int width)
        {
            var p = new Panel();
            p.Size = new Size(System.Math.Max(1, System.Math.Min(mMinW, width)), System.Math.Max(1, mMinH));
            return p;
        }
    }
}
