/*
 * Shows a two-level settings screen: a list of setting groups and, for the chosen group, a form
 * whose items each edit one property held by PropertyManagerMe. initPropertyType builds the list
 * and the mIdMapping pairs of list index and group id; commandAction looks the selected index up
 * there and then either opens another screen or calls show, which runs fill and addProperty to
 * build one typed item per visible property. Each item calls onPropertyChanged before setProperty,
 * so a change to a property whose flags have bit 8 set is compared with the old value and reported
 * when hide runs. Apps can add groups and callback commands at run time through static arrays.
 */
using System;
using pelvabex.gui;
using onyx.microedition.lcdui;
using javax.microedition.lcdui;
using pelvabex.lang;
using pelvabex.util;
using pelvabex.color;
using pelvabex.apps.common;
using pelvabex.license;
using pelvabex.license.product;
using pelvabex.sound;

namespace pelvabex.gui 
{
    public class PropertyViewerMe : RichList, ItemStateListener, IMenu, CommandListener 
    {
		public int mExCommadsSize; //form list counter - how many handmad command allready added to my list?
		/// <summary>
		/// Set by onPropertyChanged and read and cleared by hide, which then shows the restart
		/// alert instead of simply going back to the layer canvas.
		/// </summary>
		public bool mPropertyRequiringRestatChanged;
		public PropertyManagerMe mPropertyManager;
		public int mLastGroupId;
		/// <summary>
		/// Holds pairs: the even slot is the list index returned by appendEx or append, and the odd
		/// slot after it is the group id that index opens.
		/// </summary>
		public int[] mIdMapping; // mapping from real idx to id
		public PropertyViewerMe mThis;
		public Form mPropertyForm;
		/// <summary>
		/// Cleared by show when it is called with showList false; commandAction sets it back to
		/// true after handling any command.
		/// </summary>
		public bool mShowList; // after back we can show the list transparent - but not in the case of automatic command processing
        public static Command CMD_BACK = GuiMaster.BACK_CMD;
        public static Command CMD_RESET = new Command(StringTable.mReset, Command.ITEM, 2);
        public static Command CMD_INFO = new ItemButtonCommand("?", Command.HELP);
        public static Command CMD_MORE = new ItemButtonCommand("...", Command.HELP);
        public static Command CMD_EDIT = new Command(StringTable.mEdit, Command.ITEM, 4);
        public static Command CMD_OK = new Command(StringTable.mOk , Command.OK, 14);
        public static Command CMD_PROFIL_SAVE = new Command(StringTable.mPropertiesProfilSave, Command.SCREEN, 15);
        public static Command CMD_PROFIL_LOAD = new Command(StringTable.mPropertiesProfilLoad, Command.SCREEN, 16);
        public static Command CMD_SEL = new Command(StringTable.mSelect , Command.OK, 17);
		public static Command CMD_ABOUT = new Command(StringTable.mCmdAbout, Command.SCREEN, 999);
		public static Command CMD_SEND_LOG = new Command(StringTable.mCmdSendLog, Command.SCREEN, 1000);
		/// <summary>
		/// Static, so every instance shares the commands that apps have added; each addMenuItem
		/// call with a callback grows the array by one.
		/// </summary>
		public static Command[] mExCommads = null;
		public IMenuCallback mHideCallback;
		public object mHideCallbackContext;
		// for menu item from apps
		public class CommandForCallback : Command 
		{
			public IMenuCallback  mCallback;
			public object mCallbackContext;
			public CommandForCallback(string str, int item, int nr, IMenuCallback cb, object ctx) : base(str, item, nr) 
			{
				mCallback = cb;
				mCallbackContext = ctx;
			}
		}
		/// <summary>
		/// Resets the per-instance state. The constructor calls it before any command or list
		/// setup.
		/// </summary>
		private void initMembers() 
		{
			mPropertyRequiringRestatChanged = false;
			mPropertyManager = null;
			mLastGroupId = -1;
			mIdMapping = new int[32];
			mPropertyForm = null;
			mShowList = true;
		}
		public virtual void setHideCallback(IMenuCallback cb, object ctx) 
		{
			mHideCallback = cb;
			mHideCallbackContext = ctx;
		}
		public virtual void invokeMenuItem(object item) 
		{
		}
		/// <summary>
		/// Must run before setProperty writes new_value, because it reads the stored value to
		/// compare. It only raises the restart flag when the type info has bit 8 set and the value
		/// really differs, and it ignores any exception.
		/// </summary>
		public virtual void onPropertyChanged(string prop_name, string new_value) 
		{
			try 
			{
				PropertyTypeInfo pi = PropertyManagerMe.getInstance().getPropertyTypeInfo(prop_name);
				if (new_value != null && pi != null && (pi.mFlags & 8) != 0) 
				{				
					string old_value = mPropertyManager.getProperty(prop_name);
					if (!new_value.Equals(old_value)) 
					{
						mPropertyRequiringRestatChanged = true;
					}
				}
			} 
			catch (Exception ex) 
			{
			}
		}
		/// <summary>
		/// Builds the list screen and its commands first, then the shared property form. Both use
		/// this object as their command listener, so a single commandAction serves the list and
		/// every group form.
		/// </summary>
		public PropertyViewerMe() : base(StringTable.mProperties, 1) 
		{
			initMembers();
			this.addCommand(CMD_BACK);
			this.addCommand(CMD_PROFIL_SAVE);
			this.addCommand(CMD_PROFIL_LOAD);
			this.addCommand(CMD_ABOUT);
			this.addCommand(CMD_SEND_LOG);
			setSelectCommand(CMD_SEL);
			this.setCommandListener(this);
			initPropertyType();
			mPropertyForm = new Form(StringTable.mPropertiesGen);
			mPropertyForm.addCommand(CMD_BACK);
			mPropertyForm.setItemStateListener(this);
			((Displayable) mPropertyForm).setCommandListener(this);
		}
		/// <summary>
		/// Clears the static app commands. Instances that are already built keep the commands they
		/// have added.
		/// </summary>
		public static void initStatic() 
		{
			mExCommads = null;
		}
		public virtual void addMenuItem(object item) 
		{
		}
		public virtual bool contains(object item) 
		{
			return false;
		}
		/// <summary> 
		/// Diese Methode wird von Apps benutzt um Properties zu vorhandener Gruppe hinzufuegen
		/// RET instance of Form Command for deleting
		/// </summary>
		public virtual object addMenuItem(string name, string icon_name, string description, IMenuCallback callback, object context) 
		{
			if (callback == null) 
			{
				return new java.lang.Integer(addGrpItem(name, icon_name));
			}
			Command c = null;
			if (mExCommads == null) 
			{
				c =  new CommandForCallback(name, Command.SCREEN, 99, callback, context);
				mExCommads = new Command[] { c };
			} 
			else 
			{
				c = new CommandForCallback(name, Command.SCREEN, 99+mExCommads.Length, callback, context);
				Command[] tmp = new Command[mExCommads.Length + 1];
				for (int i = 0; i < mExCommads.Length; i++) 
				{
					tmp[i] = mExCommads[i];
				}
				tmp[mExCommads.Length] = c;
				mExCommads = tmp;
			}
			initPropertyType();
			return c; // for removing
		}		
		/// <summary>
		/// If registering the command with the app command manager fails, the error is only logged
		/// and the menu item is still added. The IAppCommand becomes the callback context for
		/// AppCommand.MenuCallbackToCommand.
		/// </summary>
		public virtual object addMenuItem(IAppCommand command)
		{
			try
			{
				Application.getInstance().getAppCommandManager().registerAppCommand(command);
			}
			catch(Exception ex)
			{
				Log.logErrorNoUi("#PropertyViewerMe.registerAppCommand",ex);
			}
			return addMenuItem(command.getHelpInfo().getName(),
				command.getHelpInfo().getIconName(),
				command.getHelpInfo().getInfo(),
				AppCommand.MenuCallbackToCommand,
				command
			);
		}
		/// <summary>
		/// Wraps a plain callback in a hidden MenuCallbackAppCommand, so it goes through the same
		/// registration path as any app command.
		/// </summary>
		public virtual object addMenuItem(HelpInfo info, IMenuCallback callback, object context) 
		{
			AppCommand cmd = new MenuCallbackAppCommand(info, AppCommandVisibility.Hidden, context, callback);

			return addMenuItem(cmd);
		}
		public virtual bool removeMenuItem(object o) 
		{
			throw new java.lang.IllegalArgumentException("Not implemented!");
		}
		public virtual void updateItems() 
		{
		}
		/// <summary>
		/// Fuegr Gruppe hinzu
		/// RET decimal group id
		/// </summary>
		public virtual int addGrpItem(string name, string icon_name) 
		{
			int grp_id = -1;
			if (PropertyTypeInfo.GRP_EX.Length == 0) 
			{
				// first extra point
				PropertyTypeInfo.GRP_EX = new int[]{16384};
				// The icon name is passed to the Command constructor; initPropertyType later reads
				// it back through getLongLabel.
				PropertyTypeInfo.GRP_EX_CMD = new Command[]{new Command(name, icon_name, Command.SCREEN,199)};
				grp_id = PropertyTypeInfo.GRP_EX[0];
				initPropertyType();
			} 
			else 
			{
				// at least one exists
				grp_id = PropertyTypeInfo.GRP_EX[PropertyTypeInfo.GRP_EX.Length-1]*2;
				int[] new_grp_ex = new int[PropertyTypeInfo.GRP_EX.Length + 1];
				new_grp_ex[ PropertyTypeInfo.GRP_EX.Length ] = grp_id;
				int i = 0;
				for (i = 0; i < PropertyTypeInfo.GRP_EX.Length; i++) 
				{
					new_grp_ex[i] = PropertyTypeInfo.GRP_EX[i];
				}
				PropertyTypeInfo.GRP_EX = new_grp_ex;
				Command[] new_grp_cmd = new Command[new_grp_ex.Length];
				new_grp_cmd[PropertyTypeInfo.GRP_EX_CMD.Length] = new Command(name, icon_name, Command.SCREEN, 199 + new_grp_cmd.Length );
				for (int j = 0; j < PropertyTypeInfo.GRP_EX_CMD.Length; j++) 
				{
					new_grp_cmd[j] = PropertyTypeInfo.GRP_EX_CMD[j];
				}
				PropertyTypeInfo.GRP_EX_CMD = new_grp_cmd;
				initPropertyType();
			}
			// Wir merken uns die idx
			return grp_id;
		}
		public virtual void initPropertyManager() 
		{
			mPropertyManager = PropertyManagerMe.getInstance();
			initPropertyType();
		}
		/// <summary>
		/// The nine fixed groups plus every non-null extra group set the expected list size. The
		/// list is cleared and rebuilt only when it holds fewer entries than that, so repeated
		/// calls from fill leave an existing list alone. Adding a group raises the count and forces
		/// a rebuild.
		/// </summary>
		public virtual void initPropertyType() 
		{
			// overwrite for more options
			int commandsize = 10;
			int listsize = 9;
			if (mExCommads != null) 
			{
				commandsize += mExCommads.Length;
			}

			for (int i = 0; i < PropertyTypeInfo.GRP_EX_CMD.Length; i++) 
			{
				if (PropertyTypeInfo.GRP_EX_CMD[i] != null) 
				{
					commandsize++;
					listsize++;
				}
			}
			if (size() < listsize) 
			{
				deleteAll();
				int icnt = 0; // mapping idx counter
				// Each appendEx returns the new row's list index, which is stored in the even
				// slot; the group id goes into the next slot. For example, the licences row gets
				// index 0 paired with 1024.
				mIdMapping[icnt] = appendEx(new ListItem(StringTable.mLicences, 
					Icons.getIcon("lic.png"),
					StringTable.mLicencesWhichActive, -1, false, true));
				mIdMapping[icnt+1] = 1024;
				icnt += 2;
				mIdMapping[icnt] = appendEx(new ListItem(StringTable.mPropertiesMap, 
					Icons.getDialogIcon("l_map.png"),
					StringTable.mPropInfoMap, -1, false, true));
				mIdMapping[icnt+1] = 16;
				icnt += 2;
				mIdMapping[icnt] = appendEx(new ListItem(StringTable.mPropertiesTrack, 
					Icons.getDialogIcon("track.png"),
					StringTable.mPropInfoTrack, -1,false,true));
				mIdMapping[icnt+1] = 2;
				icnt += 2;
				mIdMapping[icnt] = appendEx(new ListItem(StringTable.mWaypoints, 
					Icons.getDialogIcon("wp.png"),
					StringTable.mPropInfoWayPoints,-1,false,true));
				mIdMapping[icnt+1] = 4;
				icnt += 2;
				mIdMapping[icnt] = appendEx(new ListItem(StringTable.mPropertiesGPS,
					Icons.getDialogIcon("gps.png"),
					StringTable.mPropInfoGPS,-1,false,true));
				mIdMapping[icnt+1] = 8;
				icnt += 2;
				mIdMapping[icnt] = appendEx(new ListItem("3D", 
					Icons.getDialogIcon("e_3dsettings.png"),
					StringTable.mPropInfo3D,-1,false,true));
				mIdMapping[icnt+1] = 8192;
				icnt += 2;
				mIdMapping[icnt] = appendEx(new ListItem(StringTable.SoundViewTitle, 
					Icons.getDialogIcon("sound.png"),
					StringTable.mPropInfoSounds,-1,false,true));
				mIdMapping[icnt+1] = 4096;
				icnt += 2;
				mIdMapping[icnt] = appendEx(new ListItem(StringTable.mPropertiesGui, 
					Icons.getDialogIcon("display.png"),
					StringTable.mPropInfoDisplay,-1,false,true));
				mIdMapping[icnt+1] = 256;
				icnt += 2;
				mIdMapping[icnt] = appendEx(new ListItem(StringTable.mOverlayHeader, 
					Icons.getDialogIcon("e_statsettings.png"),
					StringTable.mPropInfoStatistic,-1,false,true));
				mIdMapping[icnt+1] = 512;
				icnt += 2;
				// Extra groups continue filling mIdMapping right after the fixed pairs, using the
				// command label as the row text.
				int stop = icnt;
				for (int i = 0; i < PropertyTypeInfo.GRP_EX.Length; i++) 
				{
					if (PropertyTypeInfo.GRP_EX_CMD[i] != null) 
					{
						string nix = PropertyTypeInfo.GRP_EX_CMD[i].getLabel();
						// GRP target und cmd target einander zuordnen
						string icon = PropertyTypeInfo.GRP_EX_CMD[i].getLongLabel();
						// Falls back to a default icon when the group command was created without
						// an icon name.
						if (icon == null) 
						{
							icon = "up.png";
						}
						mIdMapping[stop] = append(nix, Icons.getDialogIcon(icon));
						mIdMapping[stop+1] = PropertyTypeInfo.GRP_EX[i];
						stop +=2;
					}
				}
			}
			// add for apps
			if (mExCommads != null && mExCommadsSize != mExCommads.Length) 
			{
				mExCommadsSize = 0;
				for (int i = 0; i < mExCommads.Length; i++) 
				{
					this.addCommand(mExCommads[i]);
					mExCommadsSize += 1;
				}
			}
		}
		/// <summary>
		/// One handler serves the list, the group form and app commands; dis tells which screen the
		/// command came from.
		/// </summary>
		public virtual void commandAction(Command c, Displayable dis) 
		{
			if (c == CMD_SEL) 
			{
				int i = getSelectedIndex();
				// Scans only the even slots for the selected list index. Group 1024 opens the
				// product list and 4096 opens the sound view. Any other group id fills the form,
				// with the row text as its title.
				for (int j = 0; j < mIdMapping.Length; j += 2) 
				{
					if (mIdMapping[j] == i) 
					{
						if (mIdMapping[j+1] == 1024) 
						{
							ProductManager.me().showProductList(LicenseManager.me(), null);
							break;
						}
						else if (mIdMapping[j+1] == 4096)
						{
							SoundManager.me.showSoundListView();
							break;
						}
						else 
						{
							show(mIdMapping[j+1], true, getString(i));
							break;
						}
					}
				}
			} 
			else if (c == CMD_BACK) 
			{
				// Back from the list itself, or from a form opened with showList false, leaves the
				// whole settings screen. Back from a form otherwise returns to the list.
				if (dis == (Displayable) this || !mShowList) 
				{
					hide();
				} 
				else 
				{
					showDisplayable();
				}
			} 
			else if (c == CMD_ABOUT) 
			{
				BuildInfo.about();
			} 
			else if (c == CMD_SEND_LOG) 
			{
				Log.sendLogContentViaMail();
			} 
			else if(c == CMD_PROFIL_SAVE) 
			{
				Executor.exec(new ProfileSaveTask());
			} 
			else if (c == CMD_PROFIL_LOAD) 
			{
				Executor.exec(new ProfileLoadTask());
			} 
			else if (c is CommandForCallback) 
			{
				// The screen is hidden before the app callback runs, so whatever the callback
				// displays is not replaced by hide afterwards.
				CommandForCallback tmp = (CommandForCallback) c;
				hide();
				tmp.mCallback.onMenuItemSelected(tmp.mCallbackContext);
			}
			mShowList = true;
		}
		public virtual void showDisplayable() 
		{
			GuiMaster.getDefaultDisplay().setCurrent(this);
		}
		public virtual void show(int group_id) 
		{
			show(group_id, true, null);
		}
		/// <summary>
		/// The form keeps its previous title when title is null. fill rebuilds the form's items
		/// before the form is made current.
		/// </summary>
		public virtual void show(int group_id, bool showList, string title) 
		{
			mShowList = showList;
			if (title != null) 
			{
				mPropertyForm.setTitle(title);
			}
			this.fill(mPropertyManager, group_id);
			GuiMaster.getDefaultDisplay().setCurrent(mPropertyForm);
		}
		/// <summary>
		/// A pending restart notice takes the place of the normal return to the layer canvas. The
		/// hide callback fires at most once, because it is cleared right after it is invoked.
		/// </summary>
		public virtual void hide() 
		{
			if (mPropertyRequiringRestatChanged) 
			{
				AlertBox.showInfoExit(StringTable.mPropertyRequiresRestart, StringTable.mPropertyExit,
					GuiMaster.getLayerCanvasDisplay(), true, true);
				mPropertyRequiringRestatChanged = false;
			}
			else 
			{
				GuiMaster.setLayerCanvasDisplay();
			}
			if (mHideCallback != null) 
			{
				mHideCallback.onMenuItemSelected(mHideCallbackContext);
				setHideCallback(null, null);
			}
		}
		/// <summary>
		/// mLastGroupId is stored so that ResetPropertyTask can refill the same group after a
		/// reset.
		/// </summary>
		public virtual void fill(PropertyManagerMe property_manager, int group_id) 
		{
			mLastGroupId = group_id;
			initPropertyType();
			mPropertyForm.deleteAll();
			java.util.Enumeration<object> properties_enum = property_manager.getProperties(group_id);
			while (properties_enum.hasMoreElements()) 
			{
				string property_name = (string) properties_enum.nextElement();
				try 
				{
					PropertyTypeInfo pi = property_manager.getPropertyTypeInfo(property_name);
					string value = property_manager.getProperty(property_name);
					// A property is left out when its flags have bit 1 set or when it has only the
					// manager's default type info.
					bool show_only_desktop = ((pi.mFlags & 1) != 0);
					if (pi == property_manager.mDefaultTypeInfo) 
					{
						show_only_desktop = true;
					}
					if (!show_only_desktop) 
					{
						addProperty(pi, property_name, value);
					}
				} 
				catch (Exception ex) 
				{
					// A property that fails to load is logged and skipped, so the rest of the
					// group still appears.
					Log.logErrorNoUi("Loading property \"" + property_name + "\" failed!", ex);
				}
			}
		}
		/// <summary>
		/// Asks for confirmation first; ResetConfirmListener does the actual reset or returns to
		/// this list.
		/// </summary>
		public virtual void removeProperty(PropertyManagerMe prop_mgr, string prop_name) 
		{
			PropertyViewerMe owner = this;
			PropertyViewerMe view = this;
			AlertBox.showYesNo(prop_name, StringTable.mPropertyReset + "?", new ResetConfirmListener(view, prop_mgr, prop_name, owner));
		}

