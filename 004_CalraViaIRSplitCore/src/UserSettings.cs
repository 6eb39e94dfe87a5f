using System.Configuration;

namespace CalraVia.IRSplit.Core
{
    /// <summary>
    /// User-scoped settings that can be changed at run time and saved (section userSettings of the
    /// application configuration); AppSettings reads and writes them.
    /// </summary>
    public sealed class UserSettings : ApplicationSettingsBase
    {
        private static readonly UserSettings ms_default = (UserSettings)Synchronized(new UserSettings());

        public static UserSettings Default
        {
            get { return ms_default; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("COM1")]
        public string waveCaptureComPort
        {
            get { return (string)this["waveCaptureComPort"]; }
            set { this["waveCaptureComPort"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("COM1")]
        public string pelsarioComPort
        {
            get { return (string)this["pelsarioComPort"]; }
            set { this["pelsarioComPort"] = value; }
        }

        /// <summary>
        /// The name of an eWaveCaptureSource member.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Pelsario")]
        public string waveCaptureSource
        {
            get { return (string)this["waveCaptureSource"]; }
            set { this["waveCaptureSource"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("20")]
        public int percentageWaveMatchTolerance
        {
            get { return (int)this["percentageWaveMatchTolerance"]; }
            set { this["percentageWaveMatchTolerance"] = value; }
        }
    }
}
