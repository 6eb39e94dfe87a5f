/*
 * Base form for device operations that report a completion fraction. The constructor takes the
 * engine, the title and the texts for running, success and failure, creates the handle and
 * subscribes; the derived dialog then calls _StartOperation. Progress and completion events arrive
 * on other threads and are re-posted to the form's thread, where they move the bar and the
 * percentage label; completion sets the final message and enables Close. Dispose removes both
 * handlers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalraVia.IRSplit.Common;
using CalraVia.IRSplit.Common.Patterns;
using CalraVia.IRSplit.Core;
using CalraVia.IRSplit.Network.PelsaRio;

namespace CalraVia.IRSplit.Dialogs
{
    /// <summary>
    /// Shows the progress of a device operation on the PelsaRio port: the derived dialog starts
    /// it through _StartOperation before the dialog is shown; Close is enabled once the operation
    /// has ended. It listens to the engine's shared singleton, which outlives the form.
    /// </summary>
    internal abstract class OperationProgressDialog : Form
    {
        #region Private members

        /// <summary>
        /// Shared engine; the form only subscribes to it and never disposes it.
        /// </summary>
        private readonly OperationEngine m_engine;
        private readonly string m_okText;
        private readonly string m_failedText;

        #endregion Private members

        #region C'tor

        protected OperationProgressDialog(OperationEngine engine, string title, string inProgressText, string okText, string failedText)
        {
            m_engine = engine;
            m_okText = okText;
            m_failedText = failedText;
            InitializeComponent();
            Name = GetType().Name;
            Text = title;
            lbMessage.Text = inProgressText;

            // The handle is created now, so the engine's events (raised on other threads) can be
            // posted to this form even if they arrive before the form is shown.
            CreateHandle();
            m_engine.OperationProgress += _Handle_Engine_OperationProgress;
            m_engine.OperationCompleted += _Handle_Engine_OperationCompleted;
        }

        #endregion C'tor

        #region Event handling

        private void _Handle_Engine_OperationProgress(object sender, OperationProgressEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<object, OperationProgressEventArgs>(_Handle_Engine_OperationProgress), sender, e);
                return;
            }

            // CompletionPercentage is a fraction; the cast truncates, so 0.456 shows as 45 on the
            // bar's default 0 to 100 range.
            var progress = (int)(100 * e.CompletionPercentage);
            progressBar1.Value = progress;
            lbPercentage.Text = progress + "%";
        }

        private void _Handle_Engine_OperationCompleted(object sender, EventArgs<eOperationResult> e)
        {
            if (InvokeRequired)
            {
                // Posted, not sent: the engine raises this event while holding its own lock.
                BeginInvoke(new Action<object, EventArgs<eOperationResult>>(_Handle_Engine_OperationCompleted), sender, e);
                return;
            }

            // On success the bar is forced to 100 even if the last progress event reported less;
            // on failure it stays where it stopped and the result value is appended to the failure
            // text.
            if (e.Value == eOperationResult.Ok)
            {
                progressBar1.Value = 100;
                lbPercentage.Text = "100%";
                lbMessage.Text = m_okText;
            }
            else
            {
                lbMessage.Text = m_failedText + " " + e.Value;
            }

            // Close is enabled in both cases, as the form has no control box of its own.
            btnClose.Enabled = true;
        }

        private void _Handle_BtnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion Event handling

        #region Protected methods

        /// <summary>
        /// Starts the operation with its data on the PelsaRio port. Returns false when it cannot
        /// start (the port cannot be opened).
        /// </summary>
        protected bool _StartOperation(object operationData)
        {
            // Any exception from StartOperation, such as a port that cannot be opened, is reported
            // as false; the port name is read from the settings at start time.
            try
            {
                return m_engine.StartOperation(Singleton<AppSettings>.Instance.PelsarioPortName, operationData);
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion Protected methods

        #region Windows Form Designer generated code

        private Label lbMessage;
        private ProgressBar progressBar1;
        private Label lbPercentage;
        private TableLayoutPanel tableLayoutPanel1;
        private FlowLayoutPanel flowLayoutPanel1;
        private Button btnClose;

        /// <summary>
        /// Without this the singleton would keep delegates to the disposed form and call into it
        /// during its next operation.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The engine is a singleton that outlives this form.
                m_engine.OperationProgress -= _Handle_Engine_OperationProgress;
                m_engine.OperationCompleted -= _Handle_Engine_OperationCompleted;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The percentage column is a fixed 50 pixels and the bar takes the rest of the row.
        /// </summary>
        private void InitializeComponent()
        {
            lbMessage = new Label();
            tableLayoutPanel1 = new TableLayoutPanel();
            progressBar1 = new ProgressBar();
            lbPercentage = new Label();
            flowLayoutPanel1 = new FlowLayoutPanel();
            btnClose = new Button();
            tableLayoutPanel1.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // lbMessage
            // 
            lbMessage.Dock = DockStyle.Fill;
            lbMessage.Name = "lbMessage";
            lbMessage.Padding = new Padding(10);
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 50F));
            tableLayoutPanel1.Controls.Add(progressBar1, 0, 0);
            tableLayoutPanel1.Controls.Add(lbPercentage, 1, 0);
            tableLayoutPanel1.Dock = DockStyle.Bottom;
            tableLayoutPanel1.Height = 30;
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 1;
            // 
            // progressBar1
            // 
            progressBar1.Dock = DockStyle.Fill;
            progressBar1.Name = "progressBar1";
            // 
            // lbPercentage
            // 
            lbPercentage.Dock = DockStyle.Fill;
            lbPercentage.Name = "lbPercentage";
            lbPercentage.Text = "0%";
            lbPercentage.TextAlign = ContentAlignment.MiddleRight;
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
            // OperationProgressDialog
            // 
            ClientSize = new Size(380, 160);
            ControlBox = false;
            Controls.Add(lbMessage);
            Controls.Add(tableLayoutPanel1);
            Controls.Add(flowLayoutPanel1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            tableLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion Windows Form Designer generated code
    }
}
