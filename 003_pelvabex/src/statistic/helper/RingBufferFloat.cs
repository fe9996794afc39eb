using System;
using System.Linq;

namespace pelvabex.statistic.helper
{
	using System;
	using ObjectJava = java.lang.ObjectJava;


	/// <summary>
	/// Fixed-size window of floats that keeps a running sum and sum of squares, so that the mean
	/// and deviation cost O(1) per insert. Once full, the oldest value is overwritten.
	/// </summary>
	public class RingBufferFloat:ObjectJava {
		
		/// <summary>
		/// Data array.
		/// </summary>
		public float[] mWindow;
		
		/// <summary>
		/// Size of the whole array.
		/// </summary>
		public int mWindowSize;
		
		/// <summary>
		/// The next element in the array, e.g. the oldest element in the array.
		///
		///e.g.   x o o x x x
		///      0 1 2 3 4 5
		///      External iterator starts at 1, Array starts at 0
		///
		///		 ^pointer
		///  x o o o x x
		///		 ^pointer
		///      0 1 2 3 4 5
		/// </summary>
		public int mElementPointer;
		
		/// <summary>
		///Number of elements in the array.
		/// </summary>
		public int mElementCount;
		
		/// <summary>
		/// Pointer to the latest element in the array.
		///
		///e.g.   x o o x x x
		///      0 1 2 3 4 5
		///      External iterator starts at 1, Array starts at 0
		///
		///			 ^pointer
		///  x o o o x x
		///	   ^ pointer
		///      0 1 2 3 4 5
		/// </summary>
		public int mElementLast;
		
		/// <summary>
		/// Some X holder for calculation.
		/// </summary>
		public float mSumX;
		
		/// <summary>
		/// Some X squared holder for calculation.
		/// </summary>
		public float mSumXX;
		
		private void  initMembers() {
			mWindow = null;
			mWindowSize = 0;
			mElementPointer = 0;
			mElementCount = 0;
			mElementLast = 0;
			mSumX = 0.0f;
			mSumXX = 0.0f;
		}
		
		/**
		* Initializes the array with the given size.
		*
		* @param _capacity initial window size
		*/
		public RingBufferFloat(int _capacity)
		{
			initMembers();
			mWindowSize = _capacity;
			mWindow = new float[_capacity];
			for (int i = 0; i < mWindowSize; i++) {
				mWindow[i] = 0.0f;
			}
		}

		/**
		* Returns the number of elements in the ringbuffer.
		*
		* @return number of elements.
		*/
		public virtual int size()
		{
			return mElementCount;
		}

		/**
		* Returns if the ringbuffer is empty.
		*
		* @return if the ringbuffer is empty.
		*/
		public virtual bool isEmpty()
		{
			if (mElementCount == 0) {
				return true;
			} else {
				return false;
			}
		}

		/**
		* Returns if the ringbuffer is full.
		*
		* @return if the ringbuffer is full.
		*/
		public virtual bool isFull()
		{
			if (mElementCount == mWindowSize) {
				return true;
			} else {
				return false;
			}
		}

		/**
		* Inserts a new element into the ringbuffer.
		*
		* @param _value element to add
		*/
		public virtual void insertElement(float _value)
		{
			insertInternal(_value);
		}

		/**
		* Returns the standard deviation.
		*
		* @return Standard deviation over all elements.
		*/
		public virtual float calcDeviation()
		{
			if (mElementCount > 1) {
				// Sample standard deviation (n-1) from the running sums. Float cancellation can
				// make the radicand slightly negative, which gives NaN.
				return (float)System.MathJava.sqrt((mSumXX - pow2(mSumX) / mElementCount) / (mElementCount - 1));
			} else {
				return 0.0f;
			}
		}

		/**
		* Returns the mean value.
		*
		* @return Mean over all elements.
		*/
		public virtual float calcMean()
		{
			if (mElementCount > 0) {
				return (float)mSumX / mElementCount;
			}
			return 0.0f;
		}

		/**
		* Deletes all elements.
		*/
		public virtual void deleteElements()
		{
			// The array contents are kept; only counters and sums reset. getLatestElement() then
			// returns the stale mWindow[0].
			mElementCount = 0;
			mElementPointer = 0;
			mElementLast = 0;
			mSumX = 0.0f;
			mSumXX = 0.0f;
		}

		/**
		* Returns the last inserted value.
		*
		* @return the last in the buffer inserted value
		*/
		public virtual float getLatestElement()
		{
			return mWindow[mElementLast];
		}

		/**
		* Internal method to insert element to the array.
		*
		* @param _value insert value
		*/
		public virtual void insertInternal(float _value)
		{
			// When full, the value about to be overwritten is the oldest one, so it must leave the
			// sums before the new value is added.
			if (mElementCount != mWindowSize) {
				mElementCount++;
			} else {
				// we are full so remove the element pointed at from the sum.
				mSumX  -= mWindow[mElementPointer];
				mSumXX -= pow2(mWindow[mElementPointer]);
			}
			// insert element to the array
			mWindow[mElementPointer] = _value;
			// add the element to the sum
			mSumX  += _value;
			mSumXX += pow2(_value);
			// Recorded before the pointer advances, so it always indexes the newest value.
			mElementLast =  mElementPointer;
			// point to the next element
			mElementPointer++;
			// handle wrap around
			if (mElementPointer == mWindowSize) {
				mElementPointer = 0;
			}
		}

		public virtual float pow2(float _base)
		{
			return _base * _base;
		}

	}


}
