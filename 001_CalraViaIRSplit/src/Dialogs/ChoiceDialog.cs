/*
 * Base form for two-answer questions: a derived dialog passes the title, the question, both
 * answers and the default answer, then reads _FirstChosen after ShowDialog returns OK and maps it
 * to its own result type.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CalraVia.IRSplit.Dialogs
{
    /// <summary>
    /// Asks a question with two answers, as two radio buttons, and OK / Cancel.
    /// </summary>
    internal abstract class ChoiceDialog : Form
    {
        protected ChoiceDialog(string title, string question, string firstChoice, string secondChoice, bool firstChecked)
        {
            InitializeComponent();
            Text = title;
            lbQuestion.Text = question;
            rbFirst.Text = firstChoice;
            rbSecond.Text = secondChoice;
            // Only the checked button is a tab stop, so tabbing into the pair lands on the current
            // answer; both buttons share one container, so checking one clears the other.
            rbFirst.Checked = rbFirst.TabStop = firstChecked;
            rbSecond.Checked = rbSecond.TabStop = !firstChecked;
            Name = GetType().Name;
        }

        /// <summary>
        /// True when the user chose the first answer.
        /// </summary>
        protected bool _FirstChosen
        {
            get { return rbFirst.Checked; }
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            lbQuestion = new Label();
            rbFirst = new RadioButton();
            rbSecond = new RadioButton();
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
            // 
            // rbFirst
            // 
            rbFirst.AutoSize = true;
            rbFirst.Location = new Point(24, 36);
            rbFirst.Name = "rbFirst";
            rbFirst.TabIndex = 1;
            rbFirst.UseVisualStyleBackColor = true;
            // 
            // rbSecond
            // 
            rbSecond.AutoSize = true;
            rbSecond.Location = new Point(24, 60);
            rbSecond.Name = "rbSecond";
            rbSecond.TabIndex = 2;
            rbSecond.UseVisualStyleBackColor = true;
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
            // ChoiceDialog
            // 
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            ClientSize = new Size(300, 127);
            Controls.Add(lbQuestion);
            Controls.Add(rbFirst);
            Controls.Add(rbSecond);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        private Label lbQuestion;
        private RadioButton rbFirst;
        private RadioButton rbSecond;
        private Button btnOk;
        private Button btnCancel;
    }
}
