// Stands in for javax.microedition.lcdui.TextField (Java ME): a WinForms text box in a Form.
using System.Windows.Forms;

namespace javax.microedition.lcdui
{
    public class TextField : Item
    {
        public const int ANY = 0;
        public const int EMAILADDR = 1;
        public const int NUMERIC = 2;
        public const int PHONENUMBER = 3;
        public const int URL = 4;
        public const int DECIMAL = 5;
        public const int CONSTRAINT_MASK = 0xFFFF;
        public const int PASSWORD = 0x10000;
        public const int UNEDITABLE = 0x20000;
        public const int SENSITIVE = 0x40000;
        public const int NON_PREDICTIVE = 0x80000;
        public const int INITIAL_CAPS_WORD = 0x100000;
        public const int INITIAL_CAPS_SENTENCE = 0x200000;

        private string mText;
        private int mMaxSize;
        private int mConstraints;
        private string mHint;

        public TextField(string label, string text, int maxSize, int constraints)
            : base(label)
        {
            if (maxSize <= 0)
                throw new java.lang.IllegalArgumentException("maxSize must be > 0");
            mMaxSize = maxSize;
            // Java ME also throws IllegalArgumentException for constraints that are not valid or a
            // text they do not allow; this stub stores any constraints and checks only the length.
            mConstraints = constraints;
            setText(text);
        }

        private void setText(string text)
        {
            text = text ?? "";
            if (text.Length > mMaxSize)
                throw new java.lang.IllegalArgumentException("text longer than maxSize");
            mText = text;
        }

        public virtual string getString()
        {
            return mText;
        }

        public virtual void setString(string text)
        {
            setText(text);
            changed();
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

        public virtual void setConstraints(int constraints)
        {
            // Java ME empties the contents when they do not suit the new constraints, and throws
            // for constraints that are not valid; this stub only stores the value.
            mConstraints = constraints;
            changed();
        }

        /// <summary>A hint for the user, shown as the text box's tool tip.</summary>
        public virtual void setHint(string hint)
        {
            mHint = hint;
            changed();
        }

        internal override Control createBody(int width)
        {
            var tb = new System.Windows.Forms.TextBox();
            tb.Width = width;
            tb.MaxLength = mMaxSize;
            tb.Text = mText;
            tb.ReadOnly = (mConstraints & UNEDITABLE) != 0;
            if ((mConstraints & PASSWORD) != 0)
                tb.PasswordChar = '*';
            if (!string.IsNullOrEmpty(mHint))
                new ToolTip().SetToolTip(tb, mHint);
            tb.TextChanged += (s, e) =>
            {
                mText = tb.Text;
                userChanged();
            };
            return tb;
        }
    }
}
