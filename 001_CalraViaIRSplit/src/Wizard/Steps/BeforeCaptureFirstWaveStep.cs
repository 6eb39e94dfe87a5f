using System.Drawing;
using System.Windows.Forms;
using CalraVia.IRSplit.UI.Common.Wizard;

namespace CalraVia.IRSplit.Wizard.Steps
{
    /// <summary>
    /// First step of the single capture wizard: tells the user how to send the first wave. The
    /// capture starts when the user presses Next.
    /// </summary>
    internal class BeforeCaptureFirstWaveStep : WizardStep
    {
        public BeforeCaptureFirstWaveStep()
        {
            InitializeComponent();
        }

        #region Component Designer generated code

        private Label lbTitle;
        private Label lbInstructions;

        private void InitializeComponent()
        {
            lbTitle = new Label();
            lbInstructions = new Label();
            SuspendLayout();
            // 
            // lbTitle
            // 
            lbTitle.Dock = DockStyle.Top;
            lbTitle.Font = new Font(Font, FontStyle.Bold);
            lbTitle.Height = 30;
            lbTitle.Name = "lbTitle";
            lbTitle.Text = "Capture a new wave";
            // 
            // lbInstructions
            // 
            lbInstructions.Dock = DockStyle.Fill;
            lbInstructions.Name = "lbInstructions";
            lbInstructions.Text = "Point the remote control at the capture device and press Next; then press the key of the command to capture.";
            // 
            // BeforeCaptureFirstWaveStep
            // 
            Controls.Add(lbInstructions);
            Controls.Add(lbTitle);
            Name = "BeforeCaptureFirstWaveStep";
            Padding = new Padding(10);
            ResumeLayout(false);
        }

        #endregion
    }
}
