namespace pelvabex.gui
{

	using Graphics = javax.microedition.lcdui.Graphics;
	using Font = javax.microedition.lcdui.Font;

	/// <summary>
	/// Represents a single drawable component. </summary>
	/// <seealso cref= WmRenderObjectCollection </seealso>
	public abstract class WmRenderObject : java.lang.ObjectJava
	{
		public int mX;
		public int mY;
		public bool mEnabled;
		public Style mStyle;
		public int mHeight, mWidth;
		public int mMaxHeight;
		public int mLastDrawX;
		public int mLastDrawY;

		public Font mFont;

		public WmRenderObjectCollection mParent;

		public abstract void draw(int x, int y, Graphics g);
		public abstract int keyAction(int key);



		private void initMembers()
		{
			mEnabled = true;
			mHeight = 0;
			mWidth = 0;
			mMaxHeight = 0;
			mLastDrawX = 0;
			mLastDrawY = 0;
			mParent = null;
		}

		/// <summary>
		/// Set maximum height of rendered element. Note that this is not used by all objects. <p> </summary>
		/// <param name="height"> maximum height </param>
		public virtual void setMaxHeight(int height)
		{
			mMaxHeight = height;
			// A component with no height yet takes the maximum as its height.
			if (mHeight == 0)
			{
				mHeight = mMaxHeight;
			}
		}

		public virtual int getPosX()
		{
			return mX;
		}

		public virtual int getPosY()
		{
			return mY;
		}

		/// <summary>
		/// Set the style to be used when rendering this object <p> </summary>
		/// <param name="s"> new style to be used </param>
		/// <seealso cref= Style </seealso>
		public virtual void setStyle(Style s)
		{
			mStyle = s;
		}

		/// <summary>
		/// Get the current style <p> </summary>
		/// <returns> current style used </returns>
		/// <seealso cref= Style </seealso>
		public virtual Style getStyle()
		{
			return mStyle;
		}


		/// <summary>
		/// Handle a pointer event <p> </summary>
		/// <param name="x"> x coordinate of pointer event </param>
		/// <param name="y"> y coordinate of pointer event </param>
		/// <returns> true, if event was handled. false, if event was not handled </returns>
		public virtual bool pointerPressed(int x, int y)
		{
			return false;
		}

		/// <summary>
		/// Retrieve current height of the rendered element, limited by the maximum height if one is set. <p> </summary>
		/// <returns> height </returns>
		public virtual int getHeight()
		{
			// A maximum of zero or less means no limit.
			if (mMaxHeight > 0)
			{
				if (mMaxHeight < mHeight)
				{
					return mMaxHeight;
				}
			}
			return mHeight;
		}

		/// <summary>
		/// Check if the  last rendered bounding box of the component contains the given coordinates  <p> </summary>
		/// <param name="x"> x </param>
		/// <param name="y"> y </param>
		/// <returns> true, if contained </returns>
		public virtual bool contains(int x, int y)
		{
			// The edges count as inside, so the box covers width + 1 by height + 1 pixels; this
			// uses the unclipped mHeight.
			if (mX + mLastDrawX <= x && x <= mX + mLastDrawX + mWidth && mY + mLastDrawY <= y && y <= mY + mLastDrawY + mHeight)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Check if the current (would be) bounding box of the component contains the given coordinates  <p> </summary>
		/// <param name="x"> x </param>
		/// <param name="y"> y </param>
		/// <returns> true, if contained </returns>
		public virtual bool containsDraw(int x, int y)
		{
			// Unlike contains, this uses the height after applying mMaxHeight.
			if (mX + mLastDrawX <= x && x <= mX + mLastDrawX + mWidth && mY + mLastDrawY <= y && y <= mY + mLastDrawY + getHeight())
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Render at default position <p> </summary>
		public virtual void draw(Graphics g)
		{
			draw(0, 0, g);
		}

		/// <summary>
		/// Make this component the last one selected. <p> </summary>
		/// <seealso cref= #isActionComponent() </seealso>
		public virtual void makeActionComponent()
		{
			// Without a parent this does nothing, and isActionComponent stays false.
			if (mParent != null)
			{
				mParent.setActionComp(this);
			}
		}

		/// <summary>
		/// Is this component the last component focused. This is used to resurrect the focus. <p> </summary>
		/// <seealso cref= #makeActionComponent() </seealso>
		public virtual bool isActionComponent()
		{
			return mParent != null && mParent.getActionComp() == this;
		}

		/// <summary>
		/// Update component enabled status. <p> </summary>
		/// <param name="en"> true, if should be enabled </param>
		public virtual void setEnabled(bool en)
		{
			mEnabled = en;
		}

		/// <returns> true, if is enabled </returns>
		public virtual bool isEnabled()
		{
			return mEnabled;
		}


		/// <summary>
		/// Constructor. Set all default values. Do not use to create objects, extend the class and use the constructor of the extended class. <p> </summary>
		/// <seealso cref= WmRenderObjectCollection </seealso>
		public WmRenderObject()
		{
			initMembers();
		}



	}

}
