/*
 * Pairs a sort id and display name with a comparator and a direction. It can write itself as
 * "id;1" or "id;0" and be found again from that text. Changing direction yields a copy with an
 * inverted comparator instead of modifying the shared instance.
 */
namespace pelvabex.util;

using pelvabex.lang;

using System;

public class OrderMode : java.lang.ObjectJava {

  public string mId;
  public string mName;
  public IComparator mComparator;
  public bool mIsAscending = false;

  public OrderMode(string id, string displayname, IComparator comparatorAscending) {
    mId = id;
    mName = displayname;
    // mIsAscending is still false here, so the given comparator is always wrapped in
    // InvertedComparator and new modes start descending.
    mComparator = mIsAscending ? comparatorAscending : new InvertedComparator(comparatorAscending);
  }

  internal OrderMode(OrderMode other, bool invert) {
    mId = other.mId;
    mName = other.mName;
    // Inverting wraps the other mode's comparator once more and flips the flag, so comparator and
    // flag stay in step.
    mComparator = invert ? new InvertedComparator(other.mComparator) : other.mComparator;
    mIsAscending = other.mIsAscending;
    if (invert) {
      mIsAscending = !mIsAscending;
    }
  }

  /// <summary>
  /// Returns this when the direction already matches; otherwise a new inverted copy is made on each
  /// call.
  /// </summary>
  public virtual OrderMode getAscending(bool ascending) {
    if (mIsAscending == ascending) {
      return this;
    }
    else {
      return new OrderMode(this, true);
    }
  }

  public virtual string getComponentId() {
    return mId;
  }

  public virtual bool isAscending() {
    return mIsAscending;
  }

  public virtual string toSerializedString() {
    return mId + ";" + (mIsAscending ? "1" : "0");
  }

  /// <summary>
  /// For example, "date;1" picks the first mode whose id is "date" and returns its ascending
  /// variant. Any second part other than "1" means descending, and fewer than two parts or an
  /// unknown id throws.
  /// </summary>
  public static OrderMode getOrderModeFromSerializedString(OrderMode[] orderModes, string serializedOrderMode) {
    string[] parts = StringHelper.split(serializedOrderMode, ';', 2);
    if (parts.Length < 2) {
      throw new Exception("#getOrderModeFromSerializedString - not enough parts:" +parts.Length
          +"\"" +serializedOrderMode +"\"!");
    }

    string id = parts[0];
    bool isAscending = parts[1].Equals("1");

    OrderMode orderModeFound = null;
    for (int i = 0; i < orderModes.Length; i++) {
      if (orderModes[i].getComponentId().Equals(id)) {
        orderModeFound = orderModes[i];
        break;
      }
    }

    if (orderModeFound == null) {
      throw new Exception("#getOrderModeFromSerializedString - no OrderMode found for id \"" +id +"\"!");
    }

    return orderModeFound.getAscending(isAscending);
  }

  public virtual string getDisplayName() {
    return mName;
  }

  public virtual string getDisplayNameFull() {
    return getDisplayName() + ": "
        + (mIsAscending ? StringTable.mSortAscending : StringTable.mSortDescending);
  }

  public virtual IComparator getComparator() {
    return mComparator;
  }
} // end public class OrderMode
