using onyx.microedition.lcdui;
using pelvabex.gui;
using pelvabex.util;

namespace onyx.microedition.lcdui
{
	using System;
	using javax.microedition.lcdui;
	
	/// <summary>
	/// Wraps a Graphics and enlarges drawing around a center by ScaleFactor, either a fixed center
	/// or the shape's own center.
	/// </summary>
	public class GraphicsScaleAdapter : GraphicsInterface, IGraphicsEx
	{
		public Graphics mGraphics;
		
		public IGraphicsEx mGraphicsEx;
		
		public int mScalingCenterX;
		
		public int mScalingCenterY;
		
		public bool mScalingCenterSet;
		
		/// <summary>
		/// Set by disableScalingOnce and cleared by the next calcCoordinatesOffset.
		/// </summary>
		public bool mDisableScalingOnce;
		
		// next call to calcCoordinatesOffset will not be scaled!
		public int mShiftDeltaX;
		
		public int mShiftDeltaY;
		
		public float ScaleFactor;
		
		private void  initMembers()
		{
			mScalingCenterSet = false;
			mDisableScalingOnce = false;
			mShiftDeltaX = 0;
			mShiftDeltaY = 0;
			ScaleFactor = 1.0f;
		}

		public GraphicsScaleAdapter()
		{
			initMembers();
		}
		
		public virtual void  setTargetGraphics(Graphics target)
		{
			mGraphics = target;
			// IGraphicsEx calls are forwarded only when the target supports them; otherwise they
			// do nothing or return defaults.
			System.Object tempObject = target;
			if (tempObject is IGraphicsEx)
				mGraphicsEx = (IGraphicsEx) tempObject;
		}

		public virtual Graphics asGraphics()
		{
			System.Object tempObject = this;
			if (tempObject is Graphics)
				return (Graphics) tempObject;
			return mGraphics;
		}

		public override void  setScalingCenter(int x, int y)
		{
			mScalingCenterX = x;
			mScalingCenterY = y;
			mScalingCenterSet = true;
		}
		
		public override void  clearScalingCenter()
		{
			mScalingCenterSet = false;
		}
		
		public virtual void  drawPath(pelvabex.gui.Path p, int x, int y)
		{
			if (mGraphicsEx != null)
			{
				// Extended drawing scales the coordinates themselves; image and shape calls
				// instead add a shift computed from a center.
				x = (int) (x * ScaleFactor);
				y = (int) (y * ScaleFactor);
				mGraphicsEx.drawPath(p.getScaledPath(ScaleFactor), x, y);
			}
		}
		
		public virtual void  drawPath(pelvabex.gui.Path p)
		{
			if (mGraphicsEx != null)
			{
				mGraphicsEx.drawPath(p.getScaledPath(ScaleFactor));
			}
		}
		
		public override void  drawString(System.String data, int x, int y, int anchor)
		{
			x = (int) (x * ScaleFactor);
			y = (int) (y * ScaleFactor);
			mGraphics.drawString(data, x, y, anchor);
		}
		
		public override void  drawString(System.String str, int size, int x, int y, int angle)
		{
			if (mGraphicsEx != null)
			{
				x = (int) (x * ScaleFactor);
				y = (int) (y * ScaleFactor);
				mGraphicsEx.drawString(str, size, x, y, angle);
			}
			else
				drawString(str, x, y, 5);
		}
		
		public override void  drawString(System.String str, int size, int x, int y, int angle, int anchor)
		{
			if (mGraphicsEx != null)
			{
				x = (int) (x * ScaleFactor);
				y = (int) (y * ScaleFactor);
				mGraphicsEx.drawString(str, size, x, y, angle, anchor);
			}
			else
				drawString(str, x, y, anchor);
		}
		
		public override void  drawImage(Image img, int x, int y, int anchor)
		{
			int centerX, centerY;
			if (mScalingCenterSet)
			{
				centerX = mScalingCenterX;
				centerY = mScalingCenterY;
			}
			else
			{
				centerX = x + img.getWidth() / 2;
				// Uses the height for the vertical center.
				centerY = y + img.getHeight() / 2;
			}
			
			calcCoordinatesOffset(centerX, centerY);
			mGraphics.drawImage(img, x + mShiftDeltaX, y + mShiftDeltaY, anchor);
		}
		
