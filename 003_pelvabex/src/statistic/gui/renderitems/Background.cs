/*
 * Draws the full-screen statistic background as a main rectangle with a smaller control rectangle
 * on top of its right edge, and answers hit tests against both. init derives every rectangle from
 * the inherited frame and offsets, so it must run before draw, contains or the frame getters give
 * sensible results, and setButtonSize re-runs it when the size changes. The getters hand out
 * sub-frames measured in thousandths of the main height, which other views use to place the
 * statistic image and the page number.
 */
using pelvabex.gui;
using pelvabex.statistic.helper;

namespace pelvabex.statistic.gui.renderitems
{
	/// <summary>
	///   The Class Background It represents a drawable image of the fullscreen
	///   background.
	/// </summary>
	public class Background:RenderItem
	{
		/// <summary>
		/// Proportions below are given per thousand of the main rectangle height, so 70 / SCALE is
		/// 7 percent.
		/// </summary>
		public const int SCALE = 1000;
		/// <summary>
		/// Bottom of the page number frame in the same per-thousand units: 60 is 6 percent of the
		/// main height.
		/// </summary>
		public const int PAGENUMBER_HEIGHT = 60;
		public const int DEFAULT_BUTTON_SIZE = 50;
		/// <summary>
		/// Negative, so adding it to a bottom edge moves that edge up: by default the lowest 60
		/// pixels of the main rectangle are left out of hit testing and of the statistic image
		/// frame.
		/// </summary>
		public const int DEFAULT_OFFSET_MENU = - 60;
		public const int NUMBER_BUTTON = 2;
		
		/// <summary>
		/// The constructor creates these rectangles and init fills them from mFrame and the
		/// offsets. draw, contains and the getters read them directly.
		/// </summary>
		public Position mMainRectangle;
		public Position mControlRectangle;
		public Position mTriangle;
		
		/// <summary>
		///   The Button size of MenuButton.
		/// </summary>
		public int mButtonSize;
		
		/// <summary>
		///   For positioning the menu Button.
		/// </summary>
		public int mMenuButtonOffset;
		
		private void  initMembers()
		{
			this.mMainRectangle = null;
			this.mControlRectangle = null;
			this.mTriangle = null;
			this.mButtonSize = 0;
			this.mMenuButtonOffset = 0;
		}
		public Background()
		{
			initMembers();
			this.mMainRectangle = new Position();
			this.mControlRectangle = new Position();
			this.mTriangle = new Position();
			this.mButtonSize = DEFAULT_BUTTON_SIZE;
			this.mMenuButtonOffset = DEFAULT_OFFSET_MENU;
		}
		
		// draw( Graphics ):
		public override void  draw(javax.microedition.lcdui.Graphics g)
		{
			// The caller's colour is saved here and restored at the end, so drawing the background
			// leaves the Graphics colour unchanged.
			int temp = g.getColor();
			
			GraphicsEx.setAlphaColor(g, mBG_Colour);
			g.fillRect(this.mMainRectangle.mStart_XPosition, this.mMainRectangle.mStart_YPosition, this.mMainRectangle.mWidth, this.mMainRectangle.mHeight);
			g.fillRect(this.mControlRectangle.mStart_XPosition, this.mControlRectangle.mStart_YPosition, this.mControlRectangle.mWidth, this.mControlRectangle.mHeight);
			
			g.setColor(14737632); // 0xe0e0e0
			// init right-aligns the control rectangle with the main one, so endMain is the x where
			// the control rectangle begins: a main rectangle at 0 with width 480 and a control
			// width of 150 gives 330.
			int endMain = this.mMainRectangle.mStart_XPosition + this.mMainRectangle.mWidth - this.mControlRectangle.mWidth;
			int endControl = this.mControlRectangle.mStart_XPosition + this.mControlRectangle.mWidth;
			// The three lines draw one stepped border: the control rectangle's top edge, the main
			// top edge up to the control, and a vertical line joining them at endMain.
			g.drawLine(this.mControlRectangle.mStart_XPosition, this.mControlRectangle.mStart_YPosition, endControl, this.mControlRectangle.mStart_YPosition);
			g.drawLine(this.mMainRectangle.mStart_XPosition, this.mMainRectangle.mStart_YPosition, endMain, this.mMainRectangle.mStart_YPosition);
			g.drawLine(endMain, this.mControlRectangle.mStart_YPosition, endMain, this.mMainRectangle.mStart_YPosition);
			
			g.setColor(temp);
		}
		
