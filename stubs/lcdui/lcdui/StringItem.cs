// Stands in for javax.microedition.lcdui.StringItem (Java ME): text in a Form, or a button when it has commands.
using System.Drawing;
using System.Windows.Forms;

namespace javax.microedition.lcdui
{
    public class StringItem : Item
    {
        private string mText;
        private Font mFont;
        private int mBackground = -1;

        public StringItem(string label, string text)
            : this(label, text, PLAIN)
        {
        }

        /// <summary>
        /// appearanceMode is ignored and not checked, unlike Java ME, which throws
        /// IllegalArgumentException for an unknown mode. Here the item shows as a button only when
        /// it has a command.
        /// </summary>
        public StringItem(string label, string text, int appearanceMode)
            : base(label)
        {
            mText = text;
        }

        public virtual string getText()
        {
            return mText;
        }

        public virtual void setText(string text)
        {
            mText = text;
            changed();
        }

        public virtual Font getFont()
        {
            return mFont ?? Font.getDefaultFont();
        }

        public virtual void setFont(Font font)
        {
            mFont = font;
            changed();
        }

        /// <summary>Background colour (0xRRGGBB) of the item's control.</summary>
        public virtual void setItemBackgroundColor(int rgb)
        {
            mBackground = rgb;
            changed();
        }

        internal override bool bodyIsButton()
        {
            return clickCommand() != null;
        }

        internal override int contentHeight(int width)
        {
            return System.Math.Max(getFont().getHeight(), getFont().wrappedHeight(mText, width) + 2);
        }

        internal override Control createBody(int width)
        {
            Control body = createBodyImpl(width);
            if (mBackground >= 0)
                body.BackColor = Color.FromArgb(255, (mBackground >> 16) & 0xFF, (mBackground >> 8) & 0xFF, mBackground & 0xFF);
            return body;
        }

        private Control createBodyImpl(int width)
        {
            if (bodyIsButton())
            {
                Button b = FormView.commandButton(this);
                b.Text = mText ?? "";
                b.Font = getFont().mFont;
                b.AutoSize = true;
                b.MaximumSize = new Size(width, 0);
                b.Size = b.GetPreferredSize(Size.Empty);
                return b;
            }
            return FormView.textLabel(mText, getFont(), width);
        }
    }
}
