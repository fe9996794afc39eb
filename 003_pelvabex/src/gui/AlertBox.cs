/*
 * Builds and shows the program's dialogs on the display held by GuiMaster: timed and untimed
 * alerts, yes/no confirmations, plain forms, choice forms, selection lists and a cancellable
 * progress screen, plus helpers that hand a URL or a route to the platform. The buttons are shared
 * static Command objects, and the listener classes tell which one was pressed by comparing
 * references. Several methods wrap their work in small Runnable classes and queue them with
 * GuiMaster.callSerially, so the screen is built later on the UI thread. The listeners keep the
 * screen that was current before the dialog and restore it when a command arrives.
 */
using System;

using java.lang;

namespace pelvabex.gui {
	public class AlertBox:ObjectJava {
		/// <summary>
		/// Listeners compare the chosen command with these shared instances by reference (c ==
		/// AlertBox.OK), so a new Command with the same label and type would not match.
		/// </summary>
		public static javax.microedition.lcdui.Command NO = new javax.microedition.lcdui.Command (
			pelvabex.lang.StringTable.mNo,
			javax.microedition.lcdui.Command.CANCEL, 2);

		public static javax.microedition.lcdui.Command YES = new javax.microedition.lcdui.Command (
			pelvabex.lang.StringTable.mYes,
			javax.microedition.lcdui.Command.OK, 1);

		
		public static javax.microedition.lcdui.Command HELP = new javax.microedition.lcdui.Command (
			"Hilfe",
			javax.microedition.lcdui.Command.ITEM, 4);

		public static javax.microedition.lcdui.Command EXIT = new javax.microedition.lcdui.Command (
			pelvabex.lang.StringTable.mExit,
			javax.microedition.lcdui.Command.EXIT, 3);

		/// <summary>
		/// Added to the progress form; CommandListener__5 does not check which command fired, so
		/// this is treated as a cancel.
		/// </summary>
		public static javax.microedition.lcdui.Command CANCEL = new javax.microedition.lcdui.Command (
			"Abbrechen",
			javax.microedition.lcdui.Command.ITEM, 3);

		/// <summary>
		/// Paired with EXIT in the showInfoExit overload that takes a caller listener.
		/// </summary>
		public static javax.microedition.lcdui.Command CONTINUING = new javax.microedition.lcdui.Command (
			"Weiter",
			javax.microedition.lcdui.Command.OK, 1);

		public static javax.microedition.lcdui.Command OK = new javax.microedition.lcdui.Command ("OK",
			javax.microedition.lcdui.Command.OK, 1);

		/// <summary>
		/// Shared between the progress form and the code reporting progress. Runnable__4 fills
		/// mItem on the UI thread, setInfo pushes new text to it, and CommandListener__5 raises
		/// mIsCancel, which any holder of the same AlertInfo can read.
		/// </summary>
		public class AlertInfo:ObjectJava, Runnable {
			/// <summary>
			/// Set to true by any command on the progress form; nothing in this class resets it.
			/// </summary>
			public bool mIsCancel;

			public string mTxt;
			public javax.microedition.lcdui.StringItem mItem;


			/// <summary>
			/// Runs on the UI thread through callSerially. Until the progress form has created
			/// mItem, the text is only stored, and it appears on the next setInfo after the item
			/// exists.
			/// </summary>
			public virtual void run () {
				if (mItem != null) {
					mItem.setText (mTxt);
				}
			}


			/// <summary>
			/// Each call queues one run, but run reads mTxt when it executes, so two quick calls
			/// both show the later text.
			/// </summary>
			public virtual void setInfo (string txt) {
				mTxt = txt;
				GuiMaster.callSerially (this);
			}
		}


