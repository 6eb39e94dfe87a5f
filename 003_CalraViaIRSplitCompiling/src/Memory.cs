/*
 * Assembles compiled chunks into one byte image. A caller opens an edit with BeginEdit, adds
 * chunks with AddChunk, then calls EndEdit. EndEdit adds the header and stream descriptor table,
 * orders the chunks by type and gives each a running byte offset. It then fills the table with
 * each referenced chunk's address and size and lets reference chunks patch in descriptor indexes.
 * GetBytes, GetLog and Chunks pass their precondition check only after EndEdit has completed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Common.Extensions;
using CalraVia.IRSplit.Common.Utilities;
using System.Collections.ObjectModel;

namespace CalraVia.IRSplit.Compiling
{
    public class Memory
    {
        
        /// <summary>
        /// Chunks grouped by type, each list in insertion order; _SortChunks reads from it to build
        /// the final layout.
        /// </summary>
        private readonly Dictionary< eChunkType, List<MemoryChunk> > m_chunkMap;

        private List<MemoryChunk> m_sortedChunks;
        private StreamDescriptorTableChunk m_tableOfContentsChunk;
        /// <summary>
        /// Counts added chunks whose MustBeReferencedByStreamDescriptorTable is true; TocCompiler
        /// uses it to size the descriptor table.
        /// </summary>
        private uint m_countTableReferableByDescriptors = 0;

        private bool m_isEditing;
        private bool m_isCompleted;

        private readonly byte m_version;

        public Memory(byte version)
        {
            m_chunkMap = new Dictionary<eChunkType, List<MemoryChunk>>();
            m_isEditing = false;
            m_isCompleted = false;
            m_version = version;
        }

        public void BeginEdit()
        {
            // Fails the precondition check if an edit is already open; the image counts as
            // incomplete until the next EndEdit.
            Check.ValidatePrecondition(!m_isEditing);
            m_isEditing = true;
            m_isCompleted = false;
        }

        public void EndEdit()
        {
            Check.ValidatePrecondition(m_isEditing);
            m_isEditing = false;

            // Must run first so the header and table exist in the chunk map before sorting; the
            // table's entry count comes from the referable count, which is final only once adding
            // has stopped.
            _CreateHeaderAndDescriptor(m_version);

            _CheckConstraints();

            _SortChunks();

            // Offsets must exist before the table is compiled, because the table records each
            // chunk's offset; the table's Size is already fixed by its entry count, so filling it
            // afterwards does not shift later offsets.
            _InitializeChunkOffsets();

            _CompileStreamDescriptorTableChunk();

            // Runs last because reference chunks look up the descriptor indexes that compiling the
            // table assigns.
            _UpdateChunkReferences();

            m_isCompleted = true;
        }

        internal void AddChunk(MemoryChunk memoryChunk)
        {
            Check.ValidatePrecondition(m_isEditing, "Memory is not editable");
            // The header and descriptor table are created by EndEdit itself, so adding them here
            // would duplicate them.
            Check.ValidatePrecondition(memoryChunk.ChunkType != eChunkType.StreamDescriptorTable);
            Check.ValidatePrecondition(memoryChunk.ChunkType != eChunkType.Header);
            _AddChunk(memoryChunk);
        }

        public ReadOnlyCollection<byte> GetBytes()
        {
            Check.ValidatePrecondition(m_isCompleted, "Memory is not valid");
            var byteList = new List<byte>();
            // The image is every chunk's bytes concatenated in layout order.
            foreach (var chunk in m_sortedChunks)
                byteList.AddRange(chunk.GetBytes());
            
            return new ReadOnlyCollection<byte>(byteList);
        }

        public LogInfo GetLog()
        {
            Check.ValidatePrecondition(m_isCompleted, "Memory is not valid");

            // The root entry spans the whole image from address 0; each chunk contributes one
            // child entry.
            var logInfo = new LogInfo(0, "ByteStream", GetBytes().Count, GetBytes()); 
            foreach (var chunk in m_sortedChunks)
                logInfo.AddField(chunk.GetLog());

            return logInfo;
        }

        internal ReadOnlyCollection<MemoryChunk> Chunks
        {
            get 
            {
                Check.ValidatePrecondition(m_isCompleted, "Memory is not valid");
                return new ReadOnlyCollection<MemoryChunk>(m_sortedChunks);
            }
        }

        /// <summary>
        /// Returns uint.MaxValue for a chunk the descriptor table does not reference.
        /// </summary>
        internal uint GetIndexOf(MemoryChunk memoryChunk)
        {
            return this.m_tableOfContentsChunk.GetIndexOf(memoryChunk);
        }

        #region Helper Methods for Memory modification
                
        private void _AddChunk(MemoryChunk memoryChunk)
        {
            if (!m_chunkMap.ContainsKey(memoryChunk.ChunkType))
                m_chunkMap.Add(memoryChunk.ChunkType, new List<MemoryChunk>());

            m_chunkMap[memoryChunk.ChunkType].Add(memoryChunk);

            if (memoryChunk.MustBeReferencedByStreamDescriptorTable)
                m_countTableReferableByDescriptors++;
        }

        private void _CreateHeaderAndDescriptor(byte version)
        {
            var headerCompiler = new HeaderCompiler(version);
            var headerChunk = headerCompiler.Compile();
            _AddChunk(headerChunk);

            var tocCompiler = new TocCompiler(m_countTableReferableByDescriptors);
            m_tableOfContentsChunk = tocCompiler.Compile();
            _AddChunk(m_tableOfContentsChunk);
        }

        private void _CheckConstraints()
        {
        }

        /// <summary>
        /// Fixed layout order: header, descriptor table, scenario table, AC unit info, optional
        /// capability and index root tables, encoding descriptions, then waveforms. Each listed
        /// type other than the two optional ones must have at least one chunk, or the dictionary
        /// lookup throws KeyNotFoundException.
        /// </summary>
        private void _SortChunks()
        {
            m_sortedChunks = new List<MemoryChunk>();
            m_sortedChunks.AddRange(m_chunkMap[eChunkType.Header]);
            m_sortedChunks.AddRange(m_chunkMap[eChunkType.StreamDescriptorTable]);

            m_sortedChunks.AddRange(m_chunkMap[eChunkType.ScenarioTable]);
            m_sortedChunks.AddRange(m_chunkMap[eChunkType.AcUnitInfo]);
            if (m_chunkMap.ContainsKey(eChunkType.CapabilityTable)) 
              m_sortedChunks.AddRange(m_chunkMap[eChunkType.CapabilityTable]);
            if (m_chunkMap.ContainsKey(eChunkType.IndexRootTable)) 
              m_sortedChunks.AddRange(m_chunkMap[eChunkType.IndexRootTable]);
            m_sortedChunks.AddRange(m_chunkMap[eChunkType.IrEncodingDesc]);
            m_sortedChunks.AddRange(m_chunkMap[eChunkType.WaveForm]);
        }

        private void _CompileStreamDescriptorTableChunk()
        {
            // The label counter and the index AddReference assigns both advance once per
            // referenced chunk in layout order, so the Nth address and size pair belongs to the
            // chunk with descriptor index N.
            int index = 0;
            foreach (var chunk in m_sortedChunks)
            {
                if (chunk.MustBeReferencedByStreamDescriptorTable)
                {
                    m_tableOfContentsChunk.Add("Chunk" + index + " Address", chunk.GetMemoryOffset());
                    m_tableOfContentsChunk.Add("Chunk" + index + " Size", chunk.Size);
                    m_tableOfContentsChunk.AddReference(chunk);
                    index++;
                }
            }
        }

        private void _InitializeChunkOffsets()
        {
            uint offset = 0;
            // Each chunk starts where the previous one ends: if the header is 8 bytes and the
            // table has 3 entries (4 + 3 * 8 = 28 bytes), the table sits at 8 and the next chunk
            // at 36.
            foreach (var chunk in m_sortedChunks)
            {
                chunk.SetMemoryOffset(offset);
                offset += chunk.Size;
            }
        }

        private void _UpdateChunkReferences()
        {
            foreach (var chunk in m_sortedChunks)
            {
                // Only ReferenceMemoryChunk subclasses such as WaveFormChunk patch their bytes;
                // other chunks are skipped.
                ReferenceMemoryChunk referenceChunk = chunk as ReferenceMemoryChunk;
                if (referenceChunk != null)
                {
                    referenceChunk.UpdateReferences(this);
                }
            }
        }

        #endregion
    }
}
