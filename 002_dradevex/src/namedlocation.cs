namespace dradevex {

	/// <summary>
	/// The kinds of place that a named location can be.
	/// </summary>
	public enum LocationType {
		Undefined, City, Hill, See, Mountain, SpotHuette, Forrest, ParkRegion, Restaurant, InterstingPoint, Parking
	}

	/// <summary>
	/// A position in degrees with an altitude in metres.
	/// </summary>
	public class Coordinate {
		public double mLongitude;
		public double mLatitude;
		public double mAltitude;

		public Coordinate(double longitude, double latitude, double altitude) {
			mLongitude = longitude;
			mLatitude = latitude;
			mAltitude = altitude;
		}
	}

	/// <summary>
	/// A place with a name, like a search result.
	/// </summary>
	public interface INamedLocation {
		Coordinate getLocation();
		string getName();
		string getInfoUrl();
	}

	/// <summary>
	/// A named place of a type, in an administrative area and a country, with an info URL.
	/// </summary>
	public class NamedLocation : INamedLocation {
		public Coordinate mLocation;
		public string mName;
		public string mAdmin;
		public LocationType mType;
		public string mCountryCode;
		public string mInfoUrl;

		public NamedLocation(Coordinate location, string name, string admin, LocationType type) {
			mLocation = location;
			mName = name;
			mAdmin = admin;
			mType = type;
		}

		public Coordinate getLocation() {
			return mLocation;
		}

		public string getName() {
			return mName;
		}

		public string getInfoUrl() {
			return mInfoUrl;
		}
	}
}
