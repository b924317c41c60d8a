// Stand-in for outside code: the framework's portable collections, reduced to what src/ calls.
using System.Collections;
using System.Collections.Generic;

namespace Intuit.Spc.Foundations.Portability.Collections
{
    /// <summary>
    /// HasNext()/Next() in the framework's style, or MoveNext()/Current; Current is the item last reached.
    /// </summary>
    public interface ISpcfIterator<T>
    {
        bool HasNext();
        T Next();
        bool MoveNext();
        T Current { get; }
    }

    /// <summary>
    /// Walks a copy of the items taken when the iterator was made.
    /// </summary>
    internal class SpcfSnapshotIterator<T> : ISpcfIterator<T>
    {
        private readonly T[] mItems;
        private int mIndex = -1;

        internal SpcfSnapshotIterator(T[] items)
        {
            mItems = items;
        }

        public bool HasNext()
        {
            return mIndex + 1 < mItems.Length;
        }

        public T Next()
        {
            mIndex++;
            return Current;
        }

        public bool MoveNext()
        {
            if (!HasNext())
            {
                return false;
            }
            mIndex++;
            return true;
        }

        public T Current
        {
            get { return mItems[mIndex]; }
        }
    }

    public class SpcfList<T> : IEnumerable<T>
    {
        protected readonly List<T> mItems = new List<T>();

        public virtual void Add(T item)
        {
            lock (mItems)
            {
                mItems.Add(item);
            }
        }

        public virtual ISpcfIterator<T> Iterator
        {
            get
            {
                lock (mItems)
                {
                    return new SpcfSnapshotIterator<T>(mItems.ToArray());
                }
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            ISpcfIterator<T> iterator = Iterator;
            while (iterator.MoveNext())
            {
                yield return iterator.Current;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class SpcfArrayList<T> : SpcfList<T>
    {
        public static SpcfArrayList<U> CreateInstance<U>()
        {
            return new SpcfArrayList<U>();
        }

        public virtual bool Remove(T item)
        {
            lock (mItems)
            {
                return mItems.Remove(item);
            }
        }

        public virtual void Clear()
        {
            lock (mItems)
            {
                mItems.Clear();
            }
        }

        public virtual int Size
        {
            get
            {
                lock (mItems)
                {
                    return mItems.Count;
                }
            }
        }

        public virtual T GetItem(int index)
        {
            lock (mItems)
            {
                return mItems[index];
            }
        }
    }

    /// <summary>
    /// Add replaces the value of a key already held; GetItem gives the default (null) for a key not held.
    /// </summary>
    public class SpcfMap<K, V>
    {
        private readonly Dictionary<K, V> mItems = new Dictionary<K, V>();
        // keys in insertion order
        private readonly List<K> mKeys = new List<K>();

        public virtual void Add(K key, V value)
        {
            lock (mItems)
            {
                if (!mItems.ContainsKey(key))
                {
                    mKeys.Add(key);
                }
                mItems[key] = value;
            }
        }

        public virtual V GetItem(K key)
        {
            lock (mItems)
            {
                V value;
                mItems.TryGetValue(key, out value);
                return value;
            }
        }

        public virtual bool ContainsKey(K key)
        {
            lock (mItems)
            {
                return mItems.ContainsKey(key);
            }
        }

        /// <summary>
        /// Returns the value removed, or the default where the key was not held.
        /// </summary>
        public virtual V Remove(K key)
        {
            lock (mItems)
            {
                V value;
                if (mItems.Remove(key, out value))
                {
                    mKeys.Remove(key);
                }
                return value;
            }
        }

        protected SpcfMapEntry<K, V>[] Entries()
        {
            lock (mItems)
            {
                SpcfMapEntry<K, V>[] entries = new SpcfMapEntry<K, V>[mKeys.Count];
                for (int i = 0; i < entries.Length; i++)
                {
                    entries[i] = new SpcfMapEntry<K, V>(mKeys[i], mItems[mKeys[i]]);
                }
                return entries;
            }
        }
    }

    /// <summary>
    /// A map whose iterator gives its entries in insertion order.
    /// </summary>
    public class SpcfLinkedHashMap<K, V> : SpcfMap<K, V>
    {
        public virtual ISpcfIterator<SpcfMapEntry<K, V>> Iterator
        {
            get { return new SpcfSnapshotIterator<SpcfMapEntry<K, V>>(Entries()); }
        }
    }

    public class SpcfMapEntry<K, V>
    {
        private readonly K mKey;
        private readonly V mValue;

        public SpcfMapEntry(K key, V value)
        {
            mKey = key;
            mValue = value;
        }

        public virtual K KeyItem
        {
            get { return mKey; }
        }

        public virtual V ValueItem
        {
            get { return mValue; }
        }
    }
}
