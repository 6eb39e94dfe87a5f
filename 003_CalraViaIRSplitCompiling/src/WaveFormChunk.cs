/*
 * A waveform chunk tied to its source waveform and to the encoding description chunk it uses. Its
 * content at offset 0 starts as a placeholder. UpdateReferences overwrites it with the encoding
 * chunk's descriptor index once Memory has compiled the table.
 */
using System;
using CalraVia.IRSplit.Entities;

namespace CalraVia.IRSplit.Compiling
{
    internal class WaveFormChunk : ReferenceMemoryChunk
    {
        public WaveFormChunk(WaveForm source, IrEncodingDescChunk irEncodingChunk) : base(eChunkType.WaveForm)
        {
            m_source = source;
            m_IrEncodingChunk = irEncodingChunk;
        }

        public WaveForm Source
        {
            get { return m_source; }
        }

        internal IrEncodingDescChunk Reference
        {
            get { return m_IrEncodingChunk  ; }
        }

        public override bool MustBeReferencedByStreamDescriptorTable
        {
            get { return true; }
        }

        public override void UpdateReferences(Memory memory)
        {
            // Yields uint.MaxValue if the encoding chunk is not referenced by the table.
            uint irEncodingIndex = memory.GetIndexOf(m_IrEncodingChunk);
            this._ReplaceBytes(0, irEncodingIndex);
        }

        private WaveForm m_source;
        private IrEncodingDescChunk m_IrEncodingChunk;


    }
}
