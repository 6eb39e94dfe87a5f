/*
 * In-memory model with no brand entity, database id or GUID; it stores a name, a brand name,
 * waveforms and default mode capabilities. Waveforms are built by CreateNewWaveForm or
 * CreateWaveForm and then attached with AddWaveForm, which sets their owner and forwards their
 * Changed events as WaveFormChanged. RemoveWaveForm undoes both steps. Mode capability changes are
 * forwarded as ModeCapabilitiesChanged, and name or brand name edits raise their own events. No
 * persistence provider is called.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CalraVia.IRSplit.Common;
using CalraVia.IRSplit.Common.Patterns;
using CalraVia.IRSplit.Common.Diagnostics;
using System.IO;

namespace CalraVia.IRSplit.Entities
{
	public class StandaloneModel : IModel
	{
		private string m_name;
		private string m_brandName;
		/// <summary>
		/// Highest waveform id handed out so far; stays at -1 until _GetNextFreeWaveFormId first
		/// scans the list.
		/// </summary>
		private int m_maxWaveFormId = -1; // -1 means not yet initialized
		private readonly ModeCapabilities m_modeCapabilities;
		private readonly List<WaveForm> m_waveForms;

		#region Constructors

		public StandaloneModel(string name, string brandName)
		{
			m_name = name;
			m_brandName = brandName;
			m_waveForms = new List<WaveForm>();
			m_modeCapabilities = ModeCapabilities.Create(); // Create default mode capabilities
			m_modeCapabilities.ModeCapabilityChanged += _Handle_ModeCapabilityChanged;
		}

		#endregion

		#region Functions

		/// <summary>
		/// On the first call, seeds the counter from the largest id among the current waveforms (0
		/// if there are none), then increments it. With waveforms 2 and 7 it returns 8, then 9;
		/// with none it returns 1. After seeding, the list is not scanned again.
		/// </summary>
		private int _GetNextFreeWaveFormId()
		{
			if (m_maxWaveFormId < 0) // Not yet initialized
			{
				int highest = 0;

				foreach (WaveForm waveForm in m_waveForms)
				{
					highest = Math.Max(waveForm.Id, highest);
				}

				m_maxWaveFormId = highest;
			}

			// Calculate the next one
			m_maxWaveFormId++;
			return m_maxWaveFormId;
		}

		#endregion

		#region Event handling
		private void _Handle_WaveForm_Changed(object sender, EventArgs e)
		{
			// The cast assumes the sender is a WaveForm; this handler is subscribed only in
			// AddWaveForm.
			WaveForm waveForm = (WaveForm)sender;
			if (WaveFormChanged != null)
			{
				WaveFormChanged(this, new Common.EventArgs<WaveForm>(waveForm));
			}
		}

		private void _Handle_ModeCapabilityChanged(object sender, Common.EventArgs<ModeCapability> e)
		{
			if (ModeCapabilitiesChanged != null)
			{
				ModeCapabilitiesChanged(this, EventArgs.Empty);
			}
		}

		#endregion

		#region IModel Members

		public event EventHandler<Common.EventArgs<WaveForm>> WaveFormAdded;
		public event EventHandler<Common.EventArgs<WaveForm>> WaveFormRemoved;
		public event EventHandler<Common.EventArgs<WaveForm>> WaveFormChanged;
		public event EventHandler ModeCapabilitiesChanged;
		public event EventHandler NameChanged;
		public event EventHandler BrandNameChanged;

		/// <summary>
		/// Fixed at 0 and Guid.Empty because this class keeps no stored identity.
		/// </summary>
		public int Id { get { return 0; /* Not Applicable */ } }

		public Guid GUID { get { return Guid.Empty; /* Not Applicable */ } }

		public string Name
		{
			get
			{
				return m_name;
			}
			set
			{
				bool modified = m_name != value;

				m_name = value;

				if (modified && NameChanged != null)
				{
					NameChanged(this, EventArgs.Empty);
				}
			}
		}

		public string BrandName
		{
			get
			{
				return m_brandName;
			}

			set
			{
				bool modified = m_brandName != value;

				m_brandName = value;

				if (modified && BrandNameChanged != null)
				{
					BrandNameChanged(this, EventArgs.Empty);
				}
			}
		}

		public bool WaveFormExists(OnOffSegmentList segmentList)
		{
			// Reuses the duplicate test of Model.WaveFormExists, passing this model.
			return Model.WaveFormExists(this, segmentList);
		}

		public void AddWaveForm(WaveForm waveForm)
		{
			// The duplicate check runs only when the repository settings enable it; a match is
			// reported through ThrowManager as WaveFormExist.
			if (Singleton<EntityRepository>.Instance.Settings.CheckWaveUniquenessOnAdding && WaveFormExists(waveForm.OnOffSegments))
			{
				ThrowManager.Throw(eEntitiesExceptionType.WaveFormExist, new Exception("WaveForm already exists."));
			}

			// Ownership and forwarding are set up before the list add and event, so WaveFormAdded
			// handlers see a waveform already owned by this model.
			waveForm.SetOwner(this);
			waveForm.Changed += _Handle_WaveForm_Changed;

			m_waveForms.Add(waveForm);

			// Raise event
			if (WaveFormAdded != null)
			{
				WaveFormAdded(this, new Common.EventArgs<WaveForm>(waveForm));
			}
		}

		/// <summary>
		/// The id comes from the local counter and the hash from the segments; the result is not
		/// attached until AddWaveForm is called.
		/// </summary>
		public WaveForm CreateNewWaveForm(ushort carrierFrequency, IEnumerable<CalraVia.IRSplit.Entities.OnOffSegment> segmentList, SearchTags searchTags)
		{
			int id = _GetNextFreeWaveFormId();
			Guid guid = Guid.NewGuid();
			int hash = OnOffSegmentList.CalculateSegmentsHash(segmentList);
			return new CalraVia.IRSplit.Entities.WaveForm(id, guid, carrierFrequency, segmentList, searchTags, hash);
		}

		public WaveForm CreateWaveForm(int id, Guid guid, ushort carrierFrequency, IEnumerable<CalraVia.IRSplit.Entities.OnOffSegment> segmentList, SearchTags searchTags, int hashValue)
		{
			// Rebuilds a waveform from stored values without advancing the id counter.
			return new CalraVia.IRSplit.Entities.WaveForm(id, guid, carrierFrequency, segmentList, searchTags, hashValue);
		}

		public void RemoveWaveForm(WaveForm waveForm)
		{
			Check.ValidateNotNullPrecondition(waveForm);
			// Only a waveform owned by this model can be removed; clearing the owner and
			// unsubscribing stops its later edits from being forwarded.
			Check.ValidatePrecondition(waveForm.Owner == this);

			waveForm.SetOwner(null);
			waveForm.Changed -= _Handle_WaveForm_Changed;
			m_waveForms.Remove(waveForm);

			// Raise event
			if (WaveFormRemoved != null)
			{
				WaveFormRemoved(this, new Common.EventArgs<WaveForm>(waveForm));
			}
		}

		public ReadOnlyCollection<CalraVia.IRSplit.Entities.WaveForm> WaveForms
		{
			get
			{
				// Read-only wrapper over the live list.
				return new ReadOnlyCollection<WaveForm>(m_waveForms);
			}
		}

		public ModeCapabilities ModeCapabilities
		{
			get
			{
				return m_modeCapabilities;
			}
		}

		public eModelType Type
		{
			get
			{
				return eModelType.Standalone;
			}
		}

		public WaveForm TryGetWaveForm(Guid waveGuid)
		{
			IEnumerable<WaveForm> retWaveForms = WaveForms.Where(wf => wf.GUID == waveGuid);
			// Returns null both when nothing matches and when several waveforms share the GUID.
			if(retWaveForms.Count() == 1)
			{
				return retWaveForms.First();
			}

			return null;
		}
		#endregion

		public bool IsNull
		{
			get { return false; }
		}
	}
}
