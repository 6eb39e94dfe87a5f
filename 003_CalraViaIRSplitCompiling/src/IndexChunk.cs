using System;
using System.Collections.Generic;

namespace CalraVia.IRSplit.Compiling
{
    /// <summary>
    /// Index table layout: 4-byte off index, 4-byte count, then 7 bytes per entry (mode, setpoint,
    /// fan/swing, 4-byte wave index).
    /// </summary>
    internal class IndexChunk : ReferenceMemoryChunk
    {
        private List<CalraVia.IRSplit.Compiling.IndexEntry> m_entries = new List<IndexEntry>();
        private WaveFormChunk m_offWaveFormChunk;

        public IndexChunk(List<CalraVia.IRSplit.Compiling.IndexEntry> entries, WaveFormChunk offWaveForm)
            : base(eChunkType.IndexRootTable)
        {
            m_entries = entries;
            m_offWaveFormChunk = offWaveForm;
        }

        // Off Index 4 byte
        // Count 4 byte
        // Entries: 1 byte Mode + 1 byte SetPoint + 1 byte Fan + 4 byte Wave Index

        public override bool MustBeReferencedByStreamDescriptorTable
        {
            get { return true; }
        }

        /// <summary>
        /// The entry order must match the order IndexCompiler wrote the bytes in, because the
        /// offsets are computed positionally.
        /// </summary>
        public override void UpdateReferences(Memory memory)
        {
            uint offwaveIndex = memory.GetIndexOf(m_offWaveFormChunk);
            _ReplaceBytes(0, offwaveIndex);

            // 4 + 4 + 3 = 11 is where the first wave index sits; each later one is 7 bytes further
            // on (11, 18, 25, ...).
            const int firstIndexEntryOffset = 4 + 4 + 3; // saltiamo i campi Off Index e Count e i campi Mode, Setpoint e Fan del primo record

            int byteOffset = firstIndexEntryOffset;
            foreach (IndexEntry ie in m_entries)
            {
                uint wfIndex = memory.GetIndexOf(ie.Reference);
                ie.WaveformIndex = wfIndex;
                _ReplaceBytes(byteOffset, ie.WaveformIndex);
                byteOffset += 7;
            }
        }
    }
}
