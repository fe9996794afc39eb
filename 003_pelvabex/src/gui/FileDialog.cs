/*
 * Shows a file browser as a list screen and lets the user open folders, pick a file and copy, cut,
 * paste, rename, delete or email files, with subclasses supplying hide, file selection and extra
 * commands. show(true) rebuilds the per-item command sets from mMode and the clipboard, then a
 * UITask fills mList through loadDirSync and makes it current; commandAction routes each command
 * to a helper. Most file operations open a confirm or input dialog whose listener runs the I/O in
 * a UITask and then calls show(true) again to refresh. The sort order and any extra root folders
 * are stored as properties through PropertyManagerMe, so they persist between uses.
 */
using onyx.microedition.lcdui;
using onyx.services;
using System;
using java.lang;
using javax.microedition.lcdui;
using javax.microedition.io.file;
using pelvabex.apps.common;
using pelvabex.io;
using pelvabex.lang;
using pelvabex.util;

namespace pelvabex.gui
{
	/// <summary>
	/// A default FileDialog. This dialog lists all (detailed) files with extensions
	/// specified in the constructor.<br/>
	/// A file dialog has the commands {@link FileDialog#mBackCommand}&nbsp; and {@link FileDialog#mSelCommand}
	/// .
	/// The result, if selected, is accessible with {@link FileDialog#getResult()}&nbsp; .
	/// </summary>
	public abstract class FileDialog : java.lang.ObjectJava, javax.microedition.lcdui.CommandListener
	{
		/// <summary>
		/// One list row's payload, stored as the list context and read back in commandAction. mType
		/// is PARENT, DIRECTORY or FILE; for PARENT rows loadDirSync stores the current directory
		/// path, and selectItem strips its last segment to reach the parent.
		/// </summary>
		public class FileContext : java.lang.ObjectJava
		{
			/// <summary>Has file name the path to its parent directory.</summary>
			public const int PARENT = 1;

			/// <summary>Has file name its absolute path.</summary>
			public const int DIRECTORY = 2;

			/// <summary>Has file name its absolute path.</summary>
			public const int FILE = 3;

			public int mType;

			/// <summary>
			/// Full URL or path that the file operations act on; for DIRECTORY and FILE rows built
			/// from a FileList it is the entry URL.
			/// </summary>
			public string mFileName;

			/// <summary>
			/// Bare name shown in the list and passed to mDetailView; null for drive, root and ".."
			/// rows, so the clipboard and rename paths must only see FILE or DIRECTORY rows built
			/// from FileList entries.
			/// </summary>
			public string mFileNameNoPath;
			
			public FileContext(int type, string file_name, string file_name_no_path)
			{
				mType = type;
				mFileName = file_name;
				mFileNameNoPath = file_name_no_path;
			}
		}

		public static Command mBackCommand = GuiMaster.BACK_CMD;

		public static Command mSelCommand = new Command(StringTable.mSelect, Command.OK, 2);
		/// <summary>
		/// Command for deleting an item.
		/// </summary>
		public static Command CMD_DELETE = new CommandDeleteItem(StringTable.mDelete);
		/// <summary>
		/// Command for creating an new folder.
		/// </summary>
		public static Command CMD_CREATE_DIR = new Command(StringTable.mCreateDirectory, Command.SCREEN, 11);
		/// <summary>
		/// Command for renaming an item.
		/// </summary>
		public static Command CMD_RENAME = new Command(StringTable.mRename, Command.ITEM, 12);
		/// <summary>
		/// Command for copying an item.
		/// </summary>
		public static Command CMD_COPY = new Command(StringTable.mCopy, Command.ITEM, 13);
		/// <summary>
		/// Command for cutting an item.
		/// </summary>
		public static Command CMD_CUT = new Command(StringTable.mCut, Command.ITEM, 14);
		/// <summary>
		/// Command for pasting an item.
		/// </summary>
		public static Command CMD_PASTE = new Command(StringTable.mPaste, Command.SCREEN, 15);
 
		/// <summary>
		/// Offered only while the drive list is shown; loadDirSync removes and re-adds it on every
		/// load, so it never appears inside a folder.
		/// </summary>
		public static Command CMD_ADD_ROOT = new Command("Root hinzufügen", Command.SCREEN, 16);
		public static Command CMD_REMOVE_ROOTS = new Command("Alle Roots entfernen", Command.SCREEN, 17);
		
		/// <summary>
		/// Command for sending an item via email.
		/// </summary>
		public static Command CMD_SENDMAIL = new Command(StringTable.mSendFile, Command.ITEM, 18);

		/// <summary>
		/// Stores the selected order mode. <br/>
		/// The mode can be change via commands attached to the list.
		/// </summary>
		public OrderMode mOrderMode;

		/// <summary>
		/// Command for toggling the OrderMode.
		/// </summary>
		public Command CmdNextOrderMode;

		/// <summary>
		/// Command for toggling the ascending part of the OrderMode.
		/// </summary>
		public Command CmdAscending;

		/// <summary>
		/// Rebuilt by show(true): optional caller commands from mCommands first, then send, delete,
		/// rename, copy, cut and paste, each kept only if its mode flag or condition holds.
		/// </summary>
		public Command[] CommandsForFile;

		/// <summary>
		/// Same set as for files without sending mail or caller commands; rebuilt in show(true).
		/// </summary>
		public Command[] CommandsForDirectory;

		public Command[] CommandsForDotDot;

		/// <summary>
		/// Property for storage of open order.
		/// </summary>
		public const string PropertyOrderBy = "FileDialog.OrderBy";

		/// <summary>
		/// Property for storage of additional roots.
		/// </summary>
		public const string PropertyAdditionalRoots = "AdditionalRoots";
		/// <summary>Title of this dialog.</summary>
		public string mTitel;

		/// <summary>Liste mit den anzuzeigenden Dateien.</summary>
		public ListWithContext mList;

