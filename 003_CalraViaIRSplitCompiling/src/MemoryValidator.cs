/*
 * Checks a compiled Memory against two limits: a total size of at most 130048 bytes, and at most
 * 64 symbols in any single IR encoding descriptor. Validate must run first. Until then IsValid is
 * false and the other results keep their default values.
 */
using System;
using System.Linq;
using System.Text;
using CalraVia.IRSplit.Common.Diagnostics;

namespace CalraVia.IRSplit.Compiling
{
    public class MemoryValidator
    {
        private const int k_maxMemorySize = 130048; // 127K == 130048 byte 
        private const int k_maxNumOfSimbols = 64;
        private readonly Memory m_memory;
        private bool m_memoryOverflow;
        private bool m_symbolsOverflow;
        private int m_actualSymbolCount;
        private int m_actualMemorySize;
        private bool m_validated;

        public MemoryValidator(Memory memory)
        {
            Check.ValidateNotNullPrecondition(memory);
            m_memory = memory;
        }

        private int _GetSymbolCount()
        {
            int result = 0;
            var ircChunks = from c in m_memory.Chunks
                            where (c.ChunkType == eChunkType.IrEncodingDesc)
                            select c;
            foreach (var chunk in ircChunks)
            {
                IrEncodingDescChunk ircChunk = (IrEncodingDescChunk)chunk;
                // This keeps the largest count rather than the sum, so descriptors with 10 and 20
                // symbols give 20.
                result = Math.Max(result, ircChunk.Source.SymbolCount);
            }

            return result;
        }

        public void Validate()
        {
            m_validated = true;
            m_actualMemorySize = m_memory.GetBytes().Count;
            // The comparison is strict, so exactly 130048 bytes still passes.
            m_memoryOverflow = (m_actualMemorySize > k_maxMemorySize);
            m_actualSymbolCount = _GetSymbolCount();
            m_symbolsOverflow = (m_actualSymbolCount > k_maxNumOfSimbols);
        }

        public bool IsValid
        {
            get
            {
                if (!m_validated)
                    return false;
                return !m_memoryOverflow && !m_symbolsOverflow;
            }
        }

        public bool MemoryOverflow
        {
            get { return m_memoryOverflow; }
        }

        public int MemorySizeLimit
        {
            get { return k_maxMemorySize; }
        }

        public int SymbolCountLimit
        {
            get { return k_maxNumOfSimbols; }
        }

        public int ActualSymbolCount
        {
            get { return m_actualSymbolCount; }
        }

        public int ActualMemorySize
        {
            get { return m_actualMemorySize; }
        }

        public bool SymbolsOverflow
        {
            get { return m_symbolsOverflow; }
        }
    }
}
