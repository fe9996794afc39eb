/*
 * A form that lists a download provider's items as checkboxes and downloads the checked ones.
 * showDialog remembers the previous screen, shows the form with a ticker and hands a LoadItemsTask
 * to the executor. That task's init fetches the items into mItems, and its show appends one
 * checkbox per item in the same order. On the download command, one DownloadItemTask runs per
 * checked box, all sharing a two-slot counter. The last task to reach show returns to the previous
 * screen and reports completion.
 */
using System;

using pelvabex.gui;
using pelvabex.lang;
using pelvabex.util;

namespace pelvabex.plugins.Download
{
	public class DownloadDialog:javax.microedition.lcdui.Form, javax.microedition.lcdui.CommandListener
	{
		/// <summary>
		/// A static screen-type command with priority 2, shared by every dialog; commandAction
		/// matches it by reference.
		/// </summary>
		public static javax.microedition.lcdui.Command CommandDownload = new javax.microedition.lcdui.Command(StringTable.mMapDownl, javax.microedition.lcdui.Command.SCREEN, 2);
		public IDownloadableItemProvider mProvider;

		public IDownloadableItem[] mItems = null;

		public javax.microedition.lcdui.Displayable mPrevious;
		public DownloadDialog(IDownloadableItemProvider provider):base(provider.getName())
        {

            this.setTicker(null);

            mProvider = provider;

            this.addCommand(CommandDownload);
            this.addCommand(GuiMaster.BACK_CMD);

            this.setCommandListener(this);
        }

        public virtual void showDialog()
		{
			
			// This must be captured before setCurrent(this), or going back would return to this
			// form itself.
			mPrevious = GuiMaster.getDefaultDisplay().getCurrent();
			GuiMaster.getDefaultDisplay().setCurrent(this);
			setTicker(new javax.microedition.lcdui.Ticker(StringTable.mMapDownl + "..."));
			
			Executor.exec(new LoadItemsTask(this));
		}
		
		public virtual javax.microedition.lcdui.ChoiceGroup createItem(IDownloadableItem item)
		{
			// A single checkbox, read with isSelected(0).
			javax.microedition.lcdui.ChoiceGroup cg = new javax.microedition.lcdui.ChoiceGroup("", javax.microedition.lcdui.ChoiceGroup.MULTIPLE, new System.String[]{item.getName()}, null);
			return cg;
		}
		
		public virtual void  commandAction(javax.microedition.lcdui.Command c, javax.microedition.lcdui.Displayable d)
		{
			try
			{
				// An exception raised anywhere below is caught and dropped, so a failed start
				// leaves the form on screen with no message.
				if ((c == GuiMaster.BACK_CMD))
				{
					GuiMaster.getDefaultDisplay().setCurrent(mPrevious);
				}
				else if (c == CommandDownload)
				{
					setTicker(null);
					//do download now
					int dls = 0;
					// This first pass only counts checked boxes. Form item i is taken as the
					// checkbox built for mItems[i], which holds because LoadItemsTask.show appends
					// them in order.
					for (int i = 0; i < size(); i++)
					{
						dls += ((javax.microedition.lcdui.ChoiceGroup) get(i)).isSelected(0)?1:0;
					}
					// Slot 0 counts finished downloads and slot 1 holds the total. The one array
					// is passed by reference to every task, so each task sees the shared progress.
					// For example, 3 checked boxes give {0, 3}, and the third show call closes the
					// dialog.
					int[] downloads = new int[]{0, dls};
					
					if (dls == 0)
					{
						//no selection made
						GuiMaster.getDefaultDisplay().setCurrent(mPrevious);
						return ;
					}
					
					for (int i = 0; i < size(); i++)
					{
						javax.microedition.lcdui.ChoiceGroup item = (javax.microedition.lcdui.ChoiceGroup) get(i);
						if (item.isSelected(0))
						{
							IDownloadableItem di = mItems[i];
							System.String name = di.getName();
							UITask di_task = new DownloadItemTask(name, di, downloads, this);
							Executor.exec(di_task);
						}
					}
				}
			}
			catch (System.Exception)
			{
			}
		}
		
