/*
 * Wraps an LCDUI Display and records which displayable it last put on screen, so ticker changes go
 * to that screen. setCurrent takes a plain Displayable or a CanvasLayer; anything else falls back
 * to GuiMaster's shared layer canvas. The alert overloads record the screen that follows the
 * alert. Widget calls are forwarded only when the display also implements IDisplayEx, and
 * otherwise do nothing.
 */
using java.lang;


namespace pelvabex.gui {
	/// <summary>
	/// DIsplayWrapper kapselt die Androwid und Java Displayableklassen
	/// da dort unnötige unterschiede bestehen.
	/// </summary>
	public class DisplayWrapper:ObjectJava {
		public javax.microedition.lcdui.Display mDisplay;
		/// <summary>
		/// Can differ from what the display is showing: after an alert it holds the screen that
		/// comes next, while getCurrent asks the display directly.
		/// </summary>
		public javax.microedition.lcdui.Displayable mCurrentDisplayable;
		/// <summary>
		/// Null unless the wrapped display implements IDisplayEx; the widget methods then do
		/// nothing.
		/// </summary>
		public onyx.microedition.lcdui.IDisplayEx mDisplayEx;

		public DisplayWrapper (javax.microedition.lcdui.Display display) {
			mDisplay = display;
			mCurrentDisplayable = ((javax.microedition.lcdui.Display)mDisplay)
				.getCurrent();
			if(mDisplay is onyx.microedition.lcdui.IDisplayEx) {
				mDisplayEx=(onyx.microedition.lcdui.IDisplayEx)mDisplay;
			}
		}
		public virtual void showWidgets(int show) {
		    if(mDisplayEx!=null) {
		    	mDisplayEx.showWidgets(show);
		    }
		}

		public virtual void showWidgetButtons(bool f) {
		    if(mDisplayEx!=null) {
		    	mDisplayEx.showWidgetButtons(f);
		    }
		}

		public virtual void setCurrent (object view) {
			if (view is javax.microedition.lcdui.Displayable) {
				javax.microedition.lcdui.Displayable d = (javax.microedition.lcdui.Displayable)view;
				((javax.microedition.lcdui.Display)mDisplay).setCurrent(d);
				mCurrentDisplayable = d;

			} else if (view is CanvasLayer && GuiMaster.mAnimRefCount <= 0) {
				// Reached only while GuiMaster.mAnimRefCount is zero or less; during an animation
				// a CanvasLayer falls to the last branch and the shared layer canvas is shown.
				CanvasLayer c = (CanvasLayer)view;

				// The layer canvas animation is stopped before the layer's own displayable takes
				// the screen.
				GuiMaster.This.mLayerCanvas.stopAnimation();

				c.showDisplayable ();
				((javax.microedition.lcdui.Display)mDisplay).setCurrent((javax.microedition.lcdui.Displayable)c.getDisplayable ());

				mCurrentDisplayable = c.getDisplayable ();
			} else {
				// The outgoing screen's ticker is removed before switching to the shared layer
				// canvas.
				if (mCurrentDisplayable != null) {
					((javax.microedition.lcdui.Displayable)mCurrentDisplayable).setTicker (null);
				}
				((javax.microedition.lcdui.Display)mDisplay).setCurrent(GuiMaster.This.mLayerCanvas);
				mCurrentDisplayable = GuiMaster.This.mLayerCanvas;
			}
		}

		/// <summary>
		/// Like the branch above, but shows alert first and then the layer's displayable, which is
		/// recorded as current.
		/// </summary>
		public virtual void setCurrent (javax.microedition.lcdui.Alert alert, CanvasLayer canvas) {
			GuiMaster.This.mLayerCanvas.stopAnimation();
			
			canvas.showDisplayable ();
			((javax.microedition.lcdui.Display)mDisplay).setCurrent(alert, (javax.microedition.lcdui.Displayable)canvas.getDisplayable ());
			mCurrentDisplayable = canvas.getDisplayable ();
		}

		public virtual void setCurrent (javax.microedition.lcdui.Alert alert, javax.microedition.lcdui.Displayable nextDisplayable) {
			((javax.microedition.lcdui.Display)mDisplay).setCurrent(alert, nextDisplayable);
			mCurrentDisplayable = nextDisplayable;
		}

		public virtual ICanvasLayer getCurrentLayer () {
			return GuiMaster.This.mLayerCanvas.getTopLayer();
		}


		/// <summary>
		/// Reads the display live, unlike mCurrentDisplayable.
		/// </summary>
		public virtual javax.microedition.lcdui.Displayable getCurrent () {
			return ((javax.microedition.lcdui.Display)mDisplay).getCurrent();
		}


		public virtual javax.microedition.lcdui.Display getDisplay () {
			return (javax.microedition.lcdui.Display)mDisplay;
		}


		/// <summary>
		/// Canvas screens are skipped; a null txt removes the ticker.
		/// </summary>
		public virtual void setTicker (string txt) {
			if (mCurrentDisplayable != null) {
				if (!(mCurrentDisplayable is javax.microedition.lcdui.Canvas)) {
					if (txt != null) {
						((javax.microedition.lcdui.Displayable)mCurrentDisplayable)
							.setTicker(new javax.microedition.lcdui.Ticker(txt));
					} else {
						((javax.microedition.lcdui.Displayable)mCurrentDisplayable)
							.setTicker(null);
					}
				}
			}
		}
	}
}
