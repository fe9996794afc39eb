/*
 * Shows the stored messages in a selectable list and routes user commands to viewing, composing
 * and deleting messages, or to opening a map at a message's location. Loading and map preparation
 * run as tasks handed to Executor. Each task has an init step, and a show step that reports back
 * to the UI. While work is pending, an hourglass row and the lockUI flag stop every command except
 * Back. The most recently constructed dialog is kept in the static This, and the nested viewables,
 * tasks and map list call back through it, so a dialog must exist before any of them runs.
 * Subclasses supply hide, map opening and the currently opened map.
 */
using System;
using java.lang;
using java.util;
using java.io;

using javax.microedition.lcdui;
using javax.microedition.midlet;
using onyx.microedition.lcdui;

using pelvabex.apps.common;
using pelvabex.gps;
using pelvabex.gui;
using pelvabex.location;
using pelvabex.util;
using pelvabex.map;
using pelvabex.lang;

namespace pelvabex.nms
{
	public abstract class NmsManagementDialog : RichList, CommandListener
	{

		public static Command mShowCommand = new Command(StringTable.mNmsDlg_ShowMap, Command.OK, 2);
		public static Command mBackCommand = GuiMaster.BACK_CMD;
		public static Command mSelCommand = new Command(StringTable.mOpen, Command.ITEM, 10);
		public static Command mNewCommand = new Command(StringTable.mNmsDlg_New, Command.SCREEN, 11);
		public static Command mDelCommand = new Command(StringTable.mDelete, Command.ITEM, 14);
		public static Command mDelAllCommand = new Command(StringTable.mNmsDlg_DeleteAll, Command.SCREEN, 15);
		/// <summary>
		/// Singleton set by the constructor and cleared by initStatic; the nested classes reach the
		/// dialog mostly through it.
		/// </summary>
		public static NmsManagementDialog This = null;

		/// <summary>
		/// Send dialog passed in by show(type, load, d); the template branch of commandAction uses
		/// it at most once and then clears it.
		/// </summary>
		public NmsSendDialog mNmsSendDialog;

		public ILocationListener mGpsInfoListener;

		public abstract void hide();

		/// <summary>
		/// Messages in the same order as the list rows, so a selected row index indexes this array
		/// directly; cleared to null on Back.
		/// </summary>
		public NMS[] mNmsList;

		/// <summary>
		/// While true, commandAction ignores every command except Back; showProgress sets it, and
		/// the task show steps and show(0, ...) clear it.
		/// </summary>
		public bool lockUI;

		/// <summary>
		/// Point set through setLocation; it is passed to a new template send dialog and decides in
		/// TemplateViewable.hide whether to return to the list or hide the dialog.
		/// </summary>
		public Coordinate mCurrentPoint;


		abstract public bool openMap(MapDescriptorBase map, NMS nms);
		abstract public void closeNMS();

		abstract public MapDescriptorBase getOpenedMap();

		void initMembers()
		{
			lockUI = false;
		}

		public NmsManagementDialog()
			: base(StringTable.mNmsDlg_Title, 1)
		{
			initMembers();
			this.setTicker(null);
			NmsManagementDialog.This = this;

			this.setCommandListener(this);

			this.addCommand(mBackCommand);
			this.addCommand(mSelCommand);
			this.addCommand(mShowCommand);
			this.addCommand(mNewCommand);
			this.addCommand(mDelCommand);
			this.addCommand(mDelAllCommand);
		}

		public static void initStatic()
		{
			NmsManagementDialog.This = null;
		}

		public static NmsManagementDialog getInstance()
		{
			return NmsManagementDialog.This;
		}



		public virtual void show(int type, bool load)
		{
			show(type, load, null);
		}

		public virtual void show(int type, bool load, NmsSendDialog d)
		{
			NmsManagementDialog that = this;

			// A positive type clears the rows and reloads them asynchronously; zero or a negative
			// type only brings this screen to the front and unlocks it.
			if (type > 0)
			{
				this.deleteAll();

				this.mNmsSendDialog = d;

				Executor.exec(new LoadListTask(type, load, this));
			}
			else
			{
				GuiMaster.getDefaultDisplay().setCurrent(this);
				this.lockUI = false;
			}
		}

