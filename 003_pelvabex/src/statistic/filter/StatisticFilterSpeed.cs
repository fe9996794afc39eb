/*
 * Decides for each incoming speed sample whether to drop it as an outlier by comparing it with the
 * mean and spread of the recent samples kept in a ring buffer. The bands used depend on the
 * movement type, which is read again on every call. SlidingSum, in the same file, is separate: it
 * keeps a fixed-length running sum over integer vectors and updates it in constant time per
 * sample.
 */
using pelvabex.statistic.helper;
using pelvabex.track;
using pelvabex.location;

namespace pelvabex.statistic.filter
{
	public class StatisticFilterSpeed : AStatisticFilter, IStatisticFilter
	{
		/// <summary>
		/// CRITERION values are the half-width of the band around the window mean inside which a
		/// sample is accepted. THRESHOLD values are the spread below which every sample is accepted
		/// without the band check.
		/// </summary>
		public const float CRITERION_WALKING = (float)10.0; //< 10 m/s
		public const float CRITERION_BIKING = (float)25.0; //< 25 m/s
		public const float CRITERION_DRIVING = (float)35.0; //< 35 m/s
		public const float THRESHOLD_WALKING = (float)3.0;
		public const float THRESHOLD_BIKING = (float)8.0;
		public const float THRESHOLD_DRIVING = (float)10.0;
		public const int WINDOWSIZE = 10;
		/// <summary>
		/// After this many net rejections, the window is reset to the new level.
		/// </summary>
		public const int THRESHOLD_FILTERCOUNTER = 4;
		
		/// <summary>
		/// Raised on each rejection and lowered on each acceptance, never below zero.
		/// </summary>
		public int mFilterCounter;
		public int mMovementType;
		/// <summary>
		/// Ids that the reported movement type is compared against; the constructor sets them to 1,
		/// 2 and 3.
		/// </summary>
		public int mWalking;
		public int mBiking;
		public int mDriving;
		
		
		public RingBuffer mWindow;
		
		public float mMean;
		public float mStd;
		public float mThreshold;
		public float mThreshold_Deviation;
		
		public IMovementType mMovementTypeInst;
		
		private void initMembers()
		{
			mFilterCounter = 0;
			mMovementType = UNDEFINED;
			mWalking = UNDEFINED;
			mBiking = UNDEFINED;
			mDriving = UNDEFINED;
			mWindow = null;
			mMean = UNDEFINED_FLOAT;
			mStd = UNDEFINED_FLOAT;
			mThreshold = UNDEFINED_FLOAT;
			mThreshold_Deviation = UNDEFINED_FLOAT;
			mMovementTypeInst = null;
		}
		
		public StatisticFilterSpeed() : base()
		{
			initMembers();
			mWindow = new RingBuffer(WINDOWSIZE);
			// Band half-width used until a recognised movement type sets one. Until then, the
			// deviation threshold keeps its undefined initial value.
			mThreshold = 10f;
			mWalking = 1;
			mBiking = 2;
			mDriving = 3;
		}
		
		#region IStatisticFilter Members
		
		public virtual bool checkLocation(Coordinate _value) { return false; }
		
		public virtual bool checkIntValue(int _value) { return false; }
		
