/*
 * Compiles a Project into a Memory image. Between BeginEdit and EndEdit it adds the encoding
 * descriptors, the waveform chunks, the scenario table, the AC unit info and a capabilities chunk.
 * Advanced mode uses the model's real capabilities and also adds the index table. Otherwise it
 * uses fake capabilities and adds no index table. HalfDegreeCoding and BitValue are shared helpers
 * for the other compilers.
 */
using System;
using CalraVia.IRSplit.Entities;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Common.Extensions;

namespace CalraVia.IRSplit.Compiling
{
    public class ProjectCompiler
    {
        private const int k_dbVersion = 3;

        private readonly ScenarioCompiler m_scenarioCompiler;
        private readonly WaveFormCompiler m_waveFormCompiler;

        public ProjectCompiler()
        {
            m_scenarioCompiler = new ScenarioCompiler();
            m_waveFormCompiler = new WaveFormCompiler();
        }

        // Tale metodo assume che al massimo ci sia un solo waveform di tipo power off
        public Memory Compile(Project project, bool advancedMode, int segmentClusterPercentageThreshold)
        {
            if (advancedMode)
            {
                int poCount = _CountPowerOffWaveForms(project);
                // Advanced mode requires exactly one power-off waveform, because the index chunk
                // stores it separately as its Off Index.
                Check.ValidatePrecondition(poCount == 1);
            }

            Memory m = new Memory(k_dbVersion);

            m.BeginEdit();

            // *************************************
            // WAVE FORM COMPILATION AND OPTIMIZATION

            // Carichiamo tutti i waveforms nel memory
            // e recuperiamo tanti chunk che ci servono per compilare
            // l'IR Encoding Desc e le scenario chunks

            m_waveFormCompiler.Compile(project.Model.WaveForms, segmentClusterPercentageThreshold);

            // These results are read only after the waveform compiler has run Compile on the
            // model's waveforms.
            foreach (IrEncodingDescChunk chunk in m_waveFormCompiler.GetIrEncodingDescChunks())
            {
                m.AddChunk(chunk);
            }

            foreach (WaveFormChunk chunk in m_waveFormCompiler.GetWaveFormChunks())
            {
                m.AddChunk(chunk);
            }

            // ************************
            // SCENARIO TABLE COMPILER
            ScenarioTableChunk scenarioChunk = m_scenarioCompiler.Compile(project.Scenarios, m_waveFormCompiler.GetWaveFormChunks());
            m.AddChunk(scenarioChunk);

            // ************************
            // AC UNIT INFO COMPILATION
            AcUnitInfoCompiler auic = new AcUnitInfoCompiler();
            m.AddChunk(auic.Compile(project));


            // *****************************
            // CAPABILITIES REFERENCEID MODE COMPILER
            CapabilitiesCompiler cc;
            IndexCompiler ic;
            if (advancedMode)
            {
                cc = new CapabilitiesCompiler();
                m.AddChunk(cc.Compile(project.Model.ModeCapabilities));

                ic = new IndexCompiler();
                m.AddChunk(ic.Compile(m_waveFormCompiler.GetWaveFormChunks()));
            }
            else
            {
                cc = new CapabilitiesCompiler();
                m.AddChunk(cc.Compile(ModeCapabilities.CreateFake()));
            }
                     

            m.EndEdit();

            return m;
        }

        internal static byte HalfDegreeCoding(decimal value)
        {
            // Math.Round on decimal rounds halves to even: 22.25 gives 44.5, which becomes 44.
            // Results outside 0 to 255 make the decimal-to-byte cast throw OverflowException.
            return (byte) Math.Round(value*2);
        }

        internal static byte BitValue(bool value, int bitWeight)
        {
            int i = (value ? 1 : 0);
            // For example, BitValue(true, 3) gives 8 and BitValue(false, 3) gives 0.
            return (byte) (i << bitWeight);
        }


        private int _CountPowerOffWaveForms(Project project)
        {
            int count = 0;
            foreach (var wf in project.Model.WaveForms)
            {
                if (wf.IsPowerOff())
                    ++count;
            }
            return count;
        }
    }
}
