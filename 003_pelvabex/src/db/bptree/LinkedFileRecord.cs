using System;

namespace pelvabex.db.bptree {
	
	/// <summary>
	/// LinkedFileRecord implements a linked list with file records.
	/// </summary>
	public class LinkedFileRecord:FileRecordImpl {

		/// <summary>
		/// second linking point. A LinkedFileRecord is double linked
		/// next is referencing to the next record in the linked list
		/// </summary>
		public LinkedFileRecord nextRecord;

		/// <summary>
		/// first linking point. A LinkedFileRecord is double linked
		/// previous is referencing to the previous record in the linked list
		/// </summary>
		public LinkedFileRecord previousRecord;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="key">the key of the record</param>
		/// <param name="value">the value of the record</param>
		public LinkedFileRecord(String key, byte[] value):base(key, value) {
		}
	}
}
