using System;
using onyx.microedition.lcdui;
using pelvabex.util;
using pelvabex.apps.common;
using javax.microedition.lcdui;
using Runnable = java.lang.Runnable;
using Thread = java.lang.Thread;
namespace pelvabex.gui
{
	/// <summary> Base animation class.
	/// 
	/// Animation is based on BG images which contains all non animated content.
	/// Eg 1 image for every frame is drawed over that bg picture.
	/// 
	/// Animation is always placed to bg image, and it will prepare everything BEFORE
	/// render begins, because drawing into clip and setting param is to slow
	/// 
	/// </summary>
	public abstract class Animation : java.lang.ObjectJava, Runnable
	{
	    /// <summary>
	    /// Frame mode counts rendered frames, millisecond mode measures wall time from the first
	    /// render, and direct mode just draws once per render with no timing.
	    /// </summary>
	    public const int MODE_DURATION_FRAMES      = 1;
	    public const int MODE_DURATION_MILLISECONDS = 2;
	    public const int MODE_DIRECT               = 3;
	    /// <summary> Neither a frame count nor a time ends it; the subclass keeps it alive until it is stopped. </summary>
	    public const int DURATION_ALWAYS           = 4;
	    
	    
	    public int mX, mY, mWidth, mHeight, mBorder;
	    public int mDelay;
	    public int mDurationMode;
	    public int mDurationExp;
	    public long mDurationCur;
	    public Image mBgImage;
	    public long mPtime;
	    public bool mStopRendering;

	    public Paintable mCanvas;
	    public bool mSingleTimeExecution;
	    public bool mDragEnabled;
	    public bool mAlive = false;
	    
	    /// <summary> counter which is incremented by every frame, decerementb by every repaint.
	    /// 
	    /// If this counter is missed by system for more than repaintFrame amounds, animation is
	    /// terminated and removed.
	    /// 
	    /// </summary>
	    public int mRepaintCounter = 0;
	    
	    /// <summary> Is bg image full size or has it only width, height as animation</summary>
	    public bool mBgImageFullSize = false;
	    
	    /// <summary> Defines that animation doesnt will put any graphics onto painted area.  </summary>
	    public bool mHasFg = true;
	    public bool mForceFullRepaint = false;

	    /// <summary> Should the key and mouse events while animation is running be given to us
	    /// (but not other animation nor LayerCanvas nor ManagedView)
	    /// </summary>
	    public bool mSuppressKeyAndMouseEventsWhenRunning = true;

	    public  virtual void  setCanvas(Paintable c)
	    {
	        mCanvas = c;
	    }
	    
	    public bool mOnce = false;

	    private void  initMembers()
	    {
	        mPtime = time();
	    }
	    
	    /// <summary>
	    /// Default: no border, no duration, frame mode and single-time execution.
	    /// </summary>
	    public Animation(int x, int y, int width, int height, int delay):this(x, y, width, height, 0, delay, 0, MODE_DURATION_FRAMES, true)
	    {
	    }

	    public Animation(int x, int y, int width, int height, int delay, int duration_frames_seconds, int duration_mode, bool singleTimeExecution):this(x, y, width, height, 0, delay, duration_frames_seconds, duration_mode, singleTimeExecution)
	    {
	    }
	    
	    
	    public Animation(int x, int y, int width, int height, int border, int delay, int duration_frames_seconds, int duration_mode, bool singleTimeExecution)
	    {
	        initMembers();

	        mX = x;
	        mY = y;
	        mWidth = width;
	        mHeight = height;
	        mDelay = delay;
	        mBorder = border;
	        mSingleTimeExecution = singleTimeExecution;
	        setDuration(duration_frames_seconds, duration_mode);
	    }
	    
	    
	     /// <summary> provides mechanism of release animation state.
	    /// 
	    /// Override this method and release any resources which are
	    /// allocated by animation alone. 
	    /// 
	    /// </summary>
	    /// <returns> Runnable which
	    /// Run () method predefines what to do with images on next repaint
	    /// 
	    /// </returns>
	    public virtual Runnable release()
	    {
	        // Returns itself so the caller can run it on the next repaint cycle.
	        mRepaintCounter = 0;
	        mBgImage = null;
	        mAlive = false;

	        return this;
	    }
	    
	    /// <summary> draws 1 final frame,
	    /// and then releases resources and dies
	    /// 
	    /// </summary>
	    /// <returns> Runnable which
	    /// Run () method predefines what to do with images on next repaint
	    /// 
	    /// </returns>
	    public virtual Runnable release(Graphics g)
	    {
	        try
	        {
	            // Draws the final frame before releasing; a failure there is logged so the release
	            // still happens.
	            draw(g);
	        }
	        catch (System.Exception t)
	        {
	            t.printStackTrace();
	        }
	        
	        return release();
	    }