		/// <summary>
		/// Shows a confirmation alert with an icon for a fixed time, then returns to the screen
		/// that was current when the method ran.
		/// </summary>
		public static void showInfo (string info, string msg) {
			if (GuiMaster.getDefaultDisplay() != null) {
				javax.microedition.lcdui.Alert alert = new javax.microedition.lcdui.Alert (info, msg
					, pelvabex.util.Icons.getIcon ("ape_blue.png")
					, javax.microedition.lcdui.AlertType.CONFIRMATION);

				// The timeout is in milliseconds: 10000 keeps the alert up for 10 seconds.
				alert.setTimeout (10000);
				GuiMaster.getDefaultDisplay().setCurrent (alert, GuiMaster.getDefaultDisplay().getCurrent());
			}
		}

		/// <summary>
		/// No setTimeout call is made, so the alert keeps the LCDUI default timeout.
		/// </summary>
		public static void showInfoNoTimeout (string info, string msg) {
			if (GuiMaster.getDefaultDisplay() != null) {
				javax.microedition.lcdui.Alert alert = new javax.microedition.lcdui.Alert (info, msg
					, pelvabex.util.Icons.getIcon ("logo.png")
					, javax.microedition.lcdui.AlertType.CONFIRMATION);

				GuiMaster.getDefaultDisplay().setCurrent (alert, GuiMaster.getDefaultDisplay().getCurrent());
			}
		}

		/// <summary>
		/// Shows OK plus a second button labelled urlButtonTitle. Both buttons return to the
		/// earlier screen, and the second one also opens url.
		/// </summary>
		public static void showInfoWithLinkToUrl (string title, string msg, string urlButtonTitle, string url) {
			// Taken before showXxx replaces the screen, so either button can go back to it.
			javax.microedition.lcdui.Displayable prev = GuiMaster.getDefaultDisplay().getCurrent();
			showXxx (title
				, msg
				, new javax.microedition.lcdui.Command[] {AlertBox.OK, new javax.microedition.lcdui.Command (urlButtonTitle, javax.microedition.lcdui.Command.OK,
				99)}, new CommandListener__1(url, prev));
		}

		public class CommandListener__1:javax.microedition.lcdui.CommandListener {
			private string url;
			private javax.microedition.lcdui.Displayable prev;
			public CommandListener__1(string url, javax.microedition.lcdui.Displayable prev) {
				this.url = url;
				this.prev = prev;
			}
			public virtual void commandAction(javax.microedition.lcdui.Command c, javax.microedition.lcdui.Displayable d) {
				// Any command other than the shared OK is the URL button, which is the only other
				// command added.
				if (c == AlertBox.OK) {
					GuiMaster.getDefaultDisplay().setCurrent(prev);
				} else {
					try {
						// The old screen is restored before platformRequest, so it is already set
						// if the request throws.
						GuiMaster.getDefaultDisplay().setCurrent(prev);
						
						pelvabex.apps.common.Application.getInstance().getMidlet().platformRequest (url);
					} catch (System.Exception e) {
						// The error is logged and swallowed; the user stays on the restored
						// screen.
						pelvabex.util.Log.logError ("Fehler beim Öffnen der Hilfe!"
							, e);
					}
				}
			}
		}



		/// <summary>
		/// Adds Back only, with no Exit and store false. Because Back is requested, nothing is
		/// shown when prev is null.
		/// </summary>
		public static void showInfo (string info, string msg, javax.microedition.lcdui.Displayable prev) {
			showInfoExitInternal (info, msg, prev, true, false, false);
		}


		public static void showInfo2 (string info, string msg) {
			showInfo2 (info, msg, false);
		}
		/// <summary>
		/// Builds the alert later on the UI thread, using INFO type and the default timeout. The
		/// screen to return to is read when the runnable runs, not when this method is called.
		/// </summary>
		public static void showInfo2 (string info, string msg, bool verylongDuration) {
			if (GuiMaster.getDefaultDisplay() != null) {
				GuiMaster.callSerially (new Runnable__1(info, msg));
			}
		}

