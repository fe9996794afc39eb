using System;

using javax.microedition.lcdui;

using pelvabex.map;
using pelvabex.util;

namespace pelvabex.gui
{
	public class LogoCanvas : onyx.microedition.lcdui.CanvasEx, java.lang.Runnable
	{
		public String mImageName;
	    public String mTxt;

		/// <summary>
		/// Starts true so the first paint queues this canvas once through GuiMaster.callSerially;
		/// paint clears it, so later repaints queue nothing until showPostInvoke sets it again.
		/// </summary>
		public bool mPostInvoke;

		private void initMembers(){
			mPostInvoke = true;
		}

		public LogoCanvas(String txt, String logo)
		{
			initMembers();
			setFullScreenMode(GuiMaster.FULL_DISPLAY);

			if(this is onyx.microedition.lcdui.CanvasEx){
				((onyx.microedition.lcdui.CanvasEx)this).setFrameLayout(false);
			}

			mImageName = logo;
			mTxt       = txt;
		}

		/// <summary>
		/// Blocks on this object's monitor for up to timeout milliseconds; any exception is
		/// swallowed, so the caller cannot tell an early return from a timeout.
		/// </summary>
		public virtual void waitFor(int timeout)
		{
			lock(this){
				try{
					wait(timeout);
				}catch(Exception){
				}
			}
		}

		public override void paint(Graphics g)
		{
			int y = 32;

			int w = getWidth();
			int h = getHeight();

			bool showToast = false;

            int cx = w/2;
            int cy = h/2;

			MapComponentAdapter.init(w, h);

            Image img = Icons.getIcon(mImageName, showToast);

			g.setColor(0xffffff);
			g.fillRect(0, 0, w, h);

			if(img != null){
				g.drawImage(img, cx, cy, Graphics.HCENTER | Graphics.VCENTER);

				// Text goes 38 px below the image's bottom edge, e.g. cy 160 with a 100 px image
				// gives y 248; without an image it stays at 32.
				y = cy + img.getHeight()/2 + 38;
			}

			if(mTxt != null){
				g.setColor(0x000000);
				g.drawString(mTxt, cx, y,
						Graphics.TOP | Graphics.HCENTER);
			}

			if(mPostInvoke){
				mPostInvoke = false;
				GuiMaster.callSerially(this);
			}
		}

		public virtual void run()
		{
			postInvoke();
		}

		public virtual void postInvoke()
		{
		}

		/// <summary>
		/// Setting the flag before repainting lets the next paint queue run, and so postInvoke,
		/// again.
		/// </summary>
		public virtual void showPostInvoke()
		{
			mPostInvoke = true;
			showNotify();
		}

		public override void showNotify()
		{
			repaint();
		}

		public override void keyPressed(int keyCode)
		{
		}
	}
}
