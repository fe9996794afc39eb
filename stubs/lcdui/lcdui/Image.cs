// Stands in for javax.microedition.lcdui.Image (Java ME): a System.Drawing Bitmap (PNG and JPEG decoded by System.Drawing).
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace javax.microedition.lcdui
{
    public class Image : System.IDisposable
    {
        internal Bitmap mBitmap;
        private readonly bool mMutable;

        private Image(Bitmap bitmap, bool mutable)
        {
            mBitmap = bitmap;
            mMutable = mutable;
        }

        /// <summary>A mutable image, all white.</summary>
        public static Image createImage(int width, int height)
        {
            if (width <= 0 || height <= 0)
                throw new java.lang.IllegalArgumentException("width and height must be > 0");
            var bmp = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp))
                g.Clear(Color.White);
            return new Image(bmp, true);
        }

        /// <summary>An image read from a resource (see java.lang.Class.getResourceAsStream).</summary>
        public static Image createImage(string name)
        {
            java.io.InputStream s = java.lang.Class.of(typeof(Image)).getResourceAsStream(name);
            if (s == null)
                throw new java.io.IOException("image not found: " + name);
            return createImage(s);
        }

        public static Image createImage(java.io.InputStream stream)
        {
            if (stream == null)
                throw new java.lang.NullPointerException();
            var ms = new System.IO.MemoryStream();
            byte[] buf = new byte[8192];
            int n;
            while ((n = stream.read(buf, 0, buf.Length)) > 0)
                ms.Write(buf, 0, n);
            try
            {
                return decode(ms.ToArray(), 0, (int)ms.Length);
            }
            catch (java.lang.IllegalArgumentException e)
            {
                throw new java.io.IOException(e.Message);
            }
        }

        public static Image createImage(byte[] imageData, int imageOffset, int imageLength)
        {
            if (imageData == null)
                throw new java.lang.NullPointerException();
            return decode(imageData, imageOffset, imageLength);
        }

        private static Image decode(byte[] data, int off, int len)
        {
            try
            {
                // Java ME throws ArrayIndexOutOfBoundsException when imageOffset and imageLength
                // fall outside imageData, but here MemoryStream rejects them with an
                // ArgumentException, which the catch below turns into IllegalArgumentException.
                using (var ms = new System.IO.MemoryStream(data, off, len))
                using (var decoded = new Bitmap(ms))
                    return new Image(copy(decoded), false);
            }
            catch (System.ArgumentException)
            {
                throw new java.lang.IllegalArgumentException("image data could not be decoded");
            }
        }

        /// <summary>A 32-bit ARGB copy, pixel for pixel.</summary>
        private static Bitmap copy(Bitmap src)
        {
            int w = src.Width, h = src.Height;
            int[] px = new int[w * h];
            BitmapData bd = src.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            try
            {
                for (int j = 0; j < h; j++)
                    Marshal.Copy(bd.Scan0 + j * bd.Stride, px, j * w, w);
            }
            finally
            {
                src.UnlockBits(bd);
            }
            return bitmapFromRgb(px, 0, w, w, h, true);
        }

        /// <summary>An immutable copy of the image.</summary>
        public static Image createImage(Image source)
        {
            // A null source fails here with .NET's NullReferenceException, not the
            // NullPointerException that Java ME throws.
            if (!source.mMutable)
                return source;
            lock (source)
                return new Image(copy(source.mBitmap), false);
        }

        /// <summary>An immutable image of a region of the source, turned by a Sprite transform.</summary>
        public static Image createImage(Image image, int x, int y, int width, int height, int transform)
        {
            if (image == null)
                throw new java.lang.NullPointerException();
            return new Image(image.region(x, y, width, height, transform), false);
        }

        public static Image createRGBImage(int[] rgb, int width, int height, bool processAlpha)
        {
            if (rgb == null)
                throw new java.lang.NullPointerException();
            if (width <= 0 || height <= 0)
                throw new java.lang.IllegalArgumentException("width and height must be > 0");
            // Java ME throws ArrayIndexOutOfBoundsException when rgb holds fewer than width *
            // height values, but here the copy in bitmapFromRgb fails with .NET's
            // ArgumentException instead.
            return new Image(bitmapFromRgb(rgb, 0, width, width, height, processAlpha), false);
        }

        public Graphics getGraphics()
        {
            if (!mMutable)
                throw new java.lang.IllegalStateException("image is immutable");
            return new Graphics(mBitmap);
        }

        public int getWidth()
        {
            return mBitmap.Width;
        }

        public int getHeight()
        {
            return mBitmap.Height;
        }

        /// <summary>Copies ARGB pixels of a region into rgbData.</summary>
        public void getRGB(int[] rgbData, int offset, int scanlength, int x, int y, int width, int height)
        {
            if (rgbData == null)
                throw new java.lang.NullPointerException();
            if (x < 0 || y < 0 || x + width > getWidth() || y + height > getHeight())
                throw new java.lang.IllegalArgumentException("region outside the image");
            if (width <= 0 || height <= 0)
                return;
            int[] row = new int[width];
            lock (this)
            {
                BitmapData bd = mBitmap.LockBits(new Rectangle(x, y, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                try
                {
                    for (int j = 0; j < height; j++)
                    {
                        Marshal.Copy(bd.Scan0 + j * bd.Stride, row, 0, width);
                        System.Array.Copy(row, 0, rgbData, offset + j * scanlength, width);
                    }
                }
                finally
                {
                    mBitmap.UnlockBits(bd);
                }
            }
        }

        public void Dispose()
        {
            mBitmap.Dispose();
        }

        internal static Bitmap bitmapFromRgb(int[] rgb, int offset, int scanlength, int width, int height, bool processAlpha)
        {
            var bmp = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            BitmapData bd = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            try
            {
                int[] row = new int[width];
                for (int j = 0; j < height; j++)
                {
                    System.Array.Copy(rgb, offset + j * scanlength, row, 0, width);
                    if (!processAlpha)
                        for (int i = 0; i < width; i++)
                            row[i] |= unchecked((int)0xFF000000);
                    Marshal.Copy(row, 0, bd.Scan0 + j * bd.Stride, width);
                }
            }
            finally
            {
                bmp.UnlockBits(bd);
            }
            return bmp;
        }

        /// <summary>A new bitmap of the region, transformed as Sprite.TRANS_* say.</summary>
        internal Bitmap region(int x, int y, int width, int height, int transform)
        {
            if (x < 0 || y < 0 || width <= 0 || height <= 0 || x + width > getWidth() || y + height > getHeight())
                throw new java.lang.IllegalArgumentException("region outside the image");
            int[] src = new int[width * height];
            getRGB(src, 0, width, x, y, width, height);
            bool swap = transform == Sprite.TRANS_ROT90 || transform == Sprite.TRANS_ROT270
                || transform == Sprite.TRANS_MIRROR_ROT90 || transform == Sprite.TRANS_MIRROR_ROT270;
            int dw = swap ? height : width, dh = swap ? width : height;
            int[] dst = new int[dw * dh];
            for (int j = 0; j < height; j++)
            {
                for (int i = 0; i < width; i++)
                {
                    int dx, dy;
                    switch (transform)
                    {
                        case Sprite.TRANS_ROT90: dx = height - 1 - j; dy = i; break;
                        case Sprite.TRANS_ROT180: dx = width - 1 - i; dy = height - 1 - j; break;
                        case Sprite.TRANS_ROT270: dx = j; dy = width - 1 - i; break;
                        case Sprite.TRANS_MIRROR: dx = width - 1 - i; dy = j; break;
                        case Sprite.TRANS_MIRROR_ROT90: dx = height - 1 - j; dy = width - 1 - i; break;
                        case Sprite.TRANS_MIRROR_ROT180: dx = i; dy = height - 1 - j; break;
                        case Sprite.TRANS_MIRROR_ROT270: dx = j; dy = i; break;
                        case Sprite.TRANS_NONE: dx = i; dy = j; break;
                        default: throw new java.lang.IllegalArgumentException("bad transform " + transform);
                    }
                    dst[dy * dw + dx] = src[j * width + i];
                }
            }
            return bitmapFromRgb(dst, 0, dw, dw, dh, true);
        }
    }
}
