using System;
using System.Collections.Generic;
using System.Threading;
using javax.microedition.lcdui;

namespace pelvabex.gui
{
	/// <summary>
	/// The one full-screen canvas of the program. It stacks the CanvasLayers by their z position
	/// (getLayerZPosition; among equal positions the one added later lies above) and paints them
	/// from the bottom up. Keys and pointer events go to the layers from the top down until one
	/// takes the event (returns true). A running animation (setAnimation) is painted over the
	/// layers, or over its own snapshot of them, frame by frame from its own thread; while it
	/// runs with mSuppressKeyAndMouseEventsWhenRunning it gets the events instead of the layers.
	/// Key codes become the program's game actions: fire 1, up 2, down 3, left 4, right 8.
	/// </summary>
	public class LayerCanvas : onyx.microedition.lcdui.CanvasEx, Paintable
	{
		public const int ACTION_FIRE = 1;
		public const int ACTION_UP = 2;
		public const int ACTION_DOWN = 3;
		public const int ACTION_LEFT = 4;
		public const int ACTION_RIGHT = 8;

		public List<CanvasLayer> mLayers = new List<CanvasLayer>();
		public Animation mAnimationRunning;
		public ICanvasLayer mAnimationLayer;
		public TouchSpeedCalculator mTouchSpeedCalculator;
		public int mLastPointerPressedLocationX;
		public int mLastPointerPressedLocationY;
		public int mScreenWidth;
		public int mScreenHeight;
		public bool mNewScreenSize;
		public bool mLayersSized;

		public LayerCanvas()
		{
			setFullScreenMode(GuiMaster.FULL_DISPLAY);
			mTouchSpeedCalculator = new TouchSpeedCalculator(this);
			mScreenWidth = getWidth();
			mScreenHeight = getHeight();
		}

		// ---- layers

		/// <summary>
		/// Adds the layer at its z position (a layer already there stays where it is). The layers
		/// get their size at the canvas's first paint and when its size changes, not when added.
		/// </summary>
		public virtual void addLayer(CanvasLayer layer)
		{
			lock (mLayers)
			{
				if (mLayers.Contains(layer))
				{
					return;
				}
				int z = layer.getLayerZPosition();
				int i = mLayers.Count;
				while (i > 0 && mLayers[i - 1].getLayerZPosition() > z)
				{
					i--;
				}
				mLayers.Insert(i, layer);
			}
		}

		public virtual void removeLayer(CanvasLayer layer)
		{
			lock (mLayers)
			{
				mLayers.Remove(layer);
			}
		}

		public virtual bool contains(CanvasLayer layer)
		{
			lock (mLayers)
			{
				return mLayers.Contains(layer);
			}
		}

		public virtual CanvasLayer getTopLayer()
		{
			lock (mLayers)
			{
				return mLayers.Count == 0 ? null : mLayers[mLayers.Count - 1];
			}
		}

		/// <summary>
		/// The layers from the bottom up.
		/// </summary>
		public virtual CanvasLayer[] getLayers()
		{
			lock (mLayers)
			{
				return mLayers.ToArray();
			}
		}

		public virtual bool hasVisibleWmList()
		{
			foreach (CanvasLayer l in getLayers())
			{
				if (l is WmList)
				{
					return true;
				}
			}
			return false;
		}

		public virtual bool isVisible()
		{
			return isShown();
		}

		// ---- painting

		public override void paint(Graphics g)
		{
			int w = getWidth();
			int h = getHeight();
			if (w != mScreenWidth || h != mScreenHeight || !mLayersSized)
			{
				mLayersSized = true;
				mScreenWidth = w;
				mScreenHeight = h;
				mNewScreenSize = true;
				foreach (CanvasLayer l in getLayers())
				{
					l.initSize();
				}
				mNewScreenSize = false;
			}
			onPaint(g);
		}

		/// <summary>
		/// Paints the layers and, over them, the frame of the running animation (an animation with
		/// a full-screen snapshot paints the snapshot instead of the layers).
		/// </summary>
		public virtual void onPaint(Graphics g)
		{
			Animation anim = mAnimationRunning;
			if (anim == null || anim.getBgImage() == null || !anim.mBgImageFullSize)
			{
				paintLayers(g);
			}
			if (anim != null)
			{
				anim.render(g);
			}
		}

		public virtual void paintLayers(Graphics g)
		{
			foreach (CanvasLayer l in getLayers())
			{
				int cx = g.getClipX(), cy = g.getClipY(), cw = g.getClipWidth(), ch = g.getClipHeight();
				try
				{
					l.paint(g);
				}
				catch (Exception e)
				{
					pelvabex.util.Log.logErrorNoUi("LayerCanvas.paint " + l, e);
				}
				g.setClip(cx, cy, cw, ch);
			}
		}

		/// <summary>
		/// Whether what was painted stays on the screen between frames; it does not here, every
		/// frame is painted whole.
		/// </summary>
		public virtual bool hasBg()
		{
			return false;
		}

		/// <summary>
		/// No native view stands behind this display: the layers paint through the canvas.
		/// </summary>
		public virtual bool isView()
		{
			return false;
		}

		public virtual int getScreenWidth()
		{
			return mScreenWidth;
		}

		public virtual int getScreenHeight()
		{
			return mScreenHeight;
		}

		public virtual void repaintAnim()
		{
			repaint();
		}

		public virtual void repaintSerially()
		{
			GuiMaster.callSerially(new RepaintTask(this));
		}

		public class RepaintTask : java.lang.ObjectJava, java.lang.Runnable
		{
			public LayerCanvas mCanvas;

			public RepaintTask(LayerCanvas canvas)
			{
				mCanvas = canvas;
			}

