/*
 * Exercises WmMenuList and WmList through keys, taps and soft keys. Plugin fills a menu the way a
 * plug-in would, with entries that carry a context object, and records each context it is called
 * back with. Listener and Commands record what an item select listener or a command listener
 * hears. Each test binds to the shared GuiFixture master before it makes a menu, and the
 * options-menu test also keeps a MapFixture map tree alive while GuiLayer is built.
 */
using System.Collections.Generic;
using pelvabex.apps.common;
using pelvabex.gui;
using Xunit;

namespace Tests.Gui
{
    [Collection("Gui")]
    public class WmMenuListTests
    {
        private class Plugin : IMenuCallback
        {
            public readonly List<object> Selected = new List<object>();

            public void init(IMenu menu)
            {
                // as the plug-ins fill the app's menus (Overlay, History, TrackStatistic)
                menu.addMenuItem("Overlays", "info_track.png", null, this, "overlays");
                menu.addMenuItem("Verlauf", "history.png", null, this, 7);
                menu.updateItems();
            }

            public void onMenuItemSelected(object context) { Selected.Add(context); }
        }

        [Fact]
        public void PluginEntriesCallBackWithTheirContextWhenChosen()
        {
            GuiFixture.Master();
            var menu = new WmMenuList();
            var plugin = new Plugin();
            plugin.init(menu);
            // Items keep their insertion order. The second one has the label "Verlauf" and the
            // context 7.
            Assert.Equal(2, menu.size());
            Assert.Equal("Verlauf", menu.getString(1));
            Assert.Equal(7, menu.getContext(1));

            // keys: down moves, fire chooses and gives the item's index so the bar closes
            menu.setEnabled(true);
            Assert.Equal(0, menu.getSelectedIndex());
            // KEY_DOWN only moves the selection to index 1 and reports the key as used. No
            // callback runs yet.
            Assert.Equal(WmMenuList.KEY_USED, menu.keyAction(WmMenuList.KEY_DOWN));
            Assert.Empty(plugin.Selected);
            // Fire on index 1 returns that index and calls the plug-in back with the context 7
            // that was given to addMenuItem.
            Assert.Equal(1, menu.keyAction(WmMenuList.KEY_FIRE));
            Assert.Equal(new object[] { 7 }, plugin.Selected);
            // left and right stay with the menu bar
            Assert.Equal(-1, menu.keyAction(4));

            // a tap: press and release on the first item chooses it
            menu.draw(0, 0, javax.microedition.lcdui.Image.createImage(200, 200).getGraphics());
            WmRenderObject first = menu.getChild(0);
            // The tap point lies 2 pixels inside the first item: where draw last placed it plus
            // its offset.
            int x = first.mLastDrawX + first.mX + 2, y = first.mLastDrawY + first.mY + 2;
            Assert.True(menu.pointerPressed(x, y));
            Assert.True(menu.pointerReleased(x, y));
            Assert.True(menu.shouldHideMenu());
            // The tap on item 0 adds "overlays" after the 7 from the earlier key fire.
            Assert.Equal(new object[] { 7, "overlays" }, plugin.Selected);
            // outside the menu nothing is chosen
            Assert.False(menu.pointerPressed(500, 500));
        }

        [Fact]
        public void ASelectListenerDecidesInsteadOfTheCallbacks()
        {
            GuiFixture.Master();
            var menu = new WmMenuList();
            var plugin = new Plugin();
            plugin.init(menu);
            var heard = new List<string>();
            menu.setItemSelectListener(new Listener(heard));
            menu.setEnabled(true);
            // in select-item mode the listener also hears of each new selection
            menu.mSelectItemMode = true;
            menu.keyAction(WmMenuList.KEY_DOWN);
            menu.keyAction(WmMenuList.KEY_FIRE);
            // The listener hears the move to index 1 with executed False, then the fire with True.
            // The plug-in's callbacks stay uncalled.
            Assert.Equal(new[] { "False 1", "True 1" }, heard);
            Assert.Empty(plugin.Selected);
        }

        [Fact]
        public void MapScreenOptionsMenuOffersSaveBeforeBack()
        {
            using (new Tests.Map.MapFixture())
            {
                GuiFixture.Master();
                // the edit, route-search and area handlers take entry 0 as their action
                WmMenuList options = new pelvabex.map.GuiLayer().mMainOptionsMenu;
                Assert.Equal(new[] { pelvabex.lang.StringTable.mSave, pelvabex.lang.StringTable.mBack },
                    new[] { options.getString(0), options.getString(1) });
            }
        }

        [Fact]
        public void TheRightSoftKeyOfAListWithOneCommandRunsTheSelectCommandItShows()
        {
            GuiFixture.Master();
            var list = new WmList("Wegpunkte");
            var heard = new List<string>();
            list.setCommandListener(new Commands(heard));
            list.addCommand(new javax.microedition.lcdui.Command("Zurück", javax.microedition.lcdui.Command.BACK, 1));
            list.setSelectCommand(new javax.microedition.lcdui.Command("Anzeigen", javax.microedition.lcdui.Command.OK, 1));
            // the bar labels the left key with the command and the right key with the select command
            list.keyPressed(ICanvasLayerImpl.SOFT2);
            // SOFT2 runs the select command first, then SOFT1 runs the added back command.
            Assert.Equal(new[] { "Anzeigen" }, heard);
            list.keyPressed(ICanvasLayerImpl.SOFT1);
            Assert.Equal(new[] { "Anzeigen", "Zurück" }, heard);
        }

        private class Commands : javax.microedition.lcdui.CommandListener
        {
            private readonly List<string> mHeard;
            public Commands(List<string> heard) { mHeard = heard; }
            public void commandAction(javax.microedition.lcdui.Command c, javax.microedition.lcdui.Displayable d) { mHeard.Add(c.getLabel()); }
        }

        private class Listener : IWmItemSelectListener
        {
            private readonly List<string> mHeard;
            public Listener(List<string> heard) { mHeard = heard; }
            public bool onItemSelected(bool executed, object item, int idx)
            {
                // Logs the executed flag and the index, for example "False 1" for a move to the
                // second item.
                mHeard.Add(executed + " " + idx);
                // The test above expects that with this true answer the plug-in's callbacks never
                // run.
                return true;
            }
        }
    }
}
