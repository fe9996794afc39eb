/*
 * Builds the main menu bar of the map view from seven fixed items and, for 3D maps, attaches a
 * zoom list to the zoom item. The constructor creates the items and then lays them out, and
 * initSize repeats the layout after a resize. When a map opens, onMapOpened builds the zoom list
 * once, with entries for the atlas map references plus a zoom-in step. Choosing an entry in that
 * list turns its stored value into a scale and passes it to the subclass's openZoom, and
 * subclasses also supply getScale.
 */
using System;
using pelvabex.apps.common;
using pelvabex.gui;
using pelvabex.util;

namespace pelvabex.map
{
    public abstract class MenuBarPane_Main : MenuBarPane
    {
        /// <summary>
        /// These are item identifiers. The layout order in initButtonsSizeDependent differs from
        /// them, placing the store item third.
        /// </summary>
        public const int MENU_ID = 0;
        public const int SEARCH_ID = 1;
        public const int ZOOM_ID = 2;
        public const int TRACK_ID = 3;
        public const int WP_ID = 4;
        public const int NMS_ID = 5;
        public const int STORE_ID = 6;

        public MenuBarItem mHideMenuItem;
        public MenuBarItem mSearchItem;
        public MenuBarItem mZoomMenuItem;
        public MenuBarItem mTrackMenuItem;
        public MenuBarItem mWpMenuItem;
        public MenuBarItem mNmsMenuItem;
        public MenuBarItem mStoreMenuItem;

        public abstract void openZoom(int idx);
        public abstract int getScale();

        private void initMembers()
        {
            mHideMenuItem = new MenuBarItem(MENU_ID, "menu.png", "MENU", 9, true);
            mSearchItem = new MenuBarItem(SEARCH_ID, "search.png", "SUCHE", 9, true);
            mZoomMenuItem = new MenuBarItem(ZOOM_ID, "zoom.png", "ZOOM", 9, true);
            mTrackMenuItem = new MenuBarItem(TRACK_ID, "track.png", "TRACK", 9, true);
            mWpMenuItem = new MenuBarItem(WP_ID, "wp.png", "WP", 9, true);
            mNmsMenuItem = new MenuBarItem(NMS_ID, "nms.png", "NMS", 9, true);
            mStoreMenuItem = new MenuBarItem(STORE_ID, "download.png", "SPEICHERN", 9, true);
        }

        public virtual MenuBarItem getHideMenuItem()
        {
            return mHideMenuItem;
        }

        public virtual MenuBarItem getSearchMenuItem()
        {
            return mSearchItem;
        }

        public virtual MenuBarItem getTrackMenuItem()
        {
            return mTrackMenuItem;
        }

        public virtual MenuBarItem getWpMenuItem()
        {
            return mWpMenuItem;
        }

        public virtual MenuBarItem getStoreMenuItem()
        {
            return mStoreMenuItem;
        }

        public MenuBarPane_Main(int w, int h)
            : base(null, w, h)
        {
            // initMembers must run first, because the layout puts these item fields into an array
            // and would otherwise pass nulls.
            initMembers();
            initButtonsSizeDependent(w, h);
        }

        public override void initSize(int width, int height)
        {
            base.initSize(width, height);
            // Layout errors after a resize are logged and swallowed, so the base size change still
            // stands.
            try
            {
                initButtonsSizeDependent(width, height);
            }
            catch (Exception e)
            {
                Log.logErrorNoUi("MenuBarPane_Main.initSize: " + e.ToString());
            }
        }

        /// <summary>
        /// Order of the array is the on-screen order; the NMS item shows only while its visible
        /// flag is set (GuiLayer.initNMSMenu). The second argument is the last index.
        /// </summary>
        public virtual void initButtonsSizeDependent(int width, int height)
        {
            MenuBarItem[] menuitems = { mHideMenuItem, mSearchItem, mStoreMenuItem, mZoomMenuItem, mTrackMenuItem, mWpMenuItem, mNmsMenuItem };
            setMenuItems(menuitems, menuitems.Length - 1);
        }

        public virtual void onMapOpened(MapDescriptorBase desc)
        {
            updateZoomMenuList(desc);
        }

        public virtual void showHidePopup()
        {
            showHidePopup(false);
        }

        public virtual void showHidePopup(bool show)
        {
            // Showing only clears mIsNewVisible, while hiding moves the current item to NEXT_ID
            // from the base pane.
            if (show)
            {
                mIsNewVisible = false;
            }
            else
            {
                setCurrentItem(NEXT_ID);
            }
        }

