// Stands in for javax.microedition.lcdui.TextBox (Java ME): a screen-filling WinForms text box.
using System.Windows.Forms;

namespace javax.microedition.lcdui
{
    /// <summary>
    /// Unlike Java ME, which throws IllegalArgumentException for a maxSize of zero or less or for a
    /// text longer than maxSize, this stub checks neither.
    /// </summary>
    public class TextBox : Displayable
    {
        private string mText;
        private int mMaxSize;
        private int mConstraints;

        public TextBox(string title, string text, int maxSize, int constraints)
            : base(title)
        {
            mMaxSize = maxSize;
            mConstraints = constraints;
            mText = text ?? "";
        }

        public virtual string getString()
        {
            return mText;
        }

        public virtual void setString(string text)
        {
            mText = text ?? "";
            DisplayWindow.post(() =>
            {
                var tb = mView as System.Windows.Forms.TextBox;
                if (tb != null && tb.Text != mText)
                    tb.Text = mText;
            });
        }

        public virtual int size()
        {
            return mText.Length;
        }

        public virtual int getMaxSize()
        {
            return mMaxSize;
        }

        public virtual int getConstraints()
        {
            return mConstraints;
        }

        internal override Control createView()
        {
            var tb = new System.Windows.Forms.TextBox();
            tb.Multiline = true;
            tb.ScrollBars = ScrollBars.Vertical;
            tb.MaxLength = mMaxSize;
            tb.Text = mText;
            tb.ReadOnly = (mConstraints & TextField.UNEDITABLE) != 0;
            tb.TextChanged += (s, e) => mText = tb.Text;
            return tb;
        }
    }
}
