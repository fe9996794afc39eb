/*
 * An unsynchronized vector: elements live in slots 0 to elementCount - 1 of elementData, whose
 * length is the capacity. Growth goes through ensureCapacityHelper, which doubles the capacity or
 * adds capacityIncrement. Removal shifts the tail left and nulls the freed slot. sort trims the
 * storage and then merge-sorts it, with a case-insensitive ToString comparison by default. Some
 * methods hand out or copy the raw backing array, so only the first elementCount entries are
 * meaningful.
 */
namespace pelvabex.util {

/**
 * non synchronized version of Vector
 */
public partial class VectorNS<ElementType> : java.lang.ObjectJava, java.lang.Iterable<ElementType> where ElementType : class
{
  /// <summary>
  /// Compares lowercased ToString values, so a null element throws.
  /// </summary>
  public class CaseInsensitiveComparator : IComparator {
    public virtual int compare (object o1, object o2) {
      string s1 = System.StringEx.toLowerCase(o1.ToString());
      string s2 = System.StringEx.toLowerCase(o2.ToString());
      return System.StringEx.compareTo(s1, s2);
    }
  }

  public int             elementCount;

  public object[]        elementData;

  /// <summary>
  /// A value of 0 or less means the capacity doubles on growth.
  /// </summary>
  public int             capacityIncrement;

  public VectorNS (int initialCapacity, int capacityIncrement)
  {
    if (initialCapacity < 0)
      throw new java.lang.IllegalArgumentException("Illegal Capacity: " + initialCapacity);
    elementData = new object[initialCapacity];
    this.capacityIncrement = capacityIncrement;
  }

  public VectorNS (int initialCapacity) : this(initialCapacity, 0)
  {
  }

  public VectorNS () : this(64)
  {
  }

  /// <summary>
  /// The capacity is the array length, or 64 when the array is null or empty.
  /// </summary>
  public VectorNS (ElementType[] data) : this(data != null && data.Length > 0 ? data.Length : 64, 0)
  {
    if (data != null)
    {
      elementCount = data.Length;
      for (int i = 0; i < data.Length; i++)
      {
        elementData[i] = data[i];
      }
    }
  }

  public System.Collections.Generic.IEnumerator<ElementType> GetEnumerator() {
      return new java.util.Iterator2Enumeration<ElementType>(iterator());
  }

  public virtual java.util.Iterator<ElementType> iterator() {
      return new MyEnumerationType<ElementType>(this);
  }
  
  /// <summary>
  /// anArray must hold at least elementCount entries. Copying runs from the last index down to 0.
  /// </summary>
  public virtual void copyInto (object[] anArray)
  {
    int n = elementCount;
    while (n-- > 0)
      anArray[n] = elementData[n];
  }

  // this is NOT as fast as quickSort would be,
  // but thats the price you have to pay to be able to work
  // on all the j2me platforms
  public virtual void sort ()
  {
    sort(new CaseInsensitiveComparator());
  }

  public virtual void sort (IComparator comparator)
  {
    // Trimming makes the capacity equal elementCount, so the merge sort sees only live elements.
    // tmpArray then becomes the storage, so the sorted output must be written there.
    trimToSize();
    object[] tmpArray = new object[elementData.Length];
    MathUtil.mergeSort(elementData, tmpArray, 0, comparator);
    elementData = tmpArray;
  }

  public virtual void trimToSize ()
  {
    int oldCapacity = elementData.Length;
    if (elementCount < oldCapacity)
    {
      object[] oldData = elementData;
      elementData = new object[elementCount];
      System.SystemJava.arraycopy(oldData, 0, elementData, 0, elementCount);
    }
  }

  public virtual void ensureCapacity (int minCapacity)
  {
    if (minCapacity > elementData.Length)
      ensureCapacityHelper(minCapacity);
  }

