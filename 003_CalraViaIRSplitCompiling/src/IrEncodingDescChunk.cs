/*
 * Wraps an IrEncodingDesc as a memory chunk flagged for the stream descriptor table.
 * MemoryValidator reads its Source to check symbol counts.
 */
namespace CalraVia.IRSplit.Compiling
{
    internal class IrEncodingDescChunk : MemoryChunk
    {
        private IrEncodingDesc m_IrEncodingDesc; 

        public IrEncodingDescChunk(IrEncodingDesc source) 
            : 
            base(eChunkType.IrEncodingDesc)
        {
            m_IrEncodingDesc = source;
        }

        internal IrEncodingDesc Source
        {
            get { return m_IrEncodingDesc; }
        }

        public override bool MustBeReferencedByStreamDescriptorTable
        {
            get
            {
                return true;
            }
        }


    }
}
