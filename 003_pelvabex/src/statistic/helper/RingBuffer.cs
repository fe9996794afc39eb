/*
 * Keeps a fixed-capacity sliding window of integer samples, stored multiplied by 100 so that two
 * decimal places survive. A running sum and sum of squares are kept alongside. Each insert updates
 * both sums incrementally, first subtracting the overwritten sample once the window is full, so
 * the mean and standard deviation come out without walking the array. The read methods divide by
 * 100 again to return unscaled values.
 */
using System;

namespace pelvabex.statistic.helper
{
	
	using System;
	
	public class RingBuffer:java.lang.ObjectJava
	{
		public const int SCALE = 100;
		
		/// <summary>
		/// Circular storage: mElementPointer is the next slot to write and mElementLast the slot
		/// written most recently.
		/// </summary>
		public int[] mWindow;
		public int mWindowSize;
		public int mElementPointer;
		public int mElementCount;
		public int mElementLast;
		/// <summary>
		/// Sums over the scaled samples currently in the window, kept as long because the squares
		/// of scaled ints grow quickly.
		/// </summary>
		public long mSumX;
		public long mSumXX;
		
		
		private void  initMembers()
		{
			this.mWindow = null;
			this.mWindowSize = 0;
			this.mElementPointer = 0;
			this.mElementCount = 0;
			this.mElementLast = 0;
			this.mSumX = 0;
			this.mSumXX = 0;
		}
		
		// RingBuffer():
		public RingBuffer(int _capacity)
		{
			// Capacity must be at least one, since insertInt indexes the array even when a
			// zero-size window counts as full.
			initMembers();
			this.mWindowSize = _capacity;
			this.mWindow = new int[_capacity];
			for (int i = 0; i < this.mWindowSize; i++)
			{
				this.mWindow[i] = 0;
			}
		}
		
		// size():
		public virtual int size()
		{
			return this.mElementCount;
		}
		
		public virtual bool isEmpty()
		{
			if (this.mElementCount == 0)
				return true;
			return false;
		}
		
		public virtual bool isFull()
		{
			if (this.mElementCount == this.mWindowSize)
				return true;
			return false;
		}
		
		// insertElement( Integer ):
		public virtual void  insertElement(int _value)
		{
			this.insertInt(_value * SCALE);
		}
		
		public virtual void  insertElement(float _value)
		{
			// Anything beyond two decimals is truncated: 1.239 is stored as 123.
			this.insertInt((int) (_value * 100));
		}
		
		// calcDeviation():
		public virtual int calcDeviation()
		{
			// Sample standard deviation from the sums: sqrt((sumXX - sumX²/n)/(n-1)) / 100. For
			// samples 2 and 4 (stored as 200 and 400), the root is sqrt(20000) = 141.4. This
			// version truncates that to 141 and then divides to 1, while calcDeviationFloat gives
			// 1.41.
			if (this.mElementCount > 1)
				return (int) (System.MathJava.sqrt((double) ((this.mSumXX - (pow2(this.mSumX) / this.mElementCount)) / (this.mElementCount - 1))) / 100);
			return 0;
		}
		
		public virtual float calcDeviationFloat()
		{
			if (this.mElementCount > 1)
				return (float) System.MathJava.sqrt((double) ((this.mSumXX - (pow2(this.mSumX) / this.mElementCount)) / (this.mElementCount - 1))) / 100;
			return 0;
		}
		
		// calcMean():
		public virtual float calcMean()
		{
			// sumX / n is long division, so the mean is cut to hundredths before the float divide:
			// stored samples summing to 101 over 2 give 0.5.
			if (this.mElementCount > 0)
				return (System.Single) (this.mSumX / this.mElementCount) / 100;
			return 0;
		}
		
		public virtual int calcMeanInt()
		{
			if (this.mElementCount > 0)
				return (int) (this.mSumX / this.mElementCount) / 100;
			return 0;
		}
		
		// deleteElements():
		public virtual void  deleteElements()
		{
			// Only the counters and sums are reset. The array keeps its old values, which later
			// inserts overwrite starting from slot 0.
			this.mElementCount = 0;
			this.mElementPointer = 0;
			this.mElementLast = 0;
			this.mSumX = 0;
			this.mSumXX = 0;
		}
		
		// getLatestElement():
		public virtual int getLatestElement()
		{
			return this.mWindow[this.mElementLast] / SCALE;
		}
		
		// insert( int ):
		public virtual void  insertInt(int _value)
		{
			if (this.mElementCount != this.mWindowSize)
			{
				this.mElementCount ++;
			}
			else
			{
				// When the window is full, the slot about to be overwritten holds the oldest
				// sample, so its share leaves both sums first. With capacity 3, inserting 1, 2, 3
				// and then 4 leaves 400, 200, 300 with a sum of 900.
				this.mSumX = this.mSumX - this.mWindow[this.mElementPointer];
				this.mSumXX = this.mSumXX - (pow2(this.mWindow[this.mElementPointer]));
			}
			
			this.mWindow[this.mElementPointer] = _value;
			this.mSumX = this.mSumX + _value;
			this.mSumXX = this.mSumXX + (pow2(_value));
			
			this.mElementLast = this.mElementPointer;
			this.mElementPointer ++;
			if (this.mElementPointer == this.mWindowSize)
			{
				this.mElementPointer = 0;
			}
		}
		
		// pow2( long ):
		public virtual long pow2(long _base)
		{
			return _base * _base;
		}
	}
}