		public interface IItemChanged 
		{
			void changed();
		}

		/// <summary>
		/// Every form item that edits a value implements IItemChanged, so one state listener
		/// forwards each edit to the item that owns it.
		/// </summary>
		public virtual void itemStateChanged(Item item) 
		{
			if (item is IItemChanged) 
			{
				((IItemChanged) item).changed();
			}
		}
		/// <summary>
		/// A null value adds nothing. A choice validator takes precedence over mType. For type 2,
		/// the flag bit 4 decides between an editable two-choice group and a read-only text field
		/// showing the matching label from mBooleanChoices. Type 5 gets a colour item, and every
		/// other type gets a text field.
		/// </summary>
		public virtual void addProperty(PropertyTypeInfo type_info, string property_name, string value) 
		{
			if (value == null) 
			{
				return;
			}
			string title = property_name;
			if (type_info != null && type_info.mTitle != null) 
			{
				title = type_info.mTitle;
			}
			if (type_info.getValidator() is PropertyValidatorChoice) 
			{
				mPropertyForm.append(new myChoiceValue(type_info, property_name, title, value, this));
				return;
			}
			switch (type_info.mType) 
			{
				case 2:
					if ((type_info.mFlags & 4) == 0) 
					{
						mPropertyForm.append(new myBooleanValue(type_info, property_name, title, value, this));
					} 
					else 
					{
						string shown = value.Equals("true") ? StringTable.mBooleanChoices[0] : StringTable.mBooleanChoices[1];
						mPropertyForm.append(new myStringValue(type_info, property_name, title, shown, this));
					}
					break;
				case 5:
					mPropertyForm.append(new myColorValue(type_info, property_name, title, value, this));
					break;
				default:
					mPropertyForm.append(new myStringValue(type_info, property_name, title, value, this));
					break;
			}
		}
		// inner class, to be sub-classed by the value objects
		public class myPropertyBase : java.lang.ObjectJava 
		{
			private PropertyViewerMe mViewer;
			public string mPropertyName;
			public PropertyTypeInfo mTypeInfo;
			public string mInitialValue;
			public myPropertyBase(PropertyTypeInfo type_info, string property_name, string name, string value, PropertyViewerMe viewer) 
			{
				this.mViewer = viewer;
				mTypeInfo = type_info;
				mPropertyName = property_name;
				mInitialValue = value;
			}
			/// <summary>
			/// Reset is added only when no_reset is false and flag bit 2 is clear. In the code
			/// shown, only myStringValue passes false. The info button appears whenever the type
			/// has info text.
			/// </summary>
			public virtual void addCommands(Item item, bool no_reset) 
			{
				if (!no_reset && (mTypeInfo.mFlags & 2) == 0) 
				{
					item.addCommand(CMD_RESET);
				}
				if (mTypeInfo.mInfo != null) 
				{
					item.addCommand(CMD_INFO);
				}
			}
			/// <summary>
			/// Returns true when it handles the command, so callers can stop; reset goes through
			/// the viewer's confirmation dialog.
			/// </summary>
			public virtual bool processCommand(Command c, Item item) 
			{
				if (c == CMD_RESET) 
				{
					mViewer.removeProperty(mViewer.mPropertyManager, mPropertyName);
					return true;
				}
				if (c == CMD_INFO) 
				{
					string name = mTypeInfo != null ? "\"" + mTypeInfo.mTitle + "\"" : "";
					AlertBox.showInfoOk(name, mTypeInfo.mInfo);
					return true;
				}
				return false;
			}
		}
		public class myStringValue : TextField, ItemCommandListener, IItemChanged 
		{
			private PropertyViewerMe mViewer;
			public myPropertyBase mBase;
			/// <summary>
			/// Text field of up to 999 characters, read-only when flag bit 4 is set. Type 3
			/// switches to decimal input and keeps the read-only bit. The edit command is added
			/// only when both bits of 20 are set, that is 4 and 16, so a read-only field can still
			/// be changed through the dialog.
			/// </summary>
			public myStringValue(PropertyTypeInfo type_info, string property_name, string name, string value, PropertyViewerMe viewer) : 
				base(name, value, 999, 
					(type_info.mFlags & 4) != 0 ? TextField.UNEDITABLE : TextField.ANY) 
			{
				myStringValue self = this;
				this.mViewer = viewer;
				mBase = new myPropertyBase(type_info, property_name, name, value, viewer);
				self.setItemCommandListener(this);
				if (type_info != null && type_info.mType == 3) 
				{
					self.setConstraints(TextField.DECIMAL | ((type_info.mFlags & 4) != 0 ? TextField.UNEDITABLE : 0));
				}
				mBase.addCommands(this, false);
				if ((type_info.mFlags & 20) == 20) 
				{
					this.addCommand(CMD_EDIT);
				}
			}
			public virtual void commandAction(Command c, Item item) 
			{
				myStringValue self = this;
				if (mBase.processCommand(c, item)) 
				{
					return;
				}
				// Opens a dialog with up to 128 characters, numeric for type 3 and free text
				// otherwise, seeded with the field's current text.
				if (c == CMD_EDIT) 
				{
					int max_size = 128;
					int constraints = TextField.ANY;
					if (mBase.mTypeInfo != null && mBase.mTypeInfo.mType == 3) 
					{
						constraints = TextField.NUMERIC;
					}
					MyGetValueDialog dlg = new ValueDialog(
						StringTable.mPropNewValueTitel,
						"Name", self.getString(),
						max_size, constraints, self, mViewer
						);
					dlg.showDisplayable();
				}
			}
			/// <summary>
			/// Applies a typed edit on a ValueApplyThread. The formatted message names the property
			/// and is passed to the thread's base constructor.
			/// </summary>
			public virtual void changed() 
			{
				myStringValue self = this;
				new ValueApplyThread(StringHelper.replaceVariables(StringTable.mError_0047,
					new string[] { mBase.mPropertyName }), self, mViewer).start();
			}

