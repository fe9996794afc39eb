// Part of the Java ME user interface stand-in: the WinForms panel showing a Form's Items one under the other.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LFont = javax.microedition.lcdui.Font;

namespace javax.microedition.lcdui
{
    internal sealed class FormView : Panel
    {
        private const int GAP = 4;
        private readonly Form mForm;
        private readonly Dictionary<Item, Control> mBoxes = new Dictionary<Item, Control>();
        private int mBuiltWidth = -1;

        internal FormView(Form form)
        {
            mForm = form;
            AutoScroll = true;
            BackColor = Color.White;
        }

        private int itemWidth()
        {
            return System.Math.Max(40, ClientSize.Width - 2 * GAP - SystemInformation.VerticalScrollBarWidth);
        }

        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);
            if (itemWidth() != mBuiltWidth)
                rebuild();
        }

        internal void rebuild()
        {
            SuspendLayout();
            foreach (Control c in mBoxes.Values)
                c.Dispose();
            mBoxes.Clear();
            Controls.Clear();
            mBuiltWidth = itemWidth();
            foreach (Item item in mForm.items())
            {
                Control box = makeBox(item, mBuiltWidth);
                mBoxes[item] = box;
                Controls.Add(box);
            }
            reflow();
            ResumeLayout();
        }

        /// <summary>Makes the item's control again, keeping the focus in it.</summary>
        internal void refresh(Item item)
        {
            Control old;
            if (!mBoxes.TryGetValue(item, out old))
                return;
            bool focused = old.ContainsFocus;
            int index = Controls.GetChildIndex(old);
            Control box = makeBox(item, mBuiltWidth);
            SuspendLayout();
            Controls.Add(box);
            Controls.SetChildIndex(box, index);
            Controls.Remove(old);
            old.Dispose();
            mBoxes[item] = box;
            reflow();
            ResumeLayout();
            if (focused)
                box.SelectNextControl(null, true, true, true, false);
        }

        internal void focus(Item item)
        {
            Control box;
            if (mBoxes.TryGetValue(item, out box))
            {
                ScrollControlIntoView(box);
                box.SelectNextControl(null, true, true, true, false);
            }
        }

        /// <summary>
        /// Java ME's Form sets items in rows by their layout directives, several to a row where
        /// they fit, but this view stacks each item alone in its own row and reads no layout
        /// directives.
        /// </summary>
        private void reflow()
        {
            int y = GAP + AutoScrollPosition.Y;
            foreach (Control c in Controls)
            {
                c.Location = new Point(GAP + AutoScrollPosition.X, y);
                y += c.Height + GAP;
            }
        }

        /// <summary>The item's label, its control and buttons for its other commands, stacked.</summary>
        internal static Control makeBox(Item item, int width)
        {
            var box = new Panel();
            box.Width = width;
            int y = 0;
            string label = item.getLabel();
            if (!string.IsNullOrEmpty(label))
            {
                var l = new Label();
                l.Text = label;
                l.Font = LFont.getFont(LFont.FACE_SYSTEM, LFont.STYLE_BOLD, LFont.SIZE_MEDIUM).mFont;
                l.AutoSize = false;
                l.Size = new Size(width, LFont.getFont(LFont.FACE_SYSTEM, LFont.STYLE_BOLD, LFont.SIZE_MEDIUM).wrappedHeight(label, width) + 2);
                box.Controls.Add(l);
                y += l.Height;
            }
            Control body = item.createBody(width);
            body.Enabled = item.isEnabled();
            body.Location = new Point(0, y);
            box.Controls.Add(body);
            y += body.Height;
            Command skip = item.bodyIsButton() ? item.clickCommand() : null;
            int x = 0, rowH = 0;
            foreach (Command c in item.commands())
            {
                if (c == skip)
                    continue;
                Command cmd = c;
                var b = new Button();
                b.Text = c.getLabel();
                b.AutoSize = true;
                b.Click += (s, e) => DisplayWindow.safe(() => item.fireCommand(cmd));
                Size ps = b.GetPreferredSize(Size.Empty);
                if (x > 0 && x + ps.Width > width)
                {
                    x = 0;
                    y += rowH + 2;
                    rowH = 0;
                }
                b.Location = new Point(x, y + 2);
                box.Controls.Add(b);
                x += ps.Width + GAP;
                rowH = System.Math.Max(rowH, ps.Height);
            }
            if (rowH > 0)
                y += rowH + 2;
            box.Height = System.Math.Max(y, 1);
            return box;
        }

        /// <summary>A button that gives the item's click command.</summary>
        internal static Button commandButton(Item item)
        {
            var b = new Button();
            b.Click += (s, e) => DisplayWindow.safe(() =>
            {
                Command c = item.clickCommand();
                if (c != null)
                    item.fireCommand(c);
            });
            return b;
        }

        /// <summary>A label that wraps text to width.</summary>
        internal static Label textLabel(string text, LFont font, int width)
        {
            var l = new Label();
            l.Text = text ?? "";
            l.Font = font.mFont;
            l.AutoSize = false;
            l.Size = new Size(width, System.Math.Max(1, font.wrappedHeight(text, width) + 2));
            return l;
        }
    }
}
