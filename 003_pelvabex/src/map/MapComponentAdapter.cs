/*
 * Keeps one viewport over a pixel map that all map components share: screen size and center, map
 * size, the view's top-left anchor and its edge offsets live in static fields, and each
 * constructed instance joins a static registry. The three-argument static init sets screen and map
 * geometry, then calls initSize() on each registered component. setLocation turns a requested
 * center point into an anchor and offsets, and setAnchor stores the anchor and calls
 * anchorChanged. anchorChanged copies the anchor and offsets into each other enabled component
 * whose useMapAnchor returns true, then calls its initAnchor. transform and transformXY map screen
 * points through the compass orientation and the integer scale.
 */
using System;
using java.util;
using javax.microedition.lcdui;
using pelvabex.gui;
using pelvabex.location;
using pelvabex.util;

namespace pelvabex.map
{
	/// <summary>
	/// Subclasses supply draw, keyAction, getTxt and setDrawingScale; the other members default to
	/// doing nothing, reporting no location, mode -1 and not loading.
	/// </summary>
	public abstract class MapComponentAdapter : java.lang.ObjectJava, MapComponent, pelvabex.gui.Component
	{
		/// <summary>
		/// Stores the host, creates the shared registry if none exists and adds this instance; the
		/// contains check keeps a component from being registered twice. Unlike the other
		/// constructor it leaves screen and map geometry untouched.
		/// </summary>
		protected MapComponentAdapter(IMapComponentHost mapComponentHost)
		{
			this.initMembers();
			this.mMapComponentHost = mapComponentHost;
			// Create host array on demand
			if (mMapComponentAdapters == null)
			{
				mMapComponentAdapters = new Vector();
			}
			// Add this one
			if (!mMapComponentAdapters.contains(this))
			{
				mMapComponentAdapters.addElement(this);
			}
		}

		/// <summary>
		/// Takes the map size from desc through the static init with zero width and height, which
		/// keeps the current screen size, creates the registry if needed and calls initSize() on
		/// the components registered so far; this instance is added only afterwards, so its own
		/// initSize() is not called here.
		/// </summary>
		protected MapComponentAdapter(IMapComponentHost mapComponentHost,
				MapDescriptor desc)
		{
			this.initMembers();
			this.mMapComponentHost = mapComponentHost;
			init(0, 0, desc);
			// Add thisone
			if (!mMapComponentAdapters.contains(this))
			{
				mMapComponentAdapters.addElement(this);
			}
		}

		private void initMembers()
		{
			this.mScale = 1; // No scaling
			this.mGraphicsScaleAdapter = null;
		}

		/// <summary>
		/// Returns g itself until setDrawingScaleImpl has created the scale adapter; after that
		/// each call points this instance's one adapter at g, so the returned view is only valid
		/// for the graphics passed last.
		/// </summary>
		public virtual Graphics getScaledGraphics(Graphics g)
		{
			if (mGraphicsScaleAdapter == null)
			{
				return g;
			}

			mGraphicsScaleAdapter.setTargetGraphics(g);
			return mGraphicsScaleAdapter.asGraphics();
		}

		/// <summary>
		/// Creates the adapter on the first call and reuses it; once it exists, getScaledGraphics
		/// wraps graphics even if the factor is set back to 1.
		/// </summary>
		public virtual void setDrawingScaleImpl(float scale)
		{
			if (mGraphicsScaleAdapter == null)
			{
				mGraphicsScaleAdapter = new onyx.microedition.lcdui.GraphicsScaleAdapter();
			}
			mGraphicsScaleAdapter.ScaleFactor = scale;
		}

		public virtual float getDrawingScaleImpl()
		{
			if (mGraphicsScaleAdapter == null)
			{
				return 1f;
			}
			return mGraphicsScaleAdapter.ScaleFactor;
		}

		public virtual bool useMapAnchor()
		{
			return false;
		}

		public virtual void setMode(int mode, int value)
		{
		}

		public virtual int getMode(int mode)
		{
			return -1;
		}