			public class ValueDialog : MyGetValueDialog 
			{
				private myStringValue mField;
				private PropertyViewerMe mViewer;

				public ValueDialog(string p0, string p1, myStringValue field, PropertyViewerMe viewer) : base (p0,p1) 
				{
					this.mField = field;
					this.mViewer = viewer;
				}

				public ValueDialog(string p0, string p1, string p2, myStringValue field, PropertyViewerMe viewer) : base (p0,p1,p2) 
				{
					this.mField = field;
					this.mViewer = viewer;
				}

				public ValueDialog(string p0, string p1, string p2, int p3, int p4, myStringValue field, PropertyViewerMe viewer) : base (p0,p1,p2,p3,p4) 
				{
					this.mField = field;
					this.mViewer = viewer;
				}

				public ValueDialog(string p0, string p1, string p2, string p3, int p4, int p5, myStringValue field, PropertyViewerMe viewer) : base (p0,p1,p2,p3,p4,p5) 
				{
					this.mField = field;
					this.mViewer = viewer;
				}

				/// <summary>
				/// The result is read before the dialog is hidden. Back is ignored. A value that
				/// passes validation is stored, and the field is then reloaded from the manager so
				/// it shows what was actually kept. Errors are logged rather than thrown.
				/// </summary>
				public override void commandAction(Command c, Displayable d) 
				{ // for cat on errors
					ValueDialog self = this;
					MyGetValueDialog dlg = (MyGetValueDialog) d;
					string result = dlg.getResult();
					self.hideDisplayable();
					if (c != GuiMaster.BACK_CMD && mField.mBase.mTypeInfo != null) 
					{
						try 
						{
							if (mField.mBase.mTypeInfo.validate(result)) 
							{
								mViewer.onPropertyChanged(mField.mBase.mPropertyName, result);
								mViewer.mPropertyManager.setProperty(mField.mBase.mPropertyName, result);
								mField.setString(mViewer.mPropertyManager.getProperty(mField.mBase.mPropertyName));
							}
						} 
						catch (Exception ex) 
						{
							Log.logError("Ändern fehlgeschlagen!", ex);
						}
					}
				}
			}

