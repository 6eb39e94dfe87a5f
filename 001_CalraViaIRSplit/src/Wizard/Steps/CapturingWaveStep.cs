using System.Drawing;
using System.Windows.Forms;
using CalraVia.IRSplit.UI.Common.Wizard;

namespace CalraVia.IRSplit.Wizard.Steps
{
    /// <summary>
    /// Step shown while the capture service waits for a wave. It has no input: the controller
    /// leaves it when the wave arrives or the capture fails.
    /// </summary>
    internal class CapturingWaveStep : WizardStep
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CapturingWaveStep"/> class.
        /// </summary>
        /// <param name="title">The title shown on the step (which capture is running).</param>
        public CapturingWaveStep(string title)
        {
            InitializeComponent();

            lbTitle.Text = title;
        }

        #region Component Designer generated code

        private Label lbTitle;
        private Label lbInstructions;
        private ProgressBar progressBar1;

        private void InitializeComponent()
        {
            lbTitle = new Label();
            lbInstructions = new Label();
            progressBar1 = new ProgressBar();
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
            lbInstructions.Dock = DockStyle.Top;
            lbInstructions.Height = 50;
            lbInstructions.Name = "lbInstructions";
            lbInstructions.Text = "Press the key of the remote control now...";
            // 
            // progressBar1
            // 
            progressBar1.Dock = DockStyle.Top;
            progressBar1.MarqueeAnimationSpeed = 30;
            progressBar1.Name = "progressBar1";
            progressBar1.Style = ProgressBarStyle.Marquee;
            // 
            // CapturingWaveStep
            // 
            Controls.Add(progressBar1);
            Controls.Add(lbInstructions);
            Controls.Add(lbTitle);
            Name = "CapturingWaveStep";
            Padding = new Padding(10);
            ResumeLayout(false);
        }

        #endregion
    }
}
