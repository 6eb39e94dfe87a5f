/*
 * Lets the user pick a wave file through an open dialog and exposes the chosen path as FileName.
 * The path box is read-only, so the user can change it only through the browse button, and each
 * change notifies the wizard.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalraVia.IRSplit.UI.Common.Wizard;

namespace CalraVia.IRSplit.Wizard.Steps
{
    /// <summary>
    /// First step of the capture-from-file wizard: the user picks the text file that holds the
    /// wave, one duration per line. Every change of the file name raises UIStateChanged.
    /// </summary>
    internal class LoadWaveFromFileStep : WizardStep
    {
        public LoadWaveFromFileStep()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets the name of the chosen wave file; empty while no file has been chosen.
        /// </summary>
        public string FileName
        {
            get { return txtFileName.Text; }
        }

        private void _Handle_BtnBrowse_Click(object sender, EventArgs e)
        {
            using (var dlg = new OpenFileDialog())
            {
                // The dialog only accepts names of existing files; FileName itself checks nothing
                // afterwards.
                dlg.CheckFileExists = true;
                // Cancelling the dialog keeps the previous name.
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    txtFileName.Text = dlg.FileName;
                }
            }
        }

        private void _Handle_TxtFileName_TextChanged(object sender, EventArgs e)
        {
            _OnUIStateChanged();
        }

        #region Component Designer generated code

        private Label lbTitle;
        private Label lbInstructions;
        private TableLayoutPanel tableLayoutPanel1;
        private TextBox txtFileName;
        private Button btnBrowse;

        private void InitializeComponent()
        {
            lbTitle = new Label();
            lbInstructions = new Label();
            tableLayoutPanel1 = new TableLayoutPanel();
            txtFileName = new TextBox();
            btnBrowse = new Button();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // lbTitle
            // 
            lbTitle.Dock = DockStyle.Top;
            lbTitle.Font = new Font(Font, FontStyle.Bold);
            lbTitle.Height = 30;
            lbTitle.Name = "lbTitle";
            lbTitle.Text = "Load a wave from file";
            // 
            // lbInstructions
            // 
            lbInstructions.Dock = DockStyle.Top;
            lbInstructions.Height = 40;
            lbInstructions.Name = "lbInstructions";
            lbInstructions.Text = "Choose the text file that holds the wave: one duration per line.";
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            tableLayoutPanel1.Controls.Add(txtFileName, 0, 0);
            tableLayoutPanel1.Controls.Add(btnBrowse, 1, 0);
            tableLayoutPanel1.Dock = DockStyle.Top;
            tableLayoutPanel1.Height = 32;
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 1;
            // 
            // txtFileName
            // 
            txtFileName.Dock = DockStyle.Fill;
            txtFileName.Name = "txtFileName";
            txtFileName.ReadOnly = true;
            txtFileName.TextChanged += _Handle_TxtFileName_TextChanged;
            // 
            // btnBrowse
            // 
            btnBrowse.Name = "btnBrowse";
            btnBrowse.Text = "...";
            btnBrowse.Width = 40;
            btnBrowse.Click += _Handle_BtnBrowse_Click;
            // 
            // LoadWaveFromFileStep
            // 
            Controls.Add(tableLayoutPanel1);
            Controls.Add(lbInstructions);
            Controls.Add(lbTitle);
            Name = "LoadWaveFromFileStep";
            Padding = new Padding(10);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
    }
}