			public class ValueApplyThread : ThreadLight 
			{
				private myStringValue mField;
				private PropertyViewerMe mViewer;

				public ValueApplyThread(myStringValue field, PropertyViewerMe viewer) 
				{
					this.mField = field;
					this.mViewer = viewer;
				}

				public ValueApplyThread(bool p0, myStringValue field, PropertyViewerMe viewer) : base (p0) 
				{
					this.mField = field;
					this.mViewer = viewer;
				}

				public ValueApplyThread(string p0, myStringValue field, PropertyViewerMe viewer) : base (p0) 
				{
					this.mField = field;
					this.mViewer = viewer;
				}

				public ValueApplyThread(string p0, bool p1, myStringValue field, PropertyViewerMe viewer) : base (p0,p1) 
				{
					this.mField = field;
					this.mViewer = viewer;
				}

				/// <summary>
				/// Empty text is skipped, and so is text that fails validate. Otherwise the restart
				/// check runs before the value is stored.
				/// </summary>
				public override void runProtected() 
				{
					string result = mField.getString();
					if (mField.mBase.mTypeInfo != null && result.Length>0) 
					{
						if (mField.mBase.mTypeInfo.validate(result)) 
						{
							mViewer.onPropertyChanged(mField.mBase.mPropertyName, result);
							mViewer.mPropertyManager.setProperty(mField.mBase.mPropertyName, result);
						}
					}
				}
			}
		}
		public class myBooleanValue : ChoiceGroup, ItemCommandListener, IItemChanged 
		{
			private PropertyViewerMe mViewer;
			public myPropertyBase mBase;
			/// <summary>
			/// Index 0 of mBooleanChoices stands for the text "true" and index 1 for everything
			/// else, so any value other than "true" selects index 1.
			/// </summary>
			public myBooleanValue(PropertyTypeInfo type_info, string property_name, string name, string value, PropertyViewerMe viewer) : 
				base(name, 4, StringTable.mBooleanChoices, null) 
			{
				myBooleanValue self = this;
				this.mViewer = viewer;
				mBase = new myPropertyBase(type_info, property_name, name, value, viewer);
				bool bool_val = value.Equals("true");
				if (bool_val) 
				{
					self.setSelectedIndex(0, true);
				} 
				else 
				{
					self.setSelectedIndex(1, true);
				}
				self.setItemCommandListener(this);
				mBase.addCommands(this, true);
			}
			public virtual void commandAction(Command c, Item item) 
			{
				mBase.processCommand(c, item);
			}
			/// <summary>
			/// Turns the selection back into the strings "true" or "false"; a failed store is
			/// logged with the property name and value.
			/// </summary>
			public virtual void changed() 
			{
				myBooleanValue self = this;
				string newValue = self.getSelectedIndex() == 0 ? "true" : "false";
				try 
				{
					mViewer.onPropertyChanged(mBase.mPropertyName, newValue);
					mViewer.mPropertyManager.setProperty(mBase.mPropertyName, newValue);
				} 
				catch (Exception ex) 
				{
					Log.logError(StringTable.mError_0048, new string[] { mBase.mPropertyName, newValue }, ex);
				}
			}
		}
		public class myChoiceValue : ChoiceGroup, ItemCommandListener, IItemChanged 
		{
			private PropertyViewerMe mViewer;
			public myPropertyBase mBase;
			public PropertyValidatorChoice mValidator;
			/// <summary>
			/// The choices come from the validator's allowed values. If value2idx throws, the error
			/// is logged and no explicit selection is made.
			/// </summary>
			public myChoiceValue(PropertyTypeInfo type_info, string property_name, string name, string value, PropertyViewerMe viewer) : 
				base(name, 4, ((PropertyValidatorChoice) type_info.getValidator()).getAllowedValues() , null) 
			{ // keine images
				myChoiceValue self = this;
				this.mViewer = viewer;
				mValidator = (PropertyValidatorChoice) type_info.getValidator();
				mBase = new myPropertyBase(type_info, property_name, name, value, viewer);
				int idx = 0;
				try 
				{
					idx = mValidator.value2idx(value);
					self.setSelectedIndex(idx , true);
				} 
				catch (Exception ex) 
				{
					Log.logErrorNoUi("PropertyInit failed! property_name=\"" + property_name + "\" name=\"" + name + "\" value=\"" + value + "\" selected_idx=" + idx, ex);
				}
				self.setItemCommandListener(this);
				mBase.addCommands(this, true);
			}
			public virtual void commandAction(Command c, Item item) 
			{
				Log.println("Item: " + item + " / " + ((java.lang.ObjectJava) item).getClass().getName());
				mBase.processCommand(c, item);
			}
			/// <summary>
			/// Type 3 stores the selected index as a decimal string, so picking the third entry
			/// stores "2". Other types store the allowed value text at that index.
			/// </summary>
			public virtual void changed() 
			{
				myChoiceValue self = this;
				string newValue;
				int newIdx = self.getSelectedIndex();
				if (mBase.mTypeInfo.mType == 3) 
				{
					newValue = "" + newIdx;
				} 
				else 
				{
					newValue = mValidator.getAllowedValues()[newIdx];
				}
				try 
				{
					mViewer.onPropertyChanged(mBase.mPropertyName, newValue);
					mViewer.mPropertyManager.setProperty(mBase.mPropertyName, newValue);
				} 
				catch (Exception ex) 
				{
					Log.logError(StringTable.mError_0048, new string[] { mBase.mPropertyName, newValue }, ex);
				}
			}
		}
		public class myColorValue : ColorItem, IItemChanged 
		{
			private PropertyViewerMe mViewer;
			public myPropertyBase mBase;
			public myColorValue(PropertyTypeInfo type_info, string property_name, string name, string value, PropertyViewerMe viewer) : base(name, null) 
			{
				this.mViewer = viewer;
				setColor(ColorManager.getInstance().findByHexString(value));
				mBase = new myPropertyBase(type_info, property_name, name, value, viewer);
				mBase.addCommands(this, true);
			}
			/// <summary>
			/// The colour item's own handling runs first; the shared reset and info handling runs
			/// after it.
			/// </summary>
			public override void commandAction(Command c, Item item) 
			{
				base.commandAction(c, item);
				mBase.processCommand(c, item);
			}
			public virtual void changed() 
			{
				// The chosen colour is stored as its hex string, the same form the constructor
				// reads back through findByHexString.
				ColorEntry color = this.getColor();
				string newValue = color.getColorHex();
				try 
				{
					mViewer.onPropertyChanged(mBase.mPropertyName, newValue);
					mViewer.mPropertyManager.setProperty(mBase.mPropertyName, newValue);
				} 
				catch (Exception ex) 
				{
					Log.logError(StringTable.mError_0048, new string[] { mBase.mPropertyName, newValue }, ex);
				}
			}
		}