		/* Insert the parameter value to the window and return true
		 * if the value is to be filtered out.
		 */
		public virtual bool checkFloatValue(float _value)
		{	
			// The first sample after construction or after a reset only seeds the window, and it
			// is always accepted.
			if (mWindow.isEmpty())
			{
				this.mMean = _value;
				mWindow.insertElement(_value);
				return false;
			}
			
			if (mMovementTypeInst == null)
			{
				mMovementTypeInst = StatisticProvider.getInstance().getMovementTypeInstance();
				// With no movement type source, the sample is dropped and the lookup is tried
				// again on the next call.
				if (mMovementTypeInst == null)
					return true;
			}
			
			// An unrecognised movement type leaves the thresholds from earlier calls in place.
			mMovementType = mMovementTypeInst.getMovementType();
			
			if (mMovementType == mWalking)
			{
				mThreshold = CRITERION_WALKING;
				mThreshold_Deviation = THRESHOLD_WALKING;
			}
			else if(mMovementType == mBiking)
			{
				mThreshold = CRITERION_BIKING;
				mThreshold_Deviation = THRESHOLD_BIKING;
			}
			else if(mMovementType == mDriving)
			{
				mThreshold = CRITERION_DRIVING;
				mThreshold_Deviation = THRESHOLD_DRIVING;
			}
			
			// The sample enters the window before the mean and spread are computed, so it counts
			// in its own test. Samples that end up rejected also stay in the window.
			mWindow.insertElement(_value);
			
			mStd = mWindow.calcDeviation();
			mMean = mWindow.calcMean();
			
			
			
			if (mStd < mThreshold_Deviation)
			{
				if (mFilterCounter > 0) mFilterCounter--;
				return false;
			}
			
			// The band is open at both ends. Walking with a mean of 5 accepts only values strictly
			// between -5 and 15, so exactly 15 is rejected.
			if( mMean - mThreshold < _value && _value < mMean + mThreshold)
			{
				if (mFilterCounter > 0) mFilterCounter--;
				return false;
			}
			
			this.mFilterCounter ++;
			
			// After four net rejections, the old level is dropped: the window is emptied and
			// restarted from this sample, and the sample is still reported as filtered.
			if (this.mFilterCounter == THRESHOLD_FILTERCOUNTER)
			{
				mWindow.deleteElements();
				mWindow.insertElement(_value);
				this.mFilterCounter = 0;
			}
				
			return true;
		}
		
		#endregion
	}


	/// <summary>
	/// Keeps, for each vector component, the sum of the last windowLen samples. Slots start at
	/// zero, so until the window fills, the sum covers only the samples added so far.
	/// </summary>
	public class SlidingSum : java.lang.ObjectJava
	{
		public int[][] mWindow;
		public int mNextValueIndex;
		public int[] mSum;
		
		public SlidingSum(int windowLen, int vectorlen)
		{
		    mWindow = System.SystemJava.ArrayInit<int>(windowLen, 0);
		    for (int i = 0; i < windowLen; i++) {
		        mWindow[i] = new int[vectorlen];
		    }

		    mSum = new int[vectorlen];
		    mNextValueIndex= 0;
	    }

	    // for general vector fields
	    
	    public virtual void  add(int value)
	    {
	    	// Subtracting the slot's old value before overwriting it keeps the sum current without
	    	// rescanning. With windowLen 3, adding 1, 2 and 3 gives 6, then adding 4 replaces the
	    	// 1 and gives 9.
	    	mSum[0] -= mWindow[mNextValueIndex][0];		    	
	    	mSum[0] += value;
	    	
	    	mWindow[mNextValueIndex][0]= value;
  	
	        // The index wraps modulo windowLen, so the slot written next always holds the oldest
	        // sample.
	        mNextValueIndex = (mNextValueIndex + 1) % mWindow.Length;
	    }
	    
	    
	    /// <summary>
	    /// Each fixed-arity overload updates only its first n components; later components keep the
	    /// value already in that slot.
	    /// </summary>
	    public virtual void  add(int value1, int value2)
	    {
	    	mSum[0] -= mWindow[mNextValueIndex][0];		    	
	    	mSum[0] += value1;
	    	
	    	mWindow[mNextValueIndex][0]= value1;
	    	
	    	mSum[1] -= mWindow[mNextValueIndex][1];		    	
	    	mSum[1] += value2;
	    	
	    	mWindow[mNextValueIndex][1]= value2;
    	
	        mNextValueIndex = (mNextValueIndex + 1) % mWindow.Length;
	    }
	    
	    public virtual void  add(int value1, int value2, int value3)
	    {
	    	mSum[0] -= mWindow[mNextValueIndex][0];		    	
	    	mSum[0] += value1;
	    	mWindow[mNextValueIndex][0]= value1;
	    		
	    	mSum[1] -= mWindow[mNextValueIndex][1];		    	
	    	mSum[1] += value2;
	    	mWindow[mNextValueIndex][1]= value2;
	    	
	    	mSum[2] -= mWindow[mNextValueIndex][2];		    	
	    	mSum[2] += value3;
	    	mWindow[mNextValueIndex][2]= value3;
        
	        mNextValueIndex = (mNextValueIndex + 1) % mWindow.Length;
 	    }
	    
