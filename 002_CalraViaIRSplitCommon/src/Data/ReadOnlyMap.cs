/*
 * Read-only view over a dictionary: lookups and Count go straight to the wrapped dictionary, and
 * enumeration yields only its values, never the keys. One shared empty instance per closed generic
 * type backs Empty.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using CalraVia.IRSplit.Common.Diagnostics;


namespace CalraVia.IRSplit.Common.Data
{
    public class ReadOnlyMap<K, V> : IEnumerable<V>
    {
        private readonly IDictionary<K, V> m_oInnerMap;
        private static readonly ReadOnlyMap<K, V> ms_oEmptyReadOnlyMap;


        static ReadOnlyMap()
        {
            // Built once per K,V pair by the static constructor, so every read of Empty for the
            // same types returns the same object.
            ms_oEmptyReadOnlyMap = new ReadOnlyMap<K, V>(new Dictionary<K, V>(0));
        }

        public ReadOnlyMap(IDictionary<K, V> oInnerMap)
        {
            Check.ValidateNotNullPrecondition(oInnerMap);

            // The reference is stored, not copied, so later changes made through the original
            // dictionary show in this map.
            m_oInnerMap = oInnerMap;
        }

        #region public Empty

        public static ReadOnlyMap<K, V> Empty
        {
            get { return ms_oEmptyReadOnlyMap; }
        }

        #endregion public Empty


        #region public bool TryGetValue(K Key, out V Value)

        public bool TryGetValue(K Key, out V Value)
        {
            return m_oInnerMap.TryGetValue(Key, out Value);
        }

        #endregion public bool TryGetValue(K Key, out V Value)

        #region public V this[K Key]

        public V this[K Key]
        {
            // A missing key throws whatever the wrapped dictionary throws, KeyNotFoundException
            // for a Dictionary; TryGetValue avoids that.
            get { return m_oInnerMap[Key]; }
        }

        #endregion public V this[K Key]

        #region public int Count

        public int Count
        {
            get { return m_oInnerMap.Count; }
        }

        #endregion public int Count


        #region public IEnumerator<V> GetEnumerator()

        public IEnumerator<V> GetEnumerator()
        {
            // Values are copied into a new list first, so changing the dictionary during a loop
            // does not break the enumeration.
            var oValuesCollection = new List<V>(m_oInnerMap.Values);
            var oReadOnlyCollection = new ReadOnlyCollection<V>(oValuesCollection);

            return oReadOnlyCollection.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            var oValuesCollection = new List<V>(m_oInnerMap.Values);
            var oReadOnlyCollection = new ReadOnlyCollection<V>(oValuesCollection);

            return oReadOnlyCollection.GetEnumerator();
        }

        #endregion public IEnumerator<V> GetEnumerator()
    }
}