		public class LoadItemsTask:UITask
		{
			private void  InitBlock(DownloadDialog enclosingInstance)
			{
				this.enclosingInstance = enclosingInstance;
			}
			private DownloadDialog enclosingInstance;
			public DownloadDialog Enclosing_Instance
			{
				get
				{
					return enclosingInstance;
				}
				
			}
			public LoadItemsTask(DownloadDialog enclosingInstance)
			{
				InitBlock(enclosingInstance);
			}
			public LoadItemsTask(bool p0, DownloadDialog enclosingInstance):base(p0)
			{
				InitBlock(enclosingInstance);
			}
			
			public override void  init()
			{
				// Fetching happens in init, apart from the form changes that show makes
				// afterwards.
				Enclosing_Instance.mItems = Enclosing_Instance.mProvider.getDownloadableItems();
			}
			
			public override void  show()
			{
				Enclosing_Instance.setTicker(null);
				// A null result leaves the form empty with the ticker cleared; mErr is inherited
				// from UITask.
				if (Enclosing_Instance.mItems == null)
				{
					Log.logError("Error no getDownloadableItems found!", mErr);
					return ;
				}
				
				//Fill the gui
				for (int i = 0; i < Enclosing_Instance.mItems.Length; i++)
				{
					javax.microedition.lcdui.ChoiceGroup item = Enclosing_Instance.createItem(Enclosing_Instance.mItems[i]);
					Enclosing_Instance.append(item);
				}
			}
		}
		public class DownloadItemTask:UITask
		{
			private void  InitBlock(System.String name, IDownloadableItem di, int[] downloads, DownloadDialog enclosingInstance)
			{
				this.name = name;
				this.di = di;
				this.downloads = downloads;
				this.enclosingInstance = enclosingInstance;
			}
			private System.String name;
			private IDownloadableItem di;
			private int[] downloads;
			private DownloadDialog enclosingInstance;
			public DownloadDialog Enclosing_Instance
			{
				get
				{
					return enclosingInstance;
				}
				
			}
			public DownloadItemTask(System.String name, IDownloadableItem di, int[] downloads, DownloadDialog enclosingInstance)
			{
				InitBlock(name, di, downloads, enclosingInstance);
			}
			public DownloadItemTask(bool p0, System.String name, IDownloadableItem di, int[] downloads, DownloadDialog enclosingInstance) : base(p0)
			{
				InitBlock(name, di, downloads, enclosingInstance);
			}
			
			public override void  init()
			{
				// The ticker update goes through GuiMaster.callSerially rather than changing the
				// form directly from this task.
				GuiMaster.callSerially(new ShowProgressRunnable(name, Enclosing_Instance));
				//download
				try
				{
					di.download(null);
				}
				catch (System.Exception e)
				{
					Log.logErrorNoUi("DownloadDialog", e);
				}
			}
			
			public override void  show()
			{
				// Every task increments the shared slot. Only the task that makes it equal the
				// total clears the ticker, restores the previous screen and shows the finished
				// message.
				downloads[0]++;
				if (downloads[0] == downloads[1])
				{
					Enclosing_Instance.setTicker(null);
					GuiMaster.getDefaultDisplay().setCurrent(Enclosing_Instance.mPrevious);
					AlertBox.showInfo2(StringTable.mInformation, StringTable.mMapDownlFinished);
				}
			}
			
			public class ShowProgressRunnable:java.lang.Runnable
			{
				private void  InitBlock(System.String name, DownloadDialog enclosingInstance)
				{
					this.name = name;
					this.enclosingInstance = enclosingInstance;
				}
				private System.String name;
				private DownloadDialog enclosingInstance;
				public DownloadDialog Enclosing_Instance
				{
					get
					{
						return enclosingInstance;
					}
					
				}
				public ShowProgressRunnable(System.String name, DownloadDialog enclosingInstance)
				{
					InitBlock(name, enclosingInstance);
				}
				
				public virtual void  run()
				{
					//clear ticker
					Enclosing_Instance.setTicker(null);
					//set status info in ticker
					Enclosing_Instance.setTicker(new javax.microedition.lcdui.Ticker(StringTable.mMapDownl + ": " + name));
				}
			}
		}
	}
}
