/*
 * A capability table chunk that the stream descriptor table must reference, whose content at
 * offset 0 can be overwritten with a modes byte.
 */
namespace CalraVia.IRSplit.Compiling
{
    internal class CapabilityChunk : MemoryChunk
    {
        public CapabilityChunk()
            : base(eChunkType.CapabilityTable) { }

        public override bool MustBeReferencedByStreamDescriptorTable
        {
            get
            {
                return true;
            }
        }

        internal void SetModesByte(byte modes)
        {
            this._ReplaceBytes(0, modes);
        }
    }
}
