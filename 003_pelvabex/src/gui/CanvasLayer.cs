using System;

namespace pelvabex.gui
{
	/*
	 * CanvasLayer interface functions
	 */
	public abstract class CanvasLayer : java.lang.ObjectJava, ICanvasLayer,onyx.microedition.lcdui.ILayerPos 
	{
		public LayerCanvas mCanvas;
		/*
		 * Normal painter for this layer.
		 */
		public Paintable mPainter;
		/*
		 * Native painter for this layer.
		 */
		public Paintable mNativePainter;
		public bool mClearBackground = false;
		public int mBackGroundColor = 0xFFFFFF;
		public int mOffset = 0;

		private void initMembers()
		{
			mBackGroundColor =	 0xFFFFFF;
		}

		/// <summary>
		/// Constructor for CanvasLayer.
		/// Connected to the global LayerCanvas.
		/// </summary>
		protected CanvasLayer() : base(){ unchecked { 
		// Get the current canvas from the global LayerCanvas.
			initMembers();
		// This constructor only uses the global canvas and does not add the layer to it. Call
		// addThisLayer or showDisplayable to make it visible.
		mCanvas = GuiMaster.getInstance().mLayerCanvas;
		// Set the canvas as the layers painter.
		mPainter = mCanvas;
	} }

		/// <summary>
		/// Constructor for CanvasLayer on the given canvas.
		/// The layer is added to the canvas if it is not already there.
		/// </summary>
		protected CanvasLayer(LayerCanvas canvas) : base()
		{
			initMembers();
			mCanvas = canvas;
			// The check avoids adding the layer to the canvas a second time.
			if (!mCanvas.contains(this))
			{
				mCanvas.addLayer(this);
			}
			mPainter = mCanvas;
		}


		/*
		 * Set the painter.
		 *
		 * @param p The mPainter.
		 */
		public virtual void setPainter(Paintable p)
		{
			mPainter = p;
		}

	/*
	 * @return true if the mCanvas is closed.
	 */
		public virtual bool isClosed(){  return false; }


		/// <summary>
		/// Called when it is required to paint the Layers content.
		/// Calls paint(Graphics) in turn, but only when a native layer is attached.
		/// </summary>
		/// <param name="g">
		/// javax graphics to paint on.
		/// </param>
		public virtual void onPaint(javax.microedition.lcdui.Graphics g)
		{
		// Without an attached native painter nothing is painted, not even the background clear.
		if (getNativeLayer() != null)
		{
		    this.paint(g);
		}
	}

        public virtual void requestAttachNativePainter() {
            Painter painter = new Painter(this);
			// The native painter is kept only when it is backed by a view. Otherwise the canvas
			// stays the painter.
			if ( painter.isView() ) {
				mNativePainter = painter;
				setPainter( painter );
			}
        }

    /*
     * Whether the mPainter is visible.
     *
     * @return true if the mPainter is visible or false if it isn't.
     */
		public virtual bool isVisible()
		{
			// A layer counts as visible only while it is in its canvas and that canvas is visible.
			return mCanvas.isVisible() && mCanvas.contains(this);
		}

    /*
     * Show the displayable.
     *
     */
		public virtual void showDisplayable()
		{
			// Adds to mCanvas but shows the global layer canvas. These are the same only when the
			// layer was built with the default constructor.
			addThisLayer();
			GuiMaster.getDefaultDisplay().setCurrent(GuiMaster.getInstance().mLayerCanvas);
			repaint();
		}

    /*
     * Hide the displayable.
     *
     */
		public virtual void hideDisplayable()
		{
			// Removes and repaints only when the layer is present, so hiding twice is a no-op.
			if (mCanvas.contains(this))
			{
				mCanvas.removeLayer(this);
				repaint();
			}
		}

    /*
     * Whether the canvas covers the background.
     *
     * @return true if it covers the background, false if it does not.
     */
		public virtual bool hasBg()
		{
			return mCanvas.hasBg();
		}
	/*
	 * Whether the Layer is the top layer.
	 *
	 * @return true if the mPainter is the top layer, false if it is not.
	 */
		public virtual bool isTop()
		{
			return mCanvas.getTopLayer() == this;
		}