	    /// <summary>This method is used for predicting animation is probably alive.
	    /// 
	    /// It needs to be overriden by child classes, and
	    /// contain fields like duration, ended, progess or similar.
	    /// 
	    /// </summary>
	    /// <returns> true if this animation is active
	    /// </returns>
	    public virtual bool isAlive()
	    {
	        return mAlive;
	    }

	    public virtual void  stopRendering()
	    {
	        mStopRendering = true;
	    }

	    /// <summary> Time in which animation need to end (ms/frames) or -1 for infinite animations.
	    /// 
	    /// This methods sets how long animation is displayed. There
	    /// is two ways to measure animation length as for the parameters.
	    /// 
	    /// You can decide to measure animation by number of rendered animation frames. That
	    /// is suitable for animations that need to be rendered by possible limit of frames
	    /// or if animation is highly depended by CPU if is need to simulate more details become
	    /// of faster hardware.
	    /// 
	    /// Another mode is animation that is depended on fixed time. In this moment you must count
	    /// with different FPS on different system in that animation will put a constant load on system.
	    /// 
	    /// On slow systems, animation will be quick, on fast systems it will be slow or on same
	    /// with guaranted minimal fps like ProgressAnimation.
	    ///
	    /// </summary>
	    /// <param name="frames_or_ms"> number of frames or ms to display animation
	    /// </param>
	    /// <param name="mode">  If animation measures by speed (MODE_DURATION_FRAMES) or by time (MODE_DURATION_MILLISECONDS) 
	    /// </param>
	    public virtual void  setDuration(int frames_or_ms, int mode)
	    {
	        mDurationMode = mode;
	        mDurationCur = 0;
	        
	        if (mDurationMode == MODE_DURATION_MILLISECONDS)
	        {
	            mDurationExp = (int) frames_or_ms;
	            // -1 marks that the start time is not taken yet; render stores the clock at the
	            // first frame, so the time before the first render does not count.
	            mDurationCur = - 1;
	        }
	        else
	        {
	            mDurationExp = (int) frames_or_ms;
	        }
	    }
	    
	    
	    public static long time()
	    {
	        return SystemJava.currentTimeMillis();
	    }

	    public virtual long getTime()
	    {
	        return mPtime;
	    }
	    
	    /// <summary> Render next animation state
	    /// 
	    /// This method renders next state of animation
	    /// return a instance of Runnable which contains things
	    /// wich must be released within next repaint cycle
	    /// 
	    /// </summary>
	    /// <param name="g">graphics to paint animation
	    /// 
	    /// </param>
	    /// <returns> (Runnable) instance, or null if nothing need to be done
	    /// </returns>
	    public virtual Runnable render(Graphics g)
	    {
	        // Each render pays back one repaint request made by run.
	        if (mRepaintCounter > 0)
	        {
	            mRepaintCounter--;
	        }
	        
	        if (mDurationMode == MODE_DURATION_FRAMES)
	        {
	            mDurationCur ++;
	        }
	        else if (mDurationMode == MODE_DURATION_MILLISECONDS)
	        {
	            if (mDurationCur < 0)
	            {
	                mDurationCur = time();
	            }
	        }

	        if (mDurationMode == MODE_DIRECT)
	        {
	            try
	            {
	                draw(g);
	            }
	            catch (System.Exception t)
	            {
	                t.printStackTrace();
	            }
	            
	            return (null);
	        }
	        
	        try
	        {
	            draw(g);
	        }
	        catch (System.Exception t)
	        {
	            t.printStackTrace();
	        }

	        // Sleeps only the part of mDelay not already used since the last frame, so the frame
	        // rate stays near one frame per mDelay ms.
	        long diff = (long) mDelay - (time() - mPtime);
	        if (diff > 0)
	        {
	            try
	            {
	                Thread.sleep(diff);
	            }
	            catch (Exception)
	            {
	            }
	        }
	        
	        mPtime = time();
	        return this;
	    }
	    
	    
	    public virtual Graphics initBg()
	    {
	        Graphics g = null;
	        
	        if (! mCanvas.hasBg())
	        {
	            g = GuiMaster.hasTransformedView() ? initBgImage(mCanvas.getScreenWidth(), mCanvas.getScreenHeight()) 
	                : initBgImage();
	        }
	        
	        return g;
	    }
	    
	    
	    /// <summary>
	    /// Inits bg image which is used for paint surface. This surface contains also
	    /// clipped area for actual animation.
	    /// Animation bg is initiated with dimensions mX-mBorder, mY-mBorder, mW+mBorder*2, mH+mBorder*2.
	    /// 
	    /// Bg image should allow touchscreen controls to draw over image without border.
	    /// 
	    /// Animation works only with constant dim's, if any of dimensions is zero, there is no possibility
	    /// to produce bg image!!!
	    ///
	    /// </summary>
	    public virtual Graphics initBgImage()
	    {
	        mBgImageFullSize = false;
	        
	        // A zero-sized area or an animation without a background needs no image; null tells
	        // the caller there is nothing to paint into.
	        if (mWidth == 0 || mHeight == 0 || ! needBg())
	        {
	            return null;
	        }
	        
	        mBgImage = GraphicsImage.createImage(mWidth + mBorder * 2, mHeight + mBorder * 2, false);
	        Graphics bgg = mBgImage.getGraphics();
	        
	        // Moves the origin so that screen coordinates drawn into the graphics land inside the
	        // smaller image, which covers the animation area plus border.
	        int pos_x = - (mX - mBorder) - bgg.getTranslateX();
	        int pos_y = - (mY - mBorder) - bgg.getTranslateY();
	        
	        bgg.translate(pos_x, pos_y);
	        
	        return bgg;
	    }
	    
	    
	    public virtual Graphics initBgImage(int width, int height)
	    {
	        mBgImageFullSize = true;
	        
	        if (width == 0 || height == 0 || ! needBg())
	        {
	            return null;
	        }
	        
	        mBgImage = GraphicsImage.createImage(width, height, false);
	        Graphics bgg = mBgImage.getGraphics();
	        
	        return bgg;
	    }
	    
