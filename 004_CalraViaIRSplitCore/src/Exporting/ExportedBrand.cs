/*
 * Immutable pair of a brand name and its Guid, set once by an internal constructor and exposed
 * through read-only properties.
 */
using System;

namespace CalraVia.IRSplit.Core.Exporting
{
    public class ExportedBrand
    {
        private readonly Guid m_guid;
        private readonly string m_name;

        internal ExportedBrand(string name, Guid guid)
        {
            m_name = name;
            m_guid = guid;
        }

        public string Name
        {
            get { return m_name; }
        }

        public Guid Guid
        {
            get { return m_guid; }
        }
    }
}