		public class Runnable__1:java.lang.Runnable {
			private string info;
			private string msg;
			public Runnable__1(string info, string msg) {
				this.info = info;
				this.msg = msg;
			}
			public virtual void run() {
				javax.microedition.lcdui.Alert alert = new javax.microedition.lcdui.Alert (info, msg, null, javax.microedition.lcdui.AlertType.INFO);
				GuiMaster.getDefaultDisplay().setCurrent (alert, GuiMaster.getDefaultDisplay().getCurrent());
			}
		}



		/*** Alert ohne Timeout und Info */
		public static void showInfoOk (string title, string msg) {
			// prev is read at call time, before the queued run. OK therefore returns to the screen
			// that was current when showInfoOk was called, even if another screen appeared in the
			// meantime.
			javax.microedition.lcdui.Displayable prev = GuiMaster.getDefaultDisplay().getCurrent();
			if (GuiMaster.getDefaultDisplay() != null) {
				GuiMaster.callSerially (new Runnable__2(prev, title, msg));
			}
		}

		/// <summary>
		/// Builds the single-OK alert through showXxx on the UI thread and gives it a listener
		/// bound to the captured prev.
		/// </summary>
		public class Runnable__2:Runnable {
			private javax.microedition.lcdui.Displayable prev;
			private string title;
			private string msg;
			public Runnable__2(javax.microedition.lcdui.Displayable prev, string title, string msg) {
				this.prev = prev;
				this.title = title;
				this.msg = msg;
			}
			public virtual void run() {
				showXxx (title
					, msg
					, new javax.microedition.lcdui.Command[]{AlertBox.OK}, new CommandListener__2(prev));
			}
			public class CommandListener__2:javax.microedition.lcdui.CommandListener {
				private javax.microedition.lcdui.Displayable prev;
				public CommandListener__2(javax.microedition.lcdui.Displayable prev) {
					this.prev = prev;
				}
				/// <summary>
				/// Any command goes back, because OK is the only command added.
				/// </summary>
				public virtual void commandAction(javax.microedition.lcdui.Command c, javax.microedition.lcdui.Displayable d) {
					GuiMaster.getDefaultDisplay().setCurrent(prev);
				}
			}
		}


		/// <summary>
		/// Shown at once, not queued. timeout is passed to Alert.setTimeout unchanged
		/// (milliseconds, or Alert.FOREVER).
		/// </summary>
		public static void showInfo2 (string info, string msg, int timeout) {
			if (GuiMaster.getDefaultDisplay() != null) {
				javax.microedition.lcdui.Alert alert = new javax.microedition.lcdui.Alert (info, msg, null, javax.microedition.lcdui.AlertType.INFO);
				alert.setTimeout (timeout);
				GuiMaster.getDefaultDisplay().setCurrent (alert, GuiMaster.getDefaultDisplay().getCurrent());
			}
		}

		/// <summary>
		/// Adds Back and Exit with store false, returning to the current screen; does nothing
		/// without a display.
		/// </summary>
		public static void showInfoExit (string info, string msg) {
			if (GuiMaster.getDefaultDisplay() != null) {
				showInfoExit (info, msg, GuiMaster.getDefaultDisplay().getCurrent(), true, false);
			}
		}

		public static void showInfoExit (string info, string msg, javax.microedition.lcdui.Displayable prev, bool add_back, bool store) {
			showInfoExitInternal (info, msg, prev, add_back, store, true);
		}

