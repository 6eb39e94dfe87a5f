/*
 * Holds a single text box for the new wave's description, exposed through WaveDescription. Each
 * edit calls _OnUIStateChanged so the wizard can re-evaluate the step.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalraVia.IRSplit.UI.Common.Wizard;

namespace CalraVia.IRSplit.Wizard.Steps
{
    /// <summary>
    /// Last step of the capture wizards for models whose waves carry no search tags: the user only
    /// gives the new wave a description.
    /// </summary>
    internal class SetWaveDescriptionStep : WizardStep
    {
        public SetWaveDescriptionStep()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the description of the new wave.
        /// </summary>
        public string WaveDescription
        {
            get { return txtDescription.Text; }
            // Setting the property to a new text also raises TextChanged, so code that presets the
            // description notifies the wizard too.
            set { txtDescription.Text = value; }
        }

        private void _Handle_TxtDescription_TextChanged(object sender, EventArgs e)
        {
            _OnUIStateChanged();
        }

        #region Component Designer generated code

        private Label lbTitle;
        private Label lbDescription;
        private TextBox txtDescription;

        private void InitializeComponent()
        {
            lbTitle = new Label();
            lbDescription = new Label();
            txtDescription = new TextBox();
            SuspendLayout();
            // 
            // lbTitle
            // 
            lbTitle.Dock = DockStyle.Top;
            lbTitle.Font = new Font(Font, FontStyle.Bold);
            lbTitle.Height = 30;
            lbTitle.Name = "lbTitle";
            lbTitle.Text = "The wave is ready to be added";
            // 
            // lbDescription
            // 
            lbDescription.Dock = DockStyle.Top;
            lbDescription.Height = 25;
            lbDescription.Name = "lbDescription";
            lbDescription.Text = "Description of the new wave:";
            // 
            // txtDescription
            // 
            txtDescription.Dock = DockStyle.Top;
            txtDescription.Name = "txtDescription";
            txtDescription.TextChanged += _Handle_TxtDescription_TextChanged;
            // 
            // SetWaveDescriptionStep
            // 
            Controls.Add(txtDescription);
            Controls.Add(lbDescription);
            Controls.Add(lbTitle);
            Name = "SetWaveDescriptionStep";
            Padding = new Padding(10);
            ResumeLayout(false);
        }

        #endregion
    }
}