		/// <summary>
		/// Adapts a plain IMenuCallback to AppCommand; execute passes the stored context to the
		/// callback and returns null.
		/// </summary>
		public class MenuCallbackAppCommand : AppCommand 
		{
			private object context;
			private IMenuCallback callback;
			public MenuCallbackAppCommand(HelpInfo p0, AppCommandVisibility p1, object context, IMenuCallback callback) : base (p0,p1) 
			{
				this.context = context;
				this.callback = callback;
			}
			public override object execute(IAppCommand cmd) 
			{
				callback.onMenuItemSelected(context);
				return null;
			}
		}

		public class ProfileSaveTask : UITask 
		{
            public ProfileSaveTask() {}
            public ProfileSaveTask(bool p0) : base (p0) {}

			public string file_name;
			/// <summary>
			/// The profile path is the app directory with a trailing slash ensured, plus
			/// profile.txt. init stores the profile and show reports the path or logs mErr.
			/// </summary>
			public override void init() 
			{
				file_name = StringHelper.ensureSlashAtTheEnd(Application.getInstance().getDirectory("app"))+"profile.txt";
				ProfileStorage.store(file_name, 3);
			}
			public override void show() 
			{
				if (mErr == null) 
				{
					AlertBox.showInfo(StringTable.mPropertiesProfilSaveInfo, file_name);
				} 
				else 
				{
					Log.logError(StringTable.mError_0143, mErr);
				}
			}
		}

