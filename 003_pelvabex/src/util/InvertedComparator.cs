/*
 * Reverses the order of a wrapped comparator by negating each result, so an ascending sort through
 * it becomes descending.
 */
using System;

namespace pelvabex.util
{
	public class InvertedComparator : java.lang.ObjectJava, IComparator
	{
		public IComparator mOrigComparator;
		
		public InvertedComparator(IComparator origComparator)
		{
			mOrigComparator = origComparator;
		}
		
		
		
		public virtual int compare(System.Object o1, System.Object o2)
		{
			return mOrigComparator.compare(o1, o2) * -1;
		}
	}
}
