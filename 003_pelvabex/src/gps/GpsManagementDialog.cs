/*
 * A list dialog for managing a GPS connection: it offers connect, disconnect, device search and a
 * live data view. Concrete subclasses supply the GPS operations and the listener registration.
 * Selecting an action calls showProgress, which locks the UI, and then runs a UITask subclass
 * through Executor. That task's show() unlocks the dialog and hides it or logs the error. The
 * latest instance is kept in the static This, and it also listens for location updates, which can
 * close the dialog once after a connect or feed the watch dialog.
 */
using System;
using java.lang;
using onyx.microedition.lcdui;
using pelvabex.util;
using pelvabex.location;
using pelvabex.lang;
using javax.microedition.lcdui;
using pelvabex.gui;
using pelvabex.apps.common;
namespace pelvabex.gps
{
	
	public abstract class GpsManagementDialog:RichList, CommandListener, ILocationListener
	{
		public static javax.microedition.lcdui.Command mBackCommand = GuiMaster.BACK_CMD;
		public static Command mSelCommand = new Command(pelvabex.lang.StringTable.mSelect, Command.OK, 2);
		public static GpsManagementDialog This = null;
		/// <summary>
		/// Positions of each entry in the current list; -1 means the entry is not shown.
		/// </summary>
		public int mConnectIdx, mConnectEmuIdx, mDisconnectIdx, mSearchIdx, mWatchIdx;
		public IApplication mApp;
		/// <summary>
		/// One-shot flag: while set, the next hideOnce call closes the dialog and clears it.
		/// </summary>
		public bool mHideOnce; // to prevent killing the complete app!
		/// <summary>
		/// Set by showProgress and cleared by each task's show(); while set, selections and show()
		/// are ignored.
		/// </summary>
		public bool mLockUI;
		public GpsWatchDialog mWatchDlg;
		public ILocationListener mGpsInfoListener;
		
		/// <summary>
		/// The previous instance's listener is removed before This is replaced, so the old dialog
		/// stops receiving updates. mGpsInfoListener is assigned last because initMembers nulls it.
		/// </summary>
		public GpsManagementDialog(IApplication app):base(pelvabex.lang.StringTable.mGpsManagementTitle, 1)
		{
			initMembers();
			if (This != null)
			{
				removeLocationListener(This.mGpsInfoListener);
			}
			This = this;
			this.mApp = app;
			
			this.addCommand(mBackCommand);
			setSelectCommand(mSelCommand);
			this.setCommandListener(this);
			
			mGpsInfoListener = this;
		}
		
		private void initMembers()
		{
			mConnectIdx = - 1;
			mConnectEmuIdx = - 1;
			mDisconnectIdx = - 1;
			mSearchIdx = - 1;
			mWatchIdx = - 1;
			mHideOnce = false;
			mLockUI = false;
			mWatchDlg = null;
			mGpsInfoListener = null;
		}
		
		public static GpsManagementDialog getInstance()
		{
			return This;
		}
		
		public static void  initStatic()
		{
			This = null;
		}
		
		public abstract void hide();
		
		
		public virtual void  showProgress()
		{
			deleteAll();
			append(pelvabex.lang.StringTable.mWaiting, Icons.getDialogIcon("hourglass.png"));
			show(false);
			mLockUI = true;
		}
		
		public abstract void  GpsConnect();
		
		public abstract void  GpsConnectEmu();
		
		public abstract void  GpsDisconnect();
		
		public abstract void  GpsSearchDevices();
		
		public abstract bool isGpsConnected();
		
		
		/// <summary>
		/// Any command other than select calls hide. Connect arms hideOnce so the first location
		/// event after connecting closes the dialog. The emulator entry does nothing, and the watch
		/// entry creates its dialog lazily and reuses it.
		/// </summary>
		public virtual void  commandAction(javax.microedition.lcdui.Command c, javax.microedition.lcdui.Displayable d)
		{
			var _This = this;
			if (c == mSelCommand)
			{
				if (mLockUI)
				{
					return ; // do nothing
				}
				int sel_idx = getSelectedIndex();
				if (sel_idx == mConnectIdx)
				{
					showProgress();
					enableHideOnce(true);
					Executor.exec(new ConnectTask(_This));
				}
				
				if (sel_idx == mConnectEmuIdx)
				{
					return ;
				}
				if (sel_idx == mDisconnectIdx)
				{
					showProgress();
					Executor.exec(new DisconnectTask(_This), 123);
					return ;
				}
				if (sel_idx == mSearchIdx)
				{
					showProgress();
					Executor.exec(new SearchTask(_This), 123);
					return ;
				}
				if (sel_idx == mWatchIdx)
				{
					if (mWatchDlg == null)
					{
						mWatchDlg = new AnonymousGpsWatchDialog();
					}
					mWatchDlg.showDisplayable();
					return ;
				}
			}
			else
			{
				hide();
			}
		}
		
