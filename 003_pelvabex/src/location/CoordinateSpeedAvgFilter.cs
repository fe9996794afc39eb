/*
 * Derives a smoothed speed from successive locations and rejects points that look like jumps.
 * Stored points live in a fixed-size circular array of location, speed and heading. filterValue
 * checks the raw speed against a running mean and the heading change against a threshold. It then
 * stores the new point, drops the previous one, or skips the new one. getSpeed returns the latest
 * call's result, or -1 when that call produced none.
 */
using pelvabex.statistic.filter;
using pelvabex.statistic.helper;
using java.lang;

namespace pelvabex.location
{
	public class CoordinateSpeedAvgFilter : ObjectJava
	{
		public RingBufferFloat mDataCoordSpeed;
		public WeightedAverageFilter mDataCoordSpeedGood;
		public CoordinateSpeedAvgFilter.CoordSpeedAngle[] mCoords;
		public int mCoordsIdx;
		public int mCoordsLen;
		public int mCoordsSize;
		public float mAngleThresh;
		public float mGoodSpeedBefore;
		public float mGoodSpeed;

		private void initMembers() {
			mAngleThresh = 90;
			mGoodSpeedBefore = 0f;
			mGoodSpeed = -1f;
		}

		public CoordinateSpeedAvgFilter(int win_size, float angle_threshold)
		{
			this.initMembers();
			this.mAngleThresh = angle_threshold;
			this.mDataCoordSpeed = new RingBufferFloat(win_size);
			this.mDataCoordSpeedGood = new WeightedAverageFilter(win_size);
			this.mCoords = new CoordinateSpeedAvgFilter.CoordSpeedAngle[win_size];
			this.mCoordsLen = win_size;
			this.resetCoords();
		}

		public virtual void resetCoords()
		{
			// An index of -1 makes the first addValue write slot 0.
			this.mCoordsIdx = -1;
			this.mCoordsSize = 0;
		}

		public virtual void addValue(ILocation loc, float speed, float angle)
		{
			this.mCoordsIdx = (this.mCoordsIdx + 1) % this.mCoordsLen;
			this.mCoords[this.mCoordsIdx] = new CoordinateSpeedAvgFilter.CoordSpeedAngle(loc, speed, angle);
			this.mCoordsSize++;
			if (this.mCoordsSize > this.mCoordsLen)
			{
				this.mCoordsSize = this.mCoordsLen;
			}
		}

		public virtual CoordinateSpeedAvgFilter.CoordSpeedAngle getLastValue()
		{
			return this.mCoords[this.mCoordsIdx];
		}

		/// <summary>
		/// Wraps backwards, e.g. index 0 with a length of 5 reads slot 4.
		/// </summary>
		public virtual CoordinateSpeedAvgFilter.CoordSpeedAngle getBeforeLastValue()
		{
			int num = (this.mCoordsIdx - 1 + this.mCoordsLen) % this.mCoordsLen;
			return this.mCoords[num];
		}

		/// <summary>
		/// Only moves the index back and shrinks the count; the old slot keeps its object until it
		/// is overwritten.
		/// </summary>
		public virtual void clearLastValue()
		{
			int num = (this.mCoordsIdx - 1 + this.mCoordsLen) % this.mCoordsLen;
			this.mCoordsIdx = num;
			this.mCoordsSize--;
			if (this.mCoordsSize < 0)
			{
				this.mCoordsSize = 0;
			}
		}

		public virtual float getSpeed()
		{
			return this.mGoodSpeed;
		}

		/// <summary>
		/// Gives the smaller angle between two headings, e.g. 350 and 10 differ by 340, which folds
		/// to 20.
		/// </summary>
		public virtual float diffAngle(float a0, float a1)
		{
			float num = a0 - a1;
			if (num < 0f)
			{
				num = -num;
			}
			if (num > 180f)
			{
				num = 360f - num;
			}
			return num;
		}

		public virtual void filterValue(ILocation current_loc)
		{
			bool flag = false;
			this.mGoodSpeed = -1f;
			Coordinate location = current_loc.getLocation();
			float speed = 0f;
			float angle = 0f;
			long timeStamp = current_loc.getTimeStamp();
			// With fewer than three stored points, the location is stored with speed 0 and heading
			// 0, and no speed is reported.
			if (this.mCoordsSize >= 3)
			{
				CoordinateSpeedAvgFilter.CoordSpeedAngle lastValue = this.getLastValue();
				ILocation coord = lastValue._coord;
				Coordinate location2 = coord.getLocation();
				angle = location2.azimuthTo(location);
				if (location.hasDiv(location2))
				{
					float num = (float)location.distance(location2);
					long timeStamp2 = coord.getTimeStamp();
					float num2 = (float)(timeStamp - timeStamp2) / 1000f;
					// Distance per second times 3.6. The raw value enters the ring before the mean
					// is taken, so an outlier raises the mean it is tested against.
					speed = num / num2 * 3.6f;
					this.mDataCoordSpeed.insertElement(speed);
					float num3 = this.mDataCoordSpeed.calcMean();
					// Points at four times the mean or faster are not stored, e.g. a mean of 10
					// rejects 40 and above.
					if (speed < num3 * 4f)
					{
						float num4 = this.mDataCoordSpeed.calcDeviation();
						CoordinateSpeedAvgFilter.CoordSpeedAngle beforeLastValue = this.getBeforeLastValue();
						float num5 = this.diffAngle(angle, lastValue._angle);
						float num6 = this.diffAngle(angle, beforeLastValue._angle);
						flag = true;
						if (num5 < this.mAngleThresh)
						{
							// The average works on integers, so speed is scaled by 1000 and back
							// again, e.g. 12.3456 is passed as 12345.
							int num7 = this.mDataCoordSpeedGood.filterValue((int)(speed * 1000f), 100);
							this.mGoodSpeed = (float)num7 / 1000f;
							this.mGoodSpeedBefore = this.mGoodSpeed;
						}
						else if (num6 < this.mAngleThresh)
						{
							this.clearLastValue();
							this.mGoodSpeed = this.mGoodSpeedBefore;
						}
						else
						{
							this.mGoodSpeedBefore = -1f;
						}
					}
				}
			}
			else
			{
				flag = true;
			}
			if (flag)
			{
				this.addValue(current_loc, speed, angle);
			}
		}

		public class CoordSpeedAngle : ObjectJava
		{
			public ILocation _coord;
			public float _speed;
			public float _angle;

			public CoordSpeedAngle(ILocation coord, float speed, float angle)
			{
				this._coord = coord;
				this._speed = speed;
				this._angle = angle;
			}
		}
	}
}
