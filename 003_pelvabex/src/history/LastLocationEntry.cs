/*
 * A location history entry that serializes under its own type tag and counts any location entry
 * with the same name as equal, whatever its coordinate.
 */
using System;
using pelvabex.util;
using pelvabex.location;
using java.lang;
namespace pelvabex.history {
	public class LastLocationEntry:LocationEntry {
		public LastLocationEntry(string name,Coordinate coord):base(name,coord) {
		}
		public override string serializeToString() {
			java.lang.StringBuffer sb=new java.lang.StringBuffer();
			sb.append("LastLocationEntry").append(";");
			sb.append(mCoordinate.ToString(3)).append(";");
			sb.append(this.mName);
			return  sb.ToString();
		}
		/// <summary>
		/// Only the name is compared here, while LocationEntry.Equals also compares latitude and
		/// longitude, so the result can depend on which side the comparison starts from.
		/// </summary>
		public override bool Equals(object other) {
			if(other is LocationEntry) {
				LocationEntry le=(LocationEntry) other;
				if(!this.mName.Equals(le.mName)) {
					return  false;
				}
				return  true;
			}
			return  false;
		}
	}
}
