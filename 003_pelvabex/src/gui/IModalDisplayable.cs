/*
 * Displayable that can be shown normally or modally with an integer result, plus command-to-id
 * conversion.
 */
using javax.microedition.lcdui;
using pelvabex.gui;

namespace pelvabex.gui
{
	public interface IModalDisplayable
	{
		void showDisplayable();
		void hide();
		int showModal();
		int convertCommand2Id(Command cmd);
	}
}
