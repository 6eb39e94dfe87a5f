using System.Collections.Generic;
using CalraVia.IRSplit.Common.Diagnostics;

namespace CalraVia.IRSplit.Compiling
{
    // Il compilo "IndexCompiler" ottiene una lista di "IndexEntry" che serve per creare il chunk/"IndexChunk".
    internal class IndexCompiler
    {
        // La lista "IndexEntry" include solo "WaveFormChunk" che non sono di tipo ON-OFF-POWER.
        // Il waveform "ON-OFF-POWER" non appartiene alla lista "IndexEntry", ma è invece il campo "offWaveIndex" di "IndexChunk".
        public MemoryChunk Compile(IEnumerable<WaveFormChunk> waveFormChunks)
        {
            Check.ValidateNotNullPrecondition(waveFormChunks);

            List<IndexEntry> entries = new List<IndexEntry>();
            WaveFormChunk offWaveFormChunk = null;
            // fin quando ci sono waveforms appende ad IndexChunk.
            foreach (WaveFormChunk chunk in waveFormChunks)
            {
                if (chunk.Source.IsPowerOff())
                {
                    offWaveFormChunk = chunk;
                    continue;
                }
                IndexEntry entry = new IndexEntry(chunk);
                entries.Add(entry);
            }

            // riordina array ascendentemente
            entries.Sort(new IndexEntry.IndexEntryComparer());

            // inizio a creare byte array per scrivere Index Table sulla memoria
            IndexChunk chunkIndex = new IndexChunk(entries, offWaveFormChunk);

            // Placeholder values: the off index is patched by IndexChunk.UpdateReferences, and
            // each WaveformIndex is still 0 here.
            uint firstOffsetIndex = 0;

            // aggiungo l'offwaveformindex
            uint indexcount = (uint)entries.Count;

            chunkIndex.Add("Off Index", firstOffsetIndex);
            chunkIndex.Add("Count", indexcount);

            int waveIndex = 0;
            foreach (IndexEntry entry in entries)
            {
                chunkIndex.Add("Index " + waveIndex + " Mode", entry.Mode);
                chunkIndex.Add("Index " + waveIndex + " Setpoint", entry.TemperatureSetPoint);
                chunkIndex.Add("Index " + waveIndex + " Fan", entry.FanAndSwing);
				// waveIndex is incremented only here, once per entry, after the other three fields
				// are added with the same number.
				chunkIndex.Add("Index " + (waveIndex++) + " WaveIndex", entry.WaveformIndex);
            }
            return chunkIndex;
        }
    }
}