		/// <summary>
		/// Reads the static offsets, so all components get the same answer; setLocation makes them
		/// nonzero at the top or left map edge or when a navigation offset applies.
		/// </summary>
		public virtual bool hasOffset()
		{
			// True when either offset is nonzero.
			return mYOffset != 0 || mXOffset != 0;
		}

		public virtual bool isLoading()
		{
			return false;
		}

		public virtual void initSize()
		{

		}

		/// <summary>
		/// Sets only the screen size and the pixel distance mDIST, 1/50 of the shorter side but at
		/// least 6: 240x320 gives max(6, 4) = 6 and 480x800 gives 9. Centers and mOffset keep their
		/// old values.
		/// </summary>
		public static void init(int w, int h)
		{
			mHeight = h;
			mWidth = w;
			int ww = Math.Min(w, h);
			mDIST = Math.Max(6, ww / 50);
		}

		/// <summary>
		/// Forwards to the static init, so the new size applies to all components, not only this
		/// one.
		/// </summary>
		public virtual void initSize(int width, int height)
		{
			init(width, height);
		}

		public virtual void setMap(MapDescriptor desc)
		{
			mDesc = desc;
		}

		/// <summary>
		/// Applies new screen and map geometry to the shared state, then lets each registered
		/// component react through initSize(); null entries are skipped.
		/// </summary>
		public static void init(int width, int height, MapDescriptor desc)
		{
			if (mMapComponentAdapters == null)
			{
				mMapComponentAdapters = new Vector();
			}

			// A zero width or height keeps the previous screen geometry. For 240x320 the centers
			// become 120 and 160, and mOffset, half the difference of the sides, becomes 40.
			if (width != 0 && height != 0)
			{
				mWidth = width;
				mHeight = height;
				mXCenter = width / 2;
				mYCenter = height / 2;
				mOffset = mHeight > mWidth ? (mHeight - mWidth) / 2 : (mWidth - mHeight) / 2;
			}

			// A null desc keeps the previous map size; otherwise each map side is raised to at
			// least the screen side, so a 200-wide map on a 240-wide screen counts as 240 wide.
			if (desc != null)
			{
				mMapHeight = desc.mMapHeight < mHeight ? mHeight : desc.mMapHeight;
				mMapWidth = desc.mMapWidth < mWidth ? mWidth : desc.mMapWidth;
			}

			int len = mMapComponentAdapters.size();

			for (int i = 0; i < len; i++)
			{
				MapComponentAdapter element = (MapComponentAdapter) mMapComponentAdapters
				    .elementAt(i);
				if (element != null)
				{
					element.initSize();
				}
			}
		}

		/// <summary>
		/// Empties and drops the registry and forgets the descriptor; the next constructor creates
		/// a fresh registry. Does nothing when no registry exists.
		/// </summary>
		public static void initStatic()
		{
			if (mMapComponentAdapters != null)
			{
				mMapComponentAdapters.removeAllElements();
				mMapComponentAdapters = null;
				mDesc = null;
			}
		}

		/// <summary>
		/// Resets each registered component to scale 1; expects the registry to exist, as a
		/// constructor or the three-argument init creates it.
		/// </summary>
		public static void initScale()
		{
			int size = mMapComponentAdapters.size();
			for (int i = 0; i < size; i++)
			{
				((MapComponentAdapter) mMapComponentAdapters.elementAt(i)).setScale(1);
			}
		}

		/// <summary>
		/// True as soon as one registered component has a scale above 1; same registry precondition
		/// as initScale.
		/// </summary>
		public static bool hasScaleComponent()
		{
			int size = mMapComponentAdapters.size();
			for (int i = 0; i < size; i++)
			{
				if (((MapComponentAdapter) mMapComponentAdapters.elementAt(i)).hasScale())
				{
					return true;
				}
			}
			return false;
		}

