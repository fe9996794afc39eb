// Stands in for javax.microedition.lcdui.ImageItem (Java ME): a picture in a Form, or a picture button when it has commands.
using System.Drawing;
using System.Windows.Forms;

namespace javax.microedition.lcdui
{
    public class ImageItem : Item
    {
        private Image mImage;
        private string mAltText;

        public ImageItem(string label, Image img, int layout, string altText)
            : this(label, img, layout, altText, PLAIN)
        {
        }

        /// <summary>
        /// appearanceMode is ignored and not checked, unlike Java ME, which throws
        /// IllegalArgumentException for an unknown mode. Here the item shows as a button only when
        /// it has a command.
        /// </summary>
        public ImageItem(string label, Image image, int layout, string altText, int appearanceMode)
            : base(label)
        {
            mImage = image;
            mAltText = altText;
            setLayout(layout);
        }

        public virtual Image getImage()
        {
            return mImage;
        }

        public virtual void setImage(Image img)
        {
            mImage = img;
            changed();
        }

        internal override bool bodyIsButton()
        {
            return clickCommand() != null;
        }

        internal override int contentHeight(int width)
        {
            return mImage != null ? mImage.getHeight() : base.contentHeight(width);
        }

        internal override Control createBody(int width)
        {
            Image img = mImage;
            if (img == null)
                return FormView.textLabel(mAltText, Font.getDefaultFont(), width);
            Bitmap copy;
            lock (img)
                copy = new Bitmap(img.mBitmap);
            if (bodyIsButton())
            {
                Button b = FormView.commandButton(this);
                b.Image = copy;
                b.Size = new Size(System.Math.Min(width, copy.Width + 8), copy.Height + 8);
                return b;
            }
            var pb = new PictureBox();
            pb.Image = copy;
            pb.Size = new Size(System.Math.Min(width, copy.Width), copy.Height);
            int layout = getLayout() & LAYOUT_CENTER;
            if (layout == LAYOUT_CENTER || layout == LAYOUT_RIGHT)
            {
                pb.Width = width;
                pb.SizeMode = PictureBoxSizeMode.CenterImage;
            }
            return pb;
        }
    }
}