		/// <summary>
		/// Builds the Back/Exit alert. The guard lets the alert through when there is a screen to
		/// go back to, or when no Back button is wanted.
		/// </summary>
		public static void showInfoExitInternal (string info, string msg, javax.microedition.lcdui.Displayable prev, bool add_back, bool store, bool addexit) {
			if (prev != null || !add_back) {
				javax.microedition.lcdui.Alert alert = new javax.microedition.lcdui.Alert (info, msg, null, javax.microedition.lcdui.AlertType.CONFIRMATION);
				if (add_back) {
					// Back is a new Command, not a shared field; CommandListener__3 treats every
					// command other than EXIT as "go back".
					alert.addCommand (new javax.microedition.lcdui.Command (pelvabex.lang.StringTable.mBack, javax.microedition.lcdui.Command.ITEM, 1));
				}
				if (addexit) {
					alert.addCommand (EXIT);
				}

				// store is only forwarded to exitApplication when Exit is chosen.
				alert.setCommandListener (new CommandListener__3(store, prev));
				// Timeout FOREVER keeps the alert open until a command is chosen.
				alert.setTimeout (javax.microedition.lcdui.Alert.FOREVER);

				GuiMaster.getDefaultDisplay().setCurrent (alert, prev);
			}
		}

		/// <summary>
		/// Exit asks the Application instance to quit, and falls back to NavBrowser.This when no
		/// Application instance exists. Any other command restores prev.
		/// </summary>
		public class CommandListener__3:javax.microedition.lcdui.CommandListener {
			private bool store;
			private javax.microedition.lcdui.Displayable prev;
			public CommandListener__3(bool store, javax.microedition.lcdui.Displayable prev) {
				this.store = store;
				this.prev = prev;
			}
			public virtual void commandAction(javax.microedition.lcdui.Command c, javax.microedition.lcdui.Displayable d) {
				// If neither Application nor NavBrowser is available, Exit does nothing and the
				// alert stays up.
				if (c == AlertBox.EXIT) {
					if (pelvabex.apps.common.Application.getInstance() != null) {
						pelvabex.apps.common.Application.getInstance().exitApplication (store);
					} else {
						if (pelvabex.apps.navBrowser.NavBrowser.This != null) {
							pelvabex.apps.navBrowser.NavBrowser.This.exitApplication (store);
						}
					}
				} else {
					// With a null prev, Back leaves the alert on screen.
					if (prev != null) {
						GuiMaster.getDefaultDisplay().setCurrent(prev);
					}
				}
			}
		}




		/// <summary>
		/// Uses a Form, which unlike a timed alert never dismisses itself. When l is given, it must
		/// change the screen itself on OK.
		/// </summary>
		public static void showOK (string info, string msg, javax.microedition.lcdui.CommandListener l) {
			javax.microedition.lcdui.Form form = new javax.microedition.lcdui.Form (info);
			form.append (msg);
			form.addCommand (OK);
			if (l != null) {
				form.setCommandListener (l);
			}
			// The cast to object selects the setCurrent overload that takes an object.
			GuiMaster.getDefaultDisplay().setCurrent ((object)form);
		}

		public static void showYesNoForm (string info, string msg, javax.microedition.lcdui.CommandListener l) {
			javax.microedition.lcdui.Form form = new javax.microedition.lcdui.Form (info);
			form.append (msg);
			form.addCommand (YES);
			form.addCommand (NO);
			if (l != null) {
				form.setCommandListener (l);
			}
			GuiMaster.getDefaultDisplay().setCurrent ((object)form);
		}

		/// <summary>
		/// Same as showYesNoForm except for the explicit setTicker(null) call.
		/// </summary>
		public static void showYesNoTickerForm (string info, string msg, javax.microedition.lcdui.CommandListener l) {
			javax.microedition.lcdui.Form form = new javax.microedition.lcdui.Form (info);
			form.setTicker (null);
			form.append (msg);
			form.addCommand (YES);
			form.addCommand (NO);
			if (l != null) {
				form.setCommandListener (l);
			}
			GuiMaster.getDefaultDisplay().setCurrent ((object)form);
		}