  public virtual void ensureCapacityHelper (int minCapacity)
  {
    int oldCapacity = elementData.Length;
    object[] oldData = elementData;

    // From capacity 64, an increment of 0 gives 128 and an increment of 10 gives 74. When the
    // result is still below minCapacity, as when growing from capacity 0, minCapacity is used.
    int newCapacity = (capacityIncrement <= 0 ? oldCapacity * 2 : oldCapacity + capacityIncrement);
    if (newCapacity < minCapacity)
      newCapacity = minCapacity;
    elementData = new object[newCapacity];
    System.SystemJava.arraycopy(oldData, 0, elementData, 0, elementCount);
  }

  /// <summary>
  /// Growing within the current capacity skips the loop, so the slots between the old and new count
  /// keep whatever they held.
  /// </summary>
  public virtual void setSize (int newSize)
  {
    if (newSize > elementCount && newSize > elementData.Length)
    {
      this.ensureCapacityHelper(newSize);
    }
    else
    {
      // Set to null the entries above the newSize
      for (int i = newSize; i < elementCount; i++)
      {
        elementData[i] = null;
      }
    }
    elementCount = newSize;
  }

  public virtual int capacity ()
  {
    return elementData.Length;
  }

  public virtual int size ()
  {
    return elementCount;
  }

  public virtual bool isEmpty ()
  {
    return elementCount == 0;
  }

  public virtual bool contains (object elem)
  {
    return indexOf(elem, 0) >= 0;
  }

  public virtual int indexOf (object elem)
  {
    return indexOf(elem, 0);
  }

  /// <summary>
  /// null is found by reference, and any other element by Equals, starting at index.
  /// </summary>
  public virtual int indexOf (object elem, int index)
  {
    if (elem == null)
    {
      for (int i = index; i < elementCount; i++)
        if (elementData[i] == null)
          return i;
    }
    else
    {
      for (int i = index; i < elementCount; i++)
        if (elem.Equals(elementData[i]))
          return i;
    }
    return -1;
  }

  public virtual int lastIndexOf (object elem)
  {
    return lastIndexOf(elem, elementCount - 1);
  }

  /// <summary>
  /// An index at or past elementCount throws. On an empty vector, lastIndexOf(elem) passes -1 and
  /// gets -1.
  /// </summary>
  public virtual int lastIndexOf (object elem, int index)
  {
    if (index >= elementCount)
      throw new java.lang.IndexOutOfBoundsException(index + " >= " + elementCount);

    if (elem == null)
    {
      for (int i = index; i >= 0; i--)
        if (elementData[i] == null)
          return i;
    }
    else
    {
      for (int i = index; i >= 0; i--)
        if (elem.Equals(elementData[i]))
          return i;
    }
    return -1;
  }

  /// <summary>
  /// There is no check against elementCount, so an index past the count but within the capacity
  /// returns a stale entry or null.
  /// </summary>
  public virtual ElementType elementAt(int index)
  {
    return (ElementType) elementData[index];
  }

  public virtual ElementType firstElement()
  {
    if (elementCount == 0)
    {
      return null;
    }
    return (ElementType) elementData[0];
  }

  public virtual ElementType lastElement()
  {
    if (elementCount == 0)
    {
      return null;
    }
    return (ElementType) elementData[elementCount - 1];
  }

  public virtual void setElementAt (ElementType obj, int index)
  {
    if (index >= elementCount)
      throw new java.lang.ArrayIndexOutOfBoundsException(index + " >= " + elementCount);
    elementData[index] = obj;
  }

  public virtual void removeElementAt (int index)
  {
    if (index >= elementCount)
    {
      throw new java.lang.ArrayIndexOutOfBoundsException(index + " >= " + elementCount);
    }
    if (index < 0)
    {
      throw new java.lang.ArrayIndexOutOfBoundsException(index);
    }
    // j is the number of elements after index. With a count of 5 and an index of 1, three elements
    // move left one slot.
    int j = elementCount - index - 1;
    if (j > 0)
    {
      System.SystemJava.arraycopy(elementData, index + 1, elementData, index, j);
    }
    elementCount--;
    elementData[elementCount] = null; // Let gc do its work
  }

