/*
 * Lets the user pick which overlay files are open on the map. A track menu item opens a form with
 * one checkbox per file in the overlays directory, ticked for files already open, and remembers
 * the screen it replaced. The nested command listener handles two cases. Sync opens a file sync
 * dialog, whose hide callback refills the form and forces a reopen when local files changed. Any
 * other command restores the previous screen. If the ticks differ from the open files or a reopen
 * is forced, a background task opens the chosen files behind a progress animation.
 */
using System;
using System.Collections.Generic;
using javax.microedition.lcdui;
using onyx.microedition.lcdui;
using pelvabex.apps.common;
using pelvabex.gui;
using pelvabex.io;
using pelvabex.lang;
using pelvabex.map;
using pelvabex.plugins.FileSync;
using pelvabex.util;

namespace pelvabex.plugins.Overlay
{
    /// <summary>
    /// A plugin that adds a track menu item for choosing the map overlay files.
    /// </summary>
    public class Overlay : java.lang.ObjectJava, IMenuCallback
    {
        /// <summary>
        /// Set by init and cleared by uninit; fillOverlayFilesToForm reads the overlays directory
        /// through it.
        /// </summary>
        public static IApplication mApp;

        public static Overlay mInst;

        /// <summary>
        /// Shared static command; the listener recognises it by reference.
        /// </summary>
        public static Command CmdSynchronizeOverlays = new Command("Sync", Command.OK, 2);

        public javax.microedition.lcdui.List mDeviceChoiceList;

        public VectorNS mDeviceChoiceVector;

        /// <summary>
        /// Screen shown before the overlay form; the listener returns to it on any command other
        /// than Sync.
        /// </summary>
        public Displayable mPreviousDisplayable = null;

        /// <summary>
        /// Set when a sync changed local files, so closing the form reopens overlays even if the
        /// ticked set equals the open set; cleared each time the form opens.
        /// </summary>
        public bool mForceReopenOverlayFiles;

        /// <summary>
        /// Plugin name as it should appear in the plugin settings list box.
        /// </summary>
        public static string getPluginName()
        {
            return "Overlay";
        }

        public static void init(IApplication app)
        {
            mApp = app;
            mInst = new Overlay();
            mApp.getTrackMenu().addMenuItem(StringTable.mOverlayPlugin_Title, "info_track.png", null, mInst, null);
            mApp.getTrackMenu().updateItems();
        }

        public static void uninit(IApplication app)
        {
            mApp = null;
            mInst = null;
        }

        public virtual void fillOverlayFilesToForm(Form form)
        {
            try
            {
                // Rows are cleared first, so a refill after a sync rebuilds the list rather than
                // appending duplicates; ticks changed but not yet applied are replaced by the open
                // set.
                form.deleteAll();

                string dir = mApp.getDirectory("overlays");

                FileList overlay_available = new FileList(1, new string[] { dir });

                int count = overlay_available.getFileCount();
                for (int i = 0; i < count; i++)
                {
                    FileList.FileListEntry fle = overlay_available.getFile(i);
                    // Each checkbox keeps its FileListEntry as tag, which getSelectedOverlays and
                    // applySelectedOverlays cast back to read the file name.
                    form.append(new CheckBoxItem(fle.getFileName(), fle));
                }
                // Ticks the files currently open, matched by file name.
                applySelectedOverlays(form, TiledMapPostprocessorManager.getInstance().getOpenedOverlayFiles());
            }
            catch (Exception e)
            {
                // Errors are logged without UI, leaving the form with whatever rows were added
                // before the failure.
                Log.logErrorNoUi("#fillOverlayFilesToForm", e);
            }
        }

        public virtual void onMenuItemSelected(object context)
        {
            Overlay self = this;
            try
            {
                mForceReopenOverlayFiles = false;
                Form form = new Form(StringTable.mOverlayPlugin_Title);
                fillOverlayFilesToForm(form);

                form.addCommand(GuiMaster.BACK_CMD);
                form.addCommand(CmdSynchronizeOverlays);

                // The listener keeps the form and this instance so it can later read the ticks,
                // the force flag and the remembered screen.
                form.setCommandListener(new OverlayCommandListener(form, self));

                // Recorded before switching so the listener can restore it.
                mPreviousDisplayable = GuiMaster.getDefaultDisplay().getCurrent();
                GuiMaster.getDefaultDisplay().setCurrent(form);
            }
            catch (Exception e)
            {
                Log.logError("#Overlay.onMenuItemSelected() failed!", e);
            }
        }

