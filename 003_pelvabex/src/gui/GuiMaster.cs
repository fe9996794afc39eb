using System;
using javax.microedition.lcdui;
using pelvabex.util;

namespace pelvabex.gui
{
	/// <summary>
	/// The one owner of the Display: the DisplayWrapper (getDefaultDisplay), the full-screen
	/// LayerCanvas that all CanvasLayers share, the back light, the fonts and colours and the
	/// screen's flags; it runs code on the GUI thread (callSerially) and shows the progress
	/// animation. setDisplay must come before any CanvasLayer is made.
	/// </summary>
	public class GuiMaster : java.lang.ObjectJava
	{
		public static GuiMaster This;

		public static Font FONT_SMALL = Font.getFont(Font.FACE_PROPORTIONAL, Font.STYLE_PLAIN, Font.SIZE_SMALL);
		public static Font FONT_MEDIUM = Font.getFont(Font.FACE_PROPORTIONAL, Font.STYLE_PLAIN, Font.SIZE_MEDIUM);
		public static Font FONT_LARGE = Font.getFont(Font.FACE_PROPORTIONAL, Font.STYLE_PLAIN, Font.SIZE_LARGE);
		public static Font FONT_SMALL_BOLD = Font.getFont(Font.FACE_PROPORTIONAL, Font.STYLE_BOLD, Font.SIZE_SMALL);
		public static Font FONT_MEDIUM_BOLD = Font.getFont(Font.FACE_PROPORTIONAL, Font.STYLE_BOLD, Font.SIZE_MEDIUM);
		public static Font FONT_LARGE_BOLD = Font.getFont(Font.FACE_PROPORTIONAL, Font.STYLE_BOLD, Font.SIZE_LARGE);
		public static Font FONT_SMALL_UNDERLINED = Font.getFont(Font.FACE_PROPORTIONAL, Font.STYLE_UNDERLINED, Font.SIZE_SMALL);
		public static Font FONT_MEDIUM_UNDERLINED = Font.getFont(Font.FACE_PROPORTIONAL, Font.STYLE_UNDERLINED, Font.SIZE_MEDIUM);
		public static Font FONT_LARGE_UNDERLINED = Font.getFont(Font.FACE_PROPORTIONAL, Font.STYLE_UNDERLINED, Font.SIZE_LARGE);
		/// <summary>
		/// Fonts of a selected menu item (the bold one of the item's font).
		/// </summary>
		public static Font FONT_ITEM_SMALL_BOLD = FONT_SMALL_BOLD;
		public static Font FONT_ITEM_MEDIUM_BOLD = FONT_MEDIUM_BOLD;
		public static Font FONT_ITEM_LARGE_BOLD = FONT_LARGE_BOLD;

		/// <summary>
		/// Text colour of the menus, and the lighter one for secondary text.
		/// </summary>
		public static int MENU_COLOR = 0x1c3c5c;
		public static int MENU_COLOR_BRIGHT = 0x5c7c9c;

		public static Command BACK_CMD = new Command(pelvabex.lang.StringTable.mBack, Command.BACK, 1);

		public static bool FULL_DISPLAY = true;
		public static bool TOUCH_SUPPORT = true;
		public static bool ALPHA_SUPPORT = true;
		/// <summary>
		/// The 2D map is drawn in perspective (set where real 3D is not possible).
		/// </summary>
		public static bool PERSPECTIVE_VIEW = false;
		public static bool mPropertyMapAutoGps = false;

		/// <summary>
		/// Users of the progress animation that still want it shown.
		/// </summary>
		public static int mAnimRefCount = 0;
		public static ProgressAnimation mProgressAnimation;
		public static bool mProgressCanceled;

		public DisplayWrapper mDefaultDisplay;
		public LayerCanvas mLayerCanvas;
		public BackLight mBackLight;

		public GuiMaster(Display display)
		{
			This = this;
			mDefaultDisplay = new DisplayWrapper(display);
			mLayerCanvas = new LayerCanvas();
			TOUCH_SUPPORT = mLayerCanvas.hasPointerEvents();
			if (display != null)
			{
				mBackLight = BackLight.getInstance(display);
			}
		}

		public static void setDisplay(Display display)
		{
			new GuiMaster(display);
		}

		public static GuiMaster getInstance()
		{
			return This;
		}

		public static DisplayWrapper getDefaultDisplay()
		{
			return This.mDefaultDisplay;
		}

		public static Displayable getLayerCanvasDisplay()
		{
			return This.mLayerCanvas;
		}

		/// <summary>
		/// Makes the layer canvas the current screen again.
		/// </summary>
		public static void setLayerCanvasDisplay()
		{
			getDefaultDisplay().setCurrent(This.mLayerCanvas);
		}

