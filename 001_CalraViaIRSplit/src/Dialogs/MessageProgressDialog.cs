/*
 * Base form for operations with no measurable progress: the derived dialog shows a message with
 * _SetMessage, starts the work, and calls _ShowResult on the form's thread when it ends, which
 * stops the marquee and enables Close. The width is fixed at 380 pixels and the caller chooses the
 * height.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CalraVia.IRSplit.Dialogs
{
    /// <summary>
    /// A message over an endless progress bar while an operation runs; the result replaces the
    /// message, and Close is enabled once the operation has ended.
    /// </summary>
    internal abstract class MessageProgressDialog : Form
    {
        protected MessageProgressDialog(string title, int height)
        {
            InitializeComponent();
            Text = title;
            ClientSize = new Size(380, height);
            Name = GetType().Name;
        }

        /// <summary>
        /// Shows the message of the running operation.
        /// </summary>
        protected void _SetMessage(string message)
        {
            lbMessage.Text = message;
        }

        /// <summary>
        /// Shows the result of the ended operation, hides the progress bar and enables Close.
        /// </summary>
        protected void _ShowResult(string message)
        {
            lbMessage.Text = message;
            // Hiding the docked bar lets the filling message label grow into its space.
            progressBar1.Visible = false;
            btnClose.Enabled = true;
        }

        private void _Handle_BtnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region Windows Form Designer generated code

        private Label lbMessage;
        private ProgressBar progressBar1;
        private FlowLayoutPanel flowLayoutPanel1;
        private Button btnClose;

        /// <summary>
        /// Docked controls added later are laid out first, so the button panel sits at the very
        /// bottom, the bar above it, and the message fills what is left.
        /// </summary>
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
            // MessageProgressDialog
            // 
            ControlBox = false;
            Controls.Add(lbMessage);
            Controls.Add(progressBar1);
            Controls.Add(flowLayoutPanel1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            flowLayoutPanel1.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion Windows Form Designer generated code
    }
}
