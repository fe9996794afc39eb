using System.Collections.Generic;
using System.IO;
using System.Text;

namespace dradevex {
	/// <summary>
	/// Reads a file line by line in the given encoding; each line becomes one named location through
	/// string2namedlocation, and a line for which it gives null is left out.
	/// </summary>
	public abstract class NamedLocationProviderLineBased {
		private readonly List<INamedLocation> mLocations = new List<INamedLocation>();

		protected NamedLocationProviderLineBased(string file, Encoding encoding) {
			foreach (string line in File.ReadAllLines(file, encoding)) {
				INamedLocation location = string2namedlocation(line);
				if (location != null) {
					mLocations.Add(location);
				}
			}
		}

		protected abstract INamedLocation string2namedlocation(string str);

		public IList<INamedLocation> getLocations() {
			return mLocations;
		}
	}
}