		/// <summary>Aktueller Pfad.</summary>
		public string mCurrentPath;

		/// <summary>
		/// Initially loaded path. Hereby the additional entries will be only loaded at first show.
		/// </summary>
		public string mStartPath;

		/// <summary>
		/// True iff a dir should be loaded asynchronously.
		/// </summary>
		public bool mLoadAsync;

		/// <summary>Thread, falls DIRs asyncron geladen werden.</summary>
		public ThreadLight mThread;

		/// <summary>True iff loading shall stop.</summary>
		public bool mStopLoad;

		/// <summary>Mode flags, see the MODE_ constants.</summary>
		public int mMode;

		/// <summary>Array of allowed extensions, eg. new String[]{".jad"}. May be null .</summary>
		public string[] mExtentions;

		/// <summary>Selected file if this dialog was selected.</summary>
		public string mResult;

		/// <summary>
		/// Reference to this object. 
		/// </summary>
		public FileDialog mThis;

		/// <summary>
		/// Contents of the clipboard. May be a directory or a file.
		/// </summary>
		public FileContext mClipboard;

		/// <summary>
		/// True iff this clipboard operation should be a cut operation.
		/// </summary>
		public bool mClipboardCut;

		/// <summary>
		/// Extra commands from the constructor; show(true) prepends them to CommandsForFile and
		/// commandAction passes them, for FILE rows only, to onCommandAction.
		/// </summary>
		public Command[] mCommands;

		/// <summary>
		/// Eventual a detail view, making names more readable.
		/// </summary>
		public FileDetailView mDetailView;

		/// <summary>
		/// An additional root entry, like "Letzte Verzeichnisse".
		/// </summary>
		public string[] mAdditionalEntries;
		
		/// <summary>
		/// Resets state before the constructor fills it in; loading defaults to asynchronous, and
		/// mThis is set so the nested listeners can reach this dialog through owner.mThis.
		/// </summary>
		private void initMembers()
		{
			mTitel = null;
			mList = null;
			mCurrentPath = null;
			mStartPath = null;
			mLoadAsync = true;
			mThread = null;
			mStopLoad = false;
			mMode = 0;
			mExtentions = null;
			mResult = null;
			mThis = this;
			mClipboard = null;
			mClipboardCut = false;
		}

		public virtual string getResult()
		{
			return mResult;
		}
		
		public virtual void setAdditionalEntries(string[] entries)
		{
			mAdditionalEntries = entries;
		}
		
		/// <summary>
		/// Allows entering folders and the ".." row; without it directories are not listed and
		/// PARENT and DIRECTORY selections do nothing.
		/// </summary>
		public const int MODE_CHANGE_DIRECTORY = 1;
		/// <summary>"Löschen" axctivated.</summary>
		public const int MODE_DELETE = 2;
		/// <summary>"Kopieren, Ausschneiden, Einfügen" activated.</summary>
		public const int MODE_CLIPBOARD = 4;
		/// <summary>"Neues Verzeichnis" activated.</summary>
		public const int MODE_CREATE_DIR = 8;
		/// <summary>"Umbennen" activated.</summary>
		public const int MODE_RENAME = 16;
		/// <summary>Only directories are selectable.</summary>
		public const int MODE_DIRECTORY_SELECTION = 32;
		/// <summary>
		/// Not part of MODE_DEFAULT and not read by the shown code; the add-root commands depend
		/// only on whether the root listing is shown.
		/// </summary>
		public const int MODE_ADD_ROOT = 64;

		/// <summary>Default mode.</summary>
		public const int MODE_DEFAULT = FileDialog.MODE_CHANGE_DIRECTORY
		                                | FileDialog.MODE_DELETE
		                                | FileDialog.MODE_CLIPBOARD
		                                | FileDialog.MODE_CREATE_DIR
		                                | FileDialog.MODE_RENAME;
		
		/// <summary>
		/// Standard constructor. Only *.* are shown, all mode flags are set.
		/// </summary>
		/// <param name="titel">Title or dialog.</param>
		/// <param name="start_dir">Start directory.</param>
		public FileDialog(string titel, string start_dir) : this(titel, start_dir, MODE_DEFAULT, null)
		{
		}

		public FileDialog(string titel, string start_dir, int mode, string[] extentions) : this(titel, start_dir, mode, extentions, null, null) {
		}

		/// <summary>
		/// A start directory without a trailing '/' gets one, so mCurrentPath + name concatenation
		/// in directory creation yields a valid path; mStartPath keeps this first path so the
		/// additional entries only show there.
		/// </summary>
		public FileDialog(string titel, string start_dir, int mode, string[] extentions, FileDetailView view, Command[] cmd) {
			initMembers();
			mTitel = titel;
			// Append '/' if not there.
			if (!start_dir.endsWith("/"))
				start_dir += "/";
			mCurrentPath = start_dir;
			mStartPath = start_dir;
			mMode = mode;
			mExtentions = extentions;
			mDetailView = view;
			mCommands = cmd;
			
			// Fallback order is by change date, descending, used both as the property default and
			// when the stored value cannot be parsed.
			OrderMode defaultOrderMode = FileListOrderMode.OrderByChangeDate.getAscending(false);
			try
			{
				// The stored property is read back as a serialized OrderMode; any exception from
				// parsing or property access is logged without UI and the default is used.
				mOrderMode = FileListOrderMode.getOrderModeFromSerializedString(PropertyManagerMe.getInstance().getProperty(PropertyOrderBy, defaultOrderMode.toSerializedString()));
			} catch (System.Exception e)
			{
				Log.logErrorNoUi("FileDialog.mOrderMode", e);
				mOrderMode = defaultOrderMode;
			}
		}

