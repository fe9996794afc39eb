/*
 * Builds a list of help actions shown as a transparent overlay, in start mode or when opened
 * later. The constructor appends the entries in a fixed order and stores each returned index, and
 * commandAction maps the selected index back to its action. Extra entries live in a static
 * collection that getAdditionalStartMenuItems creates and initStatic clears, so they must be
 * registered before a menu is built. They also get the first chance to handle a selection. In
 * start mode, cancel or back stores a hidden flag that isHidden reads later, and each dismissing
 * command returns to the layer canvas.
 */
namespace pelvabex.gui {
	using System;
	
	using pelvabex.lang;
	using pelvabex.util;
	using pelvabex.apps.common;
	
	using javax.microedition.lcdui;
	using onyx.microedition.lcdui;
	
	public class StartMenu : RichList, CommandListener {
		
		public const String PROPERTY_IS_HIDDEN   = "hidden";
	
		//
		// Public
		//
		public static IMenu getAdditionalStartMenuItems() {
			// The collection is created on the first call, so items can be registered before any
			// menu exists; later calls return the same instance.
			if (AdditionalStarteMenuItems == null) {
				AdditionalStarteMenuItems = new MenuItems();
			}
			return AdditionalStarteMenuItems;
		}
		public static MenuItems AdditionalStarteMenuItems = null;
		public static Command CONTINUING = AlertBox.CONTINUING;
		public static Command CANCEL    = new Command("Nicht mehr Fragen", Command.BACK, 2);
		
		public bool mVoting,mStart;
		
		public int IndexVoting,IndexDocu,IndexSendErrorFile,IndexLoadMaps,IndexAbout;
	
		/// <summary>
		/// With the field null again, menus built afterwards skip the extra items until
		/// getAdditionalStartMenuItems is called again.
		/// </summary>
		public static void initStatic() {
			AdditionalStarteMenuItems = null;
		}
		
		
		/// <summary>
		/// -1 marks an entry that was not appended, so it never matches a selected index;
		/// IndexVoting stays -1 when voting is false.
		/// </summary>
		void initMembers(){
				IndexVoting = -1;
				IndexDocu = -1;
				IndexSendErrorFile = -1;
				IndexLoadMaps = -1;
				IndexAbout = -1;
		}
		//
		// Constructors
		//
		public StartMenu(bool voting, bool start) : base(StringTable.mRalriVelInfos,1) {
			
			initMembers();
			
			setVisualisationModeEx(VisualisationMode.TransparentOverlay);
			mVoting = voting;
			mStart = start;
			
			ApemapAnalytics.values().mHelpCount++;
			
			// In start mode the user can continue or choose the cancel command, which stops the
			// help from appearing again; otherwise only back is offered.
			if (mStart) {
				addCommand(CONTINUING);
				addCommand(CANCEL);
			}
			else {
				addCommand(GuiMaster.BACK_CMD);
			}
			
			if (mVoting) {
				IndexVoting = appendEx(new ListItem(StringTable.mHelpSendVoting, Icons.getIcon("statistic_hohe.png"), StringTable.mHelpSendVotingDetail, -1, false, true));
			}
			
			
			IndexDocu = appendEx(new ListItem(StringTable.mHelpDoku, Icons.getIcon("doku.png"), StringTable.mHelpDokuDetail, -1, false, true));
			
			
			
			IndexSendErrorFile = appendEx(new ListItem(StringTable.mHelpSendError, Icons.getIcon("a_nms.png"), StringTable.mHelpSendErrorDetail, -1, false, true));
			
			// Extra items go between the error-log entry and About, so About's index moves by
			// however many items apply appends.
			if (AdditionalStarteMenuItems != null) {
				AdditionalStarteMenuItems.apply(this);
			}

			
			IndexAbout = appendEx(new ListItem(StringTable.mHelpAbout, Icons.getIcon("ape_blue.png"), StringTable.mHelpVersionInfo, -1, false, true));
			
			this.setCommandListener(this);
		}
		
		/// <summary>
		/// Any exception from the property store makes this return false, so the help counts as not
		/// hidden.
		/// </summary>
		public static bool isHidden() {
			try {
				return PropertyManagerMe.getInstance().getPropertyBool(PROPERTY_IS_HIDDEN);
			}
			catch (Exception) {
			}
			return false;
		}	
		
		public virtual void commandAction(Command c, Displayable d) {
			try {
				// Back and cancel are handled together, so back in start mode also stores the
				// hidden flag.
				if (c == CANCEL || c == GuiMaster.BACK_CMD) {
					if (mStart) {
						// Im Startfall - soll die Starthilfe ausgeblendet werden
						try {
							PropertyManagerMe.getInstance().setProperty(PROPERTY_IS_HIDDEN, "true");
						}
						catch (Exception) {
						}
					}
					hide();
				}
				else if (c == CONTINUING) {
					hide();
				}
				else if (c == List.SELECT_COMMAND) {
					int selectedIndex = getSelectedIndex();
					// If an extra item reports that it handled the selection, the built-in indices
					// are not checked.
					if (AdditionalStarteMenuItems != null && AdditionalStarteMenuItems.processItem(selectedIndex)) {
						return;
					}
					if (selectedIndex == IndexVoting) {
						AlertBox.showIntent("market");
					}
					else if (selectedIndex == IndexDocu) {
						AlertBox.showIntent("http://maps.example/documentation/symbols.html");
						ApemapAnalytics.values().mDocuCount++;
					}
					else if (selectedIndex == IndexSendErrorFile) {
						pelvabex.util.Log.sendLogContentViaMail();
					}
					else if (selectedIndex == IndexAbout) {
						BuildInfo.about();
					}
				}
			}
			catch (Exception e) {
				Log.logError("Operation fehlgeschlagen!", e);
			}
		}
		
		/// <summary>
		/// Always switches to the main layer canvas, not to the screen shown before this menu.
		/// </summary>
		public virtual void hide() {
			GuiMaster.getDefaultDisplay().setCurrent(GuiMaster.getInstance().mLayerCanvas);
		}
	}
}
