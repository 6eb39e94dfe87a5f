using System.Drawing;
using System.Windows.Forms;
using CalraVia.IRSplit.UI.Common.Wizard;

namespace CalraVia.IRSplit.Wizard.Steps
{
    /// <summary>
    /// A step of the single capture wizard that tells the user how to send a wave: a title and the
    /// instructions. The capture starts when the user presses Next.
    /// </summary>
    internal abstract class BeforeCaptureWaveStep : WizardStep
    {
        protected BeforeCaptureWaveStep(string title, string instructions)
        {
            InitializeComponent();
            lbTitle.Text = title;
            lbInstructions.Text = instructions;
            Name = GetType().Name;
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
            // 
            // lbInstructions
            // 
            lbInstructions.Dock = DockStyle.Fill;
            lbInstructions.Name = "lbInstructions";
            // 
            // BeforeCaptureWaveStep
            // 
            Controls.Add(lbInstructions);
            Controls.Add(lbTitle);
            Padding = new Padding(10);
            ResumeLayout(false);
        }

        #endregion
    }
}