        public virtual void showExitPopup()
        {
            mIsNewVisible = false;
            // Returns to the first pane and then selects the menu item.
            setFirstPane();
            setCurrentItem(MENU_ID);
        }

        public virtual void zoomIdx(int idx)
        {
            WmMenuList ml = (WmMenuList)mZoomMenuItem.getMenu();
            // Does nothing until updateZoomMenuList has attached a zoom list.
            if(ml != null)
            {
                ml.setSelectedIndex(idx, true);
            }

        }

        public virtual void updateZoomMenuList(MapDescriptorBase map)
        {
            // Runs only for 3D maps and only once, because a zoom item that already has a menu
            // makes it return at once.
            if (!map.is3dMap() || mZoomMenuItem.getMenu() != null)
                return;
            MapAtlas ma = null;
            if (map is MapAtlas)
                ma = (MapAtlas)map;
            WmMenuList zoomList = new WmMenuList_zoom(this);
            int zoom = 0;
            try
            {
                String def = PropertyManagerMe.getInstance().getProperty("prop_3d_zoom", "1");
                // A property value of "1" selects list index 0 and anything else selects index 1.
                // A failing lookup keeps 0.
                zoom = def.Equals("1") ? 0 : 1;
            }
            catch (Exception e)
            {
            }
            zoomList.setStyle(this);
            int len = 0;
            if (ma != null)
            {
                MapReference[] mrs = ma.getMapReferences();
                len = mrs.Length;
                // An atlas with zero or one reference gets a single "1:1" entry with context 0.
                if (len <= 1)
                {
                    zoomList.add(Icons.getIcon("l_map.png"), "1:1", new java.lang.Integer(0));
                }
                else
                {
                    for (int i = 0; i < mrs.Length; i++)
                    {
                        // Entries are added from the last reference to the first, so with three
                        // references the list holds indices 2, 1 and 0. Each entry's context is
                        // its reference index, and the permission check only chooses between the
                        // l_map and d_map icons.
                        int rev = mrs.Length - i - 1;
                        if (Permissions.getPERMISSION_ZOOM_BIGGER_THAN_TWO(rev, false))
                        {
                            zoomList.add(Icons.getIcon("l_map.png"), mrs[rev].mMapType, new java.lang.Integer(rev));
                        }
                        else
                        {
                            zoomList.add(Icons.getIcon("d_map.png"), mrs[rev].mMapType, new java.lang.Integer(rev));
                        }
                    }
                }
            }
            // The final entry carries -2, which onItemSelected scales by getScale. A 3D map that
            // is not an atlas gets only this entry.
            zoomList.add(Icons.getIcon("l_map.png"), "Zoom(+) 2x  ", new java.lang.Integer(-2));
            zoomList.doItemAutoSize();
            zoomList.setSelectedIndex(zoom, true);
            mZoomMenuItem.setMenu(zoomList);
        }

        /// <summary>
        /// A zoom menu that converts the chosen entry's context into a scale and calls the owner's
        /// openZoom with it.
        /// </summary>
        public class WmMenuList_zoom : WmMenuList
        {
            private MenuBarPane_Main mOwner;
            public int mSelectedItem = 0;

            public WmMenuList_zoom(MenuBarPane_Main owner)
            {
                this.mOwner = owner;
            }

            public WmMenuList_zoom(object p0, MenuBarPane_Main owner)
                : base(p0)
            {
                this.mOwner = owner;
            }

            /// <summary>
            /// Empty override of initIdx, so calls to it do nothing in this list.
            /// </summary>
            public override void initIdx(int idx)
            {
            }

            public override bool onItemSelected(bool executed, object item, int selected_item)
            {
                // Only executed selections act, and any other selection returns false.
                if (!executed)
                {
                    return false;
                }
                this.mSelectedItem = selected_item;
                this.getString(selected_item);
                Object value = this.getContext(selected_item);
                int scale = 0;
                // A null context leaves scale at 0, which openZoom receives the same way as the
                // first reference index.
                if (value != null)
                {
                    scale = ((java.lang.Number)(java.lang.Integer)value).intValue();
                }
                // Negative contexts are multiplied by getScale and clamped at -4. With getScale 1
                // the -2 entry gives -2, and with getScale 3 it gives -6, which is clamped to -4.
                // Non-negative reference indices pass through unchanged.
                if (scale < 0)
                {
                    scale = mOwner.getScale() * scale;
                    if (scale < -4)
                        scale = -4;
                }
                mOwner.openZoom(scale);
                return true;
            }
        }
    }
}