			public virtual void run()
			{
				mCanvas.repaint();
			}
		}

		// ---- animation

		public virtual void setAnimation(object a)
		{
			setAnimation(a, null);
		}

		/// <summary>
		/// Starts the animation (null stops the running one): it takes a snapshot of the layers
		/// when it needs one, then its thread shows frame after frame while it has frames.
		/// </summary>
		public virtual void setAnimation(object a, ICanvasLayer layer)
		{
			stopAnimation();
			Animation anim = a as Animation;
			if (anim == null)
			{
				return;
			}
			anim.setCanvas(this);
			Graphics bg = anim.initBg();
			if (bg != null)
			{
				paintLayers(bg);
			}
			anim.mAlive = true;
			mAnimationLayer = layer;
			mAnimationRunning = anim;
			Thread t = new Thread(delegate() { runAnimation(anim); });
			t.IsBackground = true;
			t.Name = "Animation";
			t.Start();
		}

		public virtual void runAnimation(Animation anim)
		{
			try
			{
				while (mAnimationRunning == anim && anim.hasFrame())
				{
					if (anim.mSingleTimeExecution)
					{
						anim.run();
						serviceRepaints();
						// Painting draws the frame and waits out its delay; without a screen the
						// delay is kept here.
						if (!isShown())
						{
							Thread.Sleep(Math.Max(1, anim.mDelay));
						}
					}
					else
					{
						anim.run();
						break;
					}
				}
			}
			catch (Exception e)
			{
				pelvabex.util.Log.logErrorNoUi("LayerCanvas.animation", e);
			}
			finally
			{
				lock (mLayers)
				{
					if (mAnimationRunning == anim)
					{
						mAnimationRunning = null;
						mAnimationLayer = null;
					}
				}
				anim.release();
				repaint();
			}
		}

		public virtual object getCurrentAnimation()
		{
			return mAnimationRunning;
		}

		public virtual bool isAnimationRunning()
		{
			Animation a = mAnimationRunning;
			return a != null && a.isAlive();
		}

		/// <summary>
		/// True while the running animation takes the keys and pointer events.
		/// </summary>
		public virtual bool isAnimationExclusive()
		{
			Animation a = mAnimationRunning;
			return a != null && a.mSuppressKeyAndMouseEventsWhenRunning;
		}

		public virtual void stopAnimation()
		{
			Animation a;
			lock (mLayers)
			{
				a = mAnimationRunning;
				mAnimationRunning = null;
				mAnimationLayer = null;
			}
			if (a != null)
			{
				a.stopRendering();
				repaint();
			}
		}

		// ---- input

		public override int getGameAction(int keyCode)
		{
			switch (base.getGameAction(keyCode))
			{
				case Canvas.FIRE:
					return ACTION_FIRE;
				case Canvas.UP:
					return ACTION_UP;
				case Canvas.DOWN:
					return ACTION_DOWN;
				case Canvas.LEFT:
					return ACTION_LEFT;
				case Canvas.RIGHT:
					return ACTION_RIGHT;
			}
			return 0;
		}

		/// <summary>
		/// The layers from the top down.
		/// </summary>
		public virtual CanvasLayer[] getLayersTopDown()
		{
			CanvasLayer[] l = getLayers();
			Array.Reverse(l);
			return l;
		}

		public override void keyPressed(int keyCode)
		{
			Animation a = mAnimationRunning;
			if (a != null && a.keyCodePressed(keyCode))
			{
				return;
			}
			if (isAnimationExclusive())
			{
				return;
			}
			foreach (CanvasLayer l in getLayersTopDown())
			{
				if (l.keyPressed(keyCode))
				{
					break;
				}
			}
		}

		public override void keyRepeated(int keyCode)
		{
			if (isAnimationExclusive())
			{
				return;
			}
			foreach (CanvasLayer l in getLayersTopDown())
			{
				if (l.keyRepeated(keyCode))
				{
					break;
				}
			}
		}

		public override void keyReleased(int keyCode)
		{
			if (isAnimationExclusive())
			{
				return;
			}
			foreach (CanvasLayer l in getLayersTopDown())
			{
				if (l.keyReleased(keyCode))
				{
					break;
				}
			}
		}

		public override void pointerPressed(int x, int y)
		{
			mLastPointerPressedLocationX = x;
			mLastPointerPressedLocationY = y;
			mTouchSpeedCalculator.pointerPressed(x, y);
			Animation a = mAnimationRunning;
			if (a != null && a.mSuppressKeyAndMouseEventsWhenRunning)
			{
				a.pointerPressed(x, y);
				return;
			}
			foreach (CanvasLayer l in getLayersTopDown())
			{
				if (l.pointerPressed(x, y))
				{
					break;
				}
			}
		}

		public override void pointerDragged(int x, int y)
		{
			mTouchSpeedCalculator.pointerDragged(x, y);
			Animation a = mAnimationRunning;
			if (a != null && a.mSuppressKeyAndMouseEventsWhenRunning)
			{
				a.pointerDragged(x, y);
				return;
			}
			foreach (CanvasLayer l in getLayersTopDown())
			{
				if (l.pointerDragged(x, y))
				{
					break;
				}
			}
		}

		public override void pointerReleased(int x, int y)
		{
			mTouchSpeedCalculator.pointerReleased(x, y);
			Animation a = mAnimationRunning;
			if (a != null && a.mSuppressKeyAndMouseEventsWhenRunning)
			{
				a.pointerReleased(x, y);
				return;
			}
			foreach (CanvasLayer l in getLayersTopDown())
			{
				if (l.pointerReleased(x, y))
				{
					break;
				}
			}
		}

		public override void showNotify()
		{
			repaint();
		}
	}
}
