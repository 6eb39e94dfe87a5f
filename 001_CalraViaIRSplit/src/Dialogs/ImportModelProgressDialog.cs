/*
 * Shows a looping progress animation with a status message and a Close button while other code
 * does the work. The bar starts when the form loads. Callers on any thread use the internal
 * methods to change the message, stop the bar and enable Close. Each of these methods re-invokes
 * itself on the UI thread when needed.
 */
using System;
using System.Windows.Forms;
using CalraVia.IRSplit.UI.Common.Themes;

namespace CalraVia.IRSplit.Dialogs
{
    internal class ImportModelProgressDialog : DevComponents.DotNetBar.Office2007Form
    {
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private CalraVia.IRSplit.UI.Common.Controls.LoopProgressBar progressBar1;
        private Label lbMessage;
        private FlowLayoutPanel flowLayoutPanel1;
        private Button btnClose;

        #region C'tor and initialization

        internal ImportModelProgressDialog()
        {
            InitializeComponent();
            _InitializeTags();
            ThemeManager.ApplyTheme(this);
            // Stays disabled until EnableCloseButton is called, so the user cannot close the
            // dialog before the caller allows it.
            btnClose.Enabled = false;

            var loc = new CalraVia.IRSplit.UI.Common.Globalization.LocalizationHelper();
            loc.LocalizeForm(this);
        }

        #endregion C'tor and initialization

        #region Private members

        private void _InitializeTags()
        {
            Tag = "standardForm/mainOffice2007Form";
        }

        #endregion Private members

        #region Event handling

        private void _Handle_Form_Load(object sender, EventArgs e)
        {
            // Starting in Load rather than in the constructor ties the animation to the form being
            // shown.
            progressBar1.Start();
        }

        private void _Handle_BtnClose_Click(object sender, EventArgs e)
        {
            Close();
        }


        #endregion Event handling

        #region Internal methods

        internal void SetMessage(string msg)
        {
            // Invoke blocks the calling thread until the label is updated, so successive messages
            // appear in the order they are sent.
            if (InvokeRequired)
            {
                Invoke(new Action<string>(SetMessage), msg);
                return;
            }

            lbMessage.Text = msg;
        }

        internal void EnableCloseButton()
        {
            if (InvokeRequired)
            {
                Invoke(new Action(EnableCloseButton));
                return;
            }

            btnClose.Enabled = true;
        }

        public void StopProgress()
        {
            if (InvokeRequired)
            {
                Invoke(new Action(StopProgress));
                return;
            }

            // Stops the loop first, then sets Value to 100 to show a finished bar.
            progressBar1.Stop();
            progressBar1.Value = 100;
        }

        #endregion Internal methods

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportModelProgressDialog));
            tableLayoutPanel1 = new TableLayoutPanel();
            progressBar1 = new CalraVia.IRSplit.UI.Common.Controls.LoopProgressBar();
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
            // ImportModelProgressDialog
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
            Name = "ImportModelProgressDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            Load += _Handle_Form_Load;
            tableLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion Windows Form Designer generated code
    }
}
