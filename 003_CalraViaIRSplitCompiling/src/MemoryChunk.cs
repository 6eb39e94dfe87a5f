/*
 * Base for every chunk placed in compiled memory. It holds a growable byte list and a map from
 * each Add description to the offset and size of the bytes that call appended. SetMemoryOffset
 * records the chunk's absolute start, which GetLog uses to report an address for the chunk and for
 * each named field. Subclasses can overwrite bytes already written through _ReplaceBytes, for
 * example to patch indexes once they are known.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace CalraVia.IRSplit.Compiling
{
    internal abstract class MemoryChunk
    {
        private struct SectionInfo
        {
            public int Offset;
            public int Size;
        }

        private eChunkType m_chunkType;
        private uint m_offset;
        private Dictionary<string, SectionInfo> m_logMap;
        protected List<byte> m_bytes;


        public MemoryChunk(eChunkType type)
        {
            m_chunkType = type;
            m_bytes = new List<byte>();
            m_logMap = new Dictionary<string, SectionInfo>();
        }

        public eChunkType ChunkType
        {
            get { return m_chunkType; }
        }

        public virtual uint Size
        {
            get { return (uint)m_bytes.Count; }
        }

        public abstract bool MustBeReferencedByStreamDescriptorTable
        {
            get;
        }

        public uint GetMemoryOffset()
        {
            return m_offset;
        }

        internal ReadOnlyCollection<byte> GetBytes()
        {
            // The wrapper reads the live list, so bytes added or replaced later show through it.
            return (new ReadOnlyCollection<byte>(m_bytes));
        }

        internal void Add(string description, byte value)
        {
            Add(description, new byte[1] { value });
        }

        internal void Add(string description, ushort value)
        {
            // BitConverter writes in the machine's byte order: 2 bytes here and 4 for the uint
            // overload.
            Add(description, BitConverter.GetBytes(value));
        }

        internal void Add(string description, uint value)
        {
            Add(description, BitConverter.GetBytes(value));
        }

        internal void Add(string description, IEnumerable<byte> value)
        {
            SectionInfo si = new SectionInfo();
            si.Offset = m_bytes.Count;
            m_bytes.AddRange(value);
            // The size is measured from the list count because an IEnumerable gives no length up
            // front.
            si.Size = m_bytes.Count - si.Offset;
            // Dictionary.Add throws ArgumentException on a repeated key, so every description
            // within one chunk must be unique.
            m_logMap.Add(description, si);

            _OnBytesAdded(description, value);
        }

        internal void SetMemoryOffset(uint value)
        {
            m_offset = value;
        }

        internal LogInfo GetLog()
        {
            uint startAddress = GetMemoryOffset();
            var chunkLog = new LogInfo(startAddress, m_chunkType.ToString(), m_bytes.Count, m_bytes);
            foreach (var key in m_logMap.Keys)
            {
                var si = m_logMap[key];
                byte[] valueBytes = new byte[si.Size];
                m_bytes.CopyTo(si.Offset, valueBytes, 0, si.Size);
                // Each field's address is the chunk start plus the section offset, so a chunk at
                // 0x100 with a field at offset 4 reports 0x104.
                chunkLog.AddField(new LogInfo((uint)(startAddress + si.Offset), key, valueBytes.Length, valueBytes));
            }
            return chunkLog;
        }

        protected void _ReplaceBytes(int byteOffset, uint value)
        {
            byte[] valueBytes = BitConverter.GetBytes(value);
            for (int i = 0; i < valueBytes.Length; i++)
            {
                // All four bytes must already exist; an offset within three bytes of the end makes
                // the list indexer throw ArgumentOutOfRangeException.
                m_bytes[byteOffset + i] = valueBytes[i];
            }
        }

        protected void _ReplaceBytes(int byteOffset, byte value)
        {
            m_bytes[byteOffset] = value;
        }

        /// <summary>
        /// Subclasses can override this hook; it runs after the bytes and their log entry are
        /// stored.
        /// </summary>
        protected virtual void _OnBytesAdded(string description, IEnumerable<byte> value)
        {
            // Do nothing
        }
    }
}
