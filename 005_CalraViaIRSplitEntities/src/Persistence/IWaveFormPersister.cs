/*
 * Storage operations for waveforms; Insert accepts any IModel owner, but Select takes a Model.
 */
using System.Collections.Generic;
using CalraVia.IRSplit.Common.Diagnostics;

namespace CalraVia.IRSplit.Entities.Persistence
{
	public interface IWaveFormPersister
	{
		int GetNextId();
		void Insert(WaveForm waveForm, IModel owner);
		void Delete(WaveForm waveForm);
		IEnumerable<WaveForm> Select(Model owner);
		void Update(WaveForm waveForm);
	}
}
