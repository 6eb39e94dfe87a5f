/*
 * Common contract for a model that owns waveforms and mode capabilities and raises events when
 * either changes; StandaloneModel is one implementation, reporting Type Standalone.
 */
using System;
using System.Collections.Generic;
using CalraVia.IRSplit.Common;
using System.Collections.ObjectModel;

namespace CalraVia.IRSplit.Entities
{
	public interface IModel
	{
		#region Properties
		int Id { get; }
		Guid GUID { get; }
		string Name { get; set; }
		string BrandName { get; }
		ReadOnlyCollection<CalraVia.IRSplit.Entities.WaveForm> WaveForms { get; }
		ModeCapabilities ModeCapabilities { get; }
		eModelType Type { get; }

		bool IsNull { get; }
		#endregion

		/// <summary>
		/// CreateNewWaveForm assigns a fresh id, GUID and segment hash, while CreateWaveForm
		/// rebuilds one from stored values; in StandaloneModel neither attaches the waveform, which
		/// AddWaveForm does.
		/// </summary>
		WaveForm CreateNewWaveForm(ushort carrierFrequency, IEnumerable<CalraVia.IRSplit.Entities.OnOffSegment> segmentList, SearchTags searchTags);
		WaveForm CreateWaveForm(int id, Guid guid, ushort carrierFrequency, IEnumerable<CalraVia.IRSplit.Entities.OnOffSegment> segmentList, SearchTags searchTags, int hashValue);
		void RemoveWaveForm(WaveForm waveForm);
		void AddWaveForm(WaveForm waveForm);
		bool WaveFormExists(OnOffSegmentList segmentList);
		WaveForm TryGetWaveForm(Guid waveGuid);

		#region Events
		event EventHandler<Common.EventArgs<WaveForm>> WaveFormAdded;
		event EventHandler<Common.EventArgs<WaveForm>> WaveFormRemoved;
		event EventHandler<Common.EventArgs<WaveForm>> WaveFormChanged;
		event EventHandler ModeCapabilitiesChanged;
		#endregion
	}
}
