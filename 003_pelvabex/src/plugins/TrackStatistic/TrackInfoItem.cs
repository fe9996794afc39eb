/*
 * Renders a label and value row that reacts to the pointer. setupItem must run first: it sets the
 * width and height, splits the label into at most two rows, and measures the label. It then calls
 * setValue, which shrinks the value font until the value fits to the right of the label. A press
 * inside the bounds sets mStatePressed, which draw uses for the background colour. A release
 * inside the bounds calls ItemClicked.
 */
using pelvabex.lang;
using javax.microedition.lcdui;
using pelvabex.track;
using pelvabex.gui;


namespace pelvabex.plugins.TrackStatistic
{
	public class TrackInfoItem : WmRenderObject
	{
		public const int  BORDER  = 3;
		public const int  LABEL_VALUE_DISTANCE = 5;

		public static Font mLabelFont = GuiMaster.FONT_SMALL;
		public Font mValueFont;
		public string mLabel;
		// optional second row of the label
		public string mLabelLine2;
		public string mValue;
		public int mLabelWidth;
		/// <summary>
		/// Set only by a press inside the bounds and cleared on every release; subclasses read it
		/// in draw.
		/// </summary>
		public bool mStatePressed;

		void initMembers()
		{
			mValueFont = GuiMaster.FONT_LARGE_BOLD;
			mStatePressed = false;
		}

		public virtual void ItemClicked(int x, int y)
		{
		}

		/// <summary>
		/// Steps down one size per call: large bold, large, medium bold, medium, small bold.
		/// Anything else, including small bold and small, gives small.
		/// </summary>
		public virtual Font getNextSmallerFont(Font curFont)
		{
			if (curFont == GuiMaster.FONT_LARGE_BOLD)
				return GuiMaster.FONT_LARGE;
			else if (curFont == GuiMaster.FONT_LARGE)
				return GuiMaster.FONT_MEDIUM_BOLD;
			else if (curFont == GuiMaster.FONT_MEDIUM_BOLD)
				return GuiMaster.FONT_MEDIUM;
			else if (curFont == GuiMaster.FONT_MEDIUM)
				return GuiMaster.FONT_SMALL_BOLD;
			else
				return GuiMaster.FONT_SMALL;
		}

		public override bool  pointerPressed(int x, int y)
		{
			if (contains(x, y))
			{
				mStatePressed = true;
				return true;
			}
			else
			{
				mStatePressed = false;
				return false;
			}
		}

		public virtual bool  pointerReleased(int x, int y)
		{
			mStatePressed = false;
			if (contains(x, y))
			{
				ItemClicked(x, y);
				return true;
			}
			return false;
		}

		public virtual void  setValue(string val)
		{			
			mValue = val;
			
			// Because mX appears on both sides of the fit test, it cancels out. Example: label
			// width 40 gives a value start of 48; a value 60 wide needs 48+60+2=110, so a width of
			// 100 forces a smaller font. The loop also stops once small is reached, without
			// rechecking the fit. mValueFont never grows back for a later shorter value.
			int n=0;
			int r, l;
			do
			{
				r = mX + mLabelWidth + BORDER + LABEL_VALUE_DISTANCE;
				l = r + mValueFont.stringWidth(mValue) + 2;
				if (l <= mX + mWidth)
					break;
				
				// try again with a smaller font
				
				mValueFont = getNextSmallerFont(mValueFont);
				if (mValueFont == GuiMaster.FONT_SMALL)
					return ;
			} while (++n <= 6);
		}

		public TrackInfoItem()
		{
			initMembers();
		}

		public virtual void setupItem(int width, string label, string value)
		{
			mLabel = label;
			// Starts as the value's height plus the borders and gap; raised below to the label
			// height if that is taller, then the gap is added once more.
			mHeight = LABEL_VALUE_DISTANCE + mValueFont.getBaselinePosition() + 2 * BORDER;
			mWidth = width;
			mLabelWidth = 0;
			int w = BORDER * 2 + mLabelFont.getHeight();

			if (mLabel != null)
			{
			   // Splits only at the first newline; any further newlines stay in the second row.
			   int nlp = mLabel.indexOf('\n');
			   if (nlp >= 0)
			   {
			       // a label should have max 2 rows
			       mLabel = label.substring(0, nlp);
			       mLabelLine2 = label.substring(nlp + 1);
			       w += mLabelFont.getHeight();
			   }
			   mLabelWidth = mLabelFont.stringWidth(mLabel);
			   if (mLabelLine2 != null)
			   {
			      int w2 = mLabelFont.stringWidth(mLabelLine2);
			      if (w2 > mLabelWidth)
					  mLabelWidth = w2;
			   }
			   if (w > mHeight)
					mHeight = w;
			}		
			mHeight += LABEL_VALUE_DISTANCE;

			// Must come last, because the fit check reads mLabelWidth and mWidth set above.
			setValue(value);
		}

		public override void  draw(int x, int y, Graphics g)
		{
			x = mX + x;
			y = mY + y;
            if (mStatePressed)
				g.setColor(GuiMaster.MENU_COLOR_BRIGHT);
			else
				g.setColor(-520093697);
			g.fillRect(x, y, mWidth, mHeight);
			
			g.setColor(0x505050);
			if (mLabel != null)
			{
			    g.setFont(mLabelFont);
			    g.drawString(mLabel, x + BORDER, y + BORDER, Graphics.TOP | Graphics.LEFT);
			    if (mLabelLine2 != null)
			    {
			        g.drawString(mLabelLine2, x + BORDER, y + mLabelFont.getBaselinePosition() + BORDER, Graphics.TOP | Graphics.LEFT);
			    }
			}
			
			g.setColor(0);
			g.setFont(mValueFont);
			// The value starts at the same x that setValue measured against.
			if (mLabel != null)
                g.drawString(mValue, x + mLabelWidth + BORDER + LABEL_VALUE_DISTANCE, y + BORDER, Graphics.TOP | Graphics.LEFT);
			else
                g.drawString(mValue, x + BORDER, y + BORDER, Graphics.TOP | Graphics.LEFT);
		}

		public override int keyAction(int key)
		{
			return - 1;
		}
	}
}
