/*
 * Form showing live statistic values. It holds a popup choice of movement type and a
 * MultiLineChoice that lists the values with checkboxes. showDisplayable makes the form current
 * and, unless one is already running, starts an Updater thread. That thread queues this form's run
 * on the display thread every 1.5 seconds, and run formats each value and pushes the strings into
 * the choice. mThreadLoop is the shared flag: showDisplayable sets it, while hide and Back clear
 * it, which ends the Updater at its next check. Back also tells the overlay that values changed
 * and returns to the dialog passed in.
 */
namespace pelvabex.statistic.gui
{
	using Command = javax.microedition.lcdui.Command;
	using CommandListener = javax.microedition.lcdui.CommandListener;
	using ChoiceGroup = javax.microedition.lcdui.ChoiceGroup;
	using Displayable = javax.microedition.lcdui.Displayable;
	using Form = javax.microedition.lcdui.Form;
	using Item = javax.microedition.lcdui.Item;
	using ItemStateListener = javax.microedition.lcdui.ItemStateListener;
	using StringTable = pelvabex.lang.StringTable;
	using DisplayWrapper = pelvabex.gui.DisplayWrapper;
	using GuiMaster = pelvabex.gui.GuiMaster;
	using Icons = pelvabex.util.Icons;
	using Log = pelvabex.util.Log;
	using Thread = java.lang.Thread;
	using Runnable = java.lang.Runnable;
	using ObjectJava = java.lang.ObjectJava;
	using InterruptedException = java.lang.InterruptedException;

	public class StatisticProperty : Form, CommandListener, ItemStateListener, Runnable
	{
		public Command mCmdBack;
		public MultiLineChoice mChoice;
		public object[] mStatisticValues;
		public bool mThreadLoop;
		/// <summary>
		/// Holds this form so Updater can pass it as the Runnable for callSerially.
		/// </summary>
		public StatisticProperty mMe;
		public IStatisticOverlay mOverlay;
		/// <summary>
		/// Screen restored by hide; it is passed to setCurrent as is.
		/// </summary>
		public object mDialog;
		public IStatisticProvider mStatisticProvider;

		internal void initMembers()
		{
			this.mCmdBack = null;
			this.mChoice = null;
			this.mStatisticValues = null;
			this.mThreadLoop = false;
			this.mMe = null;
			this.mOverlay = null;
			this.mDialog = null;
			this.mStatisticProvider = null;
		}

		public StatisticProperty(string title, IStatisticOverlay _overlay, object _dialog) : base(title)
		{
			this.initMembers();
			// init runs before the overlay, dialog and provider fields are set, so it fetches the
			// StatisticProvider instance itself.
			this.init();
			this.mMe = this;
			this.mOverlay = _overlay;
			this.mDialog = _dialog;
			this.mStatisticProvider = StatisticProvider.getInstance();
		}

		public virtual void itemStateChanged(Item item)
		{
		}

		public virtual void commandAction(Command c, Displayable d)
		{
			if (c == this.mCmdBack)
			{
				bool[] enable = this.mChoice.isCheckBoxEnabled();
				int i;
				for (i = 0; i < enable.Length; i++)
				{
					if (enable[i])
					{
					}
					else
					{
					}
				}

				// The overlay is notified before the update loop stops and the screen is left.
				this.mOverlay.valueChange();

				this.mThreadLoop = false;
				this.hide();
			}
		}

		public virtual void init()
		{
			this.mCmdBack = new Command("Zurück", Command.BACK, 1);
			this.addCommand(this.mCmdBack);
			this.setCommandListener(this);
			this.setItemStateListener(this);
			this.mStatisticValues = StatisticProvider.getInstance().getStatistcValues(2);
			string[] values = StatisticProvider.getInstance().getStatistiValuesName(2);
			bool[] enabled = StatisticProvider.getInstance().getStatisticValuesEnabled();
			ChoiceGroup values_type = new ChoiceGroup(StringTable.mPropertyMovement, ChoiceGroup.POPUP);
			values_type.append(StringTable.mSportsWandern, Icons.getIcon("wandern.png"));
			values_type.append(StringTable.mSportsRadfahren, Icons.getIcon("rad.png"));
			// Form keeps a single item state listener, so this replaces the one set above; item
			// changes reach MovementTypeListener, not this class's empty itemStateChanged.
			ItemStateListener settingsListener = new MovementTypeListener();
			this.setItemStateListener(settingsListener);
			// only one value
			values_type.setSelectedIndex(StatisticGeneralSettings.getInstance().mMovementType, true);
			this.append(values_type);
			// Built from the values and enabled arrays fetched above.
			this.mChoice = new MultiLineChoice(values, enabled, values);
			this.append(this.mChoice);
		}

		public virtual void hide()
		{
			Displayable curr = GuiMaster.getDefaultDisplay().getCurrent();
			if (curr != null)
			{
				curr.setTicker(null);
			}
			this.mThreadLoop = false;
			// Returns to the dialog given at construction.
			GuiMaster.getDefaultDisplay().setCurrent(this.mDialog);
		}

		public virtual void showDisplayable()
		{
			StatisticProperty me = this;
			GuiMaster.getDefaultDisplay().setCurrent(this);
			//if we not have a thread of this object that updarte every times the display
			if (!this.mThreadLoop)
			{
				// Set before the thread starts so a second call while it is running does not start
				// another.
				this.mThreadLoop = true;
				(new Thread(new StatisticProperty.Updater(me))).start();
			}
		}

		/// <summary>
		/// Executed on the display thread through callSerially. Every element of mStatisticValues
		/// must be an AStatisticValue, or the cast throws.
		/// </summary>
		public virtual void run()
		{
			string[] values = new string[this.mStatisticValues.Length];
			int i;
			for (i = 0; i < values.Length; i++)
			{
				values[i] = ((AStatisticValue)this.mStatisticValues[i]).getFromatedValue();
			}

			this.mChoice.update(values);
		}

		public virtual bool isAlive()
		{
			return this.mThreadLoop;
		}
		public class Updater : ObjectJava, Runnable
		{
			private StatisticProperty mOwner;

			public Updater(StatisticProperty owner)
			{
				this.mOwner = owner;
			}

			public virtual void run()
			{
				StatisticProperty.Updater me = this;
				// The flag is checked once per pass, after each sleep, so the thread ends within
				// about 1.5 seconds of hide or Back.
				while (this.mOwner.isAlive())
				{
					DisplayWrapper dw = GuiMaster.getDefaultDisplay();
					// With no display yet, nothing is queued this pass, but the loop keeps going.
					if (dw != null && dw.mDisplay != null)
					{
						dw.mDisplay.callSerially(this.mOwner.mMe);
					}
					try
					{
						Thread.sleep(1500L);
					}
					catch (InterruptedException e)
					{
						System.ExceptionEx.printStackTrace(e);
					}
				}
			}
		}

		public class MovementTypeListener : ItemStateListener
		{
			public MovementTypeListener()
			{
			}

			/// <summary>
			/// Ignores items that are not a ChoiceGroup. An index of -1 means nothing is selected
			/// and is skipped; otherwise the index (0 or 1 for the two entries) is saved as the
			/// movement type.
			/// </summary>
			public virtual void itemStateChanged(Item item)
			{
				StatisticProperty.MovementTypeListener me = this;
				if (item is ChoiceGroup)
				{
					ChoiceGroup type = (ChoiceGroup)item;
					int idx = type.getSelectedIndex();
					if (idx != -1)
					{
						StatisticGeneralSettings.getInstance().setMovementType(type.getSelectedIndex());
					}
				}
			}
		}
	}

}
