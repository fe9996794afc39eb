/*
 * Clips a track's pixel positions to a rectangular window using outcodes in the manner of
 * Cohen–Sutherland, filling a caller-owned result vector. clipTrack caches the last track, map
 * descriptor, point count and window origin, and reclips only when one of these changes. Otherwise
 * it only refreshes the last element for a track that is being recorded. clipTrackInternal holds
 * the track's loading lock on the result while it clears the vector and refills it through
 * clipTrackInternal2. clipTrackInternal2 keeps segments that may cross the window and inserts
 * mClipPoint where points were dropped, so the line is broken there.
 */
using pelvabex.location;
using java.lang;
using pelvabex.util;
using pelvabex.map;

namespace pelvabex.track
{
	using pelvabex.apps.common;
	using pelvabex.statistic.gui.renderitems;
	
	
	/// <summary>A simple Track clipping class.</summary>
	public class TrackClipping:ObjectJava
	{
		/// <summary>
		/// Static, so shared by every instance; clipTrackInternal2 sets it to the index of each
		/// point it keeps as a segment end.
		/// </summary>
		public static int mLastTrackPointNr = 0;
		
		public const byte EMPTY = 0;
		
		public const byte LEFT = 1;
		
		public const byte RIGHT = 2;
		
		public const byte BOTTOM = 4;
		
		public const byte TOP = 8;
		
		/// <summary>
		/// The window is widened by this many pixels on each side. The cache also stays valid while
		/// the origin moves by no more than this. Example: with xmin 100, x is clipped to
		/// 85..xmax+15, and a later call with xmin 112 reuses the result.
		/// </summary>
		public const int CLIP_BORDER = 15;
		
		/// <summary>Flags</summary>
		public const int CLIP_FLAG_NO_CLEAR = 1;
		
		public int mLastClipXmin;
		
		public int mLastClipYmin;
		
		public int mLastClipPointCount;
		
		public Track mLastTrack;
		
		public MapDescriptor mLastMapDescriptor;
		
		public int mClipFlags;
		
		/// <summary>
		/// Command item placed in the result to mark a break in the line between kept points.
		/// </summary>
		public static TrackPoint mClipPoint = TrackPoint.createCommandItem("#CMDClip");
		
		private void initMembers()
		{
			mLastClipXmin = - 999999;
			mLastClipYmin = - 999999;
			mLastClipPointCount = 0;
			mLastTrack = null;
			mLastMapDescriptor = null;
		}
		
		/// <summary>default constructor </summary>
		public TrackClipping()
		{
			initMembers();
		}
		
		/// <summary>Reset the clipping cache.</summary>
		public virtual void Reset()
		{
			mLastClipXmin = - 999999;
			mLastClipYmin = - 999999;
			mLastClipPointCount = 0;
			mLastTrack = null;
			mLastMapDescriptor = null;
		}
		
		/// <summary>Clips the given Track to the given parameters.</summary>
		/// <param name="track">- the Track
		/// </param>
		/// <param name="xmin">- lower x value
		/// </param>
		/// <param name="xmax">- upper x value
		/// </param>
		/// <param name="ymin">- lower y value
		/// </param>
		/// <param name="ymax">- upper y value
		/// </param>
		/// <param name="result">- the result vector.
		/// </param>
		public virtual void  clipTrack(Track track, int xmin, int xmax, int ymin, int ymax, VectorNS result, int[] result_range)
		{
			int pointCount = 0;
			
			pointCount = track != null ? track.getPointCount() : 0;
			
			if (track == null || pointCount == 0)
				return ;
			
			MapDescriptor md = track.getMapDescriptor();
			// Reclip on a different track or map descriptor, a changed point count, or an origin
			// shift of more than CLIP_BORDER on either axis.
			if (mLastTrack != track || mLastMapDescriptor != md || pointCount != mLastClipPointCount || System.MathJava.abs(xmin - mLastClipXmin) > CLIP_BORDER || System.MathJava.abs(ymin - mLastClipYmin) > CLIP_BORDER)
			{
				clipTrackInternal(track, xmin - CLIP_BORDER, xmax + CLIP_BORDER, ymin - CLIP_BORDER, ymax + CLIP_BORDER, result, result_range);
				
				mLastClipXmin = xmin;
				mLastClipYmin = ymin;
				mLastClipPointCount = pointCount;
				mLastTrack = track;
				mLastMapDescriptor = md;
			}
			else
			{
				// Cache hit: clipTrackInternal2 ends the result with the current recording point,
				// so that last slot is replaced instead of reclipping.
				if (track.isDynamicallyChangedTrack())
				{
					try
					{
						track.SEM.waitForLoadingLock(result);
						
						TrackPoint lastRecPoint = track.getCurrentRecTrackPoint();
						if (track.isDynamicallyChangedTrack()
								&& lastRecPoint != null
								&& result.size() > 0)
						{
							result.setElementAt(lastRecPoint, result.size() - 1); // replace the last element with the new one
						}
					}
					catch (System.Exception e)
					{
						Log.logErrorNoUi("Adding the current point failed!", e);
					}
					finally
					{
						track.SEM.relaseLoadingLock(result);
					}
				}
			}
		}
		
