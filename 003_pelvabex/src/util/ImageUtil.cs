using System;
using javax.microedition.lcdui;

namespace pelvabex.util
{
	/// <summary>
	/// Decodes images from streams and byte arrays, also shrunk by a whole factor.
	/// </summary>
	public class ImageUtil : java.lang.ObjectJava
	{
		public static Image getImage(java.io.InputStream stream)
		{
			return Image.createImage(stream);
		}

		public static Image getImage(byte[] data)
		{
			return Image.createImage(data, 0, data.Length);
		}

		/// <summary>
		/// Decodes the image and keeps every samples-th pixel in both directions, e.g. 256x256 with
		/// 2 gives 128x128; 1 or less keeps the image as it is.
		/// </summary>
		public static Image getImageSubSample(pelvabex.io.FileInputStream stream, int samples)
		{
			Image img = getImage(stream.readFully());
			if (samples <= 1)
			{
				return img;
			}
			int w = img.getWidth();
			int h = img.getHeight();
			int sw = Math.Max(1, w / samples);
			int sh = Math.Max(1, h / samples);
			int[] src = new int[w * h];
			img.getRGB(src, 0, w, 0, 0, w, h);
			int[] dst = new int[sw * sh];
			for (int y = 0; y < sh; y++)
			{
				for (int x = 0; x < sw; x++)
				{
					dst[y * sw + x] = src[(y * samples) * w + x * samples];
				}
			}
			return Image.createRGBImage(dst, sw, sh, true);
		}
	}
}