	    public virtual Image getBgImage()
	    {
	        return mBgImage;
	    }

	    public virtual int getDuration()
	    {
	        if (mDurationMode == MODE_DURATION_MILLISECONDS)
	        {
	            if (mDurationCur < 0)
	            {
	                // Before the first render no time has passed, so progress stays at 0.
	                return 0;
	            }

	            return (int) (time() - mDurationCur);
	        }
	        
	        return (int) mDurationCur;
	    }

	    public virtual int getRemainingDuration()
	    {
	        int dur = mDurationExp - getDuration();
	        return dur;
	    }
	    
	    public virtual float getAccelerateDecelerateInterpolator(float input)
	    {
	        return - 1f;
	    }
	    
	    public virtual float getAccelerationInterpolation(float t)
	    {
	        return - 1f;
	    }

	    /// <summary>
	    /// Maps t from 0 to 1 onto a smooth ease-in-out curve: t=0 gives 0, t=0.5 gives 0.5, t=1
	    /// gives 1.
	    /// </summary>
	    public static double cosAcceleration(double t)
	    {
	        double pi = (double) System.Math.PI;
	        double angle = - pi + pi * t * 1;
	        return (MathJava.cos(angle) + 1) / (double) 2;
	    }

	    public virtual double getProgressCos()
	    {
	        if (mOnce)
	        {
	            return 1.0d;
	        }
	        
	        double s = cosAcceleration(getProgress());
	        return s;
	    }

	    /// <summary>
	    /// Vraci progres animace ve floatu 0 - 1
	    /// 1 se vraci prekrocenim casu, je to pojistka
	    /// </summary>
	    public virtual double getProgress()
	    {
	        if (mOnce)
	        {
	            return 1.0d;
	        }
	        
	        // Capped at 1 so an overrun frame does not go past the end position.
	        double f = (double) ((double) getDuration()/(double) mDurationExp);
	        
	        //konec animace (je to pojistka)
	        if (f > 1f)
	        {
	            f = (double) 1;
	        }
	        return f;
	    }
	    
	    
	    
