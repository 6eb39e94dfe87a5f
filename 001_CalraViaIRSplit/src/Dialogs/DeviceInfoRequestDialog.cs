using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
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
    internal class DeviceInfoRequestDialog : Form
    {
        #region Private members

        private readonly DeviceInfoRequestEngine m_engine = new DeviceInfoRequestEngine();

        #endregion Private members

        #region C'tor

        internal DeviceInfoRequestDialog()
        {
            InitializeComponent();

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
                lbMessage.Text = sb.ToString();
            }
            else
            {
                lbMessage.Text = Texts.msgDeviceInfoRequestFailed + " " + e.Value;
            }

            progressBar1.Visible = false;
            btnClose.Enabled = true;
        }

        private void _Handle_BtnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion Event handling

        #region Internal methods

        /// <summary>
        /// Starts the request on the PelsaRio port. Returns false when it cannot start (the port
        /// cannot be opened).
        /// </summary>
        public bool Start()
        {
            lbMessage.Text = Texts.msgPleaseWaitWhileQueryingDevice;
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

        #region Windows Form Designer generated code

        private Label lbMessage;
        private ProgressBar progressBar1;
        private FlowLayoutPanel flowLayoutPanel1;
        private Button btnClose;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_engine.OperationCompleted -= _Handle_Engine_OperationCompleted;
                m_engine.Dispose();
            }
            base.Dispose(disposing);
        }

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
            // DeviceInfoRequestDialog
            // 
            ClientSize = new Size(380, 180);
            ControlBox = false;
            Controls.Add(lbMessage);
            Controls.Add(progressBar1);
            Controls.Add(flowLayoutPanel1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DeviceInfoRequestDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Device info request";
            flowLayoutPanel1.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion Windows Form Designer generated code
    }
}
