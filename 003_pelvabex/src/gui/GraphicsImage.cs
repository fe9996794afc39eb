using System;
using javax.microedition.lcdui;

namespace pelvabex.gui
{
	/// <summary>
	/// An ARGB pixel buffer to paint translucent shapes into, made into an Image with createImage;
	/// and the helpers that make the program's off-screen images.
	/// </summary>
	public class GraphicsImage : java.lang.ObjectJava
	{
		public int mWidth;
		public int mHeight;
		public int[] mPixels;
		public int mColor = unchecked((int) 0xFF000000);

		public GraphicsImage(int width, int height)
		{
			mWidth = width;
			mHeight = height;
			mPixels = new int[width * height];
			for (int i = 0; i < mPixels.Length; i++)
			{
				mPixels[i] = unchecked((int) 0xFFFFFFFF);
			}
		}

		/// <summary>
		/// Makes every pixel fully transparent.
		/// </summary>
		public virtual void initAlpha()
		{
			for (int i = 0; i < mPixels.Length; i++)
			{
				mPixels[i] = 0;
			}
		}

		/// <summary>
		/// Colour with alpha (0xAARRGGBB) for the next fills.
		/// </summary>
		public virtual void setAlphaColor(int argb)
		{
			mColor = argb;
		}

		public virtual void fillRect(int x, int y, int w, int h)
		{
			int x2 = Math.Min(mWidth, x + w);
			int y2 = Math.Min(mHeight, y + h);
			for (int yy = Math.Max(0, y); yy < y2; yy++)
			{
				for (int xx = Math.Max(0, x); xx < x2; xx++)
				{
					mPixels[yy * mWidth + xx] = mColor;
				}
			}
		}

		public virtual Image createImage()
		{
			return Image.createRGBImage(mPixels, mWidth, mHeight, true);
		}

		/// <summary>
		/// An off-screen image: mutable (white, with getGraphics) without alpha, or fully
		/// transparent and immutable with alpha.
		/// </summary>
		public static Image createImage(int width, int height, bool alpha)
		{
			if (alpha)
			{
				return Image.createRGBImage(new int[width * height], width, height, true);
			}
			return Image.createImage(width, height);
		}

		/// <summary>
		/// Draws the image at the anchor; the menu bars call it for selected and unselected icons
		/// alike, placing the selected one higher themselves.
		/// </summary>
		public static void drawImageEx(Graphics g, Image img, int x, int y, int anchor, bool selected)
		{
			if (img != null)
			{
				g.drawImage(img, x, y, anchor);
			}
		}
	}
}
