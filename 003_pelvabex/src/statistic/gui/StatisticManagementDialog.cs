/*
 * Builds an implicit list screen with two entries, statistic values and settings, each shown with
 * an icon. Selecting the values entry shows a StatisticProperty form, built once at construction
 * around the given overlay. Selecting settings runs a new PropertyViewerTask through Executor. The
 * task initialises a property viewer, then shows it, or logs the stored error instead. Back clears
 * the current screen's ticker and returns to the layer canvas display.
 */
namespace pelvabex.statistic.gui
{
	using Command = javax.microedition.lcdui.Command;
	using CommandListener = javax.microedition.lcdui.CommandListener;
	using Displayable = javax.microedition.lcdui.Displayable;
	using List = javax.microedition.lcdui.List;
	using Ticker = javax.microedition.lcdui.Ticker;
	using StringTable = pelvabex.lang.StringTable;
	using GuiMaster = pelvabex.gui.GuiMaster;
	using PropertyViewerMe = pelvabex.gui.PropertyViewerMe;
	using Icons = pelvabex.util.Icons;
	using UITask = pelvabex.util.UITask;
	using Executor = pelvabex.util.Executor;
	using Log = pelvabex.util.Log;

	public class StatisticManagementDialog : List, CommandListener
	{
		public class PropertyViewerTask : UITask
		{
			public PropertyViewerMe dlg;

			public PropertyViewerTask()
			{
				InitBlock();
			}

			public PropertyViewerTask(bool p0) : base(p0)
			{
				InitBlock();
			}

			internal void InitBlock()
			{
				StatisticManagementDialog.PropertyViewerTask me = this;
				this.dlg = new PropertyViewerMe();
			}

			/// <summary>
			/// Runs first in the UITask sequence and only prepares the viewer's property manager.
			/// </summary>
			public override void init()
			{
				StatisticManagementDialog.PropertyViewerTask me = this;
				this.dlg.initPropertyManager();
			}

			/// <summary>
			/// Shows the viewer only when mErr is null; otherwise logs mErr under mError_0099.
			/// </summary>
			public override void show()
			{
				StatisticManagementDialog.PropertyViewerTask me = this;
				if (this.mErr == null)
				{
					this.dlg.show(1 << 9);
				}
				else
				{
					Log.logError(StringTable.mError_0099, this.mErr);
				}
			}
		}
		/// <summary>
		/// Resets every field before the constructor assigns the real values.
		/// </summary>
		internal void initMembers()
		{
			this.mProperty = null;
			this.mGeneralSetting = null;
			this.mStatisticValueIdx = 0;
			this.mPropertyIdx = 0;
		}

		/// <summary>
		/// Shared static command taken from GuiMaster; commandAction matches it by reference.
		/// </summary>
		public static Command mBackCommand = GuiMaster.BACK_CMD;
		public StatisticProperty mProperty;
		public StatisticGeneralSettings mGeneralSetting;
		public int mStatisticValueIdx;
		public int mPropertyIdx;

		public StatisticManagementDialog(IStatisticOverlay _overlay) : base(StringTable.mStatisticManagement, List.IMPLICIT)
		{
			this.initMembers();
			this.mProperty = new StatisticProperty(StringTable.mPropertyHeader, _overlay, this);
			this.mGeneralSetting = StatisticGeneralSettings.getInstance();
			this.addCommand(mBackCommand);
			this.setCommandListener(this);
			// append returns the new entry's index, so selection is matched against stored
			// indices: here 0 for values and 1 for settings.
			this.mStatisticValueIdx = this.append(StringTable.mValueHeader, Icons.getIcon("e_stat.png"));
			this.mPropertyIdx = this.append(StringTable.mSettingHeader, Icons.getIcon("file.png"));
		}

		public virtual void commandAction(Command c, Displayable d)
		{
			StatisticManagementDialog me = this;
			if (c == mBackCommand)
			{
				this.hide();
			}
			else if (c == List.SELECT_COMMAND)
			{
				int ptr = this.getSelectedIndex();
				if (ptr == this.mStatisticValueIdx)
				{
					this.mProperty.showDisplayable();
				}
				else if (ptr == this.mPropertyIdx)
				{
					// A fresh task, and with it a fresh PropertyViewerMe, is created on every
					// selection.
					Executor.exec(new StatisticManagementDialog.PropertyViewerTask());
				}
			}
		}

		public virtual void hide()
		{
			Displayable curr = GuiMaster.getDefaultDisplay().getCurrent();
			if (curr != null)
			{
				curr.setTicker(null);
			}
			GuiMaster.setLayerCanvasDisplay();
		}

		public virtual void showDisplayable()
		{
			GuiMaster.getDefaultDisplay().setCurrent(this);
		}
	}

}