		/// <summary>
		/// With update, rebuilds the list: connect when disconnected, otherwise disconnect plus
		/// watch, with search always last. While locked, it returns without even making the dialog
		/// current.
		/// </summary>
		public virtual void  show(bool update)
		{
			if (mLockUI)
			{
				return ;
			}
			if (update)
			{
				deleteAll();
				mConnectIdx = - 1;
				mConnectEmuIdx = - 1;
				mDisconnectIdx = - 1;
				mSearchIdx = - 1;
				if (!isGpsConnected())
				{
					mConnectIdx = append(pelvabex.lang.StringTable.mGpsConnect, Icons.getDialogIcon("open_gps.png"));
				}
				else
				{
					mDisconnectIdx = append(pelvabex.lang.StringTable.mGpsDisconnect, Icons.getDialogIcon("close_gps.png"));
					mWatchIdx = append(pelvabex.lang.StringTable.mGpsWatch, Icons.getDialogIcon("gps.png"));
				}
				mSearchIdx = append(pelvabex.lang.StringTable.mGpsSearch, Icons.getDialogIcon("search_gps.png"));
			}
			GuiMaster.getDefaultDisplay().setCurrent(this);
		}
		
		/// <summary>
		/// Disarms hideOnce before rebuilding, so opening the dialog normally is not closed by the
		/// next location event.
		/// </summary>
		public virtual void  showDisplayable()
		{
			enableHideOnce(false);
			show(true);
			addGpsInformationListener(mGpsInfoListener);
		}
		
		public abstract void  addGpsInformationListener(ILocationListener listener);
		
		public abstract void  removeLocationListener(ILocationListener listener);
		
		
		public virtual void  hideOnce()
		{
			if (mHideOnce)
			{
				mHideOnce = false;
				hide();
			}
		}
		
		public virtual void  enableHideOnce(bool f)
		{
			mHideOnce = f;
		}
		
		/// <summary>
		/// Null providers are ignored. State 2 and unknown states trigger hideOnce, and state 3
		/// stops the provider and redisplays a rebuilt menu. State 1 forwards the location to an
		/// enabled watch dialog, or else triggers hideOnce.
		/// </summary>
		public virtual void locationUpdated(LocationProvider provider, ILocation gps_information)
		{
			if (provider != null)
			{
				switch (provider.getState())
				{
					
					case 2: 
						hideOnce();
						break;
					
					case 3: 
						provider.stop();
						show(true);
						break;
					
					case 1: 
						if (mWatchDlg != null && mWatchDlg.isEnabled() && gps_information != null)
						{
							mWatchDlg.setLocation(gps_information);
						}
						else
						{
							hideOnce();
						}
						break;
					
					default: 
						hideOnce();
						break;
					
					
				}
			}
		}
		
		public virtual int getPriority()
		{
			return 1;
		}

		/// <summary>
		/// Watch view whose hide disables updates and returns to the current management dialog
		/// without rebuilding its list.
		/// </summary>
		public class AnonymousGpsWatchDialog : GpsWatchDialog
		{
			public AnonymousGpsWatchDialog()
			{
			}
			public override void  hide()
			{
				setEnabled(false);
				This.show(false);
			}
			public override void  showDisplayable()
			{
				setEnabled(true);
				GuiMaster.getDefaultDisplay().setCurrent(this);
			}
		}

        public class ConnectTask : pelvabex.util.UITask
        {
            GpsManagementDialog mDialog;
            public ConnectTask(GpsManagementDialog dialog)
                : base()
            {
                this.mDialog=dialog;
            }
            public ConnectTask(bool flag, GpsManagementDialog dialog)
                : base(flag)
            {
                this.mDialog=dialog;
            }
            public override void init()
            {
                try
                {
                    mDialog.GpsConnect();
                }
                catch (System.Exception t)
                {
                    throw t;
                }
            }
            /// <summary>
            /// Runs after the connect attempt: unlocks the UI, closes the dialog if hideOnce is
            /// still armed, then logs any error.
            /// </summary>
            public override void show()
            {
                mDialog.mLockUI = false;
                mDialog.hideOnce();
                if (mErr != null)
                {
                    pelvabex.util.Log.logError(pelvabex.lang.StringTable.mError_0017, mErr);
                }
            }
        }
        public class DisconnectTask : pelvabex.util.UITask
        {
            GpsManagementDialog mDialog;
            public DisconnectTask(GpsManagementDialog dialog)
                : base()
            {
                this.mDialog=dialog;
            }
            public DisconnectTask(bool flag, GpsManagementDialog dialog)
                : base(flag)
            {
                this.mDialog=dialog;
            }
            public override void init()
            {
                mDialog.GpsDisconnect();
            }
            /// <summary>
            /// On failure the dialog stays open, still listing the waiting entry that showProgress
            /// added.
            /// </summary>
            public override void show()
            {
                mDialog.mLockUI = false;
                if (mErr == null)
                {
                    mDialog.hide();
                }
                else
                {
                    pelvabex.util.Log.logError(pelvabex.lang.StringTable.mError_0019, mErr);
                }
            }
        }
        public class SearchTask : pelvabex.util.UITask
        {
            GpsManagementDialog mDialog;
            public SearchTask(GpsManagementDialog dialog)
                : base()
            {
                this.mDialog=dialog;
            }
            public SearchTask(bool flag, GpsManagementDialog dialog)
                : base(flag)
            {
                this.mDialog=dialog;
            }
            public override void init()
            {
                mDialog.GpsSearchDevices();
            }
            /// <summary>
            /// On failure the dialog closes only if hideOnce is armed; the error is printed and
            /// logged either way.
            /// </summary>
            public override void show()
            {
                mDialog.mLockUI = false;
                if (mErr == null)
                {
                    mDialog.hide();
                }
                else
                {
                    mDialog.hideOnce();

                    ExceptionEx.printStackTrace(mErr);
                    pelvabex.util.Log.logError(pelvabex.lang.StringTable.mError_0020, mErr);
                }
            }
        }
	}
}
