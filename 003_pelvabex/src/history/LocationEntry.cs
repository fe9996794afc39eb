/*
 * Holds a named coordinate as a history entry. Replaying it moves the map to that coordinate and
 * adds the entry to the shared history again. It serializes to a semicolon-separated string of
 * type tag, coordinate and name.
 */
using System;
using java.lang;
using pelvabex.apps.common;
using java.io;
using javax.microedition.io;
using pelvabex.location;
using pelvabex.util;
namespace pelvabex.history {
	public class LocationEntry:java.lang.ObjectJava,IHistoryEntry {
		public string mName;
		public Coordinate mCoordinate;
		public LocationEntry(string name,Coordinate coord):base() {
			this.mName=name;
			this.mCoordinate=coord;
		}
		/// <summary>
		/// The map moves first, with the location-search reason, and the entry is then added to the
		/// shared history manager.
		/// </summary>
		public virtual void  replay() {
			Application.getInstance().getMap().setLocationWithReason(SetLocationReason.LocationSearch,mCoordinate);
			HistoryManager.mInstance.add(this);
		}
		public virtual string getName() {
			return  this.mName;
		}
		public virtual Coordinate getLocation() {
			return  this.mCoordinate;
		}
		/// <summary>
		/// The output has the form LocationEntry;&lt;coordinate&gt;;&lt;name&gt;, with the
		/// coordinate written by its ToString(3).
		/// </summary>
		public virtual string serializeToString() {
			java.lang.StringBuffer sb=new java.lang.StringBuffer();
			sb.append("LocationEntry").append(";");
			sb.append(mCoordinate.ToString(3)).append(";");
			sb.append(this.mName);
			return  sb.ToString();
		}
		public override bool Equals(object other) {
			if(other is LocationEntry) {
				LocationEntry le=(LocationEntry) other;
				if(!this.mName.Equals(le.mName)) {
					return  false;
				}
				if(mCoordinate.getLatitude()!=le.getLocation().getLatitude()) {
					return  false;
				}
				if(this.mCoordinate.getLongitude()!=le.getLocation().getLongitude()) {
					return  false;
				}
				return  true;
			}
			return  false;
		}
		/// <summary>
		/// Only the name is hashed, which fits Equals, because entries that are equal always share
		/// a name.
		/// </summary>
		public virtual int hashCode() {
			return  System.ObjectEx.hashCode(this.mName);
		}
	}
}
