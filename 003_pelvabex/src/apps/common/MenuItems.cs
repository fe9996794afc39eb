/*
 * Keeps a list of menu entries, each stored as an Object[5] whose slots are addressed by the Idx
 * constants, and renders them into an LCDUI List. apply() appends every entry in insertion order
 * and records, in mActiveItems, the id the list returned for each one. processItem() then maps a
 * selected id back to its entry and calls the entry's IMenuCallback with the entry's context, so
 * apply must run before processItem for the ids to resolve. Entries built from an IAppCommand or a
 * HelpInfo are also registered with the application's command manager. HelpInfo supplies the
 * names, icons and texts for those entries as a static two-level tree.
 */
using System;
using System.Collections.Generic;

namespace pelvabex.apps.common
{
    using onyx.microedition.lcdui;
    using pelvabex.lang;
    using pelvabex.util;

    /// <summary>
    /// Entries are raw arrays, so the array reference returned by addMenuItem is the handle that
    /// removeMenuItem and contains work with.
    /// </summary>
    public class MenuItems : java.lang.ObjectJava, IMenu
    {
        /// <summary>
        /// Insertion order here is the order in which apply appends entries to the list.
        /// </summary>
        public java.util.Vector mItems; // Array of object[] of MenuItems
        /// <summary>
        /// Filled only by apply, which clears it first, so it always describes the most recently
        /// built list.
        /// </summary>
        public java.util.Hashtable mActiveItems; // MenuItems currently visible Hasmap(listItemId, item);

        // Hash index; this are the indices of array element object[] mItems.addElement
        public const int IdxName = 0;
        public const int IdxIconName = 1;
        public const int IdxCallback = 2;
        public const int IdxContext = 3;
        /// <summary>
        /// IdxDescription is the highest index, 4, which is why addMenuItem allocates five slots; a
        /// new index needs a larger array there.
        /// </summary>
        public const int IdxDescription = 4;

        private void initMembers()
        {
            mItems = new java.util.Vector();
            mActiveItems = new java.util.Hashtable();
        }

        public MenuItems()
        {
            initMembers();
        }

        /// <summary>
        /// Returns the stored array itself; a null icon_name later yields an entry without an icon
        /// in apply.
        /// </summary>
        public virtual Object addMenuItem(String name,
                                          String icon_name,
                                          String description,
                                          IMenuCallback callback,
                                          Object context)
        {
            Object[] item = new Object[5];
            item[IdxName] = name;
            item[IdxIconName] = icon_name;
            item[IdxCallback] = callback;
            item[IdxContext] = context;
            item[IdxDescription] = description;
            mItems.addElement(item);
            return item;
        }

        /// <summary>
        /// A registration failure is only logged and the entry is still added. Name, icon and text
        /// come from the command's HelpInfo; the callback is AppCommand.MenuCallbackToCommand with
        /// the command as context, so selecting the entry passes the command to that callback.
        /// </summary>
        public virtual Object addMenuItem(IAppCommand command)
        {
            try
            {
                Application.getInstance().getAppCommandManager().registerAppCommand(command);
            }
            catch (Exception ex)
            {
                Log.logErrorNoUi("#MenuItems.registerAppCommand", ex);
            }
            return addMenuItem(command.getHelpInfo().getName(), command.getHelpInfo().getIconName(), command.getHelpInfo().getInfo(), AppCommand.MenuCallbackToCommand, command);
        }

        /// <summary>
        /// Wraps the callback and its context in a Hidden MenuCallbackCommand so that even plain
        /// callbacks go through the command registration path above.
        /// </summary>
        public virtual object addMenuItem(HelpInfo info, IMenuCallback callback, Object context)
        {
            pelvabex.apps.common.AppCommand newCmd = new MenuCallbackCommand(info, AppCommandVisibility.Hidden, context, callback);
            return addMenuItem((IAppCommand)newCmd);
        }

        /// <summary>
        /// Match the reference returned by addMenuItem. mActiveItems is untouched, so a removed
        /// entry can still be selected until apply runs again.
        /// </summary>
        public virtual bool removeMenuItem(Object item)
        {
            return mItems.removeElement(item);
        }

        /// <summary>
        /// apply and processItem cast the item to Object[] and read the Idx slots, so it must be
        /// laid out as addMenuItem builds it.
        /// </summary>
        public virtual void addMenuItem(Object item)
        {
            mItems.addElement(item);
        }

        public virtual bool contains(Object item)
        {
            return mItems.contains(item);
        }

        /// <summary>
        /// Does nothing here; subclasses may override it.
        /// </summary>
        public virtual void updateItems()
        {
        }

        /// <summary>
        /// Does nothing here; subclasses may override it.
        /// </summary>
        public virtual void invokeMenuItem(Object item)
        {
        }

