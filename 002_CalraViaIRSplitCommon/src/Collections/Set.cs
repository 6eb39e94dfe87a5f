/*
 * A set of unique, non-null items backed by a dictionary that maps each item to itself. The keys
 * give hashed lookup and the values give enumeration. Add silently drops nulls and repeats, and
 * every other insertion path goes through it. Union and Intersect build a new set and leave both
 * operands unchanged. IsEqualTo compares the sizes first, then checks membership.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalraVia.IRSplit.Common.Diagnostics;

namespace CalraVia.IRSplit.Common.Collections
{
    public class Set<T> : ICollection<T>
    {
        private readonly Dictionary<T, T> m_oDictionary;

        public Set()
        {
            m_oDictionary = new Dictionary<T, T>(7);
        }

        public Set(int nCapacity)
        {
            m_oDictionary = new Dictionary<T, T>(nCapacity);
        }

        public Set(IEnumerable<T> oList)
        {
            Check.ValidateNotNullPrecondition(oList);
            // Count() walks oList once to size the dictionary, and the loop below walks it a
            // second time.
            int nCapacity = oList.Count();
            m_oDictionary = new Dictionary<T, T>(nCapacity);

            // ReSharper disable PossibleNullReferenceException
            foreach (T oItem in oList)
            {
                Add(oItem);
            }
        }

        #region Set Members

        public Set<T> Union(Set<T> oOtherSet)
        {
            // Copying this set's values first gives a separate result, so adding the other set's
            // items never changes this instance.
            var oResultSet = new Set<T>(m_oDictionary.Values);

            foreach (T oItem in oOtherSet)
            {
                oResultSet.Add(oItem);
            }

            return oResultSet;
        }

        public Set<T> Intersect(Set<T> oOtherSet)
        {
            var oResultSet = new Set<T>();

            // Items that both sets hold are taken from this set's values, and the other set is
            // only probed.
            foreach (T oItem in m_oDictionary.Values)
            {
                if (oOtherSet.Contains(oItem))
                {
                    oResultSet.Add(oItem);
                }
            }

            return oResultSet;
        }

        public void AddRange(IEnumerable<T> oList)
        {
            foreach (T oItem in oList)
            {
                Add(oItem);
            }
        }

        public bool IsEqualTo(Set<T> oOtherSet)
        {
            Check.ValidateNotNullPrecondition(oOtherSet);

            // Neither set holds repeats, so equal sizes plus every item of this set being found in
            // the other means the sets are equal. For example, {1,2} against {1,2,3} fails here on
            // the sizes alone.
            if (Count != oOtherSet.Count)
            {
                return false;
            }

            // ReSharper disable PossibleNullReferenceException
            foreach (T oItem in this)
            {
                if (!oOtherSet.Contains(oItem))
                {
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region ICollection<T> Members

        public void Add(T oItem)
        {
            // Nulls are dropped because the backing dictionary cannot take a null key. For a
            // non-nullable value type T this test is always false.
            if (oItem == null)
            {
                return;
            }
            // If an equal item is already present, the first stored instance stays and the new one
            // is discarded.
            if (!m_oDictionary.ContainsKey(oItem))
            {
                m_oDictionary.Add(oItem, oItem);
            }
        }

        public void Clear()
        {
            m_oDictionary.Clear();
        }

        public bool Contains(T oItem)
        {
            // Dictionary.ContainsKey throws ArgumentNullException for a null key, so a null probe
            // fails here rather than returning false.
            return m_oDictionary.ContainsKey(oItem);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            m_oDictionary.Values.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return m_oDictionary.Keys.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(T oItem)
        {
            return m_oDictionary.Remove(oItem);
        }

        #endregion

        #region IEnumerable<T> Members

        /// <summary>
        /// Items come out in the dictionary's internal order, not in sorted or guaranteed insertion
        /// order.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            return m_oDictionary.Values.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return m_oDictionary.Values.GetEnumerator();
        }

        #endregion
    }
}
