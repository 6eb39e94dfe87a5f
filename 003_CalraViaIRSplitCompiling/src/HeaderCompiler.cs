/*
 * Builds the header chunk for one version byte: the magic number, the version, then one- and
 * two-byte zero padding, in that order, with Version also stored as a property.
 */
using System;
using CalraVia.IRSplit.Entities;

namespace CalraVia.IRSplit.Compiling
{
    internal class HeaderCompiler
    {
        public HeaderCompiler(byte version)
        {
            m_version = version;
        }

        internal HeaderChunk Compile()
        {
            var hc = new HeaderChunk();
            hc.Version = m_version;
            hc.Add("Magic Number", HeaderChunk.K_MAGICNUMBER);
            hc.Add("Version", m_version);
            hc.Add("PAD1", HeaderChunk.K_PADBYTE);
            hc.Add("PAD2", HeaderChunk.K_PADSHORT);
            return hc;
        }

        private byte m_version;
    }
}