		public class ProfileLoadTask : UITask 
		{
            public ProfileLoadTask() {}
            public ProfileLoadTask(bool p0) : base (p0) {}


			public string file_name;
			/// <summary>
			/// Loads from the same path the save task writes.
			/// </summary>
			public override void init() 
			{
				file_name = StringHelper.ensureSlashAtTheEnd(Application.getInstance().getDirectory("app"))+"profile.txt";
				ProfileStorage.load(file_name);
			}
			public override void show() 
			{
				if (mErr == null) 
				{
					AlertBox.showInfo(StringTable.mPropertiesProfilSaveInfo, file_name);
				} 
				else 
				{
					Log.logError(StringTable.mError_0143, mErr);
				}
			}
		}

		/// <summary>
		/// Handles the yes or no of the reset dialog. Yes starts a ResetPropertyTask; any other
		/// command puts view back on the display.
		/// </summary>
		public class ResetConfirmListener : CommandListener 
        {
            private PropertyViewerMe view;
            private PropertyManagerMe prop_mgr;
            private string prop_name;
            private PropertyViewerMe owner;
            public ResetConfirmListener(PropertyViewerMe view, PropertyManagerMe prop_mgr, string prop_name, PropertyViewerMe owner)
			{
				this.view = view;
				this.prop_mgr = prop_mgr;
				this.prop_name = prop_name;
				this.owner = owner;
			}

