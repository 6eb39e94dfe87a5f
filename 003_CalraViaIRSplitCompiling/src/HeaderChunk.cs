/*
 * Defines the header chunk, which the stream descriptor table never references, plus the constant
 * byte arrays HeaderCompiler writes into it: a four-byte magic number and zero-filled one- and
 * two-byte paddings.
 */
using System;
using System.Text;

namespace CalraVia.IRSplit.Compiling
{
    internal class HeaderChunk : MemoryChunk
    {
        /// <summary>
        /// BitConverter uses the host's byte order, so these four bytes follow the machine's
        /// endianness.
        /// </summary>
        public static readonly byte[] K_MAGICNUMBER = BitConverter.GetBytes(1296124493);
        public static readonly byte[] K_PADBYTE     = new byte[1];
        public static readonly byte[] K_PADSHORT    = new byte[2];      

        public HeaderChunk() 
            : base(eChunkType.Header)
        {
        }

        public byte Version
        {
            get { return m_Version; }
            set { m_Version = value; }
        }

        public override bool MustBeReferencedByStreamDescriptorTable
        {
            get { return false; }
        }

        private byte m_Version;
    }
}
