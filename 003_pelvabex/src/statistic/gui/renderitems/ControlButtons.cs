namespace pelvabex.statistic.gui.renderitems
{
	using System;
	using Image = javax.microedition.lcdui.Image;
	using Graphics = javax.microedition.lcdui.Graphics;
	using Position = pelvabex.statistic.helper.Position;
	/// <summary>
	/// Class to set the Buttons on the Navigation-GUI/Statistic-GUI
	/// </summary>
	public class ControlButtons:RenderItem
	{
		/// <summary>
		/// Area of the start/stop button, laid out by init() at the left edge of the frame.
		/// </summary>
		public Position mControlPosition;
		
		/// <summary>
		/// Area of the property button, laid out by init() at the right edge of the frame.
		/// </summary>
		public Position mPropertyPosition;
		
		/// <summary>Start Picture</summary>
		public Image mStartImage;
		
		/// <summary>Stop Picture</summary>
		public Image mStopImage;
		
		/// <summary>Controlbutton Picture</summary>
		public Image mPropertyImage;
		
		/// <summary>StatisticProvider</summary>
		public IStatisticProvider mStatisticProvider;
		
		/// <summary> 
		/// which image is the broadest one?
		/// </summary>
		public int mImgWidth;
		
		/// <summary> 
		/// which button is selected?
		/// -1 .. nothing 
		///  1 .. property
		///  2 .. control
		/// </summary>
		public int mCurButtonIdx;
		
		/// <summary>
		/// the item is selected?
		/// </summary>
		public bool mSelected;
		
		
		/// <summary>
		/// Resets every field to its empty state; mCurButtonIdx -1 means no button is selected.
		/// </summary>
		private void  initMembers()
		{
			mControlPosition = null;
			mPropertyPosition = null;
			mStartImage = null;
			mStopImage = null;
			mPropertyImage = null;
			mStatisticProvider = null;
			mImgWidth = 0;
			mCurButtonIdx = - 1;
		}
		
		
		/// <summary> standart constructor</summary>
		public ControlButtons()
		{
			// Runs before the positions are created, so the nulls it sets are replaced straight
			// away.
			initMembers();
			mControlPosition = new Position();
			mPropertyPosition = new Position();
			// Whether start or stop is drawn depends on this shared provider's isStarted() state.
			mStatisticProvider = StatisticProvider.getInstance();
		}
		
		/// <summary> Draw the control buttons</summary>
		/// <param name="g">graphical context on which to draw the button text
		/// </param>
		public override void  draw(Graphics _g)
		{
			// draw the controlbutton
			if (!mStatisticProvider.isStarted())
			{
				// draw the start button
				if (mStartImage != null)
				{
					// relief effect
					int yposition = (mSelected && mCurButtonIdx == 2?mControlPosition.mStart_YPosition - 2:mControlPosition.mStart_YPosition + 2);
					// A pressed button is drawn 2 px above its rest position and an unpressed one
					// 2 px below, so a press lifts it by 4 px in total.
					_g.drawImage(mStartImage, mControlPosition.mStart_XPosition, yposition, javax.microedition.lcdui.Graphics.TOP | javax.microedition.lcdui.Graphics.LEFT);
				}
			}
			else
			{
				// draw the stop button
				if (mStopImage != null)
				{
					// relief effect
					int yposition = (mSelected && mCurButtonIdx == 2?mControlPosition.mStart_YPosition - 2:mControlPosition.mStart_YPosition + 2);
					_g.drawImage(mStopImage, mControlPosition.mStart_XPosition, yposition, javax.microedition.lcdui.Graphics.TOP | javax.microedition.lcdui.Graphics.LEFT);
				}
			}
			
			// draw the property/edit-button
			if (mPropertyImage != null)
			{
				// relief effect
				int yposition = (mSelected && mCurButtonIdx == 1?mControlPosition.mStart_YPosition - 2:mControlPosition.mStart_YPosition + 2);
				// Uses the property area for x only; y comes from the same value as the control
				// button, so both share one row.
				_g.drawImage(mPropertyImage, mPropertyPosition.mStart_XPosition, yposition, javax.microedition.lcdui.Graphics.TOP | javax.microedition.lcdui.Graphics.LEFT);
			}
		}
		
		/// <summary> Checks the Controls</summary>
		/// <param name="x">x-coordinate of the click
		/// </param>
		/// <param name="y">y-coordinate of the click
		/// </param>
		/// <returns> true .. Controls are hit
		/// 		  false .. Controls aren't hit
		/// </returns>
		public override bool pointerPressed(int x, int y)
		{
			// check the mFrame
			if (contains(x, y))
			{
				// control
				mSelected = true;
				// The hit test checks only x against the start image width; y is already limited
				// by contains().
				if ((mControlPosition.mStart_XPosition <= x) && (x <= mControlPosition.mStart_XPosition + mStartImage.getWidth()))
				{
					// Remembers the pressed button so pointerReleased() counts a click only if the
					// release lands on the same button.
					mCurButtonIdx = 2;
					return true;
				}
				
				// property
				if ((mPropertyPosition.mStart_XPosition <= x) && (x <= mPropertyPosition.mStart_XPosition + mPropertyImage.getWidth()))
				{
					mCurButtonIdx = 1;
					return true;
				}
				
				// nothing selected
				mCurButtonIdx = - 1;
				// A press inside the frame but on no button still sets mSelected, and it stays set
				// until pointerReleased().
				return false;
			}
			else
			{
				mCurButtonIdx = - 1;
				return false;
			}
		}
		
		/// <summary> Checks the Controls</summary>
		/// <param name="x">x-coordinate of the click
		/// </param>
		/// <param name="y">y-coordinate of the click
		/// </param>
		/// <returns> true .. Controls were hit
		/// 		  false .. Controls weren't hit
		/// </returns>
		public override bool pointerReleased(int x, int y)
		{
			// Clears the pressed look first, so draw() shows both buttons at rest whatever the
			// outcome.
			mSelected = false;
			// check the mFrame
			if (contains(x, y))
			{
				// control
				if ((x >= mControlPosition.mStart_XPosition) && (x <= mControlPosition.mStart_XPosition + mStartImage.getWidth()) && (mCurButtonIdx == 2))
				{
					// True only when press and release both fell on the control button.
					return true;
				}
				
				// property
				if ((x >= mPropertyPosition.mStart_XPosition) && (x <= mPropertyPosition.mStart_XPosition + mPropertyImage.getWidth()) && (mCurButtonIdx == 1))
				{
					return true;
				}
				
				// A release off the pressed button cancels the click.
				mCurButtonIdx = - 1;
				return false;
			}
			else
			{
				mCurButtonIdx = - 1;
				return false;
			}
		}
		
		/// <summary> set the Start Image
		/// 
		/// </summary>
		/// <param name="_image">Start Image
		/// </param>
		public virtual void  setStartButton(Image _image)
		{
			mStartImage = _image;
			
			// mImgWidth only grows, so both button areas keep the width of the broadest image set
			// so far.
			if (mStartImage.getWidth() > mImgWidth)
			{
				mImgWidth = mStartImage.getWidth();
				// Layout depends on mImgWidth, so both areas are laid out again whenever it grows.
				init();
			}
		}
		
		/// <summary> set the Stop Image
		/// 
		/// </summary>
		/// <param name="_image">Stop Image
		/// </param>
		public virtual void  setStopButton(Image _image)
		{
			mStopImage = _image;
			if (mStopImage.getWidth() > mImgWidth)
			{
				mImgWidth = mStopImage.getWidth();
				init();
			}
		}
		
		/// <summary> set the Properties Image
		/// 
		/// </summary>
		/// <param name="_image">Properties Image
		/// </param>
		public virtual void  setPropertyButton(Image _image)
		{
			mPropertyImage = _image;
			
			if (mPropertyImage.getWidth() > mImgWidth)
			{
				mImgWidth = mPropertyImage.getWidth();
				init();
			}
		}
		
		/// <summary> set the Button Index
		/// 
		/// </summary>
		/// <param name="_idx">Index (-1 .. no button, 0 .. name, 1 .. mPropertyImage, 2 .. mControlImage)
		/// </param>
		public virtual void  setButtonIdx(int _idx)
		{
			mCurButtonIdx = _idx;
		}
		
		/// <summary> get the Button Index
		/// 
		/// </summary>
		/// <returns> Button Index (-1 .. no button, 0 .. name, 1 .. mPropertyImage, 2 .. mControlImage)
		/// </returns>
		public virtual int getButtonIdx()
		{
			return mCurButtonIdx;
		}
		
		/// <summary> Init the Controlbuttons for further use</summary>
		public override void  init()
		{
			// Right-aligned with a 10 px margin and ending 5 px above the frame bottom; e.g. frame
			// end x 240 and width 32 give x 198..230.
			mPropertyPosition.setPosition(mFrame.mEnd_XPosition - 10 - mImgWidth, mFrame.mStart_YPosition, mFrame.mEnd_XPosition - 10, mFrame.mEnd_YPosition - 5);
			// Left-aligned with a 10 px margin and the same width as the property area.
			mControlPosition.setPosition(mFrame.mStart_XPosition + 10, mFrame.mStart_YPosition, mFrame.mStart_XPosition + 10 + mImgWidth, mFrame.mEnd_YPosition - 5);
		}
	}
}