		public virtual void remove()
		{
			// Removes from the global layer canvas, not from mCanvas. Use removeThisLayer for the
			// canvas this layer was given.
			GuiMaster.getInstance().mLayerCanvas.removeLayer(this);
		}
	/*
	 * Called when a key is pressed.
	 *
	 * @param k The key code of the key.
	 * @return true to continue propagating this event, false to stop the event.
	 */
		public virtual bool keyPressed(int k)
		{
			// By default, key presses stop propagation here, while key repeats and releases keep
			// propagating.
			return false;
		}

    /*
     * Called when a key is repeated.
     *
     * @param k The key code of the key.
     * @return true to continue propagating this event, false to stop the event.
     */
		public virtual bool keyRepeated(int k)
		{
			return true;
		}

	/*
	 * Called when a keyboard key is released.
	 *
	 * @param k The key code of the key.
	 * @return true to continue propagating this event, false to stop the event.
	 */
		public virtual bool keyReleased(int k)
		{
			return true;
		}

	/*
	 * Handle platform gesture event.
	 *
	 * @param gesture The gesture that occurred.
	 * @return true to continue propagating this event, false otherwise.
	 */
		public virtual bool pointerGesture(int gesture)
		{
			return false;
		}

    /*
     * Called when the pointer (usually stylus/finger) is pressed.
     *
     * @param x The input x-coordinate.
     * @param y The input y-coordinate.
     * @return true to continue propagating this event, false to stop the event.
     */
		public virtual bool pointerPressed(int x, int y)
		{
			return false;
		}

	/*
	 * Called when the pointer (usually stylus/finger) is released.
	 *
	 * @param x The input x-coordinate.
	 * @param y The input y-coordinate.
	 * @return true to continue propagating this event, false to stop the event.
	 */
		public virtual bool pointerReleased(int x, int y)
		{
			return false;
		}

	/*
	 * Called when the pointer (usually stylus/finger) is dragged.
	 *
	 * @param x The input x-coordinate.
	 * @param y The input y-coordinate.
	 * @return true to continue propagating this event, false to stop the event.
	 */
		public virtual bool pointerDragged(int x, int y)
		{
			return false;
		}

		public virtual bool pointerPressed(int x1, int y1, int x2, int y2)
		{
			return false;
		}

		public virtual bool pointerReleased(int x1, int y1, int x2, int y2)
		{
			return false;
		}

		public virtual bool pointerDragged(int x1, int y1, int x2, int y2)
		{
			return false;
		}

	/*
	 * @return the pointer's pixels/second speed in the x direction over the screen.
	 */
		public virtual float pointerXSpeed()
		{
			// Speed comes from the canvas's shared touch tracker, so every layer on the same
			// canvas sees the same value.
			return mCanvas.mTouchSpeedCalculator.pointerXSpeed();
		}

		public virtual float pointerYSpeed()
		{
			return mCanvas.mTouchSpeedCalculator.pointerYSpeed();
		}

    /*
     * Paint this Layer.
     *
     * @param g The Graphics context to draw on.
     */
		public virtual void paint(javax.microedition.lcdui.Graphics g)
		{
			// Clearing is opt-in. When it is on, the whole canvas-sized area is filled, not just
			// the region that changed.
			if (mClearBackground)
			{
				g.setColor(mBackGroundColor);
				g.fillRect(0, 0, getWidth(), getHeight());
			}
		}

	/*
	 * @return true if the canvas contains the layer
	 */
		public virtual bool contains(CanvasLayer layer)
		{
			return mCanvas.contains(layer);
		}

	/*
	 * Tells if this layer contains the given point, in layer coordinates.
	 *
	 * @param x
	 * @param y
	 * @return true if this layer contains the coordinate
	 */
		public virtual bool contains(int x, int y)
		{
			return false;
		}
		public virtual bool hasPointerEvents()
		{
			return mCanvas.hasPointerEvents();
		}

		public virtual bool hasPointerMotionEvents()
		{
			return mCanvas.hasPointerMotionEvents();
		}

		public virtual bool hasRepeatEvents()
		{
			return mCanvas.hasRepeatEvents();
		}


	/*
	 * Get the MIDP specified key code for the action.
	 *
	 * @param gameAction One of the MIDP action constants.
	 * @return the platform specified key code.
	 */
		public virtual int getKeyCode(int gameAction)
		{
			return mCanvas.getKeyCode(gameAction);
		}

