using System;
using System.Collections.Generic;
using System.Text;
using CalraVia.IRSplit.Common.Diagnostics;

namespace CalraVia.IRSplit.Entities
{
	#region WaveForm

	/// <summary>
	/// Models a WaveForm entity
	/// </summary>
	public class WaveForm : Entity
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="WaveForm"/> class.
		/// </summary>
		/// <param name="id">Identifier of the WaveForm.</param>
		/// <param name="guid">GUID of the WaveForm.</param>
		/// <param name="carrierFrequency">WaveForm carrier frequency.</param>
		/// <param name="segmentList">WaveForm segment list.</param>
		/// <param name="searchTags">WaveForm search tags.</param>
		/// <param name="hashValue">Value of the hashcode of the segment list</param>
		internal WaveForm(int id, Guid guid, ushort carrierFrequency, IEnumerable<OnOffSegment> segmentList, SearchTags searchTags, int hashValue)
			: base(id, guid)
		{
			// The segments are copied into a private list and the search tags are frozen, so later
			// changes to the caller's collection do not alter this waveform.
			Check.ValidateNotNullPrecondition(segmentList, "Wave form segment list cannot be null");
			Check.ValidateNotNullPrecondition(searchTags, "Search tags cannot be null");

			m_carrierFrequency = carrierFrequency;
			m_segmentList = new List<OnOffSegment>(segmentList);
			m_searchTags = searchTags;
			m_searchTags.MarkAsReadOnly();
			m_segmentsHash = hashValue;
		}

		#endregion Constructor

		#region Internal Methods

		/// <summary>
		/// Sets the owner of the current WaveForm
		/// </summary>
		/// <param name="owner">The model that owns the WaveForm.</param>
		internal void SetOwner(IModel owner)
		{
			m_owner = owner;
		}

		/// <summary>
		/// Event raised if a change is detected in a WaveForm
		/// </summary>
		internal event EventHandler Changed;
		#endregion Internal Methods

		#region Properties

		/// <summary>
		/// Gets the wave form carrier frequency.
		/// </summary>
		public ushort CarrierFrequency
		{
			get { return m_carrierFrequency; }
		}

		/// <summary>
		/// Gets the wave form description.
		/// </summary>
		public string Description
		{
			get
			{
				if (m_description == null)
				{
					return string.Empty;
				}

				return m_description;
			}
			set
			{
				bool isDifferentValue = (m_description != value);
				m_description = value;

				// A waveform with no owner changes its description silently: no event and no
				// database update.
				if (isDifferentValue && m_owner != null)
				{
					// The wave form notifies the model
					if (Changed != null)
					{
						Changed(this, EventArgs.Empty);
					}

					// We should update the DB consequently
					if(m_owner.Type == eModelType.Database)
						CalraVia.IRSplit.Entities.Persistence.PersistenceProvider.CurrentProvider.WaveFormPersister.Update(this);
				}
			}
		}

		/// <summary>
		/// Gets the wave form on/off segment sequence.
		/// </summary>
		/// <returns>A <see cref="OnOffSegmentList"/> containing the on/off sequence.</returns>
		public OnOffSegmentList OnOffSegments
		{
			get
			{
				// Each call wraps the internal list in a new OnOffSegmentList.
				return new OnOffSegmentList(m_segmentList);
			}
		}

		/// <summary>
		/// Gets the search tags of the wave form.
		/// </summary>
		/// <returns>A <see cref="SearchTags"/> containing the search tags.</returns>
		public SearchTags SearchTags
		{
			get
			{
				return m_searchTags;
			}
		}

		/// <summary>
		/// Gets the owner of the waveform
		/// </summary>
		public IModel Owner
		{
			get { return m_owner; }
		}

		/// <summary>
		/// Checks if a WaveForm defines a Power Off action
		/// </summary>
		/// <returns>True if the WaveForm is a power off waveform, false if its a power on one.</returns>
		public bool IsPowerOff()
		{
			Tag powerTag = m_searchTags.TryGetTag(eTagTypeId.Power);
			// A waveform without a Power tag counts as power on.
			if (powerTag == null)
				return false;
			else
			{
				EnumTagValue powerTagValue = (EnumTagValue)powerTag.Value;
				return (powerTagValue.TagLiteral.Id == (int)ePowerState.Off);
			}
		}

		/// <summary>
		/// Returns the hashCode of the OnOfSegement list
		/// </summary>
		public int SegmentsHash
		{
			get { return m_segmentsHash; }
		}
		#endregion Properties

		#region Object Overriddes
		
		/// <summary>
		/// Gets the string representation of the waveform.
		/// </summary>
		/// <returns>The string representation of the waveform.</returns>
		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();

			foreach (OnOffSegment segment in m_segmentList)
			{
				builder.Append(segment.ToString());
				builder.Append(" ");
			}

			return builder.ToString();
		}
		#endregion Object Overriddes

		#region Private Fields

		readonly List<OnOffSegment> m_segmentList;
		readonly SearchTags m_searchTags;
		readonly ushort m_carrierFrequency;
		readonly int m_segmentsHash;
		string m_description;
		IModel m_owner;

		#endregion Private Fields

		#region Entity base class Implementation

		/// <summary>
		/// Gets the type of entity that this instance is
		/// </summary>
		public override eEntityType EntityType
		{
			get { return eEntityType.WaveForm; }
		}
		#endregion Entity base class Implementation

	}

	#endregion WaveForm
}
