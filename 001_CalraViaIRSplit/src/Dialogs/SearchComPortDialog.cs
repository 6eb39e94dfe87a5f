using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CalraVia.IRSplit.Common;
using CalraVia.IRSplit.Core;
using CalraVia.IRSplit.Resx;

namespace CalraVia.IRSplit.Dialogs
{
    /// <summary>
    /// Scans the serial ports for the device with SerialPortDiscoveryService when shown, and keeps
    /// the port where it was found. Close is enabled once the scan has ended.
    /// </summary>
    internal class SearchComPortDialog : MessageProgressDialog
    {
        #region Private members

        private readonly List<string> m_scannedPorts = new List<string>();
        private string m_comPort = String.Empty;

        #endregion Private members

        #region C'tor

        internal SearchComPortDialog()
            : base("Search device", 140)
        {

            Shown += _Handle_Form_Shown;
            FormClosing += _Handle_Form_FormClosing;
        }

        #endregion C'tor

        #region Properties

        /// <summary>
        /// Gets a value telling whether the device has been found.
        /// </summary>
        public bool ComPortFound
        {
            get { return !String.IsNullOrEmpty(m_comPort); }
        }

        /// <summary>
        /// Gets the port where the device has been found; empty if it was not found.
        /// </summary>
        public string ComPort
        {
            get { return m_comPort; }
        }

        #endregion Properties

        #region Event handling

        private void _Handle_Form_Shown(object sender, EventArgs e)
        {
            _SetMessage(Texts.msgPleaseWaitWhileSearchingPort);
            SerialPortDiscoveryService.Progress += _Handle_Service_Progress;
            SerialPortDiscoveryService.Completed += _Handle_Service_Completed;
            // With no port at all, Completed is raised before Start returns.
            SerialPortDiscoveryService.Start();
        }

        private void _Handle_Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            SerialPortDiscoveryService.Progress -= _Handle_Service_Progress;
            SerialPortDiscoveryService.Completed -= _Handle_Service_Completed;
        }

        private void _Handle_Service_Progress(object sender, EventArgs<string> e)
        {
            if (InvokeRequired)
            {
                // Posted, not sent: the service raises its events while holding its own lock.
                BeginInvoke(new Action<object, EventArgs<string>>(_Handle_Service_Progress), sender, e);
                return;
            }

            m_scannedPorts.Add(e.Value);
        }

        private void _Handle_Service_Completed(object sender, EventArgs<string> e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<object, EventArgs<string>>(_Handle_Service_Completed), sender, e);
                return;
            }

            m_comPort = e.Value ?? String.Empty;
            if (ComPortFound)
            {
                _ShowResult(String.Format(Texts.msgDeviceFound, m_comPort));
            }
            else
            {
                _ShowResult(String.Format(Texts.msgDeviceNotFound, String.Join(", ", m_scannedPorts)));
            }
        }

        #endregion Event handling
    }
}
