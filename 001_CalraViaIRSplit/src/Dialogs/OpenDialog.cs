using System;
using System.Drawing;
using System.Windows.Forms;
using CalraVia.IRSplit.Common.Types;

namespace CalraVia.IRSplit.Dialogs
{
    /// <summary>
    /// Asks whether to open the database view or a project file.
    /// </summary>
    internal class OpenDialog : Form
    {
        internal OpenDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Database or Project, as chosen by the user.
        /// </summary>
        internal eContextMode Result
        {
            get { return rbDatabase.Checked ? eContextMode.Database : eContextMode.Project; }
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            lbQuestion = new Label();
            rbDatabase = new RadioButton();
            rbProject = new RadioButton();
            btnOk = new Button();
            btnCancel = new Button();
            SuspendLayout();
            // 
            // lbQuestion
            // 
            lbQuestion.AutoSize = true;
            lbQuestion.Location = new Point(12, 12);
            lbQuestion.Name = "lbQuestion";
            lbQuestion.TabIndex = 0;
            lbQuestion.Text = "What do you want to open?";
            // 
            // rbDatabase
            // 
            rbDatabase.AutoSize = true;
            rbDatabase.Location = new Point(24, 36);
            rbDatabase.Name = "rbDatabase";
            rbDatabase.TabIndex = 1;
            rbDatabase.Text = "The database";
            rbDatabase.UseVisualStyleBackColor = true;
            // 
            // rbProject
            // 
            rbProject.AutoSize = true;
            rbProject.Checked = true;
            rbProject.Location = new Point(24, 60);
            rbProject.Name = "rbProject";
            rbProject.TabIndex = 2;
            rbProject.TabStop = true;
            rbProject.Text = "A project file";
            rbProject.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            btnOk.DialogResult = DialogResult.OK;
            btnOk.Location = new Point(112, 92);
            btnOk.Name = "btnOk";
            btnOk.Size = new Size(75, 23);
            btnOk.TabIndex = 3;
            btnOk.Text = "OK";
            btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(193, 92);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.TabIndex = 4;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // OpenDialog
            // 
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            ClientSize = new Size(280, 127);
            Controls.Add(lbQuestion);
            Controls.Add(rbDatabase);
            Controls.Add(rbProject);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "OpenDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Open";
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        private Label lbQuestion;
        private RadioButton rbDatabase;
        private RadioButton rbProject;
        private Button btnOk;
        private Button btnCancel;
    }
}