		public virtual void anchorChanged()
		{
			lock (this)
			{
				int size = mMapComponentAdapters == null ? 0 : mMapComponentAdapters.size();
				// While an exclusive animation runs on the layer canvas no component is updated;
				// with an empty or missing registry there is nothing to update anyway.
				if (size != 0 && GuiMaster.This != null && GuiMaster.This.mLayerCanvas.isAnimationExclusive() && GuiMaster.This.mLayerCanvas.isAnimationRunning())
				{
					return;
				}

				for (int i = 0; i < size; i++)
				{
					MapComponentAdapter mca = (MapComponentAdapter) mMapComponentAdapters.elementAt(i);
					// Only enabled components whose useMapAnchor returns true are touched, never
					// this one. The inequality check below also ends the chain of calls:
					// initAnchor calls setAnchor and so anchorChanged again, but by then the
					// copies match the shared values and are skipped.
					if (mca != this && mca.isEnabled() && mca.useMapAnchor())
					{
						// Optimize
						if (mXAnchor != mca.mX || mYAnchor != mca.mY || mXOffset != mca.mXOff || mYOffset != mca.mYOff)
						{
							mca.mX = mXAnchor;
							mca.mY = mYAnchor;
							mca.mXOff = mXOffset;
							mca.mYOff = mYOffset;
							mca.initAnchor();
						}
					}
				}
			}
		}

		public virtual Coordinate getLocation()
		{
			return null;
		}

		public virtual int[] getLocationPixel()
		{
			return null;
		}

		public virtual int[] setLocation(Coordinate point)
		{
			return null;
		}

