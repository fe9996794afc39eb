namespace pelvabex.util
{
	/// <summary>
	///*******************************************************************
	/// <para>
	/// &#x40;Title:       MyEnumerationType <br /><br />
	/// </para>
	/// <para>
	/// &#x40;Description: An interface for the MyEnumerationType of the VectorNS class such that
	/// this class will be forward compatible with the Java 1.5 standard. Additionally, it
	/// implements the iterator interface, also compatible with Java 1.5. These interfaces allow
	/// for 'foreach' loops and en/decapsulate the details of the vector class. For further details refer
	/// to the _final_ release documentation of Java 1.5 online or one of its Betas. <br /><br />
	/// </para>
	///*******************************************************************
	/// </summary>
	public class MyEnumerationType<ElementType>:java.lang.ObjectJava, java.util.Enumeration<ElementType>, java.util.Iterator<ElementType> where ElementType : class
	{
		private void  initMembers()
		{
			// Starts one before the first element, so both hasMoreElements and nextElement look at
			// mCurrentPos + 1. An empty target gives false at once.
			mCurrentPos = - 1;
		}
		public MyEnumerationType(VectorNS<ElementType> target):base()
		{
			initMembers();
			mTarget = target;
		}
		/// <summary> tests if this VectorNS.MyEnumerationType has more elements
		/// 
		/// </summary>
		/// <returns> MyEnumarationType::hasMoreElements returns 'true' if the underlying
		/// VectorNS object has still more data elements for successors of this enumeration.
		/// </returns>
		public virtual bool hasMoreElements()
		{
			// The size is read on every call, so elements added to the target while iterating are
			// still reached.
			return mCurrentPos < mTarget.size() - 1;
		}
		/// <summary> returns next element of this enumeration, or throw 'final' exception</summary>
		public virtual ElementType nextElement()
		{
			// The element is fetched before the position moves, so if elementAt throws, the
			// position stays where it was.
			ElementType nextElement = mTarget.elementAt(mCurrentPos + 1);
			mCurrentPos++; // point to next element in VectorNS of target
			return nextElement;
		}
		public virtual bool hasNext()
		{
			return hasMoreElements();
		}
		public virtual ElementType next()
		{
			return nextElement();
		}
		public virtual void  remove()
		{
			// Removal is always refused. This enumeration only reads its target.
			throw new java.lang.RuntimeException("Remove is not supported!");
		}
		
		/// <summary> Position within VectorNS of target.</summary>
		public int mCurrentPos;
		/// <summary> Target (VectorNS) of this interface (iterator).</summary>
		public VectorNS<ElementType> mTarget;
	}
}