		/// <summary>
		/// With updateList false this only replaces the toggle command; with true it first flips
		/// the ascending flag, saves it, clears the list and reloads in the background.
		/// </summary>
		public virtual void updateAscendingCommand(bool updateList)
		{
			try
			{
				// Remove previous order mode command
				if (CmdAscending != null) mList.removeCommand(CmdAscending);
				if (updateList)
				{
					mOrderMode = mOrderMode.getAscending(!mOrderMode.isAscending());
					PropertyManagerMe.getInstance().setProperty(PropertyOrderBy, mOrderMode.toSerializedString());
				
					mList.deleteAll();
					loadDirAsync();
				}
				
				// Add new order mode command
				CmdAscending = new Command((!mOrderMode.isAscending()) ? StringTable.mSortAscending : StringTable.mSortDescending, Command.SCREEN, MODE_RENAME);
				mList.addCommand(CmdAscending);
			} catch (System.Exception e)
			{
				Log.logErrorNoUi("#updateAscendingCommand", e);
			}
		}

		
		/// <summary>
		/// The command is labelled with the mode that follows the current one, so choosing it
		/// advances through FileListOrderMode.getNextOrderMode.
		/// </summary>
		public virtual void updateNextOrderModeCommand(bool updateOrderMode)
		{
			try
			{
				// Remove previous order mode command
				if (CmdNextOrderMode != null) mList.removeCommand(CmdNextOrderMode);
				OrderMode nextOrderMode = FileListOrderMode.getNextOrderMode(mOrderMode);
				
				// Add new order mode command
				CmdNextOrderMode = new Command(nextOrderMode.getDisplayName(), Command.SCREEN, MODE_RENAME);
				mList.addCommand(CmdNextOrderMode);
				
				if (updateOrderMode) {
					// The new mode keeps the current ascending flag, so only the sort key changes;
					// it is saved and the list is reloaded.
					mOrderMode = nextOrderMode.getAscending(mOrderMode.isAscending());
					PropertyManagerMe.getInstance().setProperty(PropertyOrderBy, mOrderMode.toSerializedString());
					
					mList.deleteAll();
					loadDirAsync();
					// Called again with false to relabel the command with the mode after the one
					// just chosen; the recursion stops there because updateOrderMode is false.
					updateNextOrderModeCommand(false);
				}
			} catch (System.Exception e)
			{
				Log.logErrorNoUi("#updateNextOrderModeCommand", e);
			}
		}
		
