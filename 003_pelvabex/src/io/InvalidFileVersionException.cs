/*
 * Raised when a file's version differs from the required one; both numbers are kept and named in
 * the message.
 */
using System;

namespace pelvabex.io {

	public class InvalidFileVersionException : Exception {
		public int mEnforcedVersion;
		public int mActualVersion;

		public InvalidFileVersionException(String file, int enforced_version, int actual_file_version) : base("InvalidVersion: " +  
			enforced_version + "!=" + actual_file_version + " file: " + file) {
			
			mEnforcedVersion = enforced_version;
			mActualVersion = actual_file_version;
		}
	}
}
