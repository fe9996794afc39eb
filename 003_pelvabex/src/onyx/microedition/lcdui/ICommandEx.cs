/*
 * Command extension that sets an image and switches display as a button.
 */
using javax.microedition.lcdui;

namespace onyx.microedition.lcdui
{
	public interface ICommandEx
	{
		void setImage(Image img);
		void setDisplayAsButton(bool f);
	}
}