		/// <summary>
		/// A null extension array accepts every file, an empty one rejects all. Only the file name
		/// is lowercased, so extensions must be given in lower case: ".gpx" matches "Run.GPX" but
		/// ".GPX" never matches.
		/// </summary>
		public virtual bool doesFileMatch(string file_name)
		{
			if (mExtentions == null)
				return true;
			for (int i = 0; i < mExtentions.Length; i++)
			{
				if (file_name.toLowerCase().endsWith(mExtentions[i]))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary> Shows warning icon and given txt. </summary>
		public virtual void showProgress(string txt)
		{
			// Replaces the whole list content with one hourglass row and redisplays without
			// rebuilding, so the next show(true) is needed to restore the entries.
			mList.deleteAll();
			mList.append(txt, Icons.getDialogIcon("hourglass.png"));
			show(false);
		}
		
		public virtual void show(bool update)
		{
			show(update, -1);
		}

		/// <param name="update">True iff this file dialog should be build first.</param>
		public virtual void show(bool update, int pos)
		{
			FileDialog that = this;
			if (update)
			{
				if (mTitel == null)
					mTitel = StringTable.mFileDlgTitel;
				// Example: with an existing list and pos -1 the selected row is reused; with pos 3
				// row 3 is chosen regardless of the current selection.
				int sel = ((mList != null) && (pos == - 1)) ? mList.getSelectedIndex() : pos;
				if (mList == null)
					mList = new ListWithContext(mTitel, 225);
				else
					mList.deleteAll();
				// Add order mode commands
				updateNextOrderModeCommand(false);
				updateAscendingCommand(false);
				mList.addCommand(mBackCommand);
				CommandsForDirectory = removeAllNullEntries(new Command[]{((mMode & MODE_DELETE) != 0)?CMD_DELETE:null,
				                                                          ((mMode & MODE_RENAME) != 0)?CMD_RENAME:null,
				                                                          ((mMode & MODE_CLIPBOARD) != 0)?CMD_COPY:null,
				                                                          ((mMode & MODE_CLIPBOARD) != 0)?CMD_CUT:null,
				                                                          ((((mMode & MODE_CLIPBOARD) != 0) && (mClipboard != null)))?CMD_PASTE:null});
				// Sending is offered only if the service manager returns a mail service at rebuild
				// time.
				CommandsForFile = removeAllNullEntries(concat(mCommands, new Command[]{ (ServiceManager.me().getMailService() != null)?CMD_SENDMAIL:null,
				                                              ((mMode & MODE_DELETE) != 0)?CMD_DELETE:null,
				                                              ((mMode & MODE_RENAME) != 0)?CMD_RENAME:null,
				                                              ((mMode & MODE_CLIPBOARD) != 0)?CMD_COPY:null,
				                                              ((mMode & MODE_CLIPBOARD) != 0)?CMD_CUT:null,
				                                              ((((mMode & MODE_CLIPBOARD) != 0) && (mClipboard != null)))?CMD_PASTE:null}));
				if ((mMode & MODE_CREATE_DIR) != 0)
					mList.addCommand(CMD_CREATE_DIR);
				mList.setSelectCommand(mSelCommand);
				mList.setCommandListener(this);
				// Directory listing is handed to a UITask rather than loaded here; the task loads
				// synchronously in init and shows the list and restores the selection in show.
				Executor.exec(new UITask__1(sel, that));
			} 
			else
			{
				if (mList != null)
					GuiMaster.getDefaultDisplay().setCurrent(mList);
			}
		}

		/// <summary>
		/// Loads mList through loadDirSync and then displays it; on a load error it logs mErr
		/// instead of switching the screen.
		/// </summary>
		public class UITask__1 : UITask {
			private int index;
			private FileDialog owner;

			public UITask__1(int index, FileDialog owner) {
				this.index = index;
				this.owner = owner;
			}

			public UITask__1(bool p0, int index, FileDialog owner) : base(p0) {
				this.index = index;
				this.owner = owner;
			}

			public override void init() {
				owner.loadDirSync(index);
			}

			public override void show() {
				if (mErr == null) {
					GuiMaster.getDefaultDisplay().setCurrent(owner.mList);
					// Selection is restored only for indexes above 0 that still exist, e.g. index
					// 5 in a list of 4 rows is ignored and the list keeps its default selection.
					if (index > 0 && owner.mList.size() > index) {
						owner.mList.setSelectedIndex(index, true);
					}
				} else {
					Log.logError("File Error", mErr);
				}
			}
		}
		
		/// <summary>
		/// Entry point for callers; always rebuilds the list and commands before showing.
		/// </summary>
		public virtual void showDisplayable()
		{
			show(true);
		}
		/// <summary> Concatenates two command arrays. One or even both may be null. </summary>
		public static Command[] concat(Command[] c1, Command[] c2)
		{
			// Returns one argument itself when the other is null, so two nulls give null and the
			// result may share the caller's array.
			if (c2 == null)
				return c1;
			if (c1 == null)
				return c2;
			Command[] ret = new Command[c1.Length + c2.Length];
			for (int i = 0; i < c1.Length; i++)
			{
				ret[i] = c1[i];
			} 
			for (int i = 0; i < c2.Length; i++)
			{
				ret[c1.Length + i] = c2[i];
			} 
			return ret;
		}

		/// <summary> remvoes all null entries from an array </summary>
		public static Command[] removeAllNullEntries(Command[] input)
		{
			// Counts the null entries despite the name; an array without nulls is returned as is,
			// otherwise a shorter array keeps the non-null entries in order.
			int num_not_null = 0;
			for (int i = 0; i < input.Length; i++)
			{
				if (input[i] == null)
					num_not_null++;
			}
			if (num_not_null == 0)
				return input;
			else
			{
				// Example: {DELETE, null, COPY} has one null, so the result has length 2 and holds
				// DELETE then COPY.
				Command[] result = new Command[input.Length - num_not_null];
				int index = 0;
				for (int i = 0; i < input.Length; i++)
				{
					if (input[i] != null)
					{
						result[index] = input[i];
						index++;
					}
				}
				return result;
			}
		}


		/// <summary>
		/// Commands that do not depend on a row are handled first; the rest need the selected row's
		/// context to be a FileContext, and other rows such as the progress row are ignored.
		/// </summary>
		public virtual void commandAction(Command c, Displayable d)
		{
			FileDialog that = this;
			int sel = mList.getSelectedIndex();
			if (c == mBackCommand)
			{
				// == BACK
				hide();
				return;
			}
			else if (c == CmdNextOrderMode)
			{
				updateNextOrderModeCommand(true);
				return;
			}

			else if (c == CmdAscending)
			{
				updateAscendingCommand(true);
				return;
			}

				else if (c == CMD_REMOVE_ROOTS) {
				cleanAdditionalRoots();
				mList.deleteAll();
				loadDirAsync();
				return;
			} else if (c == CMD_ADD_ROOT) {
				// Asks for a path; the dialog's own listener stores it as an extra root and
				// reloads the list.
				MyGetValueDialog dlgGetString = new MyGetValueDialog__1("Root hinzufügen",
				                                                       "Pfad", "", 255, 0, that);
				dlgGetString.showDisplayable();
				return;
			} else if (c == CMD_CREATE_DIR) {
				 createDirectoryUi();
				return;
			}
			// sel comes from getSelectedIndex at entry, so every item command acts on the row that
			// was selected when the command fired.
			object objcontext = mList.getContext(sel);
			if (!(objcontext is FileContext))
			{
				return;
			}
			FileContext fc = (FileContext) objcontext;
			if (c == mSelCommand)
			{
				selectItem(fc);
				return;
			}
			else if (c == CMD_DELETE)
			{
				deleteItemUi(fc);
				return;
			}
			else if (c == CMD_COPY || c == CMD_CUT) {
				bool isCut = c == CMD_CUT;
				// Only files can be put on the clipboard; copying or cutting a directory logs an
				// error, and PARENT rows fall through without effect.
				if (fc.mType == FileContext.DIRECTORY) {
					Log.logError(StringTable.mError_0037);
					return;
				} else if (fc.mType == FileContext.FILE) {
					mClipboard = fc;
					mClipboardCut = isCut;
					// Rebuilds so the paste command appears in the command sets.
					show(true);
					return;
				}
			} else if (c == CMD_PASTE) {
				pasteItem(fc);
				return;
			} else if (c == CMD_RENAME) {
				renameItemUi(fc);
				return;
			} else if (c == CMD_SENDMAIL) {
				sendItemByEmail(fc);
				return;
			} else if (mCommands != null) {
				for (int i = 0; i < mCommands.Length; i++) {
					if (c == mCommands[i] && fc.mType == FileContext.FILE) {
						onCommandAction(c, fc.mFileName);
					}
				}
			}
		}
		
		public class MyGetValueDialog__1 : MyGetValueDialog {
			private FileDialog owner;
			
			public MyGetValueDialog__1(string p0, string p1, FileDialog owner) : base(p0, p1) {
				this.owner = owner;
			}
			
			public MyGetValueDialog__1(string p0, string p1, string p2, FileDialog owner) : base(p0, p1, p2) {
				this.owner = owner;
			}
			
			public MyGetValueDialog__1(string p0, string p1, string p2, int p3, int p4, FileDialog owner) : base(p0, p1, p2, p3, p4) {
				this.owner = owner;
			}
			
			public MyGetValueDialog__1(string p0, string p1, string p2, string p3, int p4, int p5, FileDialog owner) : base(p0, p1, p2, p3, p4, p5) {
				this.owner = owner;
			}
			
			public override void commandAction(javax.microedition.lcdui.Command c, javax.microedition.lcdui.Displayable d) {
				MyGetValueDialog__1 that = this;
				MyGetValueDialog dlg = (MyGetValueDialog) d;
				string sel = dlg.getResult();
				// The dialog is hidden before the root is tested and saved, for both confirm and
				// back.
				that.hideDisplayable();
				if (c != GuiMaster.BACK_CMD) {
					if (!(sel.startsWith("file:"))) {
						sel = "file:///" + sel;
					}
					FileDialog.addAdditionalRoot(sel);
					owner.mList.deleteAll();
					owner.loadDirAsync();
				}
			}
		}

		
		/// <summary>
		/// The subject uses the detail view's readable name when a view exists; the file is passed
		/// by its full path as the attachment.
		/// </summary>
		public virtual void sendItemByEmail(FileContext fc)
		{
			string name = (mDetailView != null) ? mDetailView.getName(fc.mFileNameNoPath) : fc.mFileNameNoPath;
			string path = fc.mFileName;
			IMailService mailService = ServiceManager.me().getMailService();
			if (mailService != null)
				mailService.sendEmailUi(null, null, new string[]{""}, "ape@map Track", "Track: " + name, new string[]{path});
		}

		/// <summary>
		/// Only DIRECTORY and FILE rows can be deleted; the question shows the readable name and
		/// its listener deletes on YES.
		/// </summary>
		public virtual void deleteItemUi(FileContext fc)
		{
			FileDialog that = this;
			string name = (mDetailView != null) ? mDetailView.getName(fc.mFileNameNoPath) : fc.mFileNameNoPath;
			if (fc.mType == FileContext.DIRECTORY || fc.mType == FileContext.FILE)
				AlertBox.showYesNo(StringTable.mQuestion, StringHelper.replaceVariables(StringTable.mDeleteFileQuestion, new string[]{name}), new CommandListener__1(fc, that));
		}

		/// <summary>
		/// Answer handler for the delete question; YES deletes in a UITask, any other answer just
		/// rebuilds the list.
		/// </summary>
		public class CommandListener__1 : javax.microedition.lcdui.CommandListener {
			private FileContext fc;
			private FileDialog owner;

			public CommandListener__1(FileContext fc, FileDialog owner) {
				this.fc = fc;
				this.owner = owner;
			}

			public virtual void commandAction(javax.microedition.lcdui.Command c, javax.microedition.lcdui.Displayable d) {
				if (c == AlertBox.YES) {
					Executor.exec(new UITask__2(fc, owner));
				} else {
					owner.mThis.show(true);
				}
			}

			/// <summary>
			/// Deletes fc.mFileName in init, then rebuilds the list in show and moves the selection
			/// up one row so it stays near the removed entry.
			/// </summary>
			public class UITask__2 : UITask {
				private FileContext fc;
				private FileDialog owner;

				public UITask__2(FileContext fc, FileDialog owner) {
					this.fc = fc;
					this.owner = owner;
				}

				public UITask__2(bool p0, FileContext fc, FileDialog owner) : base(p0) {
					this.fc = fc;
					this.owner = owner;
				}

				public override void init() {
					FileIo.delete(fc.mFileName);
				}

				public override void show() {
					if (mErr == null) {
						if (owner.mList != null)
							owner.mThis.show(true, owner.mList.getSelectedIndex() - 1);
						else
							owner.mThis.show(true);
					} else {
						Log.logError(StringTable.mError_0034, mErr);
					}
				}
			}
		}

		/// <summary>
		/// Pastes into the selected row when it is a directory, otherwise into mCurrentPath,
		/// keeping the clipboard's bare file name.
		/// </summary>
		public virtual void pasteItem(FileContext fc)
		{
			FileDialog that = this;
			string dst_file = ((fc != null) && (fc.mType == FileContext.DIRECTORY)) ? FileIo.combinePath(fc.mFileName, mClipboard.mFileNameNoPath) : FileIo.combinePath(mCurrentPath, mClipboard.mFileNameNoPath);
			if (mClipboard == null || mClipboard.mFileName == null)
			{
				// No clipboard issue
				return ;
			} else if (dst_file.toLowerCase().Equals(mClipboard.mFileName.toLowerCase())) {
				Log.logError(StringTable.mFileDialog_SrcEqDst);
				return ;
			}
			CommandListener yesListener = new CommandListener__2(dst_file, that);
			// check if file exists
			if (DirectoryManager.doesFileExist(dst_file))
			{
				string name = Application.getInstance().getPathNoRoot(dst_file);
				string overwrite_question = StringHelper.replaceVariables(StringTable.mOverwriteFileQuestion, new string[]{name});
				AlertBox.showYesNo(StringTable.mQuestion, overwrite_question, yesListener);
			}
			else
				yesListener.commandAction(AlertBox.YES, null);
		}

		/// <summary>
		/// Runs the copy in a UITask on YES, or rebuilds the list on any other answer.
		/// </summary>
		public class CommandListener__2 : javax.microedition.lcdui.CommandListener {
			private string dst_file;
			private FileDialog owner;

			public CommandListener__2(string dst_file, FileDialog owner) {
				this.dst_file = dst_file;
				this.owner = owner;
			}

			public virtual void commandAction(javax.microedition.lcdui.Command c, javax.microedition.lcdui.Displayable d) {
				if (c == AlertBox.YES) {
					Executor.exec(new UITask__3(dst_file, owner));
				} else {
					owner.mThis.show(true);
				}
			}

			/// <summary>
			/// Copies the clipboard file to dst_file; for a cut the source is then deleted and the
			/// clipboard cleared, while a copy stays on the clipboard for further pastes.
			/// </summary>
			public class UITask__3 : UITask {
				private string dst_file;
				private FileDialog owner;

				public UITask__3(string dst_file, FileDialog owner) {
					this.dst_file = dst_file;
					this.owner = owner;
				}

				public UITask__3(bool p0, string dst_file, FileDialog owner) : base(p0) {
					this.dst_file = dst_file;
					this.owner = owner;
				}

				public override void init() {
					// The source is deleted only after copyFile returns, so a failed copy leaves
					// the original in place and mErr is logged in show.
					FileIo.copyFile(owner.mClipboard.mFileName, dst_file);
					if (owner.mClipboardCut) {
						FileIo.delete(owner.mClipboard.mFileName);
						owner.mClipboard = null;
						owner.mClipboardCut = false;
					}
				}

				public override void show() {
					if (mErr == null) {
						owner.mThis.show(true);
					} else {
						Log.logError(StringTable.mError_0038, mErr);
					}
				}
			}
		}

		/// <summary>
		/// Splits the readable name into base and extension; the user edits only the base and the
		/// extension is appended again in UITask__4.
		/// </summary>
		public virtual void renameItemUi(FileContext fc)
		{
			FileDialog that = this;
			string orig_name = (mDetailView != null) ? mDetailView.getName(fc.mFileNameNoPath) : fc.mFileNameNoPath;
			string fileExt = FileIo.getExt(orig_name);
			string no_ext = FileIo.removeExt(orig_name);
			MyGetValueDialog dlg = new MyGetValueDialog__2(StringTable.mRenameTitle, StringTable.mRenameName, no_ext, fileExt, fc, that);
			dlg.showDisplayable();
		}
		
		public class MyGetValueDialog__2 : MyGetValueDialog {
			private string fileExt;
			private FileContext fc;
			private FileDialog owner;
			
			public MyGetValueDialog__2(string p0, string p1, string fileExt, FileContext fc, FileDialog owner) : base(p0, p1) {
				this.fileExt = fileExt;
				this.fc = fc;
				this.owner = owner;
			}
			
			public MyGetValueDialog__2(string p0, string p1, string p2, string fileExt, FileContext fc, FileDialog owner) : base(p0, p1, p2) {
				this.fileExt = fileExt;
				this.fc = fc;
				this.owner = owner;
			}
			
			public MyGetValueDialog__2(string p0, string p1, string p2, int p3, int p4, string fileExt, FileContext fc, FileDialog owner) : base(p0, p1, p2, p3, p4) {
				this.fileExt = fileExt;
				this.fc = fc;
				this.owner = owner;
			}
			
			public MyGetValueDialog__2(string p0, string p1, string p2, string p3, int p4, int p5, string fileExt, FileContext fc, FileDialog owner) : base(p0, p1, p2, p3, p4, p5) {
				this.fileExt = fileExt;
				this.fc = fc;
				this.owner = owner;
			}
			
			/// <summary>
			/// Back redisplays the list without rebuilding; confirm runs the rename in a UITask.
			/// </summary>
			public override void commandAction(javax.microedition.lcdui.Command c, javax.microedition.lcdui.Displayable d) {
				MyGetValueDialog dlg = (MyGetValueDialog) d;
				if (c == GuiMaster.BACK_CMD) {
					owner.mThis.show(false);
				} else {
					Executor.exec(new UITask__4(fileExt, fc, dlg, owner));
				}
			}
			
			public class UITask__4 : UITask {
				private string fileExt;
				private FileContext fc;
				private MyGetValueDialog dlg;
				private FileDialog owner;
				
				public UITask__4(string fileExt, FileContext fc, MyGetValueDialog dlg, FileDialog owner) {
					this.fileExt = fileExt;
					this.fc = fc;
					this.dlg = dlg;
					this.owner = owner;
				}
				
				public UITask__4(bool p0, string fileExt, FileContext fc, MyGetValueDialog dlg, FileDialog owner) : base(p0) {
					this.fileExt = fileExt;
					this.fc = fc;
					this.dlg = dlg;
					this.owner = owner;
				}
				
				/// <summary>
				/// A null dialog result means nothing is renamed. With a detail view the view
				/// rebuilds the stored name from the new readable name and the old file name, then
				/// the extension is appended if the lowercased name does not already end with it.
				/// </summary>
				public override void init() {
					string new_name = dlg.getResult();
					if (new_name != null) {
						if (owner.mDetailView != null) {
							new_name = owner.mDetailView.getDetailTail(new_name, fc.mFileNameNoPath);
						}
						if (!(new_name.toLowerCase().endsWith(fileExt))) {
							new_name = new_name + fileExt;
						}
						// FileIo.rename receives the full old path and only the new name.
						FileIo.rename(fc.mFileName, new_name);
					}
				}

				public override void show() {
					if (mErr == null) {
						owner.mThis.show(true);
					} else {
						Log.logError(StringTable.mError_0039, mErr);
					}
				}
			}
		}

		/// <summary>
		/// Asks for a folder name and creates it under mCurrentPath when confirmed.
		/// </summary>
		public virtual void createDirectoryUi()
		{
			FileDialog that = this;
			MyGetValueDialog dlg = new MyGetValueDialog__3(StringTable.mDirectoryCreationTitel, StringTable.mDirectoryCreationName, "", that);
			dlg.showDisplayable();
		}
		
		public class MyGetValueDialog__3 : MyGetValueDialog {
			private FileDialog owner;
			
			public MyGetValueDialog__3(string p0, string p1, FileDialog owner) : base(p0, p1) {
				this.owner = owner;
			}
			
			public MyGetValueDialog__3(string p0, string p1, string p2, FileDialog owner) : base(p0, p1, p2) {
				this.owner = owner;
			}
			
			public MyGetValueDialog__3(string p0, string p1, string p2, int p3, int p4, FileDialog owner) : base(p0, p1, p2, p3, p4) {
				this.owner = owner;
			}
			
			public MyGetValueDialog__3(string p0, string p1, string p2, string p3, int p4, int p5, FileDialog owner) : base(p0, p1, p2, p3, p4, p5) {
				this.owner = owner;
			}
			
			public override void commandAction(javax.microedition.lcdui.Command c, javax.microedition.lcdui.Displayable d) {
				MyGetValueDialog dlg = (MyGetValueDialog) d;
				if (c == GuiMaster.BACK_CMD) {
					owner.mThis.show(false);
				} else {
					Executor.exec(new UITask__5(dlg, owner));
				}
			}
			
			public class UITask__5 : UITask {
				private MyGetValueDialog dlg;
				private FileDialog owner;
				
				public UITask__5(MyGetValueDialog dlg, FileDialog owner) {
					this.dlg = dlg;
					this.owner = owner;
				}
				
				public UITask__5(bool p0, MyGetValueDialog dlg, FileDialog owner) : base(p0) {
					this.dlg = dlg;
					this.owner = owner;
				}
				public override void init() {
					string directory_name = dlg.getResult();
					if (directory_name != null)
						FileIo.createDirectory (owner.mCurrentPath + directory_name+"/");
				}
				
				public override void show() {
					if (mErr == null) 
						owner.mThis.show(true);
					else
						Log.logError(StringTable.mError_0035, mErr);
				}
			}
		}

		/// <summary> Simply store the selecte file in mResult and call onFileSelected.</summary>
		public virtual void selectItem(FileContext fc)
		{
			// Any exception while navigating or in onFileSelected is logged without UI and
			// swallowed.
			try
			{
				switch (fc.mType)
				{
					
					case FileContext.PARENT: 
						if ((mMode & MODE_CHANGE_DIRECTORY) != 0)
						{
							// Strip parent path.
							string parent = fc.mFileName;
							int slash_index = parent.lastIndexOf('/', parent.Length - 2);
							if (slash_index != - 1)
							{
								mCurrentPath = parent.substring(0, slash_index + 1);
								show(true);
							}
							else
							{
								Log.logErrorNoUi("Parent: load null!");
							}
						}
						break;
					
					case FileContext.DIRECTORY: 
						if ((mMode & MODE_CHANGE_DIRECTORY) != 0)
						{
							mCurrentPath = fc.mFileName;
							show(true);
						}
						break;
					
					case FileContext.FILE: 
						// mResult is set before the callback so getResult already returns it
						// inside onFileSelected; the dialog is not hidden here.
						mResult = fc.mFileName;
						onFileSelected(mResult);
						break;
					
				}
			}
			catch (System.Exception e)
			{
				Log.logErrorNoUi("onItemSelected", e);
			}
		}

		/// <summary>
		/// This one has to be overridden. Hide the file diaog.<br/>The dialog is not automatically hidden.
		/// </summary>
		public abstract void hide();

		/// <summary>This one has to be overridden. This method is called if a file was selected.</summary>
		public abstract void	onFileSelected(string file_name);

		/// <summary>This one has to be overridden.</summary>
		public abstract void onCommandAction(Command c, string file_name);

		/// <summary>
		/// Not used by show, which always loads through a UITask; this chooses by mLoadAsync.
		/// </summary>
		public virtual void loadDir()
		{
			if (mLoadAsync)
				loadDirAsync();
			else
				loadDirSync(0);
		}

		/// <summary>
		/// Background loader started by loadDirAsync; it fills the list from index 0.
		/// </summary>
		public class ThreadLight__1 : ThreadLight {
			private FileDialog owner;
			
			public ThreadLight__1(FileDialog owner) {
				this.owner = owner;
			}
			
			public ThreadLight__1(bool p0, FileDialog owner) : base(p0) {
				this.owner = owner;
			}
			
			public ThreadLight__1(string p0, FileDialog owner) : base(p0) {
				this.owner = owner;
			}
			
			public ThreadLight__1(string p0, bool p1, FileDialog owner) : base(p0, p1) {
				this.owner = owner;
			}
			
			public override void runProtected() {
				owner.loadDirSync(0);
			}
		}

		/// <summary>
		/// Any running loader is told to stop through mStopLoad and joined before a new one starts,
		/// so two loaders never append to mList at once; mStopLoad is reset before the new start.
		/// </summary>
		public virtual void loadDirAsync()
		{
			FileDialog that = this;
			// Wait until loading ends.
			if (mThread != null)
			{
				mStopLoad = true;
				if (mThread.isAlive())
				{
					try
					{
						mThread.join();
					}
					catch (System.Exception)
					{
						// Nothing
					}
				}
				mStopLoad = false;
			}
			// Create and start async-loader.
			mThread = new ThreadLight__1("loadDirAsync: " + mCurrentPath, true, that);
			mThread.start();
		}

		/// <summary>Returns the icon for the given file.</summary>
		public virtual javax.microedition.lcdui.Image getFileIcon(string filename)
		{
			// Extension checks are case-sensitive, so ".GPX" gets the generic file icon.
			if (filename.endsWith(".trk")) {
				return Icons.getDialogIcon("track.png");
			} else if (filename.endsWith(".gpx")) {
				return Icons.getDialogIcon("track.png");
			}
			return Icons.getDialogIcon("file.png");
		}

		/// <summary>Install all dirs determined in getAllDirs as GenericList entries of mList.</summary>
		public virtual void loadDirSync(int index)
		{
			string path = mCurrentPath;
			try
			{
				// Only add the add root entry, if this is the first "browser" entry:
				mList.removeCommand(CMD_ADD_ROOT);
				mList.removeCommand(CMD_REMOVE_ROOTS);
				
				if (path == null || path.Equals("file:///") || path.Equals("file://") || path.Length == 0)
				{
					mList.addCommand(CMD_ADD_ROOT);
					// add a remove remaining roots command
					mList.addCommand(CMD_REMOVE_ROOTS);
					loadDrives();
				}
				else
				{
					if ((mMode & MODE_CHANGE_DIRECTORY) != 0)
                    {
						// Add parent entry and parent path.
						mList.appendAsync("..", Icons.getDialogIcon("up.png"), new FileContext(FileDialog.FileContext.PARENT, path, null), false, null, CommandsForDotDot);
					}
					bool containsCurrentDir = false;
					// In directory selection mode the current folder itself is offered as a FILE
					// row, so choosing it returns the path through onFileSelected, and files are
					// then left out of the listing.
					if ((mMode & FileDialog.MODE_DIRECTORY_SELECTION) != 0) {
						mList.appendAsync("Verzeichnis wählen \"" + path + "\"", Icons.getDialogIcon("dot.png"), new FileContext(FileDialog.FileContext.FILE, path, path), true, mDetailView, null);
						containsCurrentDir = true;
					}
					// add additional entries:
					if (mAdditionalEntries != null && mStartPath.Equals(mCurrentPath)) {
						for (int i = 0; i < mAdditionalEntries.Length; i++) {
							string entry = mAdditionalEntries[i];
							mList.appendAsync(entry, getFileIcon(entry), new FileContext(FileDialog.FileContext.FILE, entry, entry), true, mDetailView, null);
						}
					}
					
					FileList fl = new FileList(0, new[]{path}, 1);
					FileList.FileListEntry[] entries = fl.getEntriesSorted(mOrderMode);
					foreach (FileList.FileListEntry entry in entries) {
						if (entry.mIsDirectory) {
							// Subdirectory
							if ((mMode & MODE_CHANGE_DIRECTORY) == 0)
								continue;
							mList.appendAsync(entry.getFileName(), Icons.getDialogIcon("directory.png"), new FileContext(FileDialog.FileContext.DIRECTORY, entry.getUrl(), entry.getFileName()), true, null, CommandsForDirectory);
						}
						else
						{
							// File
							if (containsCurrentDir)
								continue;
							if (!doesFileMatch(entry.getFileName()))
								continue;
							mList.appendAsync(entry.getFileName(), getFileIcon(entry.getFileName()), new FileContext(FileDialog.FileContext.FILE, entry.getUrl(), entry.getFileName()), true, mDetailView, CommandsForFile);
						}
						if (mStopLoad)
							return ;
					}
				}
			}
			catch (System.Exception e)
			{
				Log.logErrorNoUi("loadDirSync() ", e);
				e.printStackTrace();
				// Any failure is logged, printed and rethrown as a WmException carrying the path.
				throw new WmException(StringTable.mError_0042 + e.ToString(), path);
			}
		}
		
		public virtual void loadDrives()
		{
			java.util.Enumeration en = FileSystemRegistry.listRoots();
			while (en.hasMoreElements())
			{
				string storage = en.nextElement() + "";
				mList.appendAsync(storage, Icons.getDialogIcon("drive.png"), new FileContext(FileDialog.FileContext.DIRECTORY, "file:///" + storage, null), false, null, null);
			}
			// addiditional roots
			foreach (string newRoot in getAdditionalRoots()) {
				string root = newRoot;
				if (root.trim().Length > 8) {
					if (!root.endsWith("/")) root += "/";
					mList.appendAsync(root.substring(8), Icons.getDialogIcon("drive.png"), new FileContext(FileDialog.FileContext.DIRECTORY, root, null), false, null, null);
				}
			}
		}

		/// <summary>
		/// Writing an empty string removes all stored roots; errors are only logged.
		/// </summary>
		public static void cleanAdditionalRoots() {
			try {
				PropertyManagerMe.getInstance().setProperty(FileDialog.PropertyAdditionalRoots,"");
			} catch (System.Exception e) {
				Log.logErrorNoUi("cleanAdditionalRoots",e);
			}
		}

		
		/// <summary>
		/// A root is stored only after a "testdir" folder can be created and deleted in it;
		/// otherwise the user sees an error and nothing is saved.
		/// </summary>
		public static void addAdditionalRoot(string newRoot) {
			try {
				// first check if we can write into this folder:
				try {
					string test_folder = StringHelper.combinePath(newRoot, "testdir");
					FileIo.createDirectory(test_folder);
					FileIo.delete(test_folder);
				} catch (System.Exception e) {
					Log.logError("Auf \"" + newRoot + "\" kann nicht geschrieben werden!",e);
					return;
				}
				
				string currentRoots = PropertyManagerMe.getInstance().getProperty(PropertyAdditionalRoots);
				// Roots are kept as one string, each followed by '@'; the new root is not appended
				// when the stored string already contains it anywhere.
				if (currentRoots == null || currentRoots.indexOf(newRoot) < 0) {
					currentRoots = currentRoots + newRoot + "@";
					PropertyManagerMe.getInstance().setProperty(PropertyAdditionalRoots, currentRoots);
				}
			} catch (System.Exception e) {
				Log.logErrorNoUi("cleanAdditionalRoots",e);
			}
		}

		/// <summary>
		/// Splits the stored string on '@'; a missing property or any error gives an empty array,
		/// so loadDrives can always iterate the result.
		/// </summary>
		public static string[] getAdditionalRoots() {
			try {
				string roots = PropertyManagerMe.getInstance().getProperty(PropertyAdditionalRoots);
				if (roots != null) {
					return StringHelper.split(roots, '@', 99);
				} else {
					return new string[0];
				}
			} catch (System.Exception e) {
				Log.logErrorNoUi("getAdditionalRoots",e);
				return new string[0];
			}
		}

		
	}
}
