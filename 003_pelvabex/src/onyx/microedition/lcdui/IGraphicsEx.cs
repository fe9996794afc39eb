/*
 * Declares drawing operations beyond the basic graphics context. It covers alpha and a per-channel
 * RGBA colour, scaling and rotation around a centre, and saving and restoring state. It also
 * covers bitmap filtering, scaled images, text drawn at a size and angle, pen size, and path
 * drawing.
 */
namespace onyx.microedition.lcdui
{
	using Image = javax.microedition.lcdui.Image;
	using Path = pelvabex.gui.Path;

	public interface IGraphicsEx
	{
		bool hasAlphaSupport();
		void drawImageScaled(Image i, int x, int y, int w, int h, bool filter);
		void setScaleCentered(float scale);
		void setScaleNormal(float scale);
		void setAlpha(int alpha);
		void setRotationCentered(float rotationDegrees);
		void saveState();
		void restoreState();
		void setFilterBitmap(bool f);
		void drawString(string str, int size, int x, int y, int angle);
		/// <summary>
		/// Same as the previous overload, plus an anchor argument.
		/// </summary>
		void drawString(string str, int size, int x, int y, int angle, int anchor);
		void setScalingCenter(int x, int y);
		void clearScalingCenter();
		float setPenSize(float penSize);
		float getPenSize();
		void setColor(int r, int g, int b, int a);
		void drawPath(Path p, int x, int y);
		void drawPath(Path p);
	}
}