		/// <summary>
		/// The alert never times out, so the caller's listener must leave it on YES or NO.
		/// </summary>
		public static void showYesNo (string info, string msg, javax.microedition.lcdui.CommandListener l) {
			if (GuiMaster.getDefaultDisplay() != null) {
				javax.microedition.lcdui.Alert alert = new javax.microedition.lcdui.Alert (
					info,
					msg,
					null,
					javax.microedition.lcdui.AlertType.CONFIRMATION);
				alert.addCommand (YES);
				alert.addCommand (NO);
				if (l != null) {
					alert.setCommandListener (l);
				}
				alert.setTimeout (javax.microedition.lcdui.Alert.FOREVER);
				GuiMaster.getDefaultDisplay().setCurrent (alert, GuiMaster.getDefaultDisplay().getCurrent());
			}
		}



		/// <summary>
		/// Either command returns to the screen shown before; YES then runs the runnable.
		/// </summary>
		public static void showYesNo_AndExecuteIfYes (string info, string msg, Runnable yesRunnable) {
			javax.microedition.lcdui.Alert alert = new javax.microedition.lcdui.Alert (
				info,
				msg,
				null,
				javax.microedition.lcdui.AlertType.CONFIRMATION);
			alert.addCommand (YES);
			alert.addCommand (NO);
			// The screen to return to is captured while the listener is built, before setCurrent
			// puts the alert on screen.
			alert.setCommandListener (new CommandListener__4(yesRunnable, GuiMaster.getDefaultDisplay().getCurrent()));
			alert.setTimeout (javax.microedition.lcdui.Alert.FOREVER);
			GuiMaster.getDefaultDisplay().setCurrent ((object)alert);
		}

		public class CommandListener__4:javax.microedition.lcdui.CommandListener {
			private java.lang.Runnable yesRunnable;
			private javax.microedition.lcdui.Displayable prev;
			public CommandListener__4(java.lang.Runnable yesRunnable, javax.microedition.lcdui.Displayable prev) {
				this.yesRunnable = yesRunnable;
				this.prev = prev;
			}
			public virtual void commandAction(javax.microedition.lcdui.Command c, javax.microedition.lcdui.Displayable d) {
				// The old screen is restored first, so yesRunnable starts with it current and can
				// show a screen of its own over it.
				if (prev != null) {
					GuiMaster.getDefaultDisplay().setCurrent(prev);
				}
				// The runnable runs in the command callback thread.
				if (c == AlertBox.YES && yesRunnable != null) {
					yesRunnable.run();
				}
			}
		}


		/// <summary>
		/// Same as showYesNo but with the ape_blue.png icon.
		/// </summary>
		public static void showYesNoLogo (string info, string msg, javax.microedition.lcdui.CommandListener l) {
			if (GuiMaster.getDefaultDisplay() != null) {
				javax.microedition.lcdui.Alert alert = new javax.microedition.lcdui.Alert (info, msg
					, pelvabex.util.Icons.getIcon ("ape_blue.png"), javax.microedition.lcdui.AlertType.CONFIRMATION);
				alert.addCommand (YES);
				alert.addCommand (NO);
				if (l != null) {
					alert.setCommandListener (l);
				}
				alert.setTimeout (javax.microedition.lcdui.Alert.FOREVER);
				GuiMaster.getDefaultDisplay().setCurrent (alert, GuiMaster.getDefaultDisplay().getCurrent());
			}
		}


		/// <summary>
		/// General alert: every command in cmds is added in array order. cmds is read without a
		/// null check, and an empty array adds no commands.
		/// </summary>
		public static void showXxx (string info, string msg, javax.microedition.lcdui.Command[] cmds
			, javax.microedition.lcdui.CommandListener l) {
			if (GuiMaster.getDefaultDisplay() != null) {
				javax.microedition.lcdui.Alert alert = new javax.microedition.lcdui.Alert (info, msg, null, javax.microedition.lcdui.AlertType.CONFIRMATION);
				for (int i = 0; i < cmds.Length; i++) {
					alert.addCommand (cmds[i]);
				}

				if (l != null) {
					alert.setCommandListener (l);
				}
				alert.setTimeout (javax.microedition.lcdui.Alert.FOREVER);
				GuiMaster.getDefaultDisplay().setCurrent (alert, GuiMaster.getDefaultDisplay().getCurrent());
			}
		}

