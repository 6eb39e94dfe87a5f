using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Entities;

namespace CalraVia.IRSplit.Core.Exporting
{
    /// <summary>
    /// Represents a mode capability into an exported model.
    /// </summary>
    public class ExportedModeCapability
    {
        #region Fields

        private readonly int m_id;
        private readonly bool m_enabled;
        private readonly bool m_tempAvailable;
        private readonly decimal m_lowTemp;
        private readonly decimal m_highTemp;
        private readonly bool m_halfDegree;
        private readonly bool m_fanSlowSpeedAvailable;
        private readonly bool m_fanSilentAvailable;
        private readonly bool m_fanHighSpeedAvailable;
        private readonly bool m_fanAutoAvailable;
        private readonly bool m_fanMediumAvailable;
        private readonly bool m_swingAvailable;

        #endregion // Fields

        #region Constructors

        /// <summary>
        /// All values are fixed at construction and the fields are read-only. No check is made that
        /// lowTemp does not exceed highTemp.
        /// </summary>
        internal ExportedModeCapability(int id, bool enabled, bool tempAvailable, decimal lowTemp, decimal highTemp,
            bool halfDegree, bool fanSlowSpeedAvailable, bool fanSilentAvailable,
            bool fanHighSpeedAvailable, bool fanAutoAvailable, bool fanMediumAvailable, bool swingAvailable)
        {
            m_id = id;
            m_enabled = enabled;
            m_tempAvailable = tempAvailable;
            m_lowTemp = lowTemp;
            m_highTemp = highTemp;
            m_halfDegree = halfDegree;
            m_fanSlowSpeedAvailable = fanSlowSpeedAvailable;
            m_fanSilentAvailable = fanSilentAvailable;
            m_fanHighSpeedAvailable = fanHighSpeedAvailable;
            m_fanAutoAvailable = fanAutoAvailable;
            m_fanMediumAvailable = fanMediumAvailable;
            m_swingAvailable = swingAvailable;
        }

        #endregion // Constructors

        #region Public Properties

        /// <summary>
        /// Gets the identifier of the ExportedModeCapability instance.
        /// </summary>
        public int Id { get { return m_id; } }

        /// <summary>
        /// Gets a value indicating whether the swing is available.
        /// </summary>
        public bool SwingAvailable { get { return m_swingAvailable; } }

        /// <summary>
        /// Gets a value indicating whether the automatic fan is available.
        /// </summary>
        public bool FanAutoAvailable { get { return m_fanAutoAvailable; } }

        /// <summary>
        /// Gets a value indicating whether the high fan is available.
        /// </summary>
        public bool FanHighSpeedAvailable { get { return m_fanHighSpeedAvailable; } }
        
        /// <summary>
        /// Gets a value indicating whether the silent fan is available.
        /// </summary>
        public bool FanSilentAvailable { get { return m_fanSilentAvailable; } }

        /// <summary>
        /// Gets a value indicating whether the low fan is available.
        /// </summary>
        public bool FanSlowSpeedAvailable { get { return m_fanSlowSpeedAvailable; } }
        
        /// <summary>
        /// Gets a value indicating whether the medium fan is available.
        /// </summary>
        public bool FanMediumAvailable { get { return m_fanMediumAvailable; } }

        /// <summary>
        /// Gets a value indicating whether there's an half degree in temperature.
        /// </summary>
        public bool HalfDegree { get { return m_halfDegree; } }

        /// <summary>
        /// Gets the high temperature.
        /// </summary>
        public decimal HighTemp { get { return m_highTemp; } }

        /// <summary>
        /// Gets the low temperature.
        /// </summary>
        public decimal LowTemp { get { return m_lowTemp; } }

        /// <summary>
        /// Gets a value indicating whether the temperature exists.
        /// </summary>
        public bool TempAvailable { get { return m_tempAvailable; } }
        
        /// <summary>
        /// Gets a value indicating whether the mode is enabled.
        /// </summary>
        public bool Enabled { get { return m_enabled; } }

        #endregion // Public Properties

        #region Public Methods

        /// <summary>
        /// Copies the current mode capability into a target one.
        /// </summary>
        /// <param name="target">The target ModeCapability instance.</param>
        public void CopyTo(ModeCapability target)
        {
            // Throws on a null target before any property is changed, so a failed call leaves the
            // target untouched.
            Check.ValidateNotNullPrecondition(target);

            // Every field is copied, overwriting all matching capability settings on the target.
            // The fan, swing and temperature availability flags are copied as they are, even when
            // the mode is disabled.
            target.IsEnabled = m_enabled;
            target.TemperatureSetpointAvailable = m_tempAvailable;
            target.LowestTemperature = m_lowTemp;
            target.HighestTemperature = m_highTemp;
            target.HalfDegree = m_halfDegree;
            target.FanAutoAvailable = m_fanAutoAvailable;
            target.FanHighSpeedAvailable = m_fanHighSpeedAvailable;
            target.FanSilentAvailable = m_fanSilentAvailable;
            target.FanSlowSpeedAvailable = m_fanSlowSpeedAvailable;
            target.FanMediumAvailable = m_fanMediumAvailable;
            target.SwingAvailable = m_swingAvailable;
        }

        #endregion // Public Methods
    }
}
