using System.Drawing;
using System.Windows.Forms;
using CalraVia.IRSplit.UI.Common.Wizard;

namespace CalraVia.IRSplit.Wizard.Steps
{
    /// <summary>
    /// Step shown after the first capture: asks the user to send the same wave again, so the two
    /// captures can be compared. The capture starts when the user presses Next.
    /// </summary>
    internal class BeforeCaptureSecondWaveStep : WizardStep
    {
        public BeforeCaptureSecondWaveStep()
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
            lbTitle.Text = "Capture the same wave again";
            // 
            // lbInstructions
            // 
            lbInstructions.Dock = DockStyle.Fill;
            lbInstructions.Name = "lbInstructions";
            lbInstructions.Text = "The first wave has been captured. Press Next, then press the same key of the remote control again, so that the two captures can be compared.";
            // 
            // BeforeCaptureSecondWaveStep
            // 
            Controls.Add(lbInstructions);
            Controls.Add(lbTitle);
            Name = "BeforeCaptureSecondWaveStep";
            Padding = new Padding(10);
            ResumeLayout(false);
        }

        #endregion
    }
}
