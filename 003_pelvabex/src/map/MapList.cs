/*
 * Shows the maps that cover one or more positions as an exclusive list and hands the user's choice
 * to the abstract selected method. initMaps builds the candidate array from MapAtlas.
 * showDisplayableWithInitMaps runs that step through MapInitTask on the Executor, whose show step
 * then calls showDisplayable or logs the stored error. showDisplayable can skip the list entirely
 * and select a single candidate directly.
 */
namespace pelvabex.map
{
	using AWG = pelvabex.gui.GuiMaster;
	using Coordinate = pelvabex.location.Coordinate;
	using Command = javax.microedition.lcdui.Command;
	using CommandListener = javax.microedition.lcdui.CommandListener;
	using Image = javax.microedition.lcdui.Image;
	using StringTable = pelvabex.lang.StringTable;
	using Executor = pelvabex.util.Executor;
	using Icons = pelvabex.util.Icons;
	using Log = pelvabex.util.Log;
	using UITask = pelvabex.util.UITask;
	using VectorNS = pelvabex.util.VectorNS;
	using Displayable = javax.microedition.lcdui.Displayable;
	using List = javax.microedition.lcdui.List;

	/// <summary>
	/// Simple display for a list of maps to choose from.
	/// </summary>
	/// <seealso cref="Map"/>
	/// <seealso cref="MapDescriptor"/>
	public abstract class MapList : List, CommandListener
	{
		public static Command mBackCommand = AWG.BACK_CMD;
		public static Command mSelCommand = new Command(StringTable.mSelect, Command.OK, 2);
		public Coordinate mFirstLocation;
		public MapDescriptorBase[] mMaps;
		public MapDescriptorBase mOpenedMap;
		public int mCurrentitem;

		public abstract void selected(int i, MapDescriptorBase map);

		public abstract void hide();

		public MapList() : base(StringTable.mMapList_Title, List.EXCLUSIVE)
		{
				this.addCommand(mBackCommand);
				this.addCommand(mSelCommand);
				this.setCommandListener(this);
		}
		public virtual void initMaps(Coordinate location, MapDescriptorBase opened_map)
		{
			mOpenedMap = opened_map;

			mFirstLocation = location;
			// Candidates are the maps from MapAtlas.getMaps(3), narrowed by filterMaps to those
			// that match the location.
			mMaps = MapAtlas.filterMaps(MapAtlas.getMaps(3), location);
		}

		/// <summary>
		/// Collects the maps that cover the given positions.
		/// </summary>
		/// <param name="locations">
		///            positions the maps have to cover </param>
		/// <param name="opened_map">
		///            the currently opened map </param>
		public virtual void initMaps(VectorNS locations, MapDescriptorBase opened_map)
		{
			mOpenedMap = opened_map;

			// An empty vector leaves mFirstLocation null. The first position is the one
			// showDisplayable later checks against the opened map.
			mFirstLocation = (locations.size() > 0) ? (Coordinate) locations.elementAt(0) : null;
			mMaps = MapAtlas.filterMaps(MapAtlas.getMaps(3), locations);
		}

		public virtual void selectedInt(int i, MapDescriptorBase map)
		{
			selected(i, map);
		}

		public virtual void showDisplayableWithInitMaps(VectorNS locations, MapDescriptorBase openedMap)
		{
			UITask task = new MapInitTask(locations, openedMap, this);
			Executor.exec(task);
		}

		public class MapInitTask : UITask
		{
			private VectorNS locations;
			private MapDescriptorBase openedMap;
			private MapList outer;

			public MapInitTask(VectorNS locations, MapDescriptorBase openedMap, MapList outer)
			{
				this.locations = locations;
				this.openedMap = openedMap;
				this.outer = outer;
			}

			public MapInitTask(bool p0, VectorNS locations, MapDescriptorBase openedMap, MapList outer) : base(p0)
			{
				this.locations = locations;
				this.openedMap = openedMap;
				this.outer = outer;
			}

			public override void init()
			{
				outer.initMaps(locations, openedMap);
			}

			public override void show()
			{
				// mErr holds any failure from the task. The list is shown only when there is none;
				// otherwise the error is printed and logged, and nothing is displayed.
				if (mErr == null)
				{
					outer.showDisplayable();
				}
				else
				{
					System.ExceptionEx.printStackTrace(mErr);
					Log.logError(StringTable.mError_0096 + " (MapList)", mErr);
				}
			}
		}

		public virtual void showDisplayable()
		{
			if (mMaps != null)
			{
				// remove redundant maps if all required locations are in the maps
				for (int i = 0; i < mMaps.Length; i++)
				{
					MapAtlas m = mOpenedMap as MapAtlas;
					if (m != null)
						if (mMaps[i].Equals(m) && m.containsLocationIdx(mFirstLocation) < 2)
						{
							mMaps = new MapDescriptorBase[] {mOpenedMap};
							break;
						}
				}
				if (mMaps.Length > 1)
				{
					int current_idx = -1;
					for (int i = 0; i < mMaps.Length; i++)
					{
						MapDescriptorBase mapd = mMaps[i];
						bool selected = mapd.Equals(mOpenedMap);
						string nick;
						// Bit 8 of mType gives the entry a "net." prefix, and 3D maps get "3d.".
						// The opened map gets the selected icon and is preselected.
						if ((mapd.mType & 8) != 0)
							nick = "net." + mapd.mMapNickName;
						else if (mapd.is3dMap())
							nick = "3d." + mapd.mMapNickName;
						else
							nick = mapd.mMapNickName;
						append(nick, Icons.getMapDialogIcon(false,true,selected));
						if (selected)
						{
							current_idx = i;
						}
					}
					if (current_idx >= 0)
					{
						setSelectedIndex(current_idx, true);
					}
					AWG.getDefaultDisplay().setCurrent(this);
				}
				else if (mMaps.Length == 1)
				{
					selectedInt(0, mMaps[0]);
				}
				else
				{
					append(StringTable.mMapList_MapNoAvailable, (Image) null);
					AWG.getDefaultDisplay().setCurrent(this);
				}
			}
			else
			{
				append(StringTable.mMapList_MapNoAvailable, (Image) null);
				AWG.getDefaultDisplay().setCurrent(this);
			}
		}

		public virtual void commandAction(Command c, Displayable d)
		{
			// OK or SCREEN with a non-empty map array reports the highlighted index and its map,
			// or null when nothing is highlighted. Any other command, and any command when no maps
			// exist, reports -1 and null.
			int sel = getSelectedIndex();

			if (mMaps != null && mMaps.Length != 0)
			{
				if (c.getCommandType() == Command.OK || c.getCommandType() == Command.SCREEN)
				{
					MapDescriptorBase m = null;
					if (sel >= 0)
						m = mMaps[sel];
					selectedInt(sel, m);
					return;
				}
			}
			selectedInt(-1, null);
		}
	}
}
