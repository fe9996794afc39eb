using System;

namespace pelvabex.util
{
	/// <summary>
	/// Math helpers of the converted code: distances in screen pixels, the trigonometry that CLDC
	/// lacked, and a stable merge sort over object arrays.
	/// </summary>
	public class MathUtil : java.lang.ObjectJava
	{
		public static int absInt(int v)
		{
			return v < 0 ? -v : v;
		}

		/// <summary>
		/// Squared distance of two points, so callers compare it with squared limits (e.g. 2500 for
		/// 50 px); capped at 2,000,000,000 so it stays an int.
		/// </summary>
		public static int calcDis(int x1, int y1, int x2, int y2)
		{
			long a = x1 - x2;
			long b = y1 - y2;
			long c = a * a + b * b;
			if (c > 2000000000)
			{
				return 2000000000;
			}
			return (int) c;
		}

		/// <summary>
		/// True if the points are nearer than dis pixels.
		/// </summary>
		public static bool checkLowerDis(int x1, int y1, int x2, int y2, int dis)
		{
			return calcDis(x1, y1, x2, y2) < (long) dis * dis;
		}

		public static double acos(double x)
		{
			return Math.Acos(x);
		}

		public static double atan(double x)
		{
			return Math.Atan(x);
		}

		public static double atan2(double y, double x)
		{
			return Math.Atan2(y, x);
		}

		public static double exp(double x)
		{
			return Math.Exp(x);
		}

		public static double log(double x)
		{
			return Math.Log(x);
		}

		/// <summary>
		/// Rounds half up, as Java's Math.round does.
		/// </summary>
		public static int round(double v)
		{
			return (int) Math.Floor(v + 0.5);
		}

		/// <summary>
		/// Sorts src[low..] into dst with the comparator; dst[0..low) takes src[0..low) unchanged
		/// and src is left as it was. Equal elements keep their order.
		/// </summary>
		public static void mergeSort(object[] src, object[] dst, int low, IComparator c)
		{
			int n = src.Length;
			for (int i = 0; i < n; i++)
			{
				dst[i] = src[i];
			}
			if (n - low < 2)
			{
				return;
			}
			object[] tmp = new object[n];
			sortRange(dst, tmp, low, n, c);
		}

		private static void sortRange(object[] a, object[] tmp, int from, int to, IComparator c)
		{
			if (to - from < 2)
			{
				return;
			}
			int mid = (from + to) >> 1;
			sortRange(a, tmp, from, mid, c);
			sortRange(a, tmp, mid, to, c);
			int i = from, j = mid, k = from;
			while (i < mid && j < to)
			{
				if (c.compare(a[j], a[i]) < 0)
				{
					tmp[k++] = a[j++];
				}
				else
				{
					tmp[k++] = a[i++];
				}
			}
			while (i < mid)
			{
				tmp[k++] = a[i++];
			}
			while (j < to)
			{
				tmp[k++] = a[j++];
			}
			for (k = from; k < to; k++)
			{
				a[k] = tmp[k];
			}
		}
	}
}