        /// <summary>
        /// Collects the file names of ticked checkboxes in form order; other item types are
        /// skipped, and a form without ticks yields an empty array.
        /// </summary>
        public static string[] getSelectedOverlays(Form form)
        {
            VectorNS<string> selectedOverlaysVector = new VectorNS<string>();
            int count = form.size();
            for (int i = 0; i < count; i++)
            {
                Item item = form.get(i);
                if (item is CheckBoxItem)
                {
                    CheckBoxItem check = (CheckBoxItem) item;
                    if (check.isSelected())
                    {
                        string file = ((FileList.FileListEntry) check.mTag).getFileName();
                        selectedOverlaysVector.addElement(file);
                    }
                }
            }
            return selectedOverlaysVector.toArray(new string[selectedOverlaysVector.size()]);
        }

        public static void applySelectedOverlays(Form form, string[] selectedOverlays)
        {
            // A null list leaves every checkbox as it is.
            if (selectedOverlays == null)
            {
                return;
            }

            // The set gives a direct membership test per row; duplicate names in the input make no
            // difference.
            HashSet<string> selected = new HashSet<string>(selectedOverlays);

            int count = form.size();
            for (int j = 0; j < count; j++)
            {
                Item item = form.get(j);
                if (item is CheckBoxItem)
                {
                    CheckBoxItem check = (CheckBoxItem) item;
                    string file = ((FileList.FileListEntry) check.mTag).getFileName();
                    // Every checkbox is set, so files not in the list are unticked.
                    check.setSelectedIndex(selected.Contains(file));
                }
            }
        }

        public override string ToString()
        {
            return getPluginName();
        }

        public Overlay()
        {
        }

        public class OverlayCommandListener : CommandListener
        {
            private Form mForm;
            private Overlay mOverlay;

            public OverlayCommandListener(Form form, Overlay overlay)
            {
                this.mForm = form;
                this.mOverlay = overlay;
            }

            public virtual void commandAction(Command c, Displayable d)
            {
                // Sync keeps the form on screen; the dialog's onHide refreshes it.
                if (c == Overlay.CmdSynchronizeOverlays)
                {
                    FileSyncDialog fileSync = new OverlayFileSyncDialog(8, mForm, mOverlay);
                    fileSync.showDisplayable();
                    return;
                }

                // Any other command, including Back, closes the form and then applies the ticks.
                GuiMaster.getDefaultDisplay().setCurrent(mOverlay.mPreviousDisplayable);

                string[] selectedOverlays = Overlay.getSelectedOverlays(mForm);
                string[] openedOverlays = TiledMapPostprocessorManager.getInstance().getOpenedOverlayFiles();
                // Reopening is skipped only when StringHelper.Equals finds the ticked and open
                // names equal and no sync forced it.
                if (mOverlay.mForceReopenOverlayFiles || !StringHelper.Equals(selectedOverlays, openedOverlays))
                {
                    GuiMaster.startProgressAnimationTicker(true, StringTable.mOverlayPlugin_UpdateOverlays);
                    // The task's show stops the animation started just above.
                    Executor.exec(new OpenOverlaysTask(selectedOverlays));
                }
            }

            public class OverlayFileSyncDialog : FileSyncDialog
            {
                private Form mForm;
                private Overlay mOverlay;

                public OverlayFileSyncDialog(int hideCommand, Form form, Overlay overlay) : base(hideCommand)
                {
                    this.mForm = form;
                    this.mOverlay = overlay;
                }

                public override void onHide(bool localfileModifications)
                {
                    // Without local changes the form and the force flag stay as they were.
                    if (localfileModifications)
                    {
                        mOverlay.fillOverlayFilesToForm(mForm);
                        mOverlay.mForceReopenOverlayFiles = true;
                    }
                }
            }

            public class OpenOverlaysTask : UITask
            {
                private string[] selectedOverlayFiles;

                public OpenOverlaysTask(string[] selectedOverlayFiles)
                {
                    this.selectedOverlayFiles = selectedOverlayFiles;
                }

                public override void init()
                {
                    long before = System.SystemJava.currentTimeMillis();
                    TiledMapPostprocessorManager.getInstance().openOverlayFiles(selectedOverlayFiles);
                    Application.getInstance().getMap().refreshApp();
                    long duration = System.SystemJava.currentTimeMillis() - before;
                    // The task lasts at least one second: if opening and refresh take 300 ms,
                    // sleep is 700 ms; at 1200 ms, sleep is negative and skipped, so the progress
                    // animation shows for at least that long.
                    long sleep = 1000 - duration;
                    Log.println("Dur: " + duration);
                    if (sleep > 0)
                    {
                        java.lang.Thread.sleep(sleep);
                    }
                }

                public override void show()
                {
                    // Stops the progress animation started in commandAction.
                    GuiMaster.startProgressAnimationTicker(false, null);
                }
            }
        }
    }
}