			public virtual void commandAction(Command c, Displayable d) 
			{
				if (c == AlertBox.YES)
				{
					Executor.exec(new ResetPropertyTask(view, prop_mgr, prop_name, owner));
				} 
				else 
				{
					GuiMaster.getDefaultDisplay().setCurrent(view);
				}
			}

            public class ResetPropertyTask : UITask
            {
                private PropertyViewerMe view;
                private PropertyManagerMe prop_mgr;
                private string prop_name;
                private PropertyViewerMe owner;
                public ResetPropertyTask(PropertyViewerMe view, PropertyManagerMe prop_mgr, string prop_name, PropertyViewerMe owner)
				{
					this.view = view;
					this.prop_mgr = prop_mgr;
					this.prop_name = prop_name;
					this.owner = owner;
				}

				public ResetPropertyTask(bool p0, PropertyViewerMe view, PropertyManagerMe prop_mgr, string prop_name, PropertyViewerMe owner) : base (p0) 
				{
					this.view = view;
					this.prop_mgr = prop_mgr;
					this.prop_name = prop_name;
					this.owner = owner;
				}

				/// <summary>
				/// Writes an empty value through setProperty, calling onPropertyChanged first as
				/// every other edit path does.
				/// </summary>
				public override void init() 
				{
					owner.onPropertyChanged(prop_name, "");
					prop_mgr.setProperty(prop_name, "");
				}
				/// <summary>
				/// On success the form is rebuilt for owner.mLastGroupId so the reset value is
				/// shown; on failure mErr is logged.
				/// </summary>
				public override void show() 
				{ // for cat on errors
					if (mErr == null) 
					{
						view.show(owner.mLastGroupId);
					} 
					else 
					{
						Log.logError(StringTable.mError_0046, mErr);
					}
				}
			}
		}
	}
}
