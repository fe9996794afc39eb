/*
 * Declares image extensions: a gray image, an alpha-support query, and recycling with a GUI-thread
 * flag.
 */
namespace onyx.microedition.lcdui
{
	using Image = javax.microedition.lcdui.Image;

	public interface IImageEx
	{
		Image getGrayImage();
		bool isAlphaSupported();
		void recycle(bool enforceGuiThread);
	}
}
