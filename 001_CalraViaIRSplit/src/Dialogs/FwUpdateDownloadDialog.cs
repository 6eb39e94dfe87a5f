/*
 * Shows the progress of a firmware download run by the shared FirmwareUpdateService and lets the
 * user stop a downgrade. The constructor subscribes to the service's Progress, Completed and
 * ValidatingDeviceInfo events, and both FormClosing and Dispose remove those subscriptions.
 * StartDownload stores the new firmware version before it starts the service, so the validation
 * handler can compare it with the version the device reports. Each handler first moves onto the UI
 * thread, and the Close button stays disabled until Completed arrives.
 */
using System;
using System.Windows.Forms;
using CalraVia.IRSplit.Common;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Common.Patterns;
using CalraVia.IRSplit.Core;
using CalraVia.IRSplit.Core.FwUpdate;
using CalraVia.IRSplit.Network.PelsaRio;
using CalraVia.IRSplit.UI.Common.Forms;
using CalraVia.IRSplit.UI.Common.Themes;
using CalraVia.IRSplit.Resx;
using CalraVia.IRSplit.UI.Common.Globalization;

namespace CalraVia.IRSplit.Dialogs
{
    internal class FwUpdateDownloadDialog : DevComponents.DotNetBar.Office2007Form
    {
        #region Private members

        private readonly FirmwareUpdateService m_firmwareUpdateService;
        /// <summary>
        /// Version of the firmware being installed. StartDownload sets it and the validation
        /// handler compares it with the device's version.
        /// </summary>
        private Version m_fwVersion;

        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private ProgressBar progressBar1;
        private Label lbPercentage;
        private Label lbMessage;
        private FlowLayoutPanel flowLayoutPanel1;
        private Button btnClose;

        #endregion Private members

        #region C'tor and initialization

        internal FwUpdateDownloadDialog()
        {
            InitializeComponent();
            _InitializeTags();
            ThemeManager.ApplyTheme(this);

            // The service is a shared instance that outlives this dialog, so every subscription
            // made here must be removed again, or the service would keep calling into a closed
            // form.
            m_firmwareUpdateService = Singleton<FirmwareUpdateService>.Instance;
            _RegisterEventHandlers();

            FormClosing += _Handle_Form_FormClosing;
            btnClose.Enabled = false;
            lbPercentage.Text = "0%";

            var loc = new LocalizationHelper();
            loc.LocalizeForm(this);
        }

        #endregion C'tor and initialization

        #region Private methods

        private void _InitializeTags()
        {
            Tag = "standardForm/mainOffice2007Form";
        }

        /// <summary>
        /// Runs from both FormClosing and Dispose. Removing a handler that is no longer subscribed
        /// does nothing, so running it twice is harmless.
        /// </summary>
        private void _UnregisterEventHandlers()
        {
            m_firmwareUpdateService.Progress -= _Handle_FirmwareUpdateService_Progress;
            m_firmwareUpdateService.Completed -= _Handle_FirmwareUpdateService_Completed;
            m_firmwareUpdateService.ValidatingDeviceInfo -= _Handle_FirmwareUpdateService_ValidatingDeviceInfo;
        }

        private void _RegisterEventHandlers()
        {
            // Register FirmwareUpdateService events
            m_firmwareUpdateService.Progress += _Handle_FirmwareUpdateService_Progress;
            m_firmwareUpdateService.Completed += _Handle_FirmwareUpdateService_Completed;
            m_firmwareUpdateService.ValidatingDeviceInfo += _Handle_FirmwareUpdateService_ValidatingDeviceInfo;
        }

        #endregion Private methods

        #region Event handling

        private void _Handle_Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            _UnregisterEventHandlers();
        }

        private void _Handle_FirmwareUpdateService_ValidatingDeviceInfo(object sender, CancelableEventArgs<DeviceInfo> e)
        {
            // Invoke is synchronous, so the service's thread waits here until the user answers,
            // and e.Cancel is already set when the event call returns.
            if (InvokeRequired)
            {
                Invoke(new Action<object, CancelableEventArgs<DeviceInfo>>(_Handle_FirmwareUpdateService_ValidatingDeviceInfo), sender, e);
                return;
            }

            var fwInfo = e.Value;

            // Check for downgrade
            if (m_fwVersion < fwInfo.FirmwareVersion)
            {
                var msg = string.Format(Texts.msgConfirmFirmwareDowngrade, m_fwVersion, fwInfo.FirmwareVersion);
                // Prompts only when the file's version is lower than the device's, e.g. 1.2
                // against 1.3. A file at 1.3 against a device at 1.3 passes without a prompt.
                // Answering Yes leaves Cancel as it was.
                if (MsgBox.PromptYesNo(msg) == DialogResult.No)
                {
                    e.Cancel = true;
                }
            }
        }