		/// <summary>
		/// Continue and Exit; what each does is left entirely to l.
		/// </summary>
		public static void showInfoExit (string info, string msg, javax.microedition.lcdui.CommandListener l) {
			if (GuiMaster.getDefaultDisplay() != null) {
				javax.microedition.lcdui.Alert alert = new javax.microedition.lcdui.Alert (info, msg, null, javax.microedition.lcdui.AlertType.CONFIRMATION);
				alert.addCommand (CONTINUING);
				alert.addCommand (EXIT);
				if (l != null) {
					alert.setCommandListener (l);
				}
				alert.setTimeout (javax.microedition.lcdui.Alert.FOREVER);
				GuiMaster.getDefaultDisplay().setCurrent (alert, GuiMaster.getDefaultDisplay().getCurrent());
			}
		}


		/// <summary>
		/// Queues a form built from items. When cmd is null, the form gets only GuiMaster.BACK_CMD.
		/// </summary>
		public static void showChoice (string title, javax.microedition.lcdui.Item[] items, javax.microedition.lcdui.Image img
			, javax.microedition.lcdui.CommandListener cl, javax.microedition.lcdui.ItemStateListener il, javax.microedition.lcdui.Command[] cmd) {
			Runnable r = new Runnable__3(cl, il, items, cmd, title);
			GuiMaster.callSerially (r);
		}

		public class Runnable__3:Runnable {
			private javax.microedition.lcdui.CommandListener cl;
			private javax.microedition.lcdui.ItemStateListener il;
			private javax.microedition.lcdui.Item[] items;
			private javax.microedition.lcdui.Command[] cmd;
			private string title;
			public Runnable__3(javax.microedition.lcdui.CommandListener cl, javax.microedition.lcdui.ItemStateListener il, javax.microedition.lcdui.Item[] items, javax.microedition.lcdui.Command[] cmd, string title) {
				this.cl = cl;
				this.il = il;
				this.items = items;
				this.cmd = cmd;
				this.title = title;
			}
			public virtual void run() {
				if (GuiMaster.getDefaultDisplay() != null) {
					javax.microedition.lcdui.Form form = new javax.microedition.lcdui.Form (title);
					// A non-null cmd replaces the default Back command entirely; an empty array
					// leaves the form with no commands.
					if (cmd != null) {
						for (int i = 0; i < cmd.Length; i++) {
							form.addCommand (cmd[i]);
						}
					} else {
						form.addCommand (GuiMaster.BACK_CMD);
					}
					if (cl != null) {
						form.setCommandListener (cl);
					}
					if (il != null) {
						form.setItemStateListener (il);
					}
					// items is not null-checked; items are appended in array order after the
					// listeners are set.
					for (int i = 0; i < items.Length; i++) {
						form.append (items[i]);
					}
					GuiMaster.getDefaultDisplay().setCurrent ((object)form);
				}
			}
		}



		/// <summary>
		/// Uses the built-in cancel listener, which only flags info.mIsCancel and does not change
		/// the screen.
		/// </summary>
		public static void showProgress (string title, string ticker, AlertInfo info) {
			showProgress (title, ticker, new CommandListener__5(info), info);
		}

		public class CommandListener__5:javax.microedition.lcdui.CommandListener {
			private AlertBox.AlertInfo info;
			public CommandListener__5(AlertBox.AlertInfo info) {
				this.info = info;
			}
			/// <summary>
			/// The form stays on screen; only its ticker is removed, and the flag tells the work
			/// holding info to stop.
			/// </summary>
			public virtual void commandAction(javax.microedition.lcdui.Command c, javax.microedition.lcdui.Displayable d) {
				info.mIsCancel = true;
				d.setTicker (null);
			}
		}

