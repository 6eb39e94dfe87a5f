/*
 * Shows a fixed dialog of four caption and value label pairs with one OK button. Its texts stay
 * empty until SetCaptions fills them, so it is called before the form is shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CalraVia.GUI.CommonComponents.Misc
{
    /// <summary>
    /// Lists the firmware versions the program works with: a caption and a value per row. The
    /// caller gives every text through SetCaptions.
    /// </summary>
    internal class SupportedVersionsForm : Form
    {
        internal SupportedVersionsForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The arguments map one-to-one onto the window title, the button and the caption and value
        /// labels for model, upload, download and update, in that order.
        /// </summary>
        internal void SetCaptions(String formTitle, String btnTitle, String modelCaption, String modelValue,
                                  String uploadCaption, String uploadValue, String downloadCaption, String downloadValue,
                                  String updateCaption, String updateValue)
        {
            Text = formTitle;
            btnOk.Text = btnTitle;
            lbModelCaption.Text = modelCaption;
            lbModelValue.Text = modelValue;
            lbUploadCaption.Text = uploadCaption;
            lbUploadValue.Text = uploadValue;
            lbDownloadCaption.Text = downloadCaption;
            lbDownloadValue.Text = downloadValue;
            lbUpdateCaption.Text = updateCaption;
            lbUpdateValue.Text = updateValue;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Each label is 20 pixels high and is added to Controls at once. Captions sit at x 12 and
        /// values at x 220, in rows 25 pixels apart starting at y 15.
        /// </summary>
        private Label _CreateLabel(String name, Int32 x, Int32 y, Int32 width)
        {
            var label = new Label();
            label.Location = new Point(x, y);
            label.Name = name;
            label.Size = new Size(width, 20);
            Controls.Add(label);
            return label;
        }

        /// <summary>
        /// btnOk is both the accept and the cancel button and returns DialogResult.OK, so Enter,
        /// Escape and the button all close the dialog the same way.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            lbModelCaption = _CreateLabel("lbModelCaption", 12, 15, 200);
            lbModelValue = _CreateLabel("lbModelValue", 220, 15, 100);
            lbUploadCaption = _CreateLabel("lbUploadCaption", 12, 40, 200);
            lbUploadValue = _CreateLabel("lbUploadValue", 220, 40, 100);
            lbDownloadCaption = _CreateLabel("lbDownloadCaption", 12, 65, 200);
            lbDownloadValue = _CreateLabel("lbDownloadValue", 220, 65, 100);
            lbUpdateCaption = _CreateLabel("lbUpdateCaption", 12, 90, 200);
            lbUpdateValue = _CreateLabel("lbUpdateValue", 220, 90, 100);
            btnOk = new Button();
            // 
            // btnOk
            // 
            btnOk.DialogResult = DialogResult.OK;
            btnOk.Location = new Point(245, 122);
            btnOk.Name = "btnOk";
            btnOk.Size = new Size(75, 23);
            btnOk.TabIndex = 0;
            btnOk.UseVisualStyleBackColor = true;
            // 
            // SupportedVersionsForm
            // 
            AcceptButton = btnOk;
            CancelButton = btnOk;
            ClientSize = new Size(332, 157);
            Controls.Add(btnOk);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SupportedVersionsForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
        }
        #endregion

        private Label lbModelCaption;
        private Label lbModelValue;
        private Label lbUploadCaption;
        private Label lbUploadValue;
        private Label lbDownloadCaption;
        private Label lbDownloadValue;
        private Label lbUpdateCaption;
        private Label lbUpdateValue;
        private Button btnOk;
    }
}