        /// <summary>
        /// Appends one list row per entry and rebuilds the id-to-entry map.
        /// </summary>
        public virtual void apply(javax.microedition.lcdui.List lst)
        {
            // Clearing keeps ids from an earlier list from resolving to stale entries.
            mActiveItems.clear();
            // Only a RichList receives the description; a plain List gets name and icon only.
            onyx.microedition.lcdui.RichList richLst =
                lst is RichList ? (RichList)lst : null;

            int size = mItems.size();
            for (int i = 0; i < size; i++)
            {
                Object[] item = (Object[])mItems.elementAt(i);
                String name = (String)item[IdxName];
                String icon_name = (String)item[IdxIconName];
                String desc = (String)item[IdxDescription];
                // A null icon name skips the icon lookup and appends without an icon.
                javax.microedition.lcdui.Image icon = icon_name == null ? null : Icons.getDialogIcon(icon_name);
                // The id is whatever append returns; for a plain List that is the new element's
                // index, so three entries appended to a list that already holds two rows get ids
                // 2, 3 and 4.
                int id = (richLst == null) ? lst.append(name, icon) : richLst.appendEx(new onyx.microedition.lcdui.ListItem(name, icon, desc));

                // processItem looks entries up with a new Integer of the same value.
                mActiveItems.put(new java.lang.Integer(id), item);
            }
        }

        /// <summary>
        /// idx must be an id produced by the last apply; rows appended to the list by other code,
        /// or any call before apply, return false. True means the callback was invoked.
        /// </summary>
        public virtual bool processItem(int idx)
        {
            Object item = mActiveItems.get(new java.lang.Integer(idx));
            if (item != null)
            {
                Object[] menu_item = (Object[])item;
                ((IMenuCallback)menu_item[IdxCallback]).onMenuItemSelected(menu_item[IdxContext]);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adapts an IMenuCallback to an AppCommand so that HelpInfo-based entries can be
        /// registered like other commands.
        /// </summary>
        public class MenuCallbackCommand : AppCommand
        {
            private Object context;
            private IMenuCallback callback;

            public MenuCallbackCommand(HelpInfo info, AppCommandVisibility visibility, Object context, IMenuCallback callback)
                : base(info, visibility)
            {
                this.context = context;
                this.callback = callback;
            }

            /// <summary>
            /// The cmd argument is not used, and the result is always null.
            /// </summary>
            public override object execute(IAppCommand cmd)
            {
                callback.onMenuItemSelected(context);
                return null;
            }
        }
    }
}

namespace pelvabex.apps.common
{
    using pelvabex.lang;
    using pelvabex.util;

    /// <summary>
    /// Describes one help or command entry: parent group, numeric id, name, icon, info text, URL,
    /// and whether it is exposed as an app command. Static fields initialise in textual order, so a
    /// group must be declared before its children or they would see a null parent.
    /// </summary>
    public class HelpInfo : java.lang.ObjectJava
    {
        /// <summary>
        /// Readable names for the last constructor argument.
        /// </summary>
        public static bool AsAppCommand = true;
        public static bool NoAppCommand = false;

        /// <summary>
        /// Fallback parent that getParent returns for every entry without a parent.
        /// </summary>
        public static HelpInfo HelpDefaultGroup = new HelpInfo(null, 100, "Sonstige-Befehle", "", "", null, NoAppCommand);

        /// <summary>
        /// Group ids are multiples of 1000 and children add hundreds, e.g. HelpPois 1000 with
        /// children 1100, 1200 and 1300; group entries use NoAppCommand.
        /// </summary>
        public static HelpInfo HelpPois = new HelpInfo(null, 1000, "Wegpunkt-Befehle", "wp.png", "Wegpunkt Operationen", null, NoAppCommand);
        public static HelpInfo HelpPois_Add = new HelpInfo(HelpPois, 1100, StringTable.mCmdAddPoint, "add.png", StringTable.mCmdAddPointInfo, null, AsAppCommand);
        public static HelpInfo HelpPois_ShowList = new HelpInfo(HelpPois, 1200, StringTable.mWaypoints, "wp_list.png", StringTable.mWaypointsInfo, null, NoAppCommand);
        public static HelpInfo HelpPois_SetDestPt = new HelpInfo(HelpPois, 1300, StringTable.mCmdDest, "zielpunkt_set.png", "Setzt die aktuelle Position auf der Karte als Zielpunkt", null, AsAppCommand);

