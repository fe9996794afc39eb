/*
 * Extends the platform Command with an image, which the constructor stores in mImage alongside the
 * usual label, type and priority.
 */
using java.io;
using javax.microedition.lcdui;
using Display = onyx.microedition.lcdui.Display;
using java.lang;

namespace pelvabex.gui
{
	///  \brief A command with image support.
	public class ImageCommand : javax.microedition.lcdui.Command
	{
		public Image mImage = null;
		
		public ImageCommand(string label, int commandType, int priority, Image img) : base(label,commandType,priority)
		{
			mImage = img;
		}
	}
}
