/*
 * A memory chunk of the AcUnitInfo type that the stream descriptor table must reference; it takes
 * no extra action when bytes are appended to it.
 */
using System.Collections.Generic;
using CalraVia.IRSplit.Entities;
using CalraVia.IRSplit.Common.Diagnostics;

namespace CalraVia.IRSplit.Compiling
{
    internal class AcUnitInfoChunk : MemoryChunk
    {
        public AcUnitInfoChunk() : base(eChunkType.AcUnitInfo) { }

        public override bool MustBeReferencedByStreamDescriptorTable
        {
            get { return true; }
        }

        protected override void _OnBytesAdded(string description, IEnumerable<byte> value)
        {
        }
    }
}