        public static HelpInfo HelpTrack = new HelpInfo(null, 2000, "Track-Befehle", "track.png", "Track Operationen", null, NoAppCommand);
        public static HelpInfo HelpTrack_StartRecord = new HelpInfo(HelpTrack, 2100, StringTable.mCmdRecordTrack, "record_track.png", "Springt sofort zum Track aufzeichnen Fesnter (obere Screenhälfte)", null, AsAppCommand);
        public static HelpInfo HelpTrack_DrawTrack = new HelpInfo(HelpTrack, 2200, StringTable.mTrackDlg_DrawTrack, "edit_track.png", "Startet den Zeichenmodus für einen neuen Track.", null, AsAppCommand);
        public static HelpInfo HelpTrack_EditTrack = new HelpInfo(HelpTrack, 2300, StringTable.mCmdEditTrack, "edit_track.png", "Startet den Zeichenmodus für einen bestehenden Track.", null, AsAppCommand);
        public static HelpInfo HelpTrack_OpenTrack = new HelpInfo(HelpTrack, 2400, StringTable.mCmdOpenTrack, "track.png", "Öffnet eines bestehenden Tracks.", null, AsAppCommand);
        public static HelpInfo HelpTrack_CloseTrack = new HelpInfo(HelpTrack, 2500, StringTable.mCmdCloseTrack, "close_track.png", "Schließt den aktuell geöffneten Track.", null, AsAppCommand);

        /// <summary>
        /// Has no parent, so getParent reports HelpDefaultGroup for it.
        /// </summary>
        public static HelpInfo HelpStartNavigation = new HelpInfo(null, 3000, "Navigation zu Koordinate", "zielpunkt_set.png", "Es kann eine Koordinate eingegeben werden und diese wird dann als Zielpunkt gesetzt.", null, AsAppCommand);

        public static HelpInfo HelpSearch = new HelpInfo(null, 4000, "Such-Befehle", "lsearch.png", "", null, NoAppCommand);
        public static HelpInfo HelpSearch_Location = new HelpInfo(HelpSearch, 4100, StringTable.mCmdSearch, "lsearch.png", "Suchen eines Orts nach dessen Namen. Das kann sowohl online erfolgen (net) als auch offline, wenn lokale Ortsdatenbanken heruntergeladen worden sind.", null, AsAppCommand);
        public static HelpInfo HelpSearch_Touren = new HelpInfo(HelpSearch, 4200, StringTable.mChoiceTourSearch, "tsearch.png", StringTable.mChoiceTourSearchDetails, null, AsAppCommand);

        public static HelpInfo Help3dOperations = new HelpInfo(null, 5000, "3D-Befehle", "e_3d.png", "", null, NoAppCommand);
        public static HelpInfo Help3dOperations_SwitchToNormal = new HelpInfo(Help3dOperations, 5100, "Normal", "e_binoculars.png", "Standard-Kartenstil", null, AsAppCommand);
        public static HelpInfo Help3dOperations_SwitchToSlope = new HelpInfo(Help3dOperations, 5200, "Steigungen", "e_angle.png", "Steigung in Farben", null, AsAppCommand);
        public static HelpInfo Help3dOperations_SwitchToShadow = new HelpInfo(Help3dOperations, 5300, "Schatten", "e_sun.png", "Echtzeit-Schatten", null, AsAppCommand);
        public static HelpInfo Help3dOperations_SwitchToPeakFinder = new HelpInfo(Help3dOperations, 5400, "Gipfelsucher", "e_binoculars.png", "Ansicht zum Finden von Berggipfeln", null, AsAppCommand);

        /// <summary>
        /// Lists four top-level groups in order: search, track, waypoints, then the default group;
        /// Help3dOperations and HelpStartNavigation are not among them.
        /// </summary>
        public static HelpInfo[] GroupOrder = new HelpInfo[] { HelpSearch, HelpTrack, HelpPois, HelpDefaultGroup };

        public HelpInfo mParent;
        public int mId;
        public String mName;
        public String mIconName;
        public String mInfo;
        public String mInfoUrl;
        public bool mAsAppCommand;

        /// <summary>
        /// Internal, so instances come only from code in this assembly; shortName is stored as
        /// mName.
        /// </summary>
        internal HelpInfo(HelpInfo parent,
                          int id,
                          String shortName,
                          String iconName,
                          String info,
                          String infoUrl,
                          bool asAppCommand)
        {
            mParent = parent;
            mId = id;
            mName = shortName;
            mIconName = iconName;
            mInfo = info;
            mInfoUrl = infoUrl;
            mAsAppCommand = asAppCommand;
        }

        /// <summary>
        /// Never returns null: top-level entries, including HelpDefaultGroup itself, get
        /// HelpDefaultGroup, so a loop climbing parents until null would not end.
        /// </summary>
        public virtual HelpInfo getParent()
        {
            return mParent != null ? mParent : HelpDefaultGroup;
        }

        public virtual int getId()
        {
            return mId;
        }

        public virtual String getName()
        {
            return mName;
        }

        public virtual String getIconName()
        {
            return mIconName;
        }

        public virtual String getInfo()
        {
            return mInfo;
        }

        public virtual String getInfoUrl()
        {
            return mInfoUrl;
        }

        public virtual bool asAppCommand()
        {
            return mAsAppCommand;
        }
    }

}
