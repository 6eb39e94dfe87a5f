/*
 * Asks for a name and revalidates on every text change through the given ITextValidator, enabling
 * OK only while the validator accepts the text and showing its refusal message otherwise; the
 * caller seeds the text with SetInitialValue and reads the trimmed Result after OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.UI.Common.Tools;

namespace CalraVia.IRSplit.Dialogs
{
    /// <summary>
    /// Asks for a name. The validator checks the text as it is typed: OK stays disabled and the
    /// validator's message is shown while the name is refused. The caller sets the title.
    /// </summary>
    internal class RenameDialog : Form
    {
        private readonly ITextValidator m_validator;

        internal RenameDialog(ITextValidator validator)
        {
            Check.ValidateNotNullPrecondition(validator);

            InitializeComponent();

            m_validator = validator;
            // Validated once at construction, so OK starts disabled when the validator refuses the
            // empty box.
            _ValidateText();
        }

        #region Internal Members

        internal void SetInitialValue(String value)
        {
            // Setting Text raises TextChanged, which revalidates; SelectAll makes the first
            // keystroke replace the old name.
            txtName.Text = value;
            txtName.SelectAll();
        }

        /// <summary>
        /// The accepted name, without leading and trailing blanks.
        /// </summary>
        internal String Result
        {
            get { return txtName.Text.Trim(); }
        }
        #endregion

        #region Private Methods

        private void _ValidateText()
        {
            // The validator sees the raw text; only Result trims it.
            m_validator.Validate(txtName.Text);
            btnOk.Enabled = m_validator.IsValid;
            lbMessage.Text = m_validator.IsValid ? String.Empty : m_validator.InvalidMessage;
        }
        #endregion

        #region EventHandlers

        private void _Handle_TxtName_TextChanged(Object sender, EventArgs e)
        {
            _ValidateText();
        }
        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            txtName = new TextBox();
            lbMessage = new Label();
            btnOk = new Button();
            btnCancel = new Button();
            SuspendLayout();
            // 
            // txtName
            // 
            txtName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtName.Location = new Point(12, 12);
            txtName.Name = "txtName";
            txtName.Size = new Size(336, 20);
            txtName.TabIndex = 0;
            txtName.TextChanged += _Handle_TxtName_TextChanged;
            // 
            // lbMessage
            // 
            lbMessage.ForeColor = Color.Firebrick;
            lbMessage.Location = new Point(12, 38);
            lbMessage.Name = "lbMessage";
            lbMessage.Size = new Size(336, 30);
            lbMessage.TabIndex = 1;
            // 
            // btnOk
            // 
            btnOk.DialogResult = DialogResult.OK;
            btnOk.Location = new Point(192, 74);
            btnOk.Name = "btnOk";
            btnOk.Size = new Size(75, 23);
            btnOk.TabIndex = 2;
            btnOk.Text = "OK";
            btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(273, 74);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.TabIndex = 3;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // RenameDialog
            // 
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            ClientSize = new Size(360, 109);
            Controls.Add(txtName);
            Controls.Add(lbMessage);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "RenameDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        private TextBox txtName;
        private Label lbMessage;
        private Button btnOk;
        private Button btnCancel;
    }
}