	    public virtual void  add(int value1, int value2, int value3, int value4)
	    {
	    	mSum[0] -= mWindow[mNextValueIndex][0];		    	
	    	mSum[0] += value1;
	    	mWindow[mNextValueIndex][0]= value1;
	    		
	    	mSum[1] -= mWindow[mNextValueIndex][1];		    	
	    	mSum[1] += value2;
	    	mWindow[mNextValueIndex][1]= value2;
	    	
	    	mSum[2] -= mWindow[mNextValueIndex][2];		    	
	    	mSum[2] += value3;
	    	mWindow[mNextValueIndex][2]= value3;
	    	
	    	mSum[3] -= mWindow[mNextValueIndex][3];		    	
	    	mSum[3] += value4;
	    	mWindow[mNextValueIndex][3]= value4;
	        
	        mNextValueIndex = (mNextValueIndex + 1) % mWindow.Length;
	    }
	    
	    public virtual void  add(int value1, int value2, int value3, int value4, int value5)
	    {
	    	mSum[0] -= mWindow[mNextValueIndex][0];		    	
	    	mSum[0] += value1;
	    	mWindow[mNextValueIndex][0]= value1;
	    		
	    	mSum[1] -= mWindow[mNextValueIndex][1];		    	
	    	mSum[1] += value2;
	    	mWindow[mNextValueIndex][1]= value2;
	    	
	    	mSum[2] -= mWindow[mNextValueIndex][2];		    	
	    	mSum[2] += value3;
	    	mWindow[mNextValueIndex][2]= value3;
	    	
	    	mSum[3] -= mWindow[mNextValueIndex][3];		    	
	    	mSum[3] += value4;
	    	mWindow[mNextValueIndex][3]= value4;
	    	
	    	mSum[4] -= mWindow[mNextValueIndex][4];		    	
	    	mSum[4] += value5;
	    	mWindow[mNextValueIndex][4]= value5;
	        
	        mNextValueIndex = (mNextValueIndex + 1) % mWindow.Length;
       }
	    

	    
	    public virtual void  add(int value1, int value2, int value3, int value4, int value5, int value6)
	    {
	    	mSum[0] -= mWindow[mNextValueIndex][0];		    	
	    	mSum[0] += value1;
	    	mWindow[mNextValueIndex][0]= value1;
	    		
	    	mSum[1] -= mWindow[mNextValueIndex][1];		    	
	    	mSum[1] += value2;
	    	mWindow[mNextValueIndex][1]= value2;
	    	
	    	mSum[2] -= mWindow[mNextValueIndex][2];		    	
	    	mSum[2] += value3;
	    	mWindow[mNextValueIndex][2]= value3;
	    	
	    	mSum[3] -= mWindow[mNextValueIndex][3];		    	
	    	mSum[3] += value4;
	    	mWindow[mNextValueIndex][3]= value4;
	    	
	    	mSum[4] -= mWindow[mNextValueIndex][4];		    	
	    	mSum[4] += value5;
	    	mWindow[mNextValueIndex][4]= value5;
	    	
	    	mSum[5] -= mWindow[mNextValueIndex][5];		    	
	    	mSum[5] += value6;
	    	mWindow[mNextValueIndex][5]= value6;
	        
	        mNextValueIndex = (mNextValueIndex + 1) % mWindow.Length;
       }
	    
	    
	    /// <summary>
	    /// Updates one component per entry in values, so values must not be longer than the vector
	    /// length given to the constructor.
	    /// </summary>
	    public virtual void  add(int[] values)
	    {
	    	int[][] window = this.mWindow;
	    	
	        for (int i = 0, length = values.Length; i < length; i++)
	        {
	            int intvalTemp = mSum[i];
	            intvalTemp -= window[mNextValueIndex][i];		    	
	            intvalTemp += values[i];	
	            mSum[i]= intvalTemp;
	            window[mNextValueIndex][i]= values[i];
	        }
	        
	        mNextValueIndex = (mNextValueIndex + 1) % mWindow.Length;
	    }
	    
	    public virtual int getSum(int idx)
	    {
	    	return mSum[idx];
	    }
	}
}
