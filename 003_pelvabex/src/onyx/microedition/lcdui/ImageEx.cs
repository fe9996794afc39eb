using Image = javax.microedition.lcdui.Image;

namespace onyx.microedition.lcdui
{
	public class ImageEx : java.lang.ObjectJava
	{
		/// <summary>
		/// Makes the smaller copies a texture is drawn from when shrunk. Images here are drawn
		/// through System.Drawing, which filters when it scales, so there is nothing to make.
		/// </summary>
		public static void createMipMapBitmaps(Image img)
		{
		}
	}
}
