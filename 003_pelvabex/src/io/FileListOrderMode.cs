/*
 * Defines two file-list sort modes, by name and by change date, each pairing an id, a label and a
 * comparator. The array order sets the order in which modes cycle and the set searched when a mode
 * is restored from its serialized string.
 */
namespace pelvabex.io {
	using System;
	
	using pelvabex.lang;
	using pelvabex.util;
	
	public class FileListOrderMode : java.lang.ObjectJava {
		
		public static OrderMode[] getAllOrderModes() {
			return new OrderMode[] {OrderByName, OrderByChangeDate};
		}
		
		public static OrderMode getOrderModeFromSerializedString(String serializedOrderMode) {
			return OrderMode.getOrderModeFromSerializedString(getAllOrderModes(), serializedOrderMode);
		}
		
		/**
	     * Returns next order mode relative to current order mode.
	     */
		public static OrderMode getNextOrderMode(OrderMode currentOrderMode) {
			OrderMode[] orderModes = getAllOrderModes();
			int i = 0;
			for (i = 0; i < orderModes.Length; i++) {
				if (orderModes[i].getComponentId().Equals(currentOrderMode.getComponentId())) {
					break;
				}
			}
			// Modes are matched by component id. If nothing matches, i ends at the length and
			// wraps to 0; from OrderByChangeDate (index 1), i becomes 2 and wraps to OrderByName.
			i++;
			if (i >= orderModes.Length) {
				i = 0;
			}
			return orderModes[i];
		}
		
		public static OrderMode OrderByName = new OrderMode("#OrderByName", StringTable.mSortByName, new NameComparator());
		public static OrderMode OrderByChangeDate = new OrderMode("#OrderByDate", StringTable.mSortByDate, new ChangeDateComparator());
		
		public class NameComparator : IComparator {
			public virtual int compare(Object o1, Object o2) {
				// Case-insensitive comparison of the objects' ToString values.
				String s1 = StringEx.toLowerCase(o1.ToString());
				String s2 = StringEx.toLowerCase(o2.ToString());
				return StringEx.compareTo(s1, s2);
			}
			
		}
		
		public class ChangeDateComparator : IComparator {
			/// <summary>
			/// Both arguments must be FileListEntry objects. Older entries sort first: 5 against 3
			/// returns 1, so 3 goes before 5.
			/// </summary>
			public virtual int compare(Object o1, Object o2) {
				FileList.FileListEntry i1 = (FileList.FileListEntry) o1;
				FileList.FileListEntry i2 = (FileList.FileListEntry) o2;
				if (i1.mLastModified != i2.mLastModified) {
					if (i1.mLastModified >= i2.mLastModified) {
						return 1;
					} else {
						return - 1;
					}
				} else {
					return 0;
				}
			}
			
		}
	}
}