	    /// <summary>returns true if animation didnt end.
	    /// also this call updates isAlive state directly
	    /// 
	    /// This method contains procedural part of animation -
	    /// incrementing of counters, releasing images, ending animation etc.
	    /// 
	    /// if you use default type animation (MODE_DURATION_FRAMES), there is nothing
	    /// to do. On the other hand, for tracking or some procedy animations you
	    /// can calculate time of animation and stop it with isAlive (false).
	    /// 
	    /// isAlive should be set also when there is no more things for paint, for example
	    /// unusual animations which are uncontrolled by other methods.
	    /// 
	    /// for time specific animations, this method must check animation by TIME!
	    /// 
	    /// </summary>
	    /// <returns> true if animation has more time, or paint in any way
	    /// </returns>
	    public virtual bool hasFrame()
	    {
	        if (mStopRendering)
	        {
	            mAlive = false;
	            return mAlive;
	        }
	        
	        bool cancontinue = mDurationExp < 0 || getDuration() < mDurationExp;
	        
	        // In millisecond mode time may run out between frames, so one more frame is allowed
	        // with progress forced to 1; this makes sure the final position is drawn.
	        if (! cancontinue && ! mOnce)
	        {
	            if (mDurationMode == MODE_DURATION_MILLISECONDS)
	            {
	                mOnce = true;
	                cancontinue = true;
	            }
	        }
	        
	        mAlive = cancontinue;
	        
	        return cancontinue;
	    }
	    
	    
	    /// <summary> Draw animation frame
	    /// 
	    /// 
	    /// </summary>
	    /// <param name="g">
	    /// 
	    /// </param>
	    public virtual void  draw(Graphics g)
	    {
	        if (g != null)
	        {
	            if (mBgImage != null)
	            {
	                if (mBgImageFullSize)
	                {
	                    g.drawImage(mBgImage, 0, 0, 0);
	                }
	                else
	                {
	                    g.drawImage(mBgImage, mX - mBorder, mY - mBorder, 0);
	                }
	            }
	        }
	    }

	    public virtual void  paint(Graphics g)
	    {
	    }

	    public virtual int getClipX()
	    {
	        return mX - mBorder;
	    }

	    public virtual int getClipY()
	    {
	        return mY - mBorder;
	    }

	    public virtual int getClipW()
	    {
	        return mWidth + mBorder * 2;
	    }

	    public virtual int getClipH()
	    {
	        return mHeight + mBorder * 2;
	    }
	    
	    //----------------------------------------- RUN -------------------------------------
	    
	    /// <summary> A runanble for making drawing effects
	    /// 
	    /// 
	    /// </summary>
	    
	    public virtual void  run()
	    {
	        if (mCanvas == null)
	        {
	            return ;
	        }
	        
	        
	        int clip_x = getClipX();
	        int clip_y = getClipY();
	        int clip_w = getClipW();
	        int clip_h = getClipH();

	        if (mSingleTimeExecution)
	        {
	            // Repaints only the animation area when it is valid and the animation is alive;
	            // otherwise the whole animation is repainted.
	            if (mForceFullRepaint == false && clip_x >= 0 && clip_y >= 0 && clip_w > 0 && clip_h > 0 && mAlive)
	            {
	                mCanvas.repaint(clip_x, clip_y, clip_w, clip_h);
	            }
	            else
	            {
	                mCanvas.repaintAnim();
	            }
	            
	            mRepaintCounter++;
	            return ;
	        }
	        
	        // In continuous mode the thread renders frames until hasFrame ends, then releases the
	        // resources.
	        while (hasFrame())
	        {
	            render(null);
	            
	            mRepaintCounter ++;
	        }
	        release();
	    }

	    //--------------------------POINTERS-----------------------------------
	    /// <summary> Pointer handlers</summary>
	    
	    public virtual void  pointerGesture(int gesture)
	    {
	    }
	    
	    /// <summary> Method which is called when mouse is pressed on screen</summary>
	    /// <param name="x">Mouse coord x
	    /// </param>
	    /// <param name="y">Mouse coord y
	    /// </param>
	    
	    public virtual void  pointerPressed(int x, int y)
	    {
	    }
	    
	    public virtual void  pointerReleased(int x, int y)
	    {
	    }

	    public virtual void  pointerDragged(int x, int y)
	    {
	    }
	    
	    public virtual void  pointerPressed(int x1, int y1, int x2, int y2)
	    {
	    }
	    
	    public virtual void  pointerReleased(int x1, int y1, int x2, int y2)
	    {
	    }
	    
	    public virtual void  pointerDragged(int x1, int y1, int x2, int y2)
	    {
	    }
	    
	    /// <summary> Key handlers</summary>
		public virtual bool keyCodePressed(int k)
	    {
	        return false;
	    }
	    
	    /// <summary> Predicts that animation is not full screen and needs bg layer to be drawed</summary>
	    /// <returns> true/false if animation is over layered layer
	    /// </returns>
	    public virtual bool needBg()
	    {
	        return true;
	    }
	    
	    /// <summary> Defines that animation needs dragging (reaction when screen is dragged)!!</summary>
	    
	    public virtual void  setDragging(bool _drag)
	    {
	        this.mDragEnabled = _drag;
	    }

	    public virtual bool needDragged()
	    {
	        return this.mDragEnabled;
	    }
	    
	    public override string ToString()
	    {
	        return "Alive = " + mAlive + "mStopRendering = " + mStopRendering;
	    }
	}
	
}
