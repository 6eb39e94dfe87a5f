using System;
using System.Text;
using CalraVia.IRSplit.Common;
using CalraVia.IRSplit.Common.Patterns;
using CalraVia.IRSplit.Core;
using CalraVia.IRSplit.Network.PelsaRio;
using CalraVia.IRSplit.Resx;

namespace CalraVia.IRSplit.Dialogs
{
    /// <summary>
    /// Asks the device on the PelsaRio port for its firmware and hardware versions and shows them.
    /// Start is called before the dialog is shown; Close is enabled once the request has ended.
    /// </summary>
    internal class DeviceInfoRequestDialog : MessageProgressDialog
    {
        #region Private members

        private readonly DeviceInfoRequestEngine m_engine = new DeviceInfoRequestEngine();

        #endregion Private members

        #region C'tor

        internal DeviceInfoRequestDialog()
            : base("Device info request", 180)
        {
            // The handle is created now, so the completion (raised on a pool thread) can be
            // posted to this form even if it arrives before the form is shown.
            CreateHandle();
            m_engine.OperationCompleted += _Handle_Engine_OperationCompleted;
        }

        #endregion C'tor

        #region Event handling

        private void _Handle_Engine_OperationCompleted(object sender, EventArgs<eOperationResult> e)
        {
            if (InvokeRequired)
            {
                // Posted, not sent: the engine raises this event while holding its own lock.
                BeginInvoke(new Action<object, EventArgs<eOperationResult>>(_Handle_Engine_OperationCompleted), sender, e);
                return;
            }

            if (e.Value == eOperationResult.Ok)
            {
                DeviceInfo info = m_engine.DeviceInfo;
                var sb = new StringBuilder();
                sb.AppendLine(Texts.txtDeviceInfoRequestResultHeader);
                sb.AppendLine();
                sb.AppendLine(Texts.txtFirmwareVersion + " " + info.FirmwareVersion);
                sb.AppendLine(Texts.txtHardwareVersion + " " + info.HardwareVersion);
                _ShowResult(sb.ToString());
            }
            else
            {
                _ShowResult(Texts.msgDeviceInfoRequestFailed + " " + e.Value);
            }
        }

        #endregion Event handling

        #region Internal methods

        /// <summary>
        /// Starts the request on the PelsaRio port. Returns false when it cannot start (the port
        /// cannot be opened).
        /// </summary>
        public bool Start()
        {
            _SetMessage(Texts.msgPleaseWaitWhileQueryingDevice);
            try
            {
                return m_engine.StartOperation(Singleton<AppSettings>.Instance.PelsarioPortName, null);
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion Internal methods

        #region Disposal

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_engine.OperationCompleted -= _Handle_Engine_OperationCompleted;
                m_engine.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Disposal
    }
}
