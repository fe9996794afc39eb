/*
 * Accumulates appended strings in a buffer while mEnabled is true. append returns this for
 * chaining.
 */
using System;
using java.lang;
using pelvabex.util;
using pelvabex.track;
using pelvabex.lang;
namespace pelvabex.track.tour
{
	
	
	public class StringRenderTarget:ObjectJava
	{
		private void  initMembers()
		{
			mCurrent = new StringBuffer();
			mEnabled = true;
		}
		
		public StringBuffer mCurrent;
		public bool mEnabled;
		
		public StringRenderTarget()
		{
			initMembers();
		}
		
		public virtual StringRenderTarget append(System.String str)
		{
			// When disabled or without a buffer, the text is dropped silently.
			if (mCurrent != null)
				if (mEnabled)
					mCurrent.append(str);
			return this;
		}
		
		public override System.String ToString()
		{
			return mCurrent.ToString();
		}
	}
}
