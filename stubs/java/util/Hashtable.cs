// Replaces java.util.Hashtable in its generic and raw forms (synchronized; null keys and values rejected; put and
// remove return the old value; keys() and elements() enumerate a snapshot).
using System.Collections.Generic;

namespace java.util
{
    public class Hashtable<K, V> : java.lang.ObjectJava
    {
        private readonly Dictionary<K, V> mMap;

        public Hashtable()
        {
            mMap = new Dictionary<K, V>();
        }

        public Hashtable(int initialCapacity)
        {
            if (initialCapacity < 0)
                throw new java.lang.IllegalArgumentException("Illegal Capacity: " + initialCapacity);
            mMap = new Dictionary<K, V>(initialCapacity);
        }

        private static void checkKey(K key)
        {
            if (key == null)
                throw new java.lang.NullPointerException();
        }

        public virtual int size()
        {
            lock (this) return mMap.Count;
        }

        public virtual bool isEmpty()
        {
            lock (this) return mMap.Count == 0;
        }

        /// <summary>The value for key, or null (default) when there is none.</summary>
        public virtual V get(K key)
        {
            checkKey(key);
            lock (this)
            {
                V value;
                return mMap.TryGetValue(key, out value) ? value : default(V);
            }
        }

        /// <summary>Stores value under key and returns the value it replaces (null when new).</summary>
        public virtual V put(K key, V value)
        {
            checkKey(key);
            if (value == null)
                throw new java.lang.NullPointerException();
            lock (this)
            {
                V old;
                mMap.TryGetValue(key, out old);
                mMap[key] = value;
                return old;
            }
        }

        public virtual V remove(K key)
        {
            checkKey(key);
            lock (this)
            {
                V old;
                if (mMap.TryGetValue(key, out old))
                    mMap.Remove(key);
                return old;
            }
        }

        public virtual bool containsKey(K key)
        {
            checkKey(key);
            lock (this) return mMap.ContainsKey(key);
        }

        /// <summary>Java's contains tests the values.</summary>
        public virtual bool contains(object value)
        {
            if (value == null)
                throw new java.lang.NullPointerException();
            lock (this)
            {
                foreach (V v in mMap.Values)
                {
                    // This calls Equals on the argument, where Java's Hashtable calls equals on
                    // each stored value; the results differ only when an equals isn't symmetric.
                    if (value.Equals(v))
                        return true;
                }
                return false;
            }
        }

        public virtual void clear()
        {
            lock (this) mMap.Clear();
        }

        public virtual Enumeration<K> keys()
        {
            lock (this)
            {
                K[] items = new K[mMap.Count];
                mMap.Keys.CopyTo(items, 0);
                return new SnapshotEnumeration<K>(items);
            }
        }

        public virtual Enumeration<V> elements()
        {
            lock (this)
            {
                V[] items = new V[mMap.Count];
                mMap.Values.CopyTo(items, 0);
                return new SnapshotEnumeration<V>(items);
            }
        }

        public override string ToString()
        {
            var sb = new System.Text.StringBuilder("{");
            lock (this)
            {
                bool first = true;
                foreach (KeyValuePair<K, V> e in mMap)
                {
                    if (!first)
                        sb.Append(", ");
                    first = false;
                    sb.Append(java.lang.JavaText.ofObject(e.Key)).Append('=').Append(java.lang.JavaText.ofObject(e.Value));
                }
            }
            return sb.Append('}').ToString();
        }
    }

    public class Hashtable : Hashtable<object, object>
    {
        public Hashtable()
        {
        }

        public Hashtable(int initialCapacity) : base(initialCapacity)
        {
        }
    }
}
