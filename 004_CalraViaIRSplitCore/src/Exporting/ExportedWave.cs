/*
 * Read-only snapshot of one wave: its Guid, description, carrier frequency, a caller-supplied
 * hash, its search tags and its on/off segments. The constructor copies the segment sequence into
 * a private list, so later changes to the caller's collection do not reach the wave.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CalraVia.IRSplit.Entities;

namespace CalraVia.IRSplit.Core.Exporting
{
    public class ExportedWave
    {
        private readonly Guid m_guid;
        private readonly string m_desc;
        private readonly List<OnOffSegment> m_segments;
        private readonly ushort m_carrierFreq;
        private readonly int m_hash;
        private readonly SearchTags m_searchTags;

        public ExportedWave(Guid guid, string desc, ushort carrierFreq, int hash, IEnumerable<OnOffSegment> segments, SearchTags searchTags)
        {
            m_guid = guid;
            m_hash = hash;
            m_searchTags = searchTags;
            m_carrierFreq = carrierFreq;
            m_segments = new List<OnOffSegment>(segments);
            m_desc = desc;
        }

        public SearchTags SearchTags
        {
            get { return m_searchTags; }
        }

        public int Hash
        {
            get { return m_hash; }
        }

        public ushort CarrierFreq
        {
            get { return m_carrierFreq; }
        }

        public ReadOnlyCollection<OnOffSegment> Segments
        {
            // Each read wraps the private list in a new read-only view, so callers can enumerate
            // the segments but cannot add or remove any through it.
            get { return new ReadOnlyCollection<OnOffSegment>(m_segments); }
        }

        public string Desc
        {
            get { return m_desc; }
        }

        public Guid Guid
        {
            get { return m_guid; }
        }
    }
}
