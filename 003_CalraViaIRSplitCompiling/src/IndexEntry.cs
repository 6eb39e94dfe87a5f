/*
 * Turns one waveform chunk that is not the power-off waveform into a lookup record. It reads the
 * mode, temperature, fan speed and swing tags into bytes and keeps the chunk it came from. Later
 * it receives that chunk's index in memory through WaveformIndex. IndexEntryComparer sorts records
 * by mode, then setpoint, then swing, then fan.
 */
using System.Collections.Generic;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Entities;

namespace CalraVia.IRSplit.Compiling
{
    internal class IndexEntry
    {
        internal IndexEntry(WaveFormChunk wfChunk)
        {
            Check.ValidateNotNullPrecondition(wfChunk);
            // questo deve aver scartato gia i po waveforms
            Check.ValidateNotNullPrecondition(!wfChunk.Source.IsPowerOff());

            m_reference = wfChunk;

            WaveForm wf = wfChunk.Source;
            SearchTags tags = wf.SearchTags;
            Tag modeTag = tags.GetTag(eTagTypeId.Mode);
            Tag temperatureTag = tags.GetTag(eTagTypeId.Temperature);
            Tag fanTag = tags.GetTag(eTagTypeId.FanSpeed);
            Tag leftRightWSwingTag = tags.GetTag(eTagTypeId.Swing);

            EnumTagValue modeValue = modeTag.Value as EnumTagValue;
            m_mode = (byte)modeValue.TagLiteral.Id;
            NumericTagValue tempValue = (NumericTagValue)temperatureTag.Value;
            // An invalid temperature is stored as 0. A valid one is doubled and rounded by
            // HalfDegreeCoding, so 22.5 becomes 45.
            if (!tempValue.IsInvalid)
            {
                m_temperatureSetPoint = ProjectCompiler.HalfDegreeCoding(tempValue.Value);
            }
            else
            {
                m_temperatureSetPoint = 0;
            }

            EnumTagValue fanValue = fanTag.Value as EnumTagValue;
            m_fan = (byte)fanValue.TagLiteral.Id;
            EnumTagValue swingValue = leftRightWSwingTag.Value as EnumTagValue;
            m_swing = (byte)swingValue.TagLiteral.Id;
        }

        readonly WaveFormChunk m_reference;

        readonly byte m_mode;

        readonly byte m_temperatureSetPoint;

        readonly byte m_fan;

        readonly byte m_swing;

        /// <summary>
        /// Stays 0 until IndexChunk.UpdateReferences looks up the referenced chunk in memory and
        /// stores the result here.
        /// </summary>
        uint m_wfIndex;


        internal WaveFormChunk Reference { get { return m_reference; } }

        internal byte Mode
        {
            get
            {
                return m_mode;
            }
        }

        internal byte TemperatureSetPoint
        {
            get
            {
                return m_temperatureSetPoint;
            }
        }

        internal byte FanAndSwing
        {
            // Fan fills the three low bits and swing starts at bit 3, so fan 2 with swing 1 gives
            // 2 | 8 = 10.
            get { return (byte)(m_fan | (m_swing << 3)); }
        }

        internal uint WaveformIndex
        {
            get { return m_wfIndex; }
            set { m_wfIndex = value; }
        }

        internal class IndexEntryComparer : IComparer<IndexEntry>
        {
            public int Compare(IndexEntry x, IndexEntry y)
            {
                if (x.m_mode > y.m_mode)
                    return (1);
                if (x.m_mode < y.m_mode)
                    return (-1);

                if (x.m_temperatureSetPoint > y.m_temperatureSetPoint)
                    return (1);
                if (x.m_temperatureSetPoint < y.m_temperatureSetPoint)
                    return (-1);

                // Swing is compared before fan, which matches the order of the packed FanAndSwing
                // byte, where swing sits in the higher bits.
                if (x.m_swing > y.m_swing)
                    return (1);
                if (x.m_swing < y.m_swing)
                    return (-1);

                if (x.m_fan > y.m_fan)
                    return (1);
                if (x.m_fan < y.m_fan)
                    return (-1);

                return 0;
            }
        }
    }
}