		/// <summary>
		/// Replaces the first, second and fourth underscores with '.', '.' and ':' and keeps the
		/// third and any later ones, e.g. "01_02_2010_12_30" becomes "01.02.2010_12:30"; the length
		/// never changes.
		/// </summary>
		public virtual String formatInfoDat(String info)
		{
			StringBuffer sb = new StringBuffer(info);

			for (int i = 0, c = 0; i < sb.Length(); ++i)
			{
				if (sb.charAt(i) == '_')
				{
					switch (c)
					{
						case 0:
							sb.setCharAt(i, '.');
							break;
						case 1:
							sb.setCharAt(i, '.');
							break;
						case 2:
							sb.setCharAt(i, '_');
							break;
						case 3:
							sb.setCharAt(i, ':');
							break;

					}
					// c counts underscores only, so other characters do not shift which
					// replacement applies.
					++c;
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Replaces the rows with a single waiting entry and locks commands; lockUI is set after
		/// show(0, true) because that call clears it.
		/// </summary>
		public virtual void showProgress()
		{
			this.deleteAll();
			this.append(StringTable.mWaiting, Icons.getDialogIcon("hourglass.png"));
			this.show(0, true);
			this.lockUI = true;
		}

		public virtual void showDisplayable()
		{
			this.setTitle(StringTable.mNmsDlg_Title);
			// 36863 is positive, so this starts a full reload through LoadListTask.
			this.show(36863, true);


		}

		public virtual void commandAction(Command c, Displayable d)
		{
			NmsManagementDialog that = this;

			int idx = this.getSelectedIndex();

			int c_type = c.getCommandType();

			// Back is checked before lockUI so the user can always leave, even while a task is
			// pending.
			if (c_type == Command.BACK)
			{
				this.mNmsList = null;


				this.mCurrentPoint = null;

				this.setTicker(null);

				this.hide();
			}
			else if (this.lockUI)
			{

			}
			else if (this.mNmsList != null && idx != -1 && c == NmsManagementDialog.mSelCommand)
			{

				// Opening a message marks it viewed before the send dialog displays it.
				this.mNmsList[idx].setViewed(true);


				NmsSendDialog send_disp = NmsSendDialog.create(new OpenedMessageViewable());

				send_disp.setNMS(this.mNmsList[idx]);

				send_disp.showDisplayable();

			}
			else if (c == NmsManagementDialog.mNewCommand)
			{

				NmsSendDialog send_disp = NmsSendDialog.create(new NewMessageViewable());


				send_disp.showDisplayable();
			}
			else if (c == NmsManagementDialog.mDelAllCommand)
			{
				// Deletes every loaded message, then reloads the list through showDisplayable.
				for (int i = 0; i < mNmsList.Length; ++i)
				{
					mNmsList[i].delete();
				}

				this.showDisplayable();
			}
			else if (this.mNmsList != null && idx != -1 &&
					 (c_type == Command.OK || c_type == Command.SCREEN) &&
					 this.mNmsList[idx].isTemplate())
			{


				// Template rows under an OK or screen command fill in a send dialog: the one
				// passed to show if there is one, otherwise a new one built with the current
				// point.
				NmsSendDialog send_disp = this.mNmsSendDialog;

				if (this.mNmsSendDialog == null)
					send_disp = NmsSendDialog.create(new TemplateViewable(that),
																mCurrentPoint);

				send_disp.setNMS(this.mNmsList[idx]);

				send_disp.showDisplayable();

				this.mNmsSendDialog = null;
			}
			else if ((c_type == Command.OK || c_type == Command.SCREEN) &&
					 this.mNmsList != null && idx != -1 &&
					 this.mNmsList.Length > idx && this.mNmsList[idx].getLocation() != null &&
					 this.mNmsList[idx].getLocation().isValid())
			{
				// Messages with a valid location lead to a map choice; the list stays locked
				// behind the hourglass while InitMapsTask prepares maps around that location.
				this.showProgress();

				int i = idx;

				MapList list =
					new NmsMapList(idx, that);

				Executor.exec(new InitMapsTask(i, list, that));
			}
			else if (c == NmsManagementDialog.mDelCommand && this.mNmsList != null && idx != -1 &&
					 this.mNmsList.Length > idx)
			{

				// The array is rebuilt without the entry so indices keep matching the remaining
				// rows, e.g. deleting index 1 of 3 moves old entries 0 and 2 to 0 and 1.
				this.mNmsList[idx].delete();
				this.mNmsList[idx] = null;

				NMS[] new_nms = new NMS[this.mNmsList.Length - 1];
				for (int i = 0, n = 0; i < this.mNmsList.Length; ++i)
				{
					if (i != idx)
						new_nms[n++] = this.mNmsList[i];

				}


				this.mNmsList = new_nms;

				// Removes the matching row, then show(0, true) redisplays the list without
				// reloading.
				this.delete(idx);

				this.show(0, true);
			}




		}

		public virtual void setLocation(Coordinate point)
		{
			this.mCurrentPoint = point;
		}

		/// <summary>
		/// Fills the dialog in two steps: init loads messages of mType when mLoad is set, and show
		/// appends a row per message and returns to the dialog.
		/// </summary>
		public class LoadListTask : UITask
		{
			private int mType;
			private bool mLoad;
			private NmsManagementDialog mDialog;

			public LoadListTask(int type, bool load, NmsManagementDialog dialog)
			{
				this.mType = type;
				this.mLoad = load;
				this.mDialog = dialog;
			}

			public LoadListTask(bool option, int type, bool load, NmsManagementDialog dialog)
				: base(option)
			{
				this.mType = type;
				this.mLoad = load;
				this.mDialog = dialog;
			}

			public override void init()
			{
				if (mLoad)
				{
					mDialog.mNmsList = NMS.load(mType);
				}

				// A missing or empty result is replaced by one default text template, so the list
				// has at least one row after init.
				if (mDialog.mNmsList == null || mDialog.mNmsList.Length == 0)
				{
					mDialog.mNmsList = new NMS[] { new NMS(NMS.TYPE_TXT | NMS.TYPE_TEMPLATE, "ape@map", "", "Meine erste NMS!", (Coordinate)null) };
				}
			}

			public override void show()
			{
				if (mErr == null)
				{
					for (int i = 0; i < mDialog.mNmsList.Length; ++i)
					{
						NMS nms = mDialog.mNmsList[i];
						Image icon = null;

						if (nms.isTemplate())
						{
							// Templates get their icon from the emergency flag, other messages
							// from the viewed flag.
							icon = nms.isEmergency() ? Icons.getDialogIcon("a_tenms.png") : Icons.getDialogIcon("a_tnms.png");
						}
						else
						{
							icon = nms.isViewed() ? Icons.getDialogIcon("ae_nms.png") : Icons.getDialogIcon("a_nms.png");
						}

						String info = nms.getDate();
						// A non-empty date is formatted and shown after a leading space; an empty
						// date leaves info empty.
						if (info.Length > 0)
						{
							info = " " + mDialog.formatInfoDat(info);
						}

						// Rows show the name, or the address when no name is set.
						String name = (nms.mName != null) ? nms.mName : nms.mAddress;

						mDialog.appendEx(new ListItem(name, icon, info, -1, true));
					}

					// Selects the first row only when there is more than one.
					if (mDialog.size() > 1)
					{
						mDialog.setSelectedIndex(0, true);
					}

					// The static mNewPimNms flag is cleared before the address task starts, so
					// each setting of the flag starts at most one task.
					if (!NMS.hasPIMList() && NMS.mNewPimNms)
					{
						NMS.mNewPimNms = false;
						Executor.exec(new PimAddressTask(), 101);
					}

					mDialog.lockUI = false;
					GuiMaster.getDefaultDisplay().setCurrent(NmsManagementDialog.This);
					return;
				}

				// On a load error the dialog is still unlocked and shown before the error is
				// logged.
				mDialog.lockUI = false;
				GuiMaster.getDefaultDisplay().setCurrent(NmsManagementDialog.This);
				Log.logError(StringTable.mError_0077, mErr);
			}

			/// <summary>
			/// Loads the PIM address list in the background; if that returns a list and this dialog
			/// is still the current screen, the rows are reloaded.
			/// </summary>
			public class PimAddressTask : UITask
			{
				public bool loaded;

				public PimAddressTask()
				{
					initMembers();
				}

				public PimAddressTask(bool option)
					: base(option)
				{
					initMembers();
				}

				private void initMembers()
				{
					loaded = false;
				}

				public override void init()
				{
					loaded = (NMS.loadPIMAdrList() != null);
				}

				public override void show()
				{
					if (mErr == null)
					{
						if (loaded && GuiMaster.getDefaultDisplay().getCurrent() == NmsManagementDialog.This)
						{
							NmsManagementDialog.This.show(36863, true);
						}
					}
					else
					{
						Log.logError(StringTable.mError_0077, mErr);
					}
				}
			}
		}

		/// <summary>
		/// Callbacks for the send dialog of an opened message: closing returns to a reloaded list,
		/// and showDisplayable also dispatches a Show command for the current selection.
		/// </summary>
		public class OpenedMessageViewable : Viewable
		{
			public OpenedMessageViewable()
			{
			}

			public override void hide()
			{
				NmsManagementDialog.This.showDisplayable();
			}

			public override void showDisplayable()
			{
				NmsManagementDialog.This.showDisplayable();
				NmsManagementDialog.This.commandAction(NmsManagementDialog.mShowCommand, NmsManagementDialog.This);
			}
		}

		public class NewMessageViewable : Viewable
		{
			public NewMessageViewable()
			{
			}

			public override void hide()
			{
				NmsManagementDialog.This.showDisplayable();
			}
		}

		/// <summary>
		/// Callbacks for a send dialog built from a template; showDisplayable reloads only
		/// templates before dispatching Show.
		/// </summary>
		public class TemplateViewable : Viewable
		{
			private NmsManagementDialog mDialog;

			public TemplateViewable(NmsManagementDialog dialog)
			{
				this.mDialog = dialog;
			}

			public override void hide()
			{
				// Without a current point the user returns to the list; with one, the whole dialog
				// is hidden.
				if (mDialog.mCurrentPoint == null)
				{
					NmsManagementDialog.This.showDisplayable();
					return;
				}

				NmsManagementDialog.This.hide();
			}

			public override void showDisplayable()
			{
				NmsManagementDialog.This.show(NMS.TYPE_TEMPLATE, true);
				NmsManagementDialog.This.commandAction(NmsManagementDialog.mShowCommand, NmsManagementDialog.This);
			}
		}

		public class NmsMapList : MapList
		{
			private int mIndex;
			private NmsManagementDialog mDialog;

			public NmsMapList(int index, NmsManagementDialog dialog)
			{
				this.mIndex = index;
				this.mDialog = dialog;
			}

			/// <summary>
			/// A chosen map is opened by OpenMapTask behind the hourglass; a null map returns to
			/// the list.
			/// </summary>
			public override void selected(int idx, MapDescriptorBase map)
			{
				if (map != null)
				{
					NmsManagementDialog.This.showProgress();
					Executor.exec(new OpenMapTask(mIndex, map, mDialog));
					return;
				}

				hide();
			}

			public override void hide()
			{
				NmsManagementDialog.This.showDisplayable();
			}

			public class OpenMapTask : UITask
			{
				private int mIndex;
				private MapDescriptorBase mMap;
				private NmsManagementDialog mDialog;

				public OpenMapTask(int index, MapDescriptorBase map, NmsManagementDialog dialog)
				{
					this.mIndex = index;
					this.mMap = map;
					this.mDialog = dialog;
				}

				public OpenMapTask(bool option, int index, MapDescriptorBase map, NmsManagementDialog dialog)
					: base(option)
				{
					this.mIndex = index;
					this.mMap = map;
					this.mDialog = dialog;
				}

				/// <summary>
				/// Opens the map for the stored message index and marks that message viewed; on
				/// success show hides the dialog, on error it only logs.
				/// </summary>
				public override void init()
				{
					NmsManagementDialog.This.openMap(this.mMap, mDialog.mNmsList[mIndex]);
					mDialog.mNmsList[mIndex].setViewed(true);
				}

				public override void show()
				{
					if (mErr == null)
					{
						NmsManagementDialog.This.hide();
						return;
					}

					Log.logError(StringTable.mError_0078, mErr);
				}
			}
		}

		public class InitMapsTask : UITask
		{
			private int mIndex;
			private MapList mList;
			private NmsManagementDialog mDialog;

			public InitMapsTask(int index, MapList list, NmsManagementDialog dialog)
			{
				this.mIndex = index;
				this.mList = list;
				this.mDialog = dialog;
			}

			public InitMapsTask(bool option, int index, MapList list, NmsManagementDialog dialog)
				: base(option)
			{
				this.mIndex = index;
				this.mList = list;
				this.mDialog = dialog;
			}

			public override void init()
			{
				// Builds the map choices from the message's location and the currently opened map;
				// show then displays them or logs the error.
				mList.initMaps(mDialog.mNmsList[mIndex].getLocation(), mDialog.getOpenedMap());
			}

			public override void show()
			{
				if (mErr == null)
				{
					mList.showDisplayable();
					return;
				}

				Log.logError(StringTable.mError_0096, mErr);
			}
		}

	}
}
