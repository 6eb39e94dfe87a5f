/*
 * Holds one exported model: its name, identifier, brand, waves, mode capabilities and source
 * database type, all fixed at construction. The constructor copies the two sequences into private
 * lists that nothing changes afterwards. The collection properties hand out read-only views of
 * those lists, so callers cannot add or remove waves or capabilities through the public members.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Entities;

namespace CalraVia.IRSplit.Core.Exporting
{
    public class ExportedModel
    {
        private readonly Guid m_guid;
        private readonly string m_name;
        private readonly ExportedBrand m_brand;
        private readonly List<ExportedModeCapability> m_modeCaps;
        private readonly List<ExportedWave> m_waves;
        private readonly eDatabaseType m_sourceDatabaseType;

        public ExportedModel(string name,
                             Guid guid,
                             ExportedBrand brand,
                             IEnumerable<ExportedWave> waves,
                             IEnumerable<ExportedModeCapability> modeCaps,
                             eDatabaseType sourceDatabaseType)
        {
            // guid and sourceDatabaseType are value types, so they skip the null check.
            Check.ValidateNotNullPrecondition(name);
            Check.ValidateNotNullPrecondition(brand);
            Check.ValidateNotNullPrecondition(modeCaps);
            Check.ValidateNotNullPrecondition(waves);

            m_guid = guid;
            m_sourceDatabaseType = sourceDatabaseType;
            // The sequences are copied here, so later changes to the caller's collections do not
            // reach this model, and a lazy sequence is enumerated only once.
            m_waves = new List<ExportedWave>(waves);
            m_modeCaps = new List<ExportedModeCapability>(modeCaps);
            m_brand = brand;
            m_name = name;
        }

        public eDatabaseType SourceDatabaseType
        {
            get { return m_sourceDatabaseType; }
        }

        public ReadOnlyCollection<ExportedWave> Waves
        {
            // Each get makes a new wrapper over the same list, so it costs little and is a view
            // rather than a snapshot.
            get { return new ReadOnlyCollection<ExportedWave>(m_waves); }
        }

        public ReadOnlyCollection<ExportedModeCapability> ModeCaps
        {
            get { return new ReadOnlyCollection<ExportedModeCapability>(m_modeCaps); }
        }

        public ExportedBrand Brand
        {
            get { return m_brand; }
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
