/*
 * Shows the current AppSettings values for the two serial ports, the capture source and the match
 * tolerance, and exposes the edited values as properties; it never writes the settings itself.
 * Port lists come from SerialPortManager, and the tolerance is shown in whole percent while the
 * settings and the property use a fraction.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using CalraVia.IRSplit.Common.Patterns;
using CalraVia.IRSplit.Core;
using CalraVia.IRSplit.IO.Ports;

namespace CalraVia.IRSplit.Dialogs
{
    /// <summary>
    /// Advanced settings: the capture port, the PelsaRio port, the capture source and the wave
    /// match tolerance. It opens on the current settings; the caller stores the values on OK.
    /// </summary>
    internal class SettingsDialog : Form
    {
        #region C'tor

        internal SettingsDialog()
        {
            InitializeComponent();

            AppSettings settings = Singleton<AppSettings>.Instance;
            // The port boxes list the ports found, and the current port even when it is not found.
            _PopulatePorts(cbCapturePort, settings.WaveCapturePortName);
            _PopulatePorts(cbPelsarioPort, settings.PelsarioPortName);

            foreach (eWaveCaptureSource source in Enum.GetValues(typeof(eWaveCaptureSource)))
            {
                cbCaptureSource.Items.Add(source);
            }
            // The items are the boxed enum values, so the stored value matches one of them by
            // equality.
            cbCaptureSource.SelectedItem = settings.WaveCaptureSource;

            // Value throws outside Minimum..Maximum, so the stored fraction is scaled, rounded and
            // clamped first: 0.253 becomes 25.3 and rounds to 25; Math.Round rounds halves to
            // even, so 0.125 gives 12.
            numTolerance.Value = Math.Max(numTolerance.Minimum, Math.Min(numTolerance.Maximum, (decimal)Math.Round(settings.WaveMatchTolerancePerc * 100)));
        }

        #endregion C'tor

        #region Private methods

        private static void _PopulatePorts(ComboBox comboBox, string currentPortName)
        {
            comboBox.Items.AddRange(SerialPortManager.GetAvailableComPorts().ToArray());
            // A saved port that is no longer present is still added so it stays selected; a null
            // or empty name adds nothing and leaves the box without a selection, so the matching
            // property then returns null.
            if (!String.IsNullOrEmpty(currentPortName) && !comboBox.Items.Contains(currentPortName))
            {
                comboBox.Items.Add(currentPortName);
            }
            comboBox.SelectedItem = currentPortName;
        }

        #endregion Private methods

        #region Properties

        /// <summary>
        /// Gets the name of the port of the wave capture device.
        /// </summary>
        public string CaptureComPortName
        {
            get { return (string)cbCapturePort.SelectedItem; }
        }

        /// <summary>
        /// Gets the name of the port of the PelsaRio device.
        /// </summary>
        public string PelsarioComPortName
        {
            get { return (string)cbPelsarioPort.SelectedItem; }
        }

        /// <summary>
        /// Gets the source of the captured waves.
        /// </summary>
        public eWaveCaptureSource WaveCaptureSource
        {
            get { return (eWaveCaptureSource)cbCaptureSource.SelectedItem; }
        }

        /// <summary>
        /// Gets the wave match tolerance as a fraction (0.25 for 25%).
        /// </summary>
        public double WaveMatchTolerancePerc
        {
            // Inverse of the constructor's scaling: 25 becomes 0.25.
            get { return (double)numTolerance.Value / 100.0; }
        }

        #endregion Properties

        #region Windows Form Designer generated code

        private TableLayoutPanel tableLayoutPanel1;
        private ComboBox cbCapturePort;
        private ComboBox cbPelsarioPort;
        private ComboBox cbCaptureSource;
        private NumericUpDown numTolerance;
        private FlowLayoutPanel flowLayoutPanel1;
        private Button btnOk;
        private Button btnCancel;

        /// <summary>
        /// Puts the caption in the fixed 170-pixel first column and the control, filling its cell,
        /// in the second column of the given row.
        /// </summary>
        private void _AddRow(string caption, Control control, int row)
        {
            var label = new Label();
            label.Anchor = AnchorStyles.Left;
            label.AutoSize = true;
            label.Text = caption;
            control.Dock = DockStyle.Fill;
            tableLayoutPanel1.Controls.Add(label, 0, row);
            tableLayoutPanel1.Controls.Add(control, 1, row);
        }

        private void InitializeComponent()
        {
            tableLayoutPanel1 = new TableLayoutPanel();
            cbCapturePort = new ComboBox();
            cbPelsarioPort = new ComboBox();
            cbCaptureSource = new ComboBox();
            numTolerance = new NumericUpDown();
            flowLayoutPanel1 = new FlowLayoutPanel();
            btnOk = new Button();
            btnCancel = new Button();
            tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)numTolerance).BeginInit();
            flowLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 170F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.Padding = new Padding(10);
            tableLayoutPanel1.RowCount = 5;
            // 
            // cbCapturePort
            // 
            cbCapturePort.DropDownStyle = ComboBoxStyle.DropDownList;
            cbCapturePort.Name = "cbCapturePort";
            _AddRow("Capture device port:", cbCapturePort, 0);
            // 
            // cbPelsarioPort
            // 
            cbPelsarioPort.DropDownStyle = ComboBoxStyle.DropDownList;
            cbPelsarioPort.Name = "cbPelsarioPort";
            _AddRow("PelsaRio device port:", cbPelsarioPort, 1);
            // 
            // cbCaptureSource
            // 
            cbCaptureSource.DropDownStyle = ComboBoxStyle.DropDownList;
            cbCaptureSource.Name = "cbCaptureSource";
            _AddRow("Capture source:", cbCaptureSource, 2);
            // 
            // numTolerance
            // 
            numTolerance.Maximum = new decimal(AppSettings.k_maxWaveMatchTolerancePerc);
            numTolerance.Minimum = new decimal(AppSettings.k_minWaveMatchTolerancePerc);
            numTolerance.Name = "numTolerance";
            _AddRow("Wave match tolerance (%):", numTolerance, 3);
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.Controls.Add(btnCancel);
            flowLayoutPanel1.Controls.Add(btnOk);
            flowLayoutPanel1.Dock = DockStyle.Bottom;
            flowLayoutPanel1.FlowDirection = FlowDirection.RightToLeft;
            flowLayoutPanel1.Height = 35;
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // btnOk
            // 
            btnOk.DialogResult = DialogResult.OK;
            btnOk.Name = "btnOk";
            btnOk.Text = "OK";
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            btnCancel.Text = "Cancel";
            // 
            // SettingsDialog
            // 
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            ClientSize = new Size(420, 200);
            Controls.Add(tableLayoutPanel1);
            Controls.Add(flowLayoutPanel1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SettingsDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Settings";
            tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)numTolerance).EndInit();
            flowLayoutPanel1.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion Windows Form Designer generated code
    }
}