	/*
	 * Get the key name given a key code.
	 *
	 * @param keyCode
	 * @return the native unicode name of a key, or null if key not exist.
	 */
		public virtual string getKeyName(int keyCode)
		{
			return mCanvas.getKeyName(keyCode);
		}

	/*
	 * Get the MIDP game action for the key code.
	 *
	 * @param keyCode The platform specified key code.
	 * @return the game action.
	 */
		public virtual int getGameAction(int keyCode)
		{
			return mCanvas.getGameAction(keyCode);
		}

		public virtual void initSize()
		{
		}

		public virtual bool isNewScreenSize()
		{
			return mCanvas.mNewScreenSize;
		}

        public virtual int getHeight()
		{
			return mCanvas.mScreenHeight;
		}

		public virtual int getWidth()
		{
			return mCanvas.mScreenWidth;
		}

        /// <summary>
        /// Repaint requests are dropped while an animation runs on the painter, because the
        /// animation drives redrawing.
        /// </summary>
        public virtual void repaint(int x, int y, int width, int height)
		{
			if (!mPainter.isAnimationRunning())
			{
				mPainter.repaint(x, y, width, height);
			}
		}

		public virtual void repaint()
		{
			if (!mPainter.isAnimationRunning())
			{
				mPainter.repaint();
			}
		}

		public virtual void repaintSerially()
		{
			if (!mPainter.isAnimationRunning())
			{
				mPainter.repaintSerially();
			}
		}

		/// <summary>
		/// Also skipped during an animation, so pending repaints are not forced to run in the
		/// middle of one.
		/// </summary>
		public virtual void serviceRepaints()
		{
			if (!mPainter.isAnimationRunning())
			{
				mPainter.serviceRepaints();
			}
		}

	/*
	 * Set fullscreen mode. If mode is set to true full screen is set on,
	 * otherwise it is set off.
	 *
	 * @param mode Boolean true, full screen is set on, otherwise it is set off.
	 */
		public virtual void setFullScreenMode(bool mode)
		{
			mCanvas.setFullScreenMode(mode);
		}

	/*
	 * Whether the layer is shown.
	 *
	 * @return true if the layer is shown or false if it isn't.
	 */
		public virtual bool isShown()
		{
			return mPainter.isShown();
		}

		/*
		 * Set the canvas to use.
		 * usefull to enable the layer to be removed and added again.
		 */
		public virtual void setDisplayable(LayerCanvas c)
		{
			// Only swaps the reference. The layer is not added to or removed from either canvas.
			mCanvas = c;
		}

		/*
		 * Get the current canvas
		 */
		public virtual LayerCanvas getDisplayable()
		{
			return mCanvas;
		}

		/*
		 * Call layer mPainter's isAnimationRunning().
		 * @return true if we have a running animation.
		 */
		public virtual bool isAnimationRunning()
		{
			return mPainter.isAnimationRunning();
		}

		/*
		 * Call layer mPainter's setAnimation().
		 * @param a The animation object to add.
		 */
		public virtual void setAnimation(object a)
		{
			// mPainter is null only after setPainter(null), since both constructors set it.
			if (mPainter == null)
			{
				return;
			}
			// The layer passes itself along with the animation.
			mPainter.setAnimation(a, this);
		}

		public virtual object getAnimation()
		{
			if (mPainter == null)
			{
				return null;
			}
			return mPainter.getCurrentAnimation();
		}

		/*
		 * Call layer mPainter's stopAnimation().
		 */
		public virtual void stopAnimation()
		{
			if (mPainter == null)
			{
				return;
			}
			mPainter.stopAnimation();
		}

		public virtual void startAnimation()
		{
		}

        /**
         * Retrieve painters underlying implementation.
         *
         * It may be native platform specific implementation.
         *
         * @return platform specific implementation or null.
         */
        public virtual object getNativeLayer()
		{
			return mNativePainter;
		}

		public virtual int getOffset() {
			return mOffset;
		}

		public virtual void setOffset(int offset) {
			mOffset = offset;
		}

		public virtual int getLayerZPosition() {
			// Every layer reports a fixed z position of 2 unless a subclass overrides it.
			return 2;
		}
        public virtual void addThisLayer(){
            mCanvas.addLayer(this);
        }
        public virtual void removeThisLayer(){
            mCanvas.removeLayer(this);
        }
        public override string ToString(){
            return "CanvasLayer";
        }
    }
}