		public override bool contains(int _x, int _y)
		{
			// The main area is tested with its bottom raised by mMenuButtonOffset. With the
			// default -60 and a main rectangle ending at y 700, a touch at y 630 hits but one at y
			// 650 does not.
			if (this.mMainRectangle.mStart_YPosition <= _y && _y <= (this.mMainRectangle.mEnd_YPosition + this.mMenuButtonOffset) && this.mMainRectangle.mStart_XPosition <= _x && _x <= this.mMainRectangle.mEnd_XPosition)
			{
				return true;
			}
			// The control rectangle is tested without a right edge, so any x from its start
			// rightward counts as inside its vertical band.
			if (this.mControlRectangle.mStart_YPosition <= _y && _y <= this.mControlRectangle.mEnd_YPosition && _x >= this.mControlRectangle.mStart_XPosition)
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		///   Sets the button size.
		/// </summary>
		/// <param name="_size">* new button size
		/// </param>
		public virtual void  setButtonSize(int _size)
		{
			// init re-runs only when the size actually changes, because the control and triangle
			// geometry depend on the button size.
			if (this.mButtonSize != _size)
			{
				this.mButtonSize = _size;
				init();
			}
		}
		
		/// <summary>
		///   Sets the menu button size.
		/// </summary>
		/// <param name="_size">new menu offset size
		/// </param>
		public virtual void  setMenuButtonSize(int _size)
		{
			// No init call is needed here, because contains and getStatisticImageFramePosition
			// read the offset on every call.
			if (this.mMenuButtonOffset != _size)
			{
				this.mMenuButtonOffset = _size;
			}
		}
		
		/// <summary>
		/// Gets the ControlFrame Position.
		/// </summary>
		/// <returns>Postion
		/// </returns>
		public virtual Position getControlFramePosition()
		{
			// Returns the field itself rather than a new Position, so changes made by the caller
			// also change what draw and contains use.
			return this.mControlRectangle;
		}
		
		/// <summary>
		/// Gets the StatisticImageFrame Position.
		/// </summary>
		/// <returns>Postion
		/// </returns>
		public virtual Position getStatisticImageFramePosition()
		{
			// Starts 7 percent below the main top and ends at the offset bottom. For a main
			// rectangle at y 100 with height 600, that is y 142 to 640 with the default offset.
			return new Position(this.mMainRectangle.mStart_XPosition, this.mMainRectangle.mStart_YPosition + ((this.mMainRectangle.mHeight * 70) / SCALE), this.mMainRectangle.mEnd_XPosition, this.mMainRectangle.mEnd_YPosition + this.mMenuButtonOffset);
		}
		
		/// <summary>
		/// Gets the PageNumberFrame position.
		/// </summary>
		/// <returns>Postion
		/// </returns>
		public virtual Position getPageNumberFramePosition()
		{
			// Vertical band from 1 to 6 percent of the main height. With top 100 and height 600,
			// it spans y 106 to 136.
			return new Position(this.mMainRectangle.mStart_XPosition, this.mMainRectangle.mStart_YPosition + ((this.mMainRectangle.mHeight * 10) / SCALE), this.mMainRectangle.mWidth / 8, this.mMainRectangle.mStart_YPosition + ((this.mMainRectangle.mHeight * PAGENUMBER_HEIGHT) / SCALE));
		}
		
		/// <summary>
		///   Initializes the Rectangles.
		/// </summary>
		public override void  init()
		{
			
			// The main rectangle is the frame shifted by the render offsets.
			this.mMainRectangle.setPosition(this.mFrame.mStart_XPosition + this.mOffset_X, this.mFrame.mStart_YPosition + this.mOffset_Y, this.mFrame.mEnd_XPosition + this.mOffset_X, this.mFrame.mEnd_YPosition + this.mOffset_Y);
			
			// The control rectangle is three button sizes wide (2 * size * 1.5) and one button
			// size tall, and sits directly above the frame at its right end. With size 50 and
			// frame (0,100)-(480,700), it spans x 330 to 480 and y 50 to 100.
			this.mControlRectangle.setPosition(
				this.mFrame.mEnd_XPosition - (int) ((2 * this.mButtonSize) * 1.5) + this.mOffset_X,
				this.mFrame.mStart_YPosition - this.mButtonSize + this.mOffset_Y,
				this.mFrame.mEnd_XPosition + this.mOffset_X,
				this.mFrame.mStart_YPosition + this.mOffset_Y);
            // The triangle lies just left of the control rectangle and is one button size wide,
            // spanning from the frame top to the button size plus 10 above it.
            this.mTriangle.setPosition(
				this.mFrame.mEnd_XPosition - (int)((2 * this.mButtonSize) * 1.5) - this.mButtonSize,
				this.mFrame.mStart_YPosition + this.mOffset_Y,
				this.mFrame.mEnd_XPosition - (int)((2 * this.mButtonSize) * 1.5),
				this.mFrame.mStart_YPosition - (this.mButtonSize + 10) + this.mOffset_Y);

		}
	}
}