		public static void  clipTrackInternal(Track track, int xmin, int xmax, int ymin, int ymax, VectorNS result, int[] result_range)
		{
			
			try
			{
				track.SEM.waitForLoadingLock(result);
				// The clear and the refill both happen under the same lock.
				result.removeAllElements();
				
				VectorNS points = track.getSmartTrackPoints();
				clipTrackInternal2(track, points, xmin, xmax, ymin, ymax, result, result_range);
			}
			finally
			{
				track.SEM.relaseLoadingLock(result);
			}
		}
		
		/// <param name="result_range"> array of int or null
		/// </param>
		public static void  clipTrackInternal2(Track track, VectorNS points, int xmin, int xmax, int ymin, int ymax, VectorNS result, int[] result_range)
		{
			
			
			int toClip = - 1;
			int clipped = - 1;
			
			int size = points.size();
			if (size == 0)
				return ;
			
			TrackPoint p1 = (TrackPoint) points.elementAt(0);
			byte region1 = region_code(p1, xmin, xmax, ymin, ymax);
			TrackPoint lastAdded = null;
			int lastTrackPointNr = 0;
			
			// A single point is always added, because a lone point outside the window still falls
			// into the size < 10 branch. Tracks with fewer than 10 points are kept whole and not
			// clipped.
			if (size == 1 && region1 == EMPTY)
				result.addElement(p1);
			else if (size < 10)
			{
				for (int i = 0; i < size; i++)
					result.addElement(points.elementAt(i));
			}
			else
			{
				for (int j = 1; j < size; j++)
				{
					TrackPoint p2 = (TrackPoint) points.elementAt(j);
					byte region2 = region_code(p2, xmin, xmax, ymin, ymax);
					// A segment is dropped only when both ends lie outside on a shared side.
					// Example: LEFT (1) and LEFT|TOP (9) share bit 1, so that segment is dropped.
					// LEFT and RIGHT share no bit, so that segment is kept because it may cross
					// the window.
					if (region1 == EMPTY || region2 == EMPTY || (region1 & region2) == 0)
					{
						if (lastAdded != p1)
						{
							// p1 is not the point right after the last kept index. Example: last
							// kept 3 and j = 7 give p1 at index 6, so a break is inserted first.
							if (((j - 1) - lastTrackPointNr) > 1)
							{
								// add clip point, creates gap in trackline
								result.addElement(mClipPoint);
							}
							result.addElement(p1);
						}
						
						if (toClip < 0)
							toClip = j;
						clipped = j;
						
						if ((j - lastTrackPointNr) > 1)
						{
							// added to solve the gap between top region
							// and bottom region
							result.addElement(mClipPoint);
						}
						
						
						result.addElement(p2);
						mLastTrackPointNr = j;
						lastTrackPointNr = j;
						
						lastAdded = p2;
					}
					
					p1 = p2;
					region1 = region2;
				}
			}
			
			
			TrackPoint currentRecTp = track.getCurrentRecTrackPoint();
			if (currentRecTp != null)
			{
				result.addElement(currentRecTp);
			}
			
			
			// The range holds the first and last indexes j that were kept. It defaults to 0 and
			// size - 1 when no segment was kept.
			if (result_range != null)
			{
				if (toClip < 0)
					toClip = 0;
				if (clipped < 0)
					clipped = size - 1;
				result_range[0] = toClip;
				result_range[1] = clipped;
			}
		}
		
		/// <summary>
		/// Example: x &lt; xmin and y &gt; ymax give LEFT|TOP = 9; a point inside the window gives
		/// EMPTY.
		/// </summary>
		public static byte region_code(TrackPoint p, int xmin, int xmax, int ymin, int ymax)
		{
			byte code = EMPTY;
			if (p.mPixelPosX < xmin)
				code = LEFT;
			else if (p.mPixelPosX > xmax)
				code = RIGHT;
			if (p.mPixelPosY < ymin)
				code |= BOTTOM;
			else if (p.mPixelPosY > ymax)
				code |= TOP;
			
			return code;
		}
	}
}
