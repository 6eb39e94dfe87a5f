using System;
using System.Collections.Generic;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Common.Globalization;
using CalraVia.IRSplit.Common.Patterns;
using System.Collections.ObjectModel;

namespace CalraVia.IRSplit.Entities
{
	#region ModeCapability

	/// <summary>
	/// Models a device mode capability
	/// </summary>
	/// <remarks>As defined in the DB v10</remarks>
	public class ModeCapability : ILocalizableElement
	{
		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="ModeCapability"/> class.
		/// </summary>
		/// <param name="Id">Enumerated mode identifier.</param>
		public ModeCapability(eModeId Id)
		{
			// The temperature range starts from the Temperature tag type's full min..max span, so
			// a capability that is never initialized still accepts every temperature that tag can
			// hold.
			m_id = Id;
			// Initialize with default values
			NumericTagType temperatureTagType = (NumericTagType)(TagTypeRepository.Instance[eTagTypeId.Temperature]);
			m_highestTemperature = temperatureTagType.MaxValue;
			m_lowestTemperature = temperatureTagType.MinValue;
		}
		#endregion Constructor

		#region Events
		/// <summary>
		/// Event raised if a change occurs in a ModeCapability
		/// </summary>
		internal event EventHandler Changed;

		/// <summary>
		/// Trigger the change event
		/// </summary>
		void _RaiseChangedEvent()
		{
			EventHandler handler = Changed;

			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
		#endregion Events

		#region Public Methods
		/// <summary>
		/// Initialize a Mode depending on its configuration in the database.
		/// </summary>
		/// <param name="isEnabled">True if the mode is enabled.</param>
		/// <param name="temperatureSetpoint">True if the mode has a temperature setpoint.</param>
		/// <param name="halfDegree">If true, the mode has a half-degree temperature, false if not.</param>
		/// <param name="fanAutoAvailable">True if the mode has auto fan mode available.</param>
		/// <param name="fanSlowAvailable">True if the mode has slow fan mode available.</param>
		/// <param name="fanHighSpeedAvailable">True if the mode has high fan mode available.</param>
		/// <param name="fanSilentAvailable">True if the mode has silent fan mode available.</param>
		/// <param name="swingAvailable">True if the mode has swing available.</param>
		/// <param name="lowestTemperature">The minimal temperature supported by the mode.</param>
		/// <param name="highestTemperature">The maximal temperature supported by the mode.</param>
		/// <param name="fanMediumAvailable">True if the mode has medium fan mode available.</param>
		public void Initialize(bool isEnabled, bool temperatureSetpoint, bool halfDegree, bool fanAutoAvailable,
							   bool fanSlowAvailable, bool fanHighSpeedAvailable, bool fanSilentAvailable,
							   bool swingAvailable, decimal lowestTemperature, decimal highestTemperature,
		    bool fanMediumAvailable)
		{
			// Initialize may run only once per instance; a second call fails the precondition
			// instead of silently overwriting values.
			Check.ValidatePrecondition(!m_initialized);

			// Please not that no event should be raised by the following calls (initalization of an existent instance)
			m_isEnabled = isEnabled;
			// Fields are assigned directly rather than through the properties, so loading from the
			// database raises no Changed event.
			m_temperatureSetpoint = temperatureSetpoint;
			// Half Degree
			m_halfDegree = halfDegree;
			// Fan Modes
			m_fanAutoAvailable = fanAutoAvailable;
			m_fanSlowAvailable = fanSlowAvailable;
			m_fanHighSpeedAvailable = fanHighSpeedAvailable;
			m_fanSilentAvailable = fanSilentAvailable;
			// Swing
			m_swingAvailable = swingAvailable;
			// Range
			m_lowestTemperature = lowestTemperature;
			m_highestTemperature = highestTemperature;
			m_fanMediumAvailable = fanMediumAvailable;

			// Set last, so a precondition failure above leaves the instance still uninitializable
			// again.
			m_initialized = true;
		}

		/// <summary>
		/// Gets all fan speed that are supported and are available in real life
		/// </summary>
		/// <returns>List of fan speed supported by the mode capability</returns>
		/// <remarks>
		/// Rules for removing fan speeds are defined in the Allowed Fan Speeds table
		/// of AC V2 Technical Document (page 48)
		/// </remarks>
		public List<eFanSpeed> GetSupportedFanSpeeds()
		{
			// Order follows the eFanSpeed declaration order, because Enum.GetValues returns values
			// sorted by their numeric value.
			List<eFanSpeed> fanSpeedList = new List<eFanSpeed>();

			// Get All fan speeds defined
			foreach (eFanSpeed fanSpeed in Enum.GetValues(typeof(eFanSpeed)))
			{
				// Add fan speed to the list only if its supported
				if (IsFanSpeedSupported(fanSpeed))
				{
					fanSpeedList.Add(fanSpeed);
				}
			}

			return fanSpeedList;
		}
		#endregion Public Methods

		#region Properties
		/// <summary>
		/// Gets the id of the ModeCapability
		/// </summary>
		public eModeId Id
		{
			get { return m_id; }
		}

		/// <summary>
		/// Gets or sets whether the mode is enabled or not
		/// </summary>
		public bool IsEnabled
		{
			get { return m_isEnabled; }
			set
			{
				// Compared before assigning so that setting the same value raises no Changed
				// event; the other flag setters follow this same pattern.
				bool differentValues = (m_isEnabled != value);
				m_isEnabled = value;

				// Notify only if a real change has occured
				if (differentValues)
				{
					_RaiseChangedEvent();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the temperature modification is available on the mode or not
		/// </summary>
		public bool TemperatureSetpointAvailable
		{
			get { return m_temperatureSetpoint; }
			set
			{
				bool differentValues = (m_temperatureSetpoint != value);
				m_temperatureSetpoint = value;

				// Notify only if a real change has occured
				if (differentValues)
				{
					_RaiseChangedEvent();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the mode is available in increment of half degrees or not
		/// </summary>
		public bool HalfDegree
		{
			get { return m_halfDegree; }
			set
			{
				bool differentValues = (m_halfDegree != value);
				m_halfDegree = value;

				// Notify only if a real change has occured
				if (differentValues)
				{
					_RaiseChangedEvent();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the auto fan mode is available on the mode or not
		/// </summary>
		public bool FanAutoAvailable
		{
			get { return m_fanAutoAvailable; }
			set
			{
				bool differentValues = (m_fanAutoAvailable != value);
				m_fanAutoAvailable = value;

				// Notify only if a real change has occured
				if (differentValues)
				{
					_RaiseChangedEvent();
				}
			}
		}

		///<summary>
		///Gets or sets whether the slow fan mode is available on the mode or not
		///</summary>
		public bool FanSlowSpeedAvailable
		{
			get { return m_fanSlowAvailable; }
			set
			{
				bool differentValues = (m_fanSlowAvailable != value);
				m_fanSlowAvailable = value;

				// Notify only if a real change has occured
				if (differentValues)
				{
					_RaiseChangedEvent();
				}
			}
		}

		///<summary>
		///Gets or sets whether the high fan mode is available on the mode or not
		///</summary>
		public bool FanHighSpeedAvailable
		{
			get { return m_fanHighSpeedAvailable; }
			set
			{
				bool differentValues = (m_fanHighSpeedAvailable != value);
				m_fanHighSpeedAvailable = value;

				// Notify only if a real change has occured
				if (differentValues)
				{
					_RaiseChangedEvent();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the silent fan mode is available on the mode or not
		/// </summary>
		public bool FanSilentAvailable
		{
			get { return m_fanSilentAvailable; }
			set
			{
				bool differentValues = (m_fanSilentAvailable != value);
				m_fanSilentAvailable = value;

				// Notify only if a real change has occured
				if (differentValues)
				{
					_RaiseChangedEvent();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the medium fan mode is available on the mode or not
		/// </summary>
		public bool FanMediumAvailable
		{
			get { return m_fanMediumAvailable; }
			set
			{
				bool differentValues = (m_fanMediumAvailable != value);
				m_fanMediumAvailable = value;

				// Notify only if a real change has occured
				if (differentValues)
				{
					_RaiseChangedEvent();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the swing is available on the mode or not
		/// </summary>
		public bool SwingAvailable
		{
			get { return m_swingAvailable; }
			set
			{
				bool differentValues = (m_swingAvailable != value);
				m_swingAvailable = value;

				// Notify only if a real change has occured
				if (differentValues)
				{
					_RaiseChangedEvent();
				}
			}
		}

		/// <summary>
		/// Gets or sets the minimum temperature that could be reached in this mode.
		/// </summary>
		public decimal LowestTemperature
		{
			get { return m_lowestTemperature; }
			set
			{
				bool differentValues;
				// The compare-and-assign runs under m_locker, but the event is raised outside it
				// so handlers never run while the lock is held.
				lock (m_locker)
				{
					differentValues = (m_lowestTemperature != value);
					m_lowestTemperature = value;
				}

				// Notify only if a real change has occured
				if (differentValues)
				{
					_RaiseChangedEvent();
				}
			}
		}

		/// <summary>
		/// Gets or sets the maximum temperature that could be reached in this mode.
		/// </summary>
		public decimal HighestTemperature
		{
			get { return m_highestTemperature; }
			set
			{
				bool differentValues;
				lock (m_locker)
				{
					differentValues = (m_highestTemperature != value);
					m_highestTemperature = value;
				}

				// Notify only if a real change has occured
				if (differentValues)
				{
					_RaiseChangedEvent();
				}
			}
		}
		#endregion Properties

		#region Internal Properties and Methods
		/// <summary>
		/// Copy all relevant values from another MOdeCapability
		/// </summary>
		/// <param name="isEnabled">True if the mode is enabled.</param>
		/// <param name="temperatureSetpoint">True if the mode has a temperature setpoint.</param>
		/// <param name="halfDegree">True if the mode has a half-degree temperature.</param>
		/// <param name="fanAutoAvailable">True if the mode has auto fan mode available.</param>
		/// <param name="fanSlowAvailable">True if the mode has slow fan mode available.</param>
		/// <param name="fanHighSpeedAvailable">True if the mode has high fan mode available.</param>
		/// <param name="fanSilentAvailable">True if the mode has silent fan mode available.</param>
		/// <param name="swingAvailable">True if the mode has swing available.</param>
		/// <param name="lowestTemperature">The minimal temperature supported by the mode.</param>
		/// <param name="highestTemperature">The maximal temperature supported by the mode.</param>
		public void ChangeValues(bool isEnabled, bool temperatureSetpoint, bool halfDegree,
								   bool fanAutoAvailable, bool fanSlowAvailable, bool fanHighSpeedAvailable,
								   bool fanSilentAvailable, bool swingAvailable, decimal lowestTemperature,
								   decimal highestTemperature)
		{
			// Unlike Initialize, this has no once-only check and always raises Changed, even when
			// every value is unchanged. FanMediumAvailable is not among the parameters and keeps
			// its current value.
			m_isEnabled = isEnabled;
			m_temperatureSetpoint = temperatureSetpoint;
			m_halfDegree = halfDegree;
			m_fanAutoAvailable = fanAutoAvailable;
			m_fanSlowAvailable = fanSlowAvailable;
			m_fanHighSpeedAvailable = fanHighSpeedAvailable;
			m_fanSilentAvailable = fanSilentAvailable;
			m_swingAvailable = swingAvailable;
			m_lowestTemperature = lowestTemperature;
			m_highestTemperature = highestTemperature;

			_RaiseChangedEvent();
		}

		/// <summary>
		/// Validates that a given WaveForm contains a FanSpeed value which is possible for the current mode
		/// </summary>
		/// <param name="waveForm">WaveForm that will be checked.</param>
		/// <returns>True if fan speed is OK.</returns>
		public bool CheckFanSpeed(WaveForm waveForm)
		{
			// Throws an InvalidCastException if the FanSpeed tag value is not an EnumTagValue; the
			// literal Id is assumed to match an eFanSpeed value.
			EnumTagValue fanSpeedTag = (EnumTagValue)waveForm.SearchTags.GetTag(eTagTypeId.FanSpeed).Value;

			eFanSpeed fanSpeed = (eFanSpeed)fanSpeedTag.TagLiteral.Id;

			return IsFanSpeedSupported(fanSpeed);
		}

		/// <summary>
		/// Check if a given fan speed is supported by this ModeCapability
		/// </summary>
		/// <param name="fanSpeed">FanSpeed to check.</param>
		/// <returns>True if the fan speed is supported, False otherwise.</returns>
		public bool IsFanSpeedSupported(eFanSpeed fanSpeed)
		{
			// Fan speeds not listed in the switch fall through as supported.
			bool supported = true;

			switch (fanSpeed)
			{
				// Off is never reported as supported, whatever the flags say.
				case eFanSpeed.Off:
					//Off is not supported by default
					supported = false;
					break;
				case eFanSpeed.Medium:
					if (FanMediumAvailable == false)
						supported = false;
					break;
				case eFanSpeed.Auto:
					if (FanAutoAvailable == false)
						supported = false;
					break;
				case eFanSpeed.High:
					if (FanHighSpeedAvailable == false)
						supported = false;
					break;
				case eFanSpeed.Low:
					if (FanSlowSpeedAvailable == false)
						supported = false;
					break;
				case eFanSpeed.Silent:
					if (FanSilentAvailable == false)
						supported = false;
					break;
			}

			return supported;
		}

		/// <summary>
		/// Gets all temperatures that a supported by the mode
		/// </summary>
		/// <returns>List of allowed temperatures</returns>
		public ReadOnlyCollection<decimal> GetAllowedTemperatures()
		{
			List<decimal> temperatures = new List<decimal>();

			if (m_temperatureSetpoint)
			{
				// Steps by whole degrees from the lowest temperature; with half degrees a .5 value
				// is added between steps but not above the highest. Example: 16 to 18 with half
				// degrees gives 16, 16.5, 17, 17.5, 18. Returns an empty list when no setpoint is
				// available or lowest is above highest.
				for (decimal temperature = m_lowestTemperature;
				     temperature <= m_highestTemperature;
				     temperature++)
				{
					temperatures.Add(temperature);

					// If the mode supports half degrees
					if ((temperature < m_highestTemperature) && (m_halfDegree))
					{
						// Add a half degree temperature value
						temperatures.Add(temperature + (decimal) 0.5);
					}
				}
			}

			return new ReadOnlyCollection<decimal>(temperatures);
		}

		/// <summary>
		/// Checks if a given WaveForm is compatibile with this ModeCapability
		/// </summary>
		/// <param name="waveForm">WaveForm that will be checked.</param>
		/// <returns>True if the swing of the waveform is compatible.</returns>
		public bool CheckSwing(WaveForm waveForm)
		{
			bool swingPresenceValid = true;
			// Only swing On is checked against availability; any other literal is always accepted.
			EnumTagValue swingTag = (EnumTagValue) waveForm.SearchTags.GetTag(eTagTypeId.Swing).Value;
			// If swing is on in the waveform but swing is not available
			if (swingTag.TagLiteral.Id == (int) eSwingStatus.On 
				&& SwingAvailable == false)
			{
				swingPresenceValid = false;
			}

			return swingPresenceValid;
		}

		/// <summary>
		/// Checks if a given waveform is compatible with this ModeCapability
		/// </summary>
		/// <param name="waveForm">WaveForm taht will be checked.</param>
		/// <returns>True if the waveform is compatible.</returns>
		/// <remarks> 
		/// Note that the WaveForm will always have a temperature tag,
		/// but if the mode does not support temperature setpoint,
		/// this temperature will be invalid</remarks>
		public bool CheckTemperatureSetpoint(WaveForm waveForm)
		{
			bool ret = true;
			NumericTagValue tempValue = (NumericTagValue) waveForm.SearchTags.GetTag(eTagTypeId.Temperature).Value;
			decimal temperature = tempValue.Value;

			// With a setpoint the bounds are inclusive; without one the waveform must carry the
			// tag type's invalid value.
			if (TemperatureSetpointAvailable)
			{
				// Checks temperature setpoint is within allowed range
				if ((temperature > HighestTemperature)
				    || (temperature < LowestTemperature))
				{
					ret = false;
				}
			}
			else
			{
				// Check that temperature value is invalid
				if (tempValue.IsInvalid == false)
				{
					ret = false;
				}
			}
			
			return ret;
		}
		#endregion Internal Properties and Methods

		#region ILocalizableElement Implementation
		/// <summary>
		/// Gets the localized text for the current element
		/// </summary>
		public string LocalizedText
		{
			get { return EntityRepository.Instance.Localizer.GetLocalizedText(this); }
		}
		#endregion ILocalizableElement Implementation

		#region Object Overrides
		/// <summary>
		/// Gets the localized text for the element
		/// </summary>
		/// <returns>The localized text for the element</returns>
		public override string ToString()
		{
			return LocalizedText;
		}
		#endregion Object Overrides


		#region Private Fields
		private readonly eModeId m_id;
		private bool m_temperatureSetpoint = true;
		private bool m_halfDegree;
		private bool m_fanAutoAvailable = true;
		private bool m_fanSlowAvailable = true;
		private bool m_fanHighSpeedAvailable = true;
		private bool m_fanSilentAvailable = true;
		private bool m_fanMediumAvailable = true;
		private bool m_swingAvailable = true;
		private decimal m_lowestTemperature;
		private decimal m_highestTemperature;
		private bool m_isEnabled = true;
		private bool m_initialized = false;
		private readonly object m_locker = new object();
		#endregion Private Fields

		#region Deprecated Modes
		/// <summary>
		/// Identifies if a mode is deprecated
		/// </summary>
		public bool IsDeprecated
		{
			get
			{
				// No Frost is DEPRECATED
				if (m_id == eModeId.NoFrost)
				{
					return true;
				}
				
				// Thermal protection is DEPRECATED
				if (m_id == eModeId.ThermalProtection)
				{
					return true;
				}

				// Automatic protection is DEPRECATED
				if (m_id == eModeId.AutomaticProtection)
				{
					return true;
				}

				return false;
			}

		}
		#endregion Deprecated Modes
	}
	#endregion ModeCapability
}
