// Replaces java.util.Enumeration (raw and generic), java.util.Iterator, and the converter's Iterator2Enumeration
// (a Java Iterator seen as a .NET IEnumerator, for foreach).
namespace java.util
{
    /// <summary>
    /// The raw Enumeration. Its nextElement() is the extension method JavaRuntimeExtensions.nextElement, because a
    /// project class implements Enumeration&lt;T&gt; with a T-typed nextElement only.
    /// </summary>
    public interface Enumeration
    {
        bool hasMoreElements();
    }

    public interface Enumeration<out T> : Enumeration
    {
        T nextElement();
    }

    public interface Iterator<out T>
    {
        bool hasNext();
        T next();
        void remove();
    }

    public class Iterator2Enumeration<T> : System.Collections.Generic.IEnumerator<T>
    {
        private readonly Iterator<T> mIterator;
        private T mCurrent;

        public Iterator2Enumeration(Iterator<T> iterator)
        {
            mIterator = iterator;
        }

        public T Current
        {
            get { return mCurrent; }
        }

        object System.Collections.IEnumerator.Current
        {
            get { return mCurrent; }
        }

        public bool MoveNext()
        {
            if (!mIterator.hasNext())
                return false;
            mCurrent = mIterator.next();
            return true;
        }

        public void Reset()
        {
            throw new System.NotSupportedException();
        }

        public void Dispose()
        {
        }
    }

    /// <summary>Walks a copy of the elements taken when it was made, so later changes of the collection don't disturb it.</summary>
    internal sealed class SnapshotEnumeration<T> : java.lang.ObjectJava, Enumeration<T>
    {
        private readonly T[] mItems;
        private int mPos;

        internal SnapshotEnumeration(T[] items)
        {
            mItems = items;
        }

        public bool hasMoreElements()
        {
            return mPos < mItems.Length;
        }

        public T nextElement()
        {
            if (mPos >= mItems.Length)
                throw new NoSuchElementException();
            return mItems[mPos++];
        }
    }

    public class NoSuchElementException : java.lang.RuntimeException
    {
        public NoSuchElementException() { }
        public NoSuchElementException(string message) : base(message) { }
    }
}
