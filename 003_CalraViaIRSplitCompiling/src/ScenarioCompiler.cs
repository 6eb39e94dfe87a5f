/*
 * Turns scenarios into a scenario table chunk. Each scenario that has a waveform is matched to the
 * compiled waveform chunk whose Source is that waveform. The table then holds a count followed by
 * a code and a waveform index for each entry, and scenarios without a waveform are left out.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace CalraVia.IRSplit.Compiling
{
    internal class ScenarioCompiler
    {
        public ScenarioTableChunk Compile(IEnumerable<CalraVia.IRSplit.Entities.Scenario> scenarioList, ReadOnlyCollection<WaveFormChunk> waveFormChunks)
        {
            var scenarioEntries = new List<ScenarioEntry>();
            foreach (var scenario in scenarioList)
            {
                if (scenario.WaveForm != null)
                {
                    // First throws InvalidOperationException if no compiled chunk came from this
                    // waveform; the comparison uses ==, which is reference equality unless
                    // WaveForm overloads it.
                    var wave = waveFormChunks.First(WaveFormChunk => WaveFormChunk.Source == scenario.WaveForm);
                    scenarioEntries.Add(new ScenarioEntry((byte)scenario.Index, wave));
                }
            }
            var result = _CompileScenario(scenarioEntries);
            return result;
        }

        private ScenarioTableChunk _CompileScenario(List<ScenarioEntry> scenarioEntries)
        {
            var scenarioTableChunk = new ScenarioTableChunk(scenarioEntries);
            scenarioTableChunk.Add("Count", (byte)scenarioEntries.Count);
            // Entries keep the order of scenarioList, and the i in each label is the position
            // among included scenarios, not the scenario index.
            for (int i = 0; i < scenarioEntries.Count; i++)
            {
                var scenEntry = scenarioEntries[i];
                scenarioTableChunk.Add("Scenario " + i + " Code", scenEntry.ScenarioID);
                scenarioTableChunk.Add("Scenario " + i + " WaveForm", scenEntry.WaveFormIndex);
            }

            return scenarioTableChunk;
        }
    }
}
