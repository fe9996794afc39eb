/*
 * Overlay panel over the map that shows a rounded box with wrapped info text and a centred button.
 * Clicking the button opens the product list for the given content ids through the license
 * manager. initSize must run before draw, because it creates the text drawer and the button and
 * derives the borders and layout from the size.
 */
using javax.microedition.lcdui;
using pelvabex.gui;
using pelvabex.lang;
using pelvabex.license;
using pelvabex.license.product;

namespace pelvabex.map
{
    public class MapBlockedWindow : MultiComponent
    {
        /// <summary>
        /// These hide the base class fields, so the base mWidth stays 0. As a result, addComponent
        /// in initSize does not call initSize on the button it adds; the button gets its position
        /// from its constructor instead.
        /// </summary>
        public new int mWidth;
        public new int mHeight;
        public bool mEnabled = true;
        public int mBorderX;
        public int mBorderY;
        public string mInfo;
        public ContentId[] mContentIds;
        public ILicenseManager mLicMgr;
        public BlueButton mBuyProduct;
        public MultilineStringDrawer mText;

        public MapBlockedWindow(ILicenseManager licMgr, ContentId[] contentIds, string info)
        {
            mInfo = info;
            mContentIds = contentIds;
            mLicMgr = licMgr;
        }

        // overwrites MultiComponent
        public override bool draw(Graphics g)
        {
            // The box is inset by a tenth of the size on each side. For 480 by 320, the borders
            // are 48 and 32, the box is 384 by 256 and the corner radius is 19.
            int w = mWidth - 2 * mBorderX;
            int h = mHeight - 2 * mBorderY;
            int rr = w / 20;
            g.setColor(unchecked((int)0xc8303030));
            g.fillRoundRect(mBorderX, mBorderY, w, h, rr, rr);

            g.setColor(0xffffff);
            mText.draw(g, mWidth / 2, mBorderY + 30, Graphics.TOP | Graphics.HCENTER);

            base.draw(g);
            return true;
        }

        // overwrites MultiComponent
        public override void initSize(int width, int height)
        {
            mWidth = width;
            mHeight = height;
            mBorderX = mWidth / 10;
            mBorderY = mHeight / 10;

            // The old button is removed so that resizing does not leave a stale button in the
            // child list.
            if (mBuyProduct != null)
            {
                removeComponent(mBuyProduct);
            }
            string activate = StringTable.mActivate;
            int p1 = BlueButton.getFont().stringWidth(activate);
            int p2 = p1 * 2;
            int p3 = mWidth - 2 * mBorderX - 40;
            // The button width is twice the label width, capped at the inner width minus 40. Its
            // height is half the vertical border but at least the font height plus 10. For 480 by
            // 320 with a 60 pixel label and a 20 pixel font, w is 120 (cap 344), h is max(16, 30)
            // = 30, x is 180 and y is 320 - 32 - 30 - 40 = 218.
            int w = p2 < p3 ? p2 : p3;
            int h = mBorderY / 2;
            int h2 = BlueButton.getFont().getHeight() + 10;
            if (h < h2)
            {
                h = h2;
            }

            mBuyProduct = new BuyProductButton(activate, (width - w) / 2, mHeight - mBorderY - h - 40, w, h, this);
            addComponent(mBuyProduct);

            string msg = mInfo;
            int w2 = mWidth - 2 * mBorderX - 10;
            mText = new MultilineStringDrawer(GuiMaster.FONT_MEDIUM, msg, w2);
        }

        public override void setEnabled(bool en)
        {
            mEnabled = en;
        }

        public override bool isEnabled()
        {
            return mEnabled;
        }

        public class BuyProductButton : BlueButton
        {
            private MapBlockedWindow mOwner;

            public BuyProductButton(string label, int x, int y, int width, int height, MapBlockedWindow owner)
                : base(label, x, y, width, height)
            {
                mOwner = owner;
            }

            public override void onButtonClicked()
            {
                ProductManager.me().showProductList(mOwner.mLicMgr, mOwner.mContentIds);
            }
        }
    }
}
