/*
 * A non-generic VectorNS over object elements, whose clone gets its own new backing array.
 */
using System;

namespace pelvabex.util
{
    public class VectorNS : VectorNS<System.Object> 
    {
        public VectorNS (int s):base(s)
		{}
				
        public VectorNS ()
		{}
		
        public VectorNS (System.Object[] elements):base(elements)
		{}

		public override System.Object clone ()
		{
			// The new array has the full capacity of this one, not just elementCount slots, so the
			// clone keeps the same room to grow.
			VectorNS v = new VectorNS (new System.Object[elementData.Length]);
			v.elementCount = this.elementCount;
			SystemJava.arraycopy (elementData, 0, v.elementData, 0, elementData.Length);
			return v;
		}
    }
}