  public virtual void insertElementAt (ElementType obj, int index)
  {
    int newCount = elementCount + 1;
    // An index equal to elementCount appends the element.
    if (index >= newCount)
    {
      throw new java.lang.ArrayIndexOutOfBoundsException(index + " > " + elementCount);
    }
    if (newCount > elementData.Length)
      ensureCapacityHelper(newCount);

    System.SystemJava.arraycopy(elementData, index, elementData, index + 1, elementCount - index);
    elementData[index] = obj;
    elementCount++;
  }

  public virtual void addElement (ElementType obj)
  {
    int newCount = elementCount + 1;
    if (newCount > elementData.Length)
    {
      ensureCapacityHelper(newCount);
    }
    elementData[elementCount++] = obj;
  }

  public virtual bool removeElement (ElementType obj)
  {
    int i = indexOf(obj);
    if (i >= 0)
    {
      removeElementAt(i);
      return true;
    }
    return false;
  }

  public virtual object removeElementObject (object obj)
  {
    int i = indexOf(obj);
    if (i >= 0)
    {
      object removed = elementData[i];
      removeElementAt(i);
      return removed;
    }
    return null;
  }

  /// <summary>
  /// Above 1000 elements the storage is replaced by 64 empty slots. Otherwise only the count
  /// resets, and the old references stay in the array.
  /// </summary>
  public virtual void removeAllElements ()
  {
    if (elementCount > 1000)
      clear();
       else
         elementCount = 0;
  }

  public virtual void clear()
  {
    elementData = new object[64];
    elementCount = 0;
  }

  /// <summary>
  /// Returns the backing array itself, sized to capacity, and only the first size() entries are
  /// live.
  /// </summary>
  public virtual object[] getAllElements()
  {
    return elementData;
  }

  public virtual java.util.Enumeration<ElementType> elements ()
  {
    return new MyEnumerationType<ElementType>(this);
  }

  public virtual java.util.Vector<ElementType> toVector()
  {
    java.util.Vector<ElementType> dst = new java.util.Vector<ElementType>();
    object[] ar = elementData;
    int size = elementCount;
    for (int i = 0; i < size; i++)
    {
      dst.addElement((ElementType)ar[i]);
    }
    return dst;
  }

  /// <summary>
  /// Swaps from both ends inward: with 5 elements it swaps 0 with 4 and 1 with 3, and the middle
  /// stays in place.
  /// </summary>
  public virtual void mirror () {
    int i = 0, stop = elementCount - 1;
    for (; i < stop && i < this.elementCount; i++, stop--) {
      object pi = this.elementData[i];
      object ps = this.elementData[stop];
      this.elementData[i] = ps;
      this.elementData[stop] = pi;
    }
  }
  public virtual object clone () {
    // The 64-slot array from the null-data constructor is replaced at once. The copy is shallow,
    // so the elements are shared.
    VectorNS<ElementType> v = new VectorNS<ElementType>(null);

    v.elementData = new object[elementData.Length];
    v.elementCount = elementCount;
    System.SystemJava.arraycopy(elementData, 0, v.elementData, 0, elementData.Length);
    return v;
  }

  public virtual void insertElements (VectorNS<ElementType> other) {
    object[] ar = other.getAllElements();
    for (int i = 0, count = other.size(); i < count; i++) {
      ElementType element = (ElementType)ar[i];
      this.addElement(element);
    }
  }

  /// <summary>
  /// Fills exactly array.Length entries through elementAt, so the caller sizes the array, normally
  /// to size().
  /// </summary>
  public virtual ElementType[] toArray(ElementType [] array)
  {
    for (int i = 0; i < array.Length; i++)
    {
      array[i] = elementAt(i);
    }
    return array;
  }
}
}
