using System;
using System.Collections.Generic;
using javax.microedition.lcdui;

namespace pelvabex.gui
{
	/// <summary>
	/// A poly-line path of sub-paths (each begun with moveTo), drawn as lines or filled as a
	/// polygon (even-odd rule), optionally shifted by x,y.
	/// </summary>
	public class Path : java.lang.ObjectJava
	{
		public List<List<int>> mParts = new List<List<int>>();
		public List<bool> mClosed = new List<bool>();
		/// <summary>
		/// Drawing effect the caller asks for (0 none; 1 track, 2 and 3 connector lines); lines
		/// are drawn with the Graphics' own pen whatever it is.
		/// </summary>
		public int mEffect;
		/// <summary>
		/// The point initTo began the path at; draw(g, x, y) draws the path with this point at x,y.
		/// </summary>
		public int mOriginX, mOriginY;

		public Path()
		{
		}

		public virtual void clean()
		{
			mParts.Clear();
			mClosed.Clear();
		}

		public virtual bool isClean()
		{
			return mParts.Count == 0;
		}

		/// <summary>
		/// True when some sub-path has at least two points.
		/// </summary>
		public virtual bool hasLine()
		{
			foreach (List<int> p in mParts)
			{
				if (p.Count >= 4)
				{
					return true;
				}
			}
			return false;
		}

		public virtual void moveTo(int x, int y)
		{
			List<int> p = new List<int>();
			p.Add(x);
			p.Add(y);
			mParts.Add(p);
			mClosed.Add(false);
		}

		/// <summary>
		/// Starts the path at x,y (as moveTo) and makes x,y its origin.
		/// </summary>
		public virtual void initTo(int x, int y)
		{
			mOriginX = x;
			mOriginY = y;
			moveTo(x, y);
		}

		public virtual void lineTo(int x, int y)
		{
			if (mParts.Count == 0)
			{
				moveTo(x, y);
				return;
			}
			List<int> p = mParts[mParts.Count - 1];
			p.Add(x);
			p.Add(y);
		}

		public virtual void closePath()
		{
			if (mClosed.Count > 0)
			{
				mClosed[mClosed.Count - 1] = true;
			}
		}

		public virtual void setEffect(int effect, Graphics g)
		{
			mEffect = effect;
		}

		public virtual Path getScaledPath(float scale)
		{
			Path res = new Path();
			for (int i = 0; i < mParts.Count; i++)
			{
				List<int> p = new List<int>();
				foreach (int v in mParts[i])
				{
					p.Add((int) (v * scale));
				}
				res.mParts.Add(p);
				res.mClosed.Add(mClosed[i]);
			}
			res.mEffect = mEffect;
			return res;
		}

		public virtual void draw(Graphics g)
		{
			draw(g, mOriginX, mOriginY);
		}

		public virtual void draw(Graphics g, int x, int y)
		{
			x -= mOriginX;
			y -= mOriginY;
			for (int i = 0; i < mParts.Count; i++)
			{
				List<int> p = mParts[i];
				for (int k = 2; k + 1 < p.Count; k += 2)
				{
					g.drawLine(p[k - 2] + x, p[k - 1] + y, p[k] + x, p[k + 1] + y);
				}
				if (mClosed[i] && p.Count >= 6)
				{
					g.drawLine(p[p.Count - 2] + x, p[p.Count - 1] + y, p[0] + x, p[1] + y);
				}
			}
		}

		/// <summary>
		/// Fills the area that the sub-paths (taken as closed) enclose, row by row.
		/// </summary>
		public virtual void fill(Graphics g, int x, int y)
		{
			int minY = int.MaxValue, maxY = int.MinValue;
			foreach (List<int> p in mParts)
			{
				for (int k = 1; k < p.Count; k += 2)
				{
					minY = Math.Min(minY, p[k]);
					maxY = Math.Max(maxY, p[k]);
				}
			}
			List<int> xs = new List<int>();
			for (int row = minY; row < maxY; row++)
			{
				double cy = row + 0.5;
				xs.Clear();
				foreach (List<int> p in mParts)
				{
					int n = p.Count / 2;
					for (int k = 0; k < n; k++)
					{
						int x1 = p[2 * k], y1 = p[2 * k + 1];
						int x2 = p[(2 * k + 2) % (2 * n)], y2 = p[(2 * k + 3) % (2 * n)];
						if ((y1 <= cy && y2 > cy) || (y2 <= cy && y1 > cy))
						{
							xs.Add((int) Math.Round(x1 + (cy - y1) * (x2 - x1) / (double) (y2 - y1)));
						}
					}
				}
				xs.Sort();
				for (int k = 0; k + 1 < xs.Count; k += 2)
				{
					g.fillRect(xs[k] + x, row + y, xs[k + 1] - xs[k], 1);
				}
			}
		}
	}
}
