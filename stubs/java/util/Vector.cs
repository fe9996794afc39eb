// Replaces java.util.Vector in its generic and raw forms (synchronized, index checks as in Java).
namespace java.util
{
    public class Vector<T> : java.lang.ObjectJava, System.Collections.Generic.IEnumerable<T>
    {
        protected T[] elementData;
        protected int elementCount;
        protected int capacityIncrement;

        public Vector() : this(10)
        {
        }

        public Vector(int initialCapacity) : this(initialCapacity, 0)
        {
        }

        public Vector(int initialCapacity, int capacityIncrement)
        {
            if (initialCapacity < 0)
                throw new java.lang.IllegalArgumentException("Illegal Capacity: " + initialCapacity);
            elementData = new T[initialCapacity];
            this.capacityIncrement = capacityIncrement;
        }

        private void grow(int minCapacity)
        {
            int old = elementData.Length;
            if (minCapacity <= old)
                return;
            int cap = capacityIncrement > 0 ? old + capacityIncrement : old * 2;
            if (cap < minCapacity)
                cap = minCapacity;
            System.Array.Resize(ref elementData, cap);
        }

        private void checkIndex(int index)
        {
            if (index >= elementCount)
                throw new java.lang.ArrayIndexOutOfBoundsException(index + " >= " + elementCount);
            if (index < 0)
                throw new java.lang.ArrayIndexOutOfBoundsException(index);
        }

        public virtual int size()
        {
            lock (this) return elementCount;
        }

        public virtual bool isEmpty()
        {
            lock (this) return elementCount == 0;
        }

        public virtual void trimToSize()
        {
            lock (this) System.Array.Resize(ref elementData, elementCount);
        }

        public virtual T elementAt(int index)
        {
            lock (this)
            {
                checkIndex(index);
                return elementData[index];
            }
        }

        public virtual T get(int index)
        {
            return elementAt(index);
        }

        public virtual T firstElement()
        {
            lock (this)
            {
                if (elementCount == 0)
                    throw new NoSuchElementException();
                return elementData[0];
            }
        }

        public virtual T lastElement()
        {
            lock (this)
            {
                if (elementCount == 0)
                    throw new NoSuchElementException();
                return elementData[elementCount - 1];
            }
        }

        public virtual void setElementAt(T obj, int index)
        {
            lock (this)
            {
                checkIndex(index);
                elementData[index] = obj;
            }
        }

        public virtual void addElement(T obj)
        {
            lock (this)
            {
                grow(elementCount + 1);
                elementData[elementCount++] = obj;
            }
        }

        public virtual bool add(T obj)
        {
            addElement(obj);
            return true;
        }

        /// <summary>index == size() appends; beyond that throws.</summary>
        public virtual void insertElementAt(T obj, int index)
        {
            lock (this)
            {
                if (index > elementCount)
                    throw new java.lang.ArrayIndexOutOfBoundsException(index + " > " + elementCount);
                if (index < 0)
                    throw new java.lang.ArrayIndexOutOfBoundsException(index);
                grow(elementCount + 1);
                System.Array.Copy(elementData, index, elementData, index + 1, elementCount - index);
                elementData[index] = obj;
                elementCount++;
            }
        }

        public virtual void removeElementAt(int index)
        {
            lock (this)
            {
                checkIndex(index);
                int moved = elementCount - index - 1;
                if (moved > 0)
                    System.Array.Copy(elementData, index + 1, elementData, index, moved);
                elementCount--;
                elementData[elementCount] = default(T);
            }
        }

        public virtual T remove(int index)
        {
            lock (this)
            {
                T old = elementAt(index);
                removeElementAt(index);
                return old;
            }
        }

        public virtual bool removeElement(object obj)
        {
            lock (this)
            {
                int i = indexOf(obj, 0);
                if (i < 0)
                    return false;
                removeElementAt(i);
                return true;
            }
        }

        public virtual void removeAllElements()
        {
            lock (this)
            {
                System.Array.Clear(elementData, 0, elementCount);
                elementCount = 0;
            }
        }

        public virtual void clear()
        {
            removeAllElements();
        }

        public virtual bool contains(object elem)
        {
            return indexOf(elem, 0) >= 0;
        }

        public virtual int indexOf(object elem)
        {
            return indexOf(elem, 0);
        }

        /// <summary>Matches by Equals; a null elem finds a null element.</summary>
        public virtual int indexOf(object elem, int index)
        {
            lock (this)
            {
                // Java's Vector throws ArrayIndexOutOfBoundsException for a negative start index;
                // this stub starts the search at 0 instead.
                for (int i = index < 0 ? 0 : index; i < elementCount; i++)
                {
                    object e = elementData[i];
                    if (elem == null ? e == null : elem.Equals(e))
                        return i;
                }
                return -1;
            }
        }

        public virtual int lastIndexOf(object elem)
        {
            lock (this)
            {
                for (int i = elementCount - 1; i >= 0; i--)
                {
                    object e = elementData[i];
                    if (elem == null ? e == null : elem.Equals(e))
                        return i;
                }
                return -1;
            }
        }

        public virtual void copyInto(object[] anArray)
        {
            lock (this)
            {
                for (int i = 0; i < elementCount; i++)
                    anArray[i] = elementData[i];
            }
        }

        /// <summary>Enumerates the elements as they are now.</summary>
        public virtual Enumeration<T> elements()
        {
            // Java's Vector.elements() reads the live vector, so later adds and removes show up
            // while enumerating; this stub enumerates a copy taken at the call, and later changes
            // are not seen.
            return new SnapshotEnumeration<T>(toArrayInternal());
        }

        private T[] toArrayInternal()
        {
            lock (this)
            {
                T[] copy = new T[elementCount];
                System.Array.Copy(elementData, copy, elementCount);
                return copy;
            }
        }

        public System.Collections.Generic.IEnumerator<T> GetEnumerator()
        {
            return ((System.Collections.Generic.IEnumerable<T>)toArrayInternal()).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override string ToString()
        {
            T[] items = toArrayInternal();
            var sb = new System.Text.StringBuilder("[");
            for (int i = 0; i < items.Length; i++)
            {
                if (i > 0)
                    sb.Append(", ");
                sb.Append(java.lang.JavaText.ofObject(items[i]));
            }
            return sb.Append(']').ToString();
        }
    }

    public class Vector : Vector<object>
    {
        public Vector()
        {
        }

        public Vector(int initialCapacity) : base(initialCapacity)
        {
        }

        public Vector(int initialCapacity, int capacityIncrement) : base(initialCapacity, capacityIncrement)
        {
        }
    }

    public class Stack : Vector
    {
        public virtual object push(object item)
        {
            addElement(item);
            return item;
        }

        public virtual object pop()
        {
            lock (this)
            {
                object top = peek();
                removeElementAt(size() - 1);
                return top;
            }
        }

        public virtual object peek()
        {
            lock (this)
            {
                if (size() == 0)
                    throw new EmptyStackException();
                return elementAt(size() - 1);
            }
        }
    }

    public class EmptyStackException : java.lang.RuntimeException
    {
        public EmptyStackException() { }
    }
}
