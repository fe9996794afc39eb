using System;
using javax.microedition.lcdui;

namespace pelvabex.gui {
	
	/// <summary>
	/// This animation represents a progress bar like used in thin clients
	/// to show that the application is reading data.
	/// </summary>
	public class ProgressAnimation: Animation {

		/// <summary>
		/// The label of the cancel button.
		/// </summary>
		public const String	CANCEL = "Abbrechen";

		// colors used for drawing
		private const int GREY = 0xD0D0D0;
		/// <summary>
		/// Alpha variants are used only when GuiMaster.ALPHA_SUPPORT is set; otherwise the opaque
		/// colour is used.
		/// </summary>
		private const int ALPHA_GREY = unchecked((int)0xA0D0D0D0);
		private const int BG_COLOR = 0xFFFFFF;
		private const int ALPHA_BG_COLOR = unchecked((int)0xA0FFFFFF);
		private const int LIGHT = 0xE0E0E0;
		private const int BAR_COLOR = 0x0686FF;
		private const int DARK = 0x808080;

		// key code that cancels the animation
		private const int CANCEL_KEY_CODE = 1;

		/// <summary>
		/// Remembers the in/decrement state.
		/// </summary>
		public bool mInc;

		/// <summary>
		/// Whether the animation is canceled or not.
		/// </summary>
		public bool mCanceled;

		/// <summary>
		/// If true a cancel button is drawed and canceling supported.
		/// </summary>
		public bool mCancelable;

		/// <summary>
		/// Remembers the current position of the selection bar.
		/// </summary>
		public int mP;

		/// <summary>
		/// The current y position of the text.
		/// </summary>
		public int mTxtY;

		/// <summary>
		/// The text to display.
		/// </summary>
		public String mTxt = null;

		/// <summary>
		/// The needed text width.
		/// </summary>
		public static int mTxtW = GuiMaster.FONT_MEDIUM.stringWidth(CANCEL) + 6;

		/// <summary>
		/// Wether the animation needs a background or not.
		/// </summary>
		public bool mNeedBg;

		/// <summary>
		/// Does member inits
		/// </summary>
		private void initMembers() {
			// A background is drawn only when the layer canvas has none of its own.
			mNeedBg = !GuiMaster.getInstance().mLayerCanvas.hasBg();
		}