		public virtual int getWidth()
		{
			return mLayerCanvas.getWidth();
		}

		public virtual int getHeight()
		{
			return mLayerCanvas.getHeight();
		}

		/// <summary>
		/// The longer side of the screen.
		/// </summary>
		public virtual int getMaxSize()
		{
			return Math.Max(getWidth(), getHeight());
		}

		public static bool hasTransformedView()
		{
			return PERSPECTIVE_VIEW;
		}

		/// <summary>
		/// The layers lay themselves out again for the changed (perspective) view.
		/// </summary>
		public virtual void initPerspective()
		{
			mLayerCanvas.mNewScreenSize = true;
			foreach (CanvasLayer l in mLayerCanvas.getLayers())
			{
				l.initSize();
			}
			mLayerCanvas.mNewScreenSize = false;
			mLayerCanvas.repaint();
		}

		/// <summary>
		/// Runs the task on the GUI thread after the events waiting there; without a display it
		/// runs at once.
		/// </summary>
		public static void callSerially(object task)
		{
			java.lang.Runnable r = (java.lang.Runnable) task;
			Display d = This == null || This.mDefaultDisplay == null ? null : This.mDefaultDisplay.mDisplay;
			if (d != null)
			{
				d.callSerially(r);
			}
			else
			{
				r.run();
			}
		}

		/// <summary>
		/// callSerially after delay milliseconds.
		/// </summary>
		public static void callSeriallyDelayed(java.lang.Runnable task, int delay)
		{
			Executor.after(delay, delegate { callSerially(task); });
		}

		public static void soundInfo(AlertType type, bool vibrate)
		{
			Display d = This == null ? null : This.mDefaultDisplay.mDisplay;
			if (d != null)
			{
				type.playSound(d);
				if (vibrate)
				{
					d.vibrate(200);
				}
			}
		}

		/// <summary>
		/// Shows (on) or drops (off) the progress animation; it stays while more users asked for
		/// it than dropped it.
		/// </summary>
		public static void startProgressAnimation(bool on)
		{
			lock (typeof(GuiMaster))
			{
				if (on)
				{
					mAnimRefCount++;
					if (mProgressAnimation == null)
					{
						mProgressCanceled = false;
						int w = This.getWidth();
						int h = This.getHeight();
						mProgressAnimation = new ProgressAnimation(w / 2, h / 2, Math.Min(w / 3 * 2, 200), true);
						This.mLayerCanvas.setAnimation(mProgressAnimation);
					}
					return;
				}
				if (mAnimRefCount > 0)
				{
					mAnimRefCount--;
				}
				if (mAnimRefCount == 0 && mProgressAnimation != null)
				{
					mProgressCanceled = mProgressAnimation.isCanceled();
					mProgressAnimation.stopRendering();
					if (This.mLayerCanvas.getCurrentAnimation() == mProgressAnimation)
					{
						This.mLayerCanvas.stopAnimation();
					}
					mProgressAnimation = null;
				}
			}
		}

		public static void startProgressAnimationTicker(bool on, string text)
		{
			startProgressAnimation(on);
			if (on)
			{
				setProgressAnimationText(text);
			}
		}

		public static void setProgressAnimationText(string text)
		{
			ProgressAnimation p = mProgressAnimation;
			if (p != null)
			{
				p.setText(text);
			}
		}

		/// <summary>
		/// True when the user cancelled the progress animation (also just after it ended).
		/// </summary>
		public static bool isProgressAnimationCanceled()
		{
			ProgressAnimation p = mProgressAnimation;
			return p != null ? p.isCanceled() : mProgressCanceled;
		}

		/// <summary>
		/// Shows the form in the display's widget area, beside the map screen, which stays usable;
		/// a form that does not listen to its own commands gets Back, which hides it again.
		/// </summary>
		public static void requestShowAsWidget(Displayable form)
		{
			if (!(form is CommandListener))
			{
				form.addCommand(BACK_CMD);
				form.setCommandListener(new HideWidgetListener());
			}
			getDefaultDisplay().mDisplay.setWidget(form);
		}

		public class HideWidgetListener : java.lang.ObjectJava, CommandListener
		{
			public virtual void commandAction(Command c, Displayable d)
			{
				requestHideWidget(d);
			}
		}

		/// <summary>
		/// Takes the form shown with requestShowAsWidget away.
		/// </summary>
		public static void requestHideWidget(Displayable form)
		{
			if (getDefaultDisplay().mDisplay.getWidget() == form)
			{
				getDefaultDisplay().mDisplay.setWidget(null);
			}
		}
	}
}
