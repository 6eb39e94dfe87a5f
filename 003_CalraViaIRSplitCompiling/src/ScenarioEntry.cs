/*
 * Pairs a scenario id with the waveform chunk it uses. WaveFormIndex starts at uint.MaxValue until
 * ScenarioTableChunk.UpdateReferences stores that chunk's memory index.
 */
namespace CalraVia.IRSplit.Compiling
{
    internal class ScenarioEntry
    {
        private byte m_scenarioID;
        private uint m_waveFormIndex = uint.MaxValue;
        private WaveFormChunk m_reference;

        public ScenarioEntry(byte scenarioID, WaveFormChunk reference)
        {
            m_scenarioID = scenarioID;
            m_reference = reference;
        }

        internal WaveFormChunk Reference
        {
            get { return m_reference; }
        }

        public byte ScenarioID
        {
            get { return m_scenarioID; }
        }

        public uint WaveFormIndex
        {
            get { return m_waveFormIndex; }
            set { m_waveFormIndex = value; }
        }
    }
}
