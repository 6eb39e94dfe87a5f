using System;
using System.Drawing;
using System.Windows.Forms;

namespace CalraVia.IRSplit.Dialogs
{
    /// <summary>
    /// Asks which kind of project to create: an advanced project on a database model, or a base project.
    /// </summary>
    internal class NewProjectDialog : Form
    {
        internal enum eProjectKind
        {
            Advanced = 0,
            Base = 1
        }

        internal NewProjectDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Advanced or Base, as chosen by the user.
        /// </summary>
        internal eProjectKind Result
        {
            get { return rbAdvanced.Checked ? eProjectKind.Advanced : eProjectKind.Base; }
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            lbQuestion = new Label();
            rbAdvanced = new RadioButton();
            rbBase = new RadioButton();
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
            lbQuestion.Text = "Which kind of project do you want to create?";
            // 
            // rbAdvanced
            // 
            rbAdvanced.AutoSize = true;
            rbAdvanced.Checked = true;
            rbAdvanced.Location = new Point(24, 36);
            rbAdvanced.Name = "rbAdvanced";
            rbAdvanced.TabIndex = 1;
            rbAdvanced.TabStop = true;
            rbAdvanced.Text = "Advanced project (from the database)";
            rbAdvanced.UseVisualStyleBackColor = true;
            // 
            // rbBase
            // 
            rbBase.AutoSize = true;
            rbBase.Location = new Point(24, 60);
            rbBase.Name = "rbBase";
            rbBase.TabIndex = 2;
            rbBase.Text = "Base project";
            rbBase.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            btnOk.DialogResult = DialogResult.OK;
            btnOk.Location = new Point(132, 92);
            btnOk.Name = "btnOk";
            btnOk.Size = new Size(75, 23);
            btnOk.TabIndex = 3;
            btnOk.Text = "OK";
            btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(213, 92);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.TabIndex = 4;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // NewProjectDialog
            // 
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            ClientSize = new Size(300, 127);
            Controls.Add(lbQuestion);
            Controls.Add(rbAdvanced);
            Controls.Add(rbBase);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "NewProjectDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "New project";
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        private Label lbQuestion;
        private RadioButton rbAdvanced;
        private RadioButton rbBase;
        private Button btnOk;
        private Button btnCancel;
    }
}
