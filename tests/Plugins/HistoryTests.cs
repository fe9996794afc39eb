/*
 * Tests two things about the History plug-in. After a location search, the plug-in's search-menu
 * entry opens a HistoryList that shows the searched place. Deleting a list row removes the entry
 * that row shows, even when an unnamed entry is stored alongside it. Both tests clear the static
 * HistoryManager instance first, because its entries outlive a single test.
 */
using pelvabex.apps.common;
using pelvabex.gui;
using pelvabex.location;
using pelvabex.map;
using pelvabex.plugins.History;
using Tests.Gui;
using Xunit;

namespace Tests.Plugins
{
    /// <summary>The History plug-in's menu entry shows the place that a location search went to.</summary>
    public class HistoryTests
    {
        /// <summary>
        /// A LocationSearchDialog built with FLAG_NO_MAP_SELECTION. Instead of opening a map, it
        /// records the point passed to openMap in mOpened, so the test can see that gotoLocation
        /// got that far. hide does nothing and getOpenedMap reports no open map.
        /// </summary>
        private class SearchWithoutMapChoice : LocationSearchDialog
        {
            public Coordinate mOpened;
            public SearchWithoutMapChoice() : base(FLAG_NO_MAP_SELECTION, "") { }
            public override void hide() { }
            public override MapDescriptorBase getOpenedMap() { return null; }
            /// <summary>
            /// Returning true tells the caller the map was opened.
            /// </summary>
            public override bool openMap(MapDescriptorBase map, Coordinate point) { mOpened = point; return true; }
        }

        [Fact]
        public void HistoryEntryOpensTheListWithTheSearchedPlace()
        {
            GuiFixture.Master();
            // The list size of 1 checked later depends on starting from an empty history.
            pelvabex.history.HistoryManager.mInstance.removeAll();
            PluginTestApp app = new PluginTestApp();
            // init puts the plug-in's entry into app.mSearchMenu, which is read at index 0 below.
            History.init(app);

            SearchWithoutMapChoice search = new SearchWithoutMapChoice();
            search.gotoLocation("Innsbruck", new Coordinate(47.2692, 11.4041, 574f));
            Assert.NotNull(search.mOpened);

            // Menu items are stored as object arrays. The callback is invoked with its stored
            // context, the same way a menu selection would call it.
            object[] entry = (object[])app.mSearchMenu.mItems.elementAt(0);
            ((IMenuCallback)entry[MenuItems.IdxCallback]).onMenuItemSelected(entry[MenuItems.IdxContext]);

            // The callback is expected to make a HistoryList the current displayable.
            HistoryList list = Assert.IsType<HistoryList>(GuiMaster.getDefaultDisplay().getCurrent());
            Assert.Equal(1, list.size());
            // StartsWith is used because the row text can hold more than the place name.
            Assert.StartsWith("Innsbruck", list.getString(0));
            History.uninit(app);
        }

        [Fact]
        public void DeletingTheRowAfterAnUnnamedEntryDeletesThatRowsEntry()
        {
            GuiFixture.Master();
            pelvabex.history.HistoryManager history = pelvabex.history.HistoryManager.mInstance;
            history.removeAll();
            history.add(new pelvabex.history.LocationEntry("Innsbruck", new Coordinate(47.2692, 11.4041, 574f)));
            // an entry stored without a name comes first and gets no row
            history.add(new pelvabex.history.LocationEntry("null", new Coordinate(47.0, 11.0, 0f)));

            // The list is built from the manager's two entries but shows one row, because the
            // entry named "null" gets none.
            HistoryList list = new HistoryList();
            Assert.Equal(1, list.size());
            list.setSelectedIndex(0, true);
            // The entry left afterwards is the unnamed one, so the delete acted on the entry
            // behind row 0 rather than on the manager's first entry.
            list.commandAction(HistoryList.CMD_DELETE, list);

            Assert.Equal(1, history.getEntryCount());
            Assert.Equal("null", history.getEntry(0).getName());
            // Cleared again so the next test also starts with an empty history.
            history.removeAll();
        }
    }
}
