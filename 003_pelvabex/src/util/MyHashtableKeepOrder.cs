namespace pelvabex.util
{
	/// <summary>
	/// A Hash-table implementation that keeps the insert order of the keys.
	/// Attn: Disadvantages: - Due to the implementation there a some restrictions-
	/// to be kept in mind when using this class: No key replacements are allowed.
	/// If the same key is inserted with a new value, the old key's value is
	/// replaced without changing the key's position in the hash table. This could
	/// have nasty effects with the table's order.
	/// 
	/// -The advantage receive many of these restrictions when using this class is
	/// that it can be iterated by order. Could be usefull for some situations.
	/// </summary>
	public class MyHashtableKeepOrder : MyHashtable
	{
		public MyHashtable mHash;
		public java.util.Vector mKeys;

		private void initMembers()
		{
			mHash = new MyHashtable();
			mKeys = new java.util.Vector();
		}

		public override void clear()
		{
			mHash.clear();
			((java.util.Vector<object>)mKeys).removeAllElements();
		}

		public override object get(object key)
		{
			return mHash.get(key);
		}

		/// <summary>
		/// The new-key test relies on get returning null. A key whose stored value is null counts
		/// as new, so it can be added to the key list twice.
		/// </summary>
		public override object put(object key, object object2)
		{
			if (mHash.get(key) == null)
			{
				object localObject1 = mHash.put(key, object2);
				((java.util.Vector<object>)mKeys).addElement(key);
				return localObject1;
			}

			return mHash.put(key, object2);
		}

		/// <summary>
		/// Enumerates keys in insertion order. This order comes from mKeys and not from mHash.
		/// </summary>
		public override java.util.Enumeration<object> keys()
		{
			return ((java.util.Vector<object>)mKeys).elements();
		}

		public MyHashtableKeepOrder() : base()
		{
			initMembers();
		}
	}

}
