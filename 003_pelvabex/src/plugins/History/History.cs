/*
 * Plugin entry point: init stores the application and a single History instance in static fields
 * and registers a search-menu item with that instance as its callback. Selecting the item opens a
 * new HistoryList; uninit clears both static fields.
 */
using System;
using java.lang;
using pelvabex.util;
using pelvabex.apps.common;
using pelvabex.lang;
using pelvabex.gui;
using pelvabex.gui.widget;
namespace pelvabex.plugins.History
{
	public class History : ObjectJava, IMenuCallback
	{
		private void  initMembers()
		{
			mKeyCmdAssignments = new MyHashtable();
		}
		
		public const int MENU_ID_START = 1;
		public static IApplication mApp;
		
		public static History mInst;
		
		public MyHashtable mKeyCmdAssignments;
		
		public static System.String getPluginName()
		{
			return "History";
		}

        public static void init(IApplication app)
        {
            mApp = app;
            mInst = new History();

            // mInst is the menu callback, so onMenuItemSelected runs on this shared instance.
            mApp.getSearchMenu().addMenuItem(pelvabex.lang.StringTable.mCmdHistory, "history.png", null, mInst, null);
        }

        public static void uninit(IApplication app)
        {
            mApp = null;
            mInst = null;
        }
		
		public History()
		{
			initMembers();
		}
		
		/// <summary>
		/// Opens the history list.
		/// </summary>
		public virtual void onMenuItemSelected(System.Object context)
		{
            // The context is ignored; each selection builds a fresh list from the current history.
            new HistoryList().show();
		}
		
		public override System.String ToString()
		{
			return "History";
		}
	}
}