		/// <summary>
		/// Queues the progress form, so info.mItem stays null until the UI thread has run
		/// Runnable__4.
		/// </summary>
		public static void showProgress (string title, string ticker, javax.microedition.lcdui.CommandListener cl, AlertInfo info) {
			Runnable r = new Runnable__4(cl, info, title, ticker);
			GuiMaster.callSerially (r);
		}

		public class Runnable__4:Runnable {
			private javax.microedition.lcdui.CommandListener cl;
			private AlertInfo info;
			private string title;
			private string ticker;
			public Runnable__4(javax.microedition.lcdui.CommandListener cl, AlertInfo info, string title, string ticker) {
				this.cl = cl;
				this.info = info;
				this.title = title;
				this.ticker = ticker;
			}
			public virtual void run() {
				if (GuiMaster.getDefaultDisplay() != null) {
					// The form has an empty title; title becomes the label of the StringItem that
					// setInfo updates.
					javax.microedition.lcdui.Form form = new javax.microedition.lcdui.Form ("");
					form.setTicker (null);
					form.addCommand (AlertBox.CANCEL);
					// Replaces any earlier item, so a reused AlertInfo updates only the newest
					// progress form.
					info.mItem = new javax.microedition.lcdui.StringItem(title, "");
					form.append (info.mItem);
					if (cl != null) {
						form.setCommandListener (cl);
					}
					GuiMaster.getDefaultDisplay().setCurrent ((object)form);
					form.setTicker (new javax.microedition.lcdui.Ticker (ticker));
				}
			}
		}



		/// <summary>
		/// Queues an EXCLUSIVE list in which each entry gets the same img, with Back always added.
		/// </summary>
		public static void showList (string title, string[] items, javax.microedition.lcdui.CommandListener l, javax.microedition.lcdui.Image img) {
			Runnable r = new Runnable__5(l, img, items, title);
			GuiMaster.callSerially (r);
		}

		public class Runnable__5:Runnable {
			private javax.microedition.lcdui.CommandListener l;
			private javax.microedition.lcdui.Image img;
			private string[] items;
			private string title;
			public Runnable__5(javax.microedition.lcdui.CommandListener l, javax.microedition.lcdui.Image img, string[] items, string title) {
				this.l = l;
				this.img = img;
				this.items = items;
				this.title = title;
			}
			public virtual void run() {
				if (GuiMaster.getDefaultDisplay() != null) {
					javax.microedition.lcdui.List list = new javax.microedition.lcdui.List (title, javax.microedition.lcdui.Choice.EXCLUSIVE);
					list.addCommand (GuiMaster.BACK_CMD);
					for (int i = 0; i < items.Length; i++) {
						list.append (items[i], img);
					}
					if (l != null) {
						list.setCommandListener (l);
					}
					GuiMaster.getDefaultDisplay().setCurrent ((object)list);
				}
			}
		}


		/// <summary>
		/// Failures are logged without UI. A missing Application instance also ends in an exception
		/// caught here.
		/// </summary>
		public static void showIntent (string url) {
			try {
				pelvabex.apps.common.Application.getInstance().getMidlet().platformRequest (url);
			} catch (System.Exception e) {
				pelvabex.util.Log.logErrorNoUi ("platformRequest", e);
			}
		}

		public static void showIntentGeo (pelvabex.location.Coordinate start, pelvabex.location.Coordinate end) {
			try {
				// A missing navigation service is turned into an exception so the same catch logs
				// it.
				onyx.services.INaviService ns = onyx.services.ServiceManager.me().getNaviService();
				if (ns != null) {
					ns.startNavigation (start, end);
				} else {
					throw new System.Exception("Navigation wird nicht unterstützt!");
				}
			} catch (System.Exception e) {
				pelvabex.util.Log.logErrorNoUi ("platformRequestGeo", e);
			}
		}
	}
}