		/// <summary>
		/// Centers the view on map pixel (x, y): the point is clamped into 0..map size, the anchor
		/// is the point minus the screen center, and where it falls before the top or left edge it
		/// is pinned to 0 and the overshoot kept as an offset. On 240x320 with a 1000x1000 map and
		/// mQuatTiled off, (50, 500) gives xAnchor -70, yAnchor 340, view anchor (0, 340), mXOffset
		/// -70, and getXLocation returns 0 + 120 - 70 = 50. Returns what setAnchor returns.
		/// </summary>
		public virtual bool setLocation(int x, int y, bool useId)
		{
			lock (this)
			{
				if (x < 0)
				{
					x = 0;
				}
				if (y < 0)
				{
					y = 0;
				}
				// mXEnd and mYEnd record whether the point lay beyond the right or bottom map edge
				// before clamping.
				mXEnd = x > mMapWidth;
				if (mXEnd)
				{
					x = mMapWidth;
				}
				mYEnd = y > mMapHeight;
				if (mYEnd)
				{
					y = mMapHeight;
				}

				int xAnchor = x - mXCenter;
				int yAnchor = y - mYCenter;
				int rightBorder = x + mXCenter;
				int bottomBorder = y + mYCenter;
				int xViewAnchor = -1;
				int yViewAnchor = 0;
				int xMapSize = mMapWidth;
				int yMapSize = mMapHeight;
				int xModOffset = 0;
				int yModOffset = 0;
				int xScrSize = mWidth;
				int yScrSize = mHeight;

				// With mQuatTiled the longer screen axis loses mOffset from its usable map size,
				// and mOffset is also subtracted from a negative offset on that axis; the location
				// getters add it back.
				if (mQuatTiled)
				{
					if (mHeight > mWidth)
					{
						xMapSize -= mOffset;
						xScrSize = yScrSize;
						xModOffset = mOffset;
					}
					else
					{
						yMapSize -= mOffset;
						yScrSize = xScrSize;
						yModOffset = mOffset;
					}
				}

				// Center inside the usable map: the anchor is used as is and offsets are zero
				// unless mNavYOffset is set; then the orientation picks axis and sign
				// (ORIENTATION_360: y = -mNavYOffset, 7: x = -mNavYOffset, 5: y = +mNavYOffset, 6:
				// x = +mNavYOffset, others: none).
				if (xAnchor >= 0 && yAnchor >= 0 && rightBorder <= xMapSize && bottomBorder <= yMapSize)
				{
					xViewAnchor = xAnchor;
					yViewAnchor = yAnchor;
					if (mNavYOffset != 0)
					{
						int orientation = Compass.getOrientation();
						switch (orientation)
						{
							case Compass.ORIENTATION_360:
							{
								mXOffset = 0;
								mYOffset = -mNavYOffset;
								break;
							}
							case 7:
							{
								mXOffset = -mNavYOffset;
								mYOffset = 0;
								break;
							}
							case 5:
							{
								mXOffset = 0;
								mYOffset = mNavYOffset;
								break;
							}
							case 6:
							{
								mXOffset = mNavYOffset;
								mYOffset = 0;
								break;
							}
							default:
							{
								mXOffset = 0;
								mYOffset = 0;
								break;
							}
						}
					}
					else
					{
						mXOffset = 0;
						mYOffset = 0;
					}
				}
				else if (xAnchor < 0 && yAnchor < 0)
				{
					// Both axes before the top-left corner: the view is pinned at (0, 0) and both
					// overshoots become offsets; the next two branches do this for one axis.
					xViewAnchor = 0;
					yViewAnchor = 0;
					mXOffset = xAnchor - xModOffset;
					mYOffset = yAnchor - yModOffset;
				}
				else if (xAnchor < 0)
				{
					xViewAnchor = 0;
					yViewAnchor = yAnchor;
					mXOffset = xAnchor - xModOffset;
					mYOffset = 0;
				}
				else if (yAnchor < 0)
				{
					xViewAnchor = xAnchor;
					yViewAnchor = 0;
					mYOffset = yAnchor - yModOffset;
					mXOffset = 0;
				}
				else
				{
					// Reached when neither anchor is negative but the view would pass the right or
					// bottom edge: the anchor is kept and no offset, not even mNavYOffset, is
					// applied.
					xViewAnchor = xAnchor;
					yViewAnchor = yAnchor;
					mXOffset = 0;
					mYOffset = 0;
				}

				// mCurLocId is the XOR of the view anchor, e.g. (0, 340) gives 340; refreshed only
				// when useId is true.
				if (useId)
				{
					mCurLocId = xViewAnchor ^ yViewAnchor;
				}

				if (xViewAnchor != -1 && setAnchor(xViewAnchor, yViewAnchor))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Map x of the view center, inverting setLocation: anchor plus center plus offset. For a
		/// negative offset with mQuatTiled on a portrait screen mOffset is added back, since
		/// setLocation subtracted it.
		/// </summary>
		public virtual int getXLocation()
		{

			if (mXOffset == 0)
			{
				return mXAnchor + mXCenter;
			}
			else if (mXOffset < 0)
			{
				if (mHeight > mWidth && mQuatTiled)
				{
					return mXAnchor + mXCenter + mXOffset + mOffset;
				}
				else
				{
					return mXAnchor + mXCenter + mXOffset;
				}
			}
			return mXAnchor + mXCenter + mXOffset;
		}

		/// <summary>
		/// Mirror for y, where the mOffset correction applies to landscape screens with mQuatTiled.
		/// </summary>
		public virtual int getYLocation()
		{
			if (mYOffset == 0)
			{
				return mYAnchor + mYCenter;
			}
			else if (mYOffset < 0)
			{
				if (mHeight < mWidth && mQuatTiled)
				{
					return mYAnchor + mYCenter + mYOffset + mOffset;
				}
				else
				{
					return mYAnchor + mYCenter + mYOffset;
				}
			}
			return mYAnchor + mYCenter + mYOffset;
		}

		/// <summary>
		/// Returns this component's copy written by anchorChanged, not the shared mXOffset; stays 0
		/// until an update arrives.
		/// </summary>
		public virtual int getXOffset()
		{
			return mXOff;
		}

		public virtual int getYOffset()
		{
			return mYOff;
		}

		/// <summary>
		/// Reapplies the shared anchor through setAnchor, which propagates it again; an exception
		/// is logged without UI and not rethrown.
		/// </summary>
		public virtual void initAnchor()
		{
			lock (this)
			{
				try
				{
					setAnchor(mXAnchor, mYAnchor);
				}
				catch (Exception e)
				{
					Log.logErrorNoUi("setAnchor faild X:" + mXAnchor + ", Y:" + mYAnchor, e);
				}
			}
		}

		/// <summary>
		/// Writes the static anchor, so the view changes for all components, then propagates it.
		/// Overrides may return false, which setLocation passes on.
		/// </summary>
		public virtual bool setAnchor(int x, int y)
		{
			lock (this)
			{
				mXAnchor = x;
				mYAnchor = y;
				anchorChanged();
				return true;
			}
		}


		public virtual void setAnimation(Animation a)
		{
			GuiMaster.getInstance().mLayerCanvas.setAnimation(a);
		}

		/// <summary>
		/// Shared anchor corrected by the x offset; for a negative offset on a portrait screen
		/// mOffset is added back whether or not mQuatTiled is set, unlike getXLocation.
		/// </summary>
		public static int getXAnchor()
		{
			if (mXOffset == 0)
			{
				return mXAnchor;
			}
			else if (mXOffset < 0)
			{
				if (mHeight > mWidth)
				{
					return mXAnchor + mXOffset + mOffset;
				}
				else
				{
					return mXAnchor + mXOffset;
				}
			}
			return mXAnchor + mXOffset;
		}

		public static int getYAnchor()
		{
			if (mYOffset == 0)
			{
				return mYAnchor;
			}
			else if (mYOffset < 0)
			{
				if (mHeight <= mWidth)
				{
					return mYAnchor + mYOffset + mOffset;
				}
				else
				{
					return mYAnchor + mYOffset;
				}
			}
			return mYAnchor + mYOffset;
		}

		public virtual int getWidth()
		{
			return mMapWidth;
		}

		public virtual int getHeight()
		{
			return mMapHeight;
		}

		public virtual int getScreenWidth()
		{
			return mWidth;
		}

		public virtual int getScreenHeight()
		{
			return mHeight;
		}

		public abstract bool draw(Graphics g);

		public virtual bool pointerPressed(int x, int y)
		{
			return false;
		}

		public virtual bool pointerReleased(int x, int y)
		{
			return false;
		}

		public virtual bool pointerDragged(int x, int y)
		{
			return false;
		}

		public virtual void pointerPressed(int x1, int y1, int x2, int y2)
		{
			return;
		}

		public virtual void pointerReleased(int x1, int y1, int x2, int y2)
		{
			return;
		}

		public virtual void pointerDragged(int x1, int y1, int x2, int y2)
		{
			return;
		}

		public virtual void setEnabled(bool en)
		{
			mEnabled = en;
		}

		public virtual bool isEnabled()
		{
			return mEnabled;
		}

		public abstract int keyAction(int key, int key_code);

		public abstract string getTxt();

		public virtual int getTxtSlotNr()
		{
			return 0;
		}

		/// <summary>
		/// Values of 16 or more are ignored and the old scale stays; 1 or less turns scaling off in
		/// transformXY and hasScale.
		/// </summary>
		public virtual void setScale(int scale)
		{
			if (scale < 16)
			{
				this.mScale = scale;
			}
		}

		public virtual int getScale()
		{
			return mScale;
		}

		public virtual bool hasScale()
		{
			return this.mScale > 1;
		}

		public abstract bool setDrawingScale(float scale);

		// Transform for rotation screen
		public virtual bool transform(int[] xy)
		{
			// Converts a screen point in place, first for the orientation (only when
			// Compass.mUseOrientationOffset is set, otherwise treated as ORIENTATION_360 and left
			// alone), then for the scale.
			int x = xy[0];
			int y = xy[1];
			int orientation = Compass.mUseOrientationOffset ? Compass.getOrientation() : Compass.ORIENTATION_360;
			switch (orientation)
			{
				case Compass.ORIENTATION_360:
				{
					break;
				}
				case 7:
				{
					// On 240x320 with mOffset 40, (10, 20) becomes (320 - 20 - 40, 10 + 40) =
					// (260, 50); landscape screens shift by mOffset the other way.
					if (mHeight > mWidth)
					{
						xy[0] = mHeight - y - mOffset;
						xy[1] = x + mOffset;
					}
					else
					{
						xy[0] = mHeight - y + mOffset;
						xy[1] = x - mOffset;
					}
					break;
				}
				case 5: // flip
				{
					// (10, 20) on 240x320 becomes (230, 300).
					xy[0] = mWidth - x;
					xy[1] = mHeight - y;
					break;
				}
				case 6:
				{
					// Opposite turn to case 7: on 240x320 with mOffset 40, (10, 20) becomes (20 -
					// 40, 240 - 10 + 40) = (-20, 270).
					if (mHeight > mWidth)
					{
						xy[0] = y - mOffset;
						xy[1] = mWidth - x + mOffset;
					}
					else
					{
						xy[0] = y + mOffset;
						xy[1] = mWidth - x - mOffset;
					}
					break;
				}
			}
			// Scaling comes after rotation, around the screen center.
			if (mScale > 1)
			{
				xy[0] = transformXY(xy[0], mWidth);
				xy[1] = transformXY(xy[1], mHeight);
			}

			// True only when the orientation differs from this instance's previous call; the first
			// call compares against 0.
			if (mLastOrientation != orientation)
			{
				mLastOrientation = orientation;
				return true;
			}

			return false;
		}

		public virtual void setAirway(int x, int y, bool always)
		{
		}

		public virtual void update()
		{
		}

		public virtual bool isBlockingMode()
		{
			return false;
		}

		public virtual int scaleX(int x)
		{
			return transformXY(x, mWidth);
		}

		public virtual int scaleY(int y)
		{
			return transformXY(y, mHeight);
		}

		/// <summary>
		/// Stretches a coordinate away from the middle of max_width by mScale: with mScale 2 and
		/// width 240, 100 becomes (100 - 120) * 2 + 120 = 80.
		/// </summary>
		public virtual int transformXY(int xxyy, int max_width)
		{
			if (mScale <= 1)
			{
				return xxyy;
			}

			int b = max_width / 2;
			int newXY = (xxyy - b) * mScale;
			return newXY + b;
		}

		/// <summary>
		/// Unregisters this component; when it was the last, the shared descriptor is forgotten
		/// too, but the empty registry is kept.
		/// </summary>
		public virtual void finalizes()
		{
			if (mMapComponentAdapters != null)
			{
				mMapComponentAdapters.removeElement(this);
				if (mMapComponentAdapters.isEmpty())
				{
					mDesc = null;
				}
			}
		}

		public IMapComponentHost mMapComponentHost = null;

		/// <summary>
		/// Created by the first setDrawingScaleImpl call; null means graphics pass through
		/// unscaled.
		/// </summary>
		public onyx.microedition.lcdui.GraphicsScaleAdapter mGraphicsScaleAdapter = null;

		// enabled
		public bool mEnabled = false;

		// scale
		public int mScale = 1;

		public static bool mColorSwitch = true;

		public static bool mMuliQuatTiled = false;

		/// <summary>
		/// When set, setLocation and the location getters account for mOffset on the longer screen
		/// axis.
		/// </summary>
		public static bool mQuatTiled = false;
		/// <summary>
		/// Half the difference between screen width and height, set by the three-argument init.
		/// </summary>
		public static int mOffset = 0;
		public static int mHeight = 0;
		public static int mWidth = 0;
		public static int mXCenter = 0;
		public static int mYCenter = 0;
		public static int mXAnchor = 0;
		public static int mYAnchor = 0;
		/// <summary>
		/// Shared offsets: the negative overshoot at the top or left edge, the navigation offset,
		/// or 0.
		/// </summary>
		public static int mXOffset = 0;
		public static int mYOffset = 0;
		/// <summary>
		/// Map size, raised to at least the screen size by the three-argument init; setLocation
		/// clamps points to it.
		/// </summary>
		public static int mMapHeight = 0;
		public static int mMapWidth = 0;
		// distance in pixel
		public static int mDIST = 6;
		public static float mDistProPx = 0;
		/// <summary>
		/// Live components in registration order; null until a constructor or the three-argument
		/// init creates it, and again after initStatic.
		/// </summary>
		public static Vector mMapComponentAdapters = null;
		public static int mNavYOffset = 0;

		public static bool mIsShown = false;

		// x-axis ended
		public static bool mXEnd = false;

		// y-axis ended
		public static bool mYEnd = false;

		public static int mCurLocId = 0;

		public static bool mHasValidAnchor = true;

		/// <summary>
		/// Set by setMap; cleared by initStatic and when the last component unregisters.
		/// </summary>
		public static MapDescriptor mDesc;

		/// <summary>
		/// This component's copy of the shared anchor, written only by another component's
		/// anchorChanged.
		/// </summary>
		public int mX, mY;

		public int mXOff, mYOff;

		public int mLastOrientation;
	}
}
