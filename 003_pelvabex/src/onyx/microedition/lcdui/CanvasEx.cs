using javax.microedition.lcdui;

namespace onyx.microedition.lcdui
{
	/// <summary>
	/// A Canvas with the maker's extras: the speed of the pointer, measured over the pointer events
	/// that reach this class (in pixels per millisecond, positive to the right and down), and the
	/// frame layout switch. A subclass that overrides the pointer methods passes them on to these
	/// so the speed is measured.
	/// </summary>
	public abstract class CanvasEx : Canvas
	{
		public int mPointerLastX;
		public int mPointerLastY;
		public long mPointerLastTime;
		public float mPointerXSpeed;
		public float mPointerYSpeed;

		/// <summary>
		/// The window draws no frame (title, soft keys) around a canvas, so there is nothing to
		/// switch.
		/// </summary>
		public virtual void setFrameLayout(bool frameLayout)
		{
		}

		public virtual float pointerXSpeed()
		{
			return mPointerXSpeed;
		}

		public virtual float pointerYSpeed()
		{
			return mPointerYSpeed;
		}

		public override void pointerPressed(int x, int y)
		{
			mPointerXSpeed = 0;
			mPointerYSpeed = 0;
			mPointerLastX = x;
			mPointerLastY = y;
			mPointerLastTime = System.SystemJava.currentTimeMillis();
		}

		public override void pointerDragged(int x, int y)
		{
			trackPointer(x, y);
		}

		public override void pointerReleased(int x, int y)
		{
			trackPointer(x, y);
		}

		/// <summary>
		/// The speed is that of the last step; events within the same millisecond keep the speed
		/// measured before.
		/// </summary>
		public virtual void trackPointer(int x, int y)
		{
			long now = System.SystemJava.currentTimeMillis();
			long dt = now - mPointerLastTime;
			if (dt > 0)
			{
				mPointerXSpeed = (x - mPointerLastX) / (float)dt;
				mPointerYSpeed = (y - mPointerLastY) / (float)dt;
				mPointerLastX = x;
				mPointerLastY = y;
				mPointerLastTime = now;
			}
		}
	}
}
