/*
 * Fixed, ordered list of search-tag combinations in which only one tag type, VaryingType, changes
 * from entry to entry. It also carries a flag telling whether combinations were left out of the
 * run because a wave already existed. The constructor copies the input, so the group does not
 * change afterwards.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Entities;

namespace CalraVia.IRSplit.Core.WaveCapture
{
    public class MultiCaptureGroup : ReadOnlyCollection<SearchTags>
    {
        private readonly TagType m_varyingType;
        private readonly bool m_holesExists;

        internal MultiCaptureGroup(IEnumerable<SearchTags> searchTags, TagType varyingType, bool holesExists)
            : base(new List<SearchTags>(searchTags))
        {
            Check.ValidateNotNullPrecondition(varyingType);
            m_varyingType = varyingType;
            m_holesExists = holesExists;
        }

        public bool HolesExists
        {
            get
            {
                return m_holesExists;
            }
        }

        public TagType VaryingType
        {
            get
            {
                return m_varyingType;
            }
        }

        /// <summary>
        /// Returns a new group with the same tags in opposite order and the same varying type and
        /// flag; this group is left unchanged.
        /// </summary>
        public MultiCaptureGroup Reverse()
        {
            var list = new List<SearchTags>(this);
            list.Reverse();
            return new MultiCaptureGroup(list, m_varyingType, m_holesExists);
        }
    }
}
