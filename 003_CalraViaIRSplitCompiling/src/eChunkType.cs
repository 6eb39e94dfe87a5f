/*
 * Chunk kinds; Memory groups chunks by them, and its layout order is set in code rather than by
 * these numbers.
 */
namespace CalraVia.IRSplit.Compiling
{
    internal enum eChunkType
    {
        Header = 0,
        IrEncodingDesc,
        WaveForm,
        StreamDescriptorTable,
        ScenarioTable,
        AcUnitInfo,
        CapabilityTable,
        IndexRootTable
    }
}