		/// <summary>
		/// Constructor. Other height and different calculations.
		/// If the cancel text does not fit in this animation, the width
		/// of the animation is extended.
		/// </summary>
		/// <param name="x">the x position of the animation</param>
		/// <param name="y">the y position of the animation</param>
		/// <param name="s">the size of the animation</param>
		/// <param name="cancelable">wether a cancel button should
		/// be drawn or not</param>
		public ProgressAnimation(int x, int y, int s, bool cancelable):
		this(
			x, y, s - 24 > mTxtW ? s : mTxtW + 24, 
			cancelable ? s / 2 : s / 4
		) {
			mCancelable = cancelable;
			int fh = GuiMaster.FONT_MEDIUM.getHeight();
			// With a cancel button the text is centred in the upper half, otherwise in the full
			// height. Example: height 40, font 14 gives (20-14)/2 = 3 with a button and (40-14)/2
			// = 13 without.
			mTxtY = mCancelable ? (mHeight / 2 - fh) / 2 : (mHeight - fh) / 2;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="x">the x position of the animation</param>
		/// <param name="y">the y position of the animation</param>
		/// <param name="w">the width of the animation</param>
		/// <param name="h">the height of the animation</param>
		internal ProgressAnimation(int x, int y, int w, int h):
		base(
			x - w / 2, y - w / 8, w, h, 100, 1000000, 1, true
		) {
			initMembers();
			mAlive = true;
			mHasFg = false;
		}

		/// <summary>
		/// Checks if a background is needed and the background is 
		/// not visible.
		/// </summary>
		/// <param name="g">The graphics to paint in</param>
		/// <returns>If true the animation needs a background</returns>
		public virtual bool needBg(Graphics g) {
			return mNeedBg;
		}
		
		/// <summary>
		/// Sets the text to animate.
		/// </summary>
		/// <param name="txt">the text</param>
		public virtual void setText(String txt) {
			mTxt = txt;
		}

		/// <summary>
		/// Draws the animation.
		/// </summary>
		/// <param name="g">The graphics to paint in</param>
		public override void draw(Graphics g) {

			// draw needed shadows etc.
			if (mNeedBg)
				base.draw(g);

			if (GuiMaster.ALPHA_SUPPORT)
				GraphicsEx.setAlphaColor(g, ALPHA_GREY);
			else
				g.setColor(GREY);
			g.fillRoundRect(mX, mY, mWidth, mHeight, 7, 7);

			if (GuiMaster.ALPHA_SUPPORT)
				GraphicsEx.setAlphaColor(g, ALPHA_BG_COLOR);
			else
				g.setColor(BG_COLOR);
			g.fillRoundRect(mX+2, mY+2, mWidth-4, mHeight-4, 7, 7);

			int barSize = mCancelable ? mHeight/2 : mHeight;

			// The bar bounces: it turns back once its left edge reaches width minus bar size and
			// turns forward again at zero.
			if (mP >= mWidth - barSize)
				mInc = false;
			else if (mP <= 0)
				mInc = true;

			g.setFont(GuiMaster.FONT_MEDIUM);
			// Moves 6 pixels per frame, so the bar can overshoot either limit by up to 5 pixels
			// before turning.
			mP = mInc ? mP + 6 : mP - 6;

			if (mCancelable) {
				g.setColor(GREY);

				// calculate the needed width for the text to display
				int txtW = mWidth - mTxtW;
				// Keeps the button inset non-negative; when the cancel label is wider than the
				// animation the button spans the full width.
				txtW = txtW > 1 ? txtW : 0;

				// draw the cancel button
				g.fillRoundRect(
					mX + txtW / 2, mY + barSize, mWidth - txtW, barSize - 4,
					7, 7	
				);
				GraphicsEx.setPenSize(g, 2);
				g.setColor(LIGHT);
				g.drawRoundRect(
					mX + txtW / 2, mY + barSize, mWidth - txtW, barSize - 4, 
					7, 7
				);
				GraphicsEx.setPenSize(g, 1);
				g.setColor(BAR_COLOR);
				g.drawString(
					CANCEL, mX + mWidth / 2, mY + barSize + mTxtY - 1, 
					Graphics.TOP | Graphics.HCENTER
				);
				
				// paint the progress bar
				g.fillRect(mX + mP + 2, mY + 2, barSize - 4, barSize - 4);

				// draw the text
				if (mTxt == null)
					mTxt = pelvabex.lang.StringTable.mMapCanvas_Loading;

				g.drawString(
					mTxt, mX + mWidth / 2, mY + mTxtY, 
					Graphics.TOP | Graphics.HCENTER
				);
			}
			else {
				g.setColor(BAR_COLOR);
				// paint the progress bar
				g.fillRect(mX + mP + 2, mY + 2, mHeight - 4, mHeight - 4);
			}

			// In cancelable mode the text was drawn in the bar colour above; this draws it again
			// in the dark colour on top.
			if (mTxt != null) {
				g.setColor(DARK);
				g.drawString(
					mTxt, mX + mWidth / 2, mY + mTxtY, Graphics.TOP | Graphics.HCENTER
				);
			}
		}

		/// <summary>
		/// Returns whether the animation is canceled or not.
		/// </summary>
		public virtual bool isCanceled() {
			return mCanceled;
		}
	
		/// <summary>
		/// Handles a pressed key. If the cancel key is pressed
		/// true is returned.
		/// </summary>
		/// <param name="k">the key</param>
		/// <returns>whether the key is handled or not</returns>
		public override bool keyCodePressed(int k) {
			if (CANCEL_KEY_CODE == k) {

				mCanceled = true;
				// Sets a global flag on the connection class as well, so a running HTTP transfer
				// sees the cancel too.
				pelvabex.io.HttpConnectionEx.mBreak = true;
				GuiMaster.soundInfo(AlertType.INFO, false);
				// Stops the progress animation after a cancel and the info sound.
				GuiMaster.startProgressAnimation(false);
				return true;
			}
			return false;
		}
	}
}