        private void _Handle_FirmwareUpdateService_Completed(object sender, EventArgs<bool> e)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<object, EventArgs<bool>>(_Handle_FirmwareUpdateService_Completed), sender, e);
                return;
            }

            // On failure, the bar and the percentage keep the last reported progress and only the
            // message changes.
            if (e.Value)
            {
                lbPercentage.Text = "100%";
                progressBar1.Value = 100;
                lbMessage.Text = Texts.msgFwUpdateDownloadOk;
            }
            else
            {
                lbMessage.Text = Texts.msgFwUpdateDownloadFailed;
            }

            lbMessage.Visible = true;
            btnClose.Enabled = true;

            // When the service raises events on the UI thread itself, this lets the new texts
            // paint before control returns to the service.
            Application.DoEvents();
        }

        private void _Handle_FirmwareUpdateService_Progress(object sender, EventArgs<double> e)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<object, EventArgs<double>>(_Handle_FirmwareUpdateService_Progress), sender, e);
                return;
            }

            // The service reports a fraction. Multiplying by 100 and truncating gives the
            // percentage, e.g. 0.456 becomes 45.
            var progress = (int)(100 * e.Value);
            progressBar1.Value = progress;
            lbPercentage.Text = progress + "%";

            Application.DoEvents();
        }

        private void _Handle_BtnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion Event handling

        #region Internal methods

        public bool StartDownload(string hexFilePath, Version fwVersion)
        {
            Check.ValidateNotNullPrecondition(hexFilePath);
            Check.ValidatePrecondition(System.IO.File.Exists(hexFilePath));

            m_fwVersion = fwVersion;

            // The version must already be stored here, because the validation handler reads it
            // once the service raises ValidatingDeviceInfo. The result is the service's own Start
            // result.
            return m_firmwareUpdateService.Start(Singleton<AppSettings>.Instance.PelsarioPortName, hexFilePath, Program.UseFakeFwUpdater);
        }

        #endregion Internal methods

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribes here as well, so a dialog that is disposed without being closed
                // does not stay attached to the shared service.
                _UnregisterEventHandlers();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(FwUpdateDownloadDialog));
            tableLayoutPanel1 = new TableLayoutPanel();
            progressBar1 = new ProgressBar();
            lbPercentage = new Label();
            lbMessage = new Label();
            flowLayoutPanel1 = new FlowLayoutPanel();
            btnClose = new Button();
            tableLayoutPanel1.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.AccessibleDescription = null;
            tableLayoutPanel1.AccessibleName = null;
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.BackColor = System.Drawing.Color.WhiteSmoke;
            tableLayoutPanel1.BackgroundImage = null;
            tableLayoutPanel1.Controls.Add(progressBar1, 1, 1);
            tableLayoutPanel1.Controls.Add(lbPercentage, 2, 1);
            tableLayoutPanel1.Controls.Add(lbMessage, 1, 2);
            tableLayoutPanel1.Controls.Add(flowLayoutPanel1, 1, 3);
            tableLayoutPanel1.Font = null;
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // progressBar1
            // 
            progressBar1.AccessibleDescription = null;
            progressBar1.AccessibleName = null;
            resources.ApplyResources(progressBar1, "progressBar1");
            progressBar1.BackgroundImage = null;
            progressBar1.Font = null;
            progressBar1.ForeColor = System.Drawing.Color.LimeGreen;
            progressBar1.Name = "progressBar1";
            // 
            // lbPercentage
            // 
            lbPercentage.AccessibleDescription = null;
            lbPercentage.AccessibleName = null;
            resources.ApplyResources(lbPercentage, "lbPercentage");
            lbPercentage.Name = "lbPercentage";
            // 
            // lbMessage
            // 
            lbMessage.AccessibleDescription = null;
            lbMessage.AccessibleName = null;
            resources.ApplyResources(lbMessage, "lbMessage");
            lbMessage.Font = null;
            lbMessage.Name = "lbMessage";
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.AccessibleDescription = null;
            flowLayoutPanel1.AccessibleName = null;
            resources.ApplyResources(flowLayoutPanel1, "flowLayoutPanel1");
            flowLayoutPanel1.BackgroundImage = null;
            tableLayoutPanel1.SetColumnSpan(flowLayoutPanel1, 2);
            flowLayoutPanel1.Controls.Add(btnClose);
            flowLayoutPanel1.Font = null;
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // btnClose
            // 
            btnClose.AccessibleDescription = null;
            btnClose.AccessibleName = null;
            resources.ApplyResources(btnClose, "btnClose");
            btnClose.BackgroundImage = null;
            btnClose.Font = null;
            btnClose.Name = "btnClose";
            btnClose.UseVisualStyleBackColor = true;
            btnClose.Click += _Handle_BtnClose_Click;
            // 
            // FwUpdateDownloadDialog
            // 
            AccessibleDescription = null;
            AccessibleName = null;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackgroundImage = null;
            ControlBox = false;
            Controls.Add(tableLayoutPanel1);
            Font = null;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = null;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FwUpdateDownloadDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            tableLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion Windows Form Designer generated code
    }
}