		public override void  drawImageScaled(Image img, int x, int y, int w, int h, bool filter)
		{
			if (mGraphicsEx != null)
			{
				int centerX, centerY;
				if (mScalingCenterSet)
				{
					centerX = mScalingCenterX;
					centerY = mScalingCenterY;
				}
				else
				{
					centerX = x + img.getWidth() / 2;
					centerY = y + img.getHeight() / 2;
				}
				
				calcCoordinatesOffset(centerX, centerY);
				mGraphicsEx.drawImageScaled(img, x + mShiftDeltaX, y + mShiftDeltaY, w, h, filter);
			}
		}
		
		/// <summary> </summary>
		/// <param name="x">- The x coordinate of the upper-left corner of the arc's bounding box.
		/// </param>
		/// <param name="y">- The y coordinate of the upper-left corner of the arc's bounding box.
		/// </param>
		/// <param name="w">- The width of the arc's bounding box.
		/// </param>
		/// <param name="h">- The height of the arc's bounding box.
		/// </param>
		/// <param name="startAngle">- The start angle. 
		/// </param>
		/// <param name="arcAngle">- The angular extent. 
		/// </param>
		/// <param name="fill">- true - fill area with current color, false - just draw an arc
		/// </param>
		public virtual void  createArc(int x, int y, int w, int h, int startAngle, int arcAngle, bool fill)
		{
			if (mGraphicsEx != null)
			{
				if (mScalingCenterSet)
				{
					calcCoordinatesOffset(mScalingCenterX, mScalingCenterY);
					
					// This method only adjusts its local coordinates and draws nothing.
					x += mShiftDeltaX;
					y += mShiftDeltaY;
				}
				else
				{
					// Moves the origin so a box enlarged by ScaleFactor stays centred, e.g. x 10,
					// w 20, factor 2 gives 20 + 10 = 30.
					x = (int) (x * ScaleFactor) + (int) (w * (ScaleFactor - 1) / 2);
					y = (int) (y * ScaleFactor) + (int) (h * (ScaleFactor - 1) / 2);
				}
			}
		}
		
		public override float setPenSize(float penSize)
		{
			if (mGraphicsEx != null)
				return mGraphicsEx.setPenSize(penSize);
			else
				return 1;
		}
		
		public override float getPenSize()
		{
			if (mGraphicsEx != null)
				return mGraphicsEx.getPenSize();
			else
				return 1;
		}
		
		public override void  setColor(int r, int g, int b, int a)
		{
			if (mGraphicsEx != null)
				mGraphicsEx.setColor(r, g, b, a);
		}

		public override void  setColor(int color)
		{
			mGraphics.setColor(color);
		}
		
		public override void  fillRect(int x, int y, int w, int h)
		{
			calcCoordinatesOffsetChecked(x, y);
			
			int dx = mShiftDeltaX;
			int dy = mShiftDeltaY;
			// With a fixed center the rectangle is shifted but keeps its size; otherwise its size
			// is scaled too.
			if (this.mScalingCenterSet)
			{
				mGraphics.fillRect(x + dx, y + dy, w, h);
			}
			else
				mGraphics.fillRect(x + dx, y + dy, (int) (w * ScaleFactor), (int) (h * ScaleFactor));
		}
		
		public override void  drawLine(int x0, int y0, int x1, int y1)
		{
			calcCoordinatesOffsetChecked(x0, y0);
			
			int dx = mShiftDeltaX;
			int dy = mShiftDeltaY;
			// Both endpoints get the shift computed from the first point, so the line's length is
			// not scaled.
			mGraphics.drawLine(x0 + dx, y0 + dy, x1 + dx, y1 + dy);
		}
		
