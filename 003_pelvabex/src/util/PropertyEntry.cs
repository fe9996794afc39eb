/*
 * Extends StringAndIndex with optional type information: the string-and-index constructor leaves
 * mTypeInfo null, while the type-info constructor passes null and -1 to the base.
 */
using System;
using pelvabex;
using pelvabex.util;

using java.lang;
using java.util;

namespace pelvabex.util
{
	public class PropertyEntry : StringAndIndex
	{
		public PropertyTypeInfo mTypeInfo;


		void initMembers()
		{
			mTypeInfo = null;
		}
		
		
		// Konstruktoren 
		public PropertyEntry(String str, int idx)
			: base(str, idx)
		{
			initMembers();
		}
		
		public PropertyEntry(PropertyTypeInfo property_type_info)
			: base(null, -1)
		{
			initMembers();
			mTypeInfo = property_type_info;
		}
	}
}
