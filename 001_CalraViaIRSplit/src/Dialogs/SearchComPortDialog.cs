using System;
using System.Collections.Generic;
using System.Drawing;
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
    internal class SearchComPortDialog : Form
    {
        #region Private members

        private readonly List<string> m_scannedPorts = new List<string>();
        private string m_comPort = String.Empty;

        #endregion Private members

        #region C'tor

        internal SearchComPortDialog()
        {
            InitializeComponent();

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
            lbMessage.Text = Texts.msgPleaseWaitWhileSearchingPort;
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
                lbMessage.Text = String.Format(Texts.msgDeviceFound, m_comPort);
            }
            else
            {
                lbMessage.Text = String.Format(Texts.msgDeviceNotFound, String.Join(", ", m_scannedPorts));
            }

            progressBar1.Visible = false;
            btnClose.Enabled = true;
        }

        private void _Handle_BtnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion Event handling

        #region Windows Form Designer generated code

        private Label lbMessage;
        private ProgressBar progressBar1;
        private FlowLayoutPanel flowLayoutPanel1;
        private Button btnClose;

        private void InitializeComponent()
        {
            lbMessage = new Label();
            progressBar1 = new ProgressBar();
            flowLayoutPanel1 = new FlowLayoutPanel();
            btnClose = new Button();
            flowLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // lbMessage
            // 
            lbMessage.Dock = DockStyle.Fill;
            lbMessage.Name = "lbMessage";
            lbMessage.Padding = new Padding(10);
            // 
            // progressBar1
            // 
            progressBar1.Dock = DockStyle.Bottom;
            progressBar1.MarqueeAnimationSpeed = 30;
            progressBar1.Name = "progressBar1";
            progressBar1.Style = ProgressBarStyle.Marquee;
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.Controls.Add(btnClose);
            flowLayoutPanel1.Dock = DockStyle.Bottom;
            flowLayoutPanel1.FlowDirection = FlowDirection.RightToLeft;
            flowLayoutPanel1.Height = 35;
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // btnClose
            // 
            btnClose.Enabled = false;
            btnClose.Name = "btnClose";
            btnClose.Text = "Close";
            btnClose.Click += _Handle_BtnClose_Click;
            // 
            // SearchComPortDialog
            // 
            ClientSize = new Size(380, 140);
            ControlBox = false;
            Controls.Add(lbMessage);
            Controls.Add(progressBar1);
            Controls.Add(flowLayoutPanel1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SearchComPortDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Search device";
            flowLayoutPanel1.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion Windows Form Designer generated code
    }
}