		/// <summary> Fills a <code>Graphics</code> object with the given arc.  The resulting arc path begins at <code>startAngle</code>
		/// and extends for <code>arcAngle</code> degrees. The resulting arc and its center points should both lie on the given shape.
		/// 
		/// 
		/// </summary>
		/// <param name="x">The x coordinate of the upper-left corner of the arc to be filled.
		/// </param>
		/// <param name="y">The y coordinate of the upper-left corner of the arc to be filled.
		/// </param>
		/// <param name="width"> The width of the arc.
		/// </param>
		/// <param name="height">The height of the arc.
		/// </param>
		/// <param name="startAngle">The beginning angle.
		/// </param>
		/// <param name="arcAngle">The angle extent of the arc, relative to the start angle, where positive values are
		/// clockwise, and negative values counterclockwise.
		/// </param>
		public override void  fillArc(int x, int y, int width, int height, int startAngle, int arcAngle)
		{
			int centerX, centerY;
			if (mScalingCenterSet)
			{
				centerX = mScalingCenterX;
				centerY = mScalingCenterY;
			}
			else
			{
				centerX = x + width / 2;
				centerY = y + height / 2;
			}
			
			calcCoordinatesOffset(centerX, centerY);
			int dx = mShiftDeltaX;
			int dy = mShiftDeltaY;
			mGraphics.fillArc(x + dx, y + dy, width, height, startAngle, arcAngle);
		}
		
		public override void  fillTriangle(int x0, int y0, int x1, int y1, int x2, int y2)
		{
			int centerX, centerY;
			if (mScalingCenterSet)
			{
				centerX = mScalingCenterX;
				centerY = mScalingCenterY;
			}
			else
			{
				// Uses the triangle's centroid as the scaling center.
				centerX = (int) ((x0 + x1 + x2) / 3f);
				centerY = (int) ((y0 + y1 + y2) / 3f);
			}
			
			calcCoordinatesOffset(centerX, centerY);
			int dx = mShiftDeltaX;
			int dy = mShiftDeltaY;
			mGraphics.fillTriangle(x0 + dx, y0 + dy, x1 + dx, y1 + dy, x2 + dx, y2 + dy);
		}
		
		// IGraphicsEx Methodes -----------------------------------------------------------------------
		
		public override void  setFilterBitmap(bool f)
		{
			if (mGraphicsEx != null)
				mGraphicsEx.setFilterBitmap(f);
		}
		
		public override void  saveState()
		{
			if (mGraphicsEx != null)
				mGraphicsEx.saveState();
		}
		
		public override void  restoreState()
		{
			if (mGraphicsEx != null)
				mGraphicsEx.restoreState();
		}
		
		public override bool hasAlphaSupport()
		{
			if (mGraphicsEx != null)
				return mGraphicsEx.hasAlphaSupport();
			else
				return false;
		}
		
		public override void  setAlpha(int alpha)
		{
			if (mGraphicsEx != null)
				mGraphicsEx.setAlpha(alpha);
		}
		
		public override void  setScaleCentered(float scale)
		{
			if (mGraphicsEx != null)
				mGraphicsEx.setScaleCentered(scale);
		}
		
		public override void  setScaleNormal(float scale)
		{
			if (mGraphicsEx != null)
				mGraphicsEx.setScaleNormal(scale);
		}
		
		public override void  setRotationCentered(float rotationDegrees)
		{
			if (mGraphicsEx != null)
				mGraphicsEx.setRotationCentered(rotationDegrees);
		}
		
		public virtual void  calcCoordinatesOffsetChecked(int scaleCenterX, int scaleCenterY)
		{
			if (mScalingCenterSet)
			{
				calcCoordinatesOffset(mScalingCenterX, mScalingCenterY);
			}
			else
			{
				calcCoordinatesOffset(scaleCenterX, scaleCenterY);
			}
		}
		
		public virtual void  calcCoordinatesOffset(int scaleCenterX, int scaleCenterY)
		{
			if (mDisableScalingOnce)
			{
				mShiftDeltaX = 0;
				mShiftDeltaY = 0;
				mDisableScalingOnce = false;
			}
			else
			{
				float x = (float) (scaleCenterX);
				float y = (float) (scaleCenterY);
				float x1 = x * ScaleFactor;
				float y1 = y * ScaleFactor;
				
				// The shift moves a point to where scaling about the origin would put it, e.g. 100
				// with factor 1.5 shifts by 50.
				mShiftDeltaX = (int) (x1 - x);
				mShiftDeltaY = (int) (y1 - y);
			}
		}
		
		public override void  disableScalingOnce()
		{
			mDisableScalingOnce = true;
		}
	}
}
