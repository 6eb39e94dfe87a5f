/*
 * Base for chunks that hold memory indexes of other chunks and fill them in during
 * UpdateReferences.
 */
namespace CalraVia.IRSplit.Compiling
{
    internal abstract class ReferenceMemoryChunk : MemoryChunk
    {
        public ReferenceMemoryChunk(eChunkType type)
            :
            base(type)
        {
        }
        
        public abstract void UpdateReferences(Memory memory);
    }
}
