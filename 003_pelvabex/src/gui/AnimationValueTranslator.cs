using pelvabex.util;

namespace pelvabex.gui {
	/// <summary>
	/// Translates relative animation values into positions
	/// between a start and an end position.
	/// </summary>
	public class AnimationValueTranslator: java.lang.ObjectJava {

		// the animation temporary values
		public int mStart;
		/// <summary>
		/// rel outside 0 to 1 extrapolates beyond start and end.
		/// </summary>
		public int mEnd;
		
		/// <summary>
		/// The default constructor
		/// </summary>
		/// <param name="start">the animation start position</param>
		/// <param name="end">the animation end position</param>
		public AnimationValueTranslator(int start, int end) {
			mStart = start;
			mEnd = end;
		}

		/// <summary>
		/// Calculates an animation value by linear interpolation
		/// between the start and the end position, rounded.
		/// </summary>
		/// <param name="rel">the relative value, 0 for the start
		/// and 1 for the end position</param>
		/// <returns>the translated output value</returns>
		public virtual int getValue(double rel) {
			// Adding 0.5 before the int cast rounds halves upward for positive results only; the
			// cast truncates toward zero, so negative results round differently. Example: start
			// 10, end 20, rel 0.25 gives 12.5 + 0.5 = 13.
			return (int)((mEnd - mStart) * rel + mStart + 0.5);
		}
	}
}
