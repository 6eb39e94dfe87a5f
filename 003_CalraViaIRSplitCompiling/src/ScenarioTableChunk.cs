/*
 * Holds the scenario entries and writes each referenced waveform's memory index into the table
 * bytes once memory can resolve it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalraVia.IRSplit.Compiling
{
    internal class ScenarioTableChunk : ReferenceMemoryChunk
    {
        private List<ScenarioEntry> m_entries;
        
        public ScenarioTableChunk(List<ScenarioEntry> entries)
            : base(eChunkType.ScenarioTable)
        {
            m_entries = entries;
        }

        public byte ScenarioCount
        {
            // With more than 255 entries, the cast keeps only the low byte of the count.
            get { return ((byte)m_entries.Count); }
        }

        public override void UpdateReferences(Memory memory)
        {
            // Patches start at byte 2 and advance 5 per entry, so the third entry's index lands in
            // bytes 12 to 15.
            int byteOffset = 2;
            foreach (ScenarioEntry entry in m_entries)
            {
                uint index = memory.GetIndexOf(entry.Reference);
                entry.WaveFormIndex = index;
                _ReplaceBytes(byteOffset, entry.WaveFormIndex);
                byteOffset += 5;
            }
        }

        public override bool MustBeReferencedByStreamDescriptorTable
        {
            get
            {
                return (true);
            }
        }
    }
}
