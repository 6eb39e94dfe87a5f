/*
 * Creates the stream descriptor table for a known number of referenced chunks and writes that
 * number as its first field; Memory.EndEdit appends the entries later.
 */
namespace CalraVia.IRSplit.Compiling
{
    internal class TocCompiler
    {
        public TocCompiler(uint count)
        {
            m_countTableReferableByDescriptors = count;
        }

        internal StreamDescriptorTableChunk Compile()
        {
            var sdtChunk = new StreamDescriptorTableChunk(m_countTableReferableByDescriptors);
            sdtChunk.Add("Number of Entries", m_countTableReferableByDescriptors);
            return sdtChunk;
        }

        private uint m_countTableReferableByDescriptors;
    }
}
