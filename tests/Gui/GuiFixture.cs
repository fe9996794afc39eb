using javax.microedition.lcdui;
using pelvabex.gui;

namespace Tests.Gui
{
    /// <summary>
    /// The screen master on the (headless) display, made once: CanvasLayers and menus bind to it.
    /// </summary>
    public static class GuiFixture
    {
        private static readonly object sLock = new object();

        public static GuiMaster Master()
        {
            lock (sLock)
            {
                if (GuiMaster.This == null)
                {
                    GuiMaster.setDisplay(Display.getDisplay(null));
                }
                return GuiMaster.This;
            }
        }
    }
}
