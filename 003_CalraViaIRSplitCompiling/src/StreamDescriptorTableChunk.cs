/*
 * The table-of-contents chunk. Its entry count is fixed at construction, which fixes its Size at 4
 * bytes plus 8 per entry before any entry is written. It gives each referenced chunk a sequential
 * index that reference chunks look up to patch their bytes. The table itself is never referenced.
 */
using System.Collections.Generic;

namespace CalraVia.IRSplit.Compiling
{
    internal class StreamDescriptorTableChunk : MemoryChunk
    {
        public StreamDescriptorTableChunk(uint numberOfEntries)
            : base(eChunkType.StreamDescriptorTable) 
        {
            m_numberOfEntries = numberOfEntries;
            m_references = new List<MemoryChunk>();
            m_indexesMap = new Dictionary<MemoryChunk, uint>();
        }

        internal void AddReference(MemoryChunk memoryChunk)
        {
            // A chunk added twice keeps its first index, and the counter does not advance.
            if (!m_indexesMap.ContainsKey(memoryChunk))
            {
                m_references.Add(memoryChunk);
                m_indexesMap.Add(memoryChunk, m_index++);
            }
        }

        internal uint GetIndexOf(MemoryChunk memoryChunk)
        {
           
            // Chunks that were never referenced yield uint.MaxValue.
            uint result = uint.MaxValue;
            if (!m_indexesMap.TryGetValue(memoryChunk, out result))
                result = uint.MaxValue;
            return result;
        }

        internal uint NumberOfEntries
        {
            get { return m_numberOfEntries; }
        }

        public override bool MustBeReferencedByStreamDescriptorTable
        {
            get { return false; }
        }

        public override uint Size
        {
            get
            {
                // Example: 3 entries give 4 + 3 * 8 = 28 bytes.
                return (4 + m_numberOfEntries * 8);
            }
        }

        private List<MemoryChunk> m_references;
        private Dictionary<MemoryChunk, uint> m_indexesMap;
        private uint m_numberOfEntries;
        private uint m_index;
    }
}
