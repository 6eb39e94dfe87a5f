/*
 * Shows the mode, temperature, fan speed and swing values of one set of search tags in four
 * read-only boxes while a wave is awaited. The constructor maps each tag type id to its box once
 * the boxes exist. Initialize writes each mapped tag into its box and colours the box of the
 * varying type, moving to the UI thread first when needed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Entities;
using CalraVia.IRSplit.Resx;
using CalraVia.IRSplit.UI.Common.Wizard;

namespace CalraVia.IRSplit.Wizard.Steps
{
    /// <summary>
    /// Step of the multi capture wizard shown while the wave of one set of search tags is awaited:
    /// it shows the mode, temperature, fan speed and swing the remote control must be set to,
    /// highlighting the tag that varies within the group.
    /// </summary>
    internal class CapturingWaveStep2 : WizardStep
    {
        /// <summary>
        /// Also the starting colour that _AddTagRow gives each box.
        /// </summary>
        private static readonly Color ms_backColor = Color.Gainsboro;
        private static readonly Color ms_highlightedBackColor = Color.Khaki;

        /// <summary>
        /// Keyed by tag type id. A tag of any other type, such as Power, has no entry, and
        /// Initialize skips it.
        /// </summary>
        private readonly Dictionary<eTagTypeId, Control> m_controlMap = new Dictionary<eTagTypeId, Control>(4);

        internal CapturingWaveStep2()
        {
            InitializeComponent();

            // Filled after InitializeComponent because that is where the boxes are created.
            m_controlMap.Add(eTagTypeId.Mode, txtMode);
            m_controlMap.Add(eTagTypeId.Temperature, txtTemperature);
            m_controlMap.Add(eTagTypeId.FanSpeed, txtFanSpeed);
            m_controlMap.Add(eTagTypeId.Swing, txtSwing);
        }

        /// <summary>
        /// Shows the tags of the wave to capture now; the box of the varying tag type is
        /// highlighted.
        /// </summary>
        internal void Initialize(SearchTags searchTags, TagType varyingType)
        {
            Check.ValidateNotNullPrecondition(searchTags);
            Check.ValidateNotNullPrecondition(varyingType);

            if (InvokeRequired)
            {
                // Invoke runs Initialize on the UI thread and waits for it; the return keeps this
                // thread away from the controls.
                Invoke(new Action<SearchTags, TagType>(Initialize), searchTags, varyingType);
                return;
            }

            foreach (Tag tag in searchTags)
            {
                Control control;
                if (!m_controlMap.TryGetValue(tag.Type.Id, out control))
                {
                    continue;
                }
                // An invalid value is shown as " - ".
                control.Text = tag.Value.IsInvalid ? " - " : tag.Value.ToString();
                // Colours are reset on every call, so an earlier highlight is cleared; a box whose
                // type is absent from searchTags keeps its old text and colour.
                control.BackColor = tag.Type.Equals(varyingType) ? ms_highlightedBackColor : ms_backColor;
            }
        }

        #region Component Designer generated code

        private Label lbTitle;
        private Label lbInstructions;
        private TableLayoutPanel tableLayoutPanel1;
        private TextBox txtMode;
        private TextBox txtTemperature;
        private TextBox txtFanSpeed;
        private TextBox txtSwing;
        private ProgressBar progressBar1;

        private TextBox _AddTagRow(string caption, int row)
        {
            var label = new Label();
            label.Anchor = AnchorStyles.Left;
            label.AutoSize = true;
            label.Text = caption + ":";
            var textBox = new TextBox();
            textBox.BackColor = ms_backColor;
            textBox.Dock = DockStyle.Fill;
            textBox.ReadOnly = true;
            tableLayoutPanel1.Controls.Add(label, 0, row);
            tableLayoutPanel1.Controls.Add(textBox, 1, row);
            return textBox;
        }

        private void InitializeComponent()
        {
            lbTitle = new Label();
            lbInstructions = new Label();
            tableLayoutPanel1 = new TableLayoutPanel();
            progressBar1 = new ProgressBar();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // lbTitle
            // 
            lbTitle.Dock = DockStyle.Top;
            lbTitle.Font = new Font(Font, FontStyle.Bold);
            lbTitle.Height = 30;
            lbTitle.Name = "lbTitle";
            lbTitle.Text = "Capturing wave";
            // 
            // lbInstructions
            // 
            lbInstructions.Dock = DockStyle.Top;
            lbInstructions.Height = 40;
            lbInstructions.Name = "lbInstructions";
            lbInstructions.Text = "Set the remote control as shown below and press its key now...";
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Dock = DockStyle.Top;
            tableLayoutPanel1.Height = 120;
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 4;
            txtMode = _AddTagRow(EntitiesTexts.tagTypeMode, 0);
            txtTemperature = _AddTagRow(EntitiesTexts.tagTypeTemperature, 1);
            txtFanSpeed = _AddTagRow(EntitiesTexts.tagTypeFanSpeed, 2);
            txtSwing = _AddTagRow(EntitiesTexts.tagTypeSwing, 3);
            // 
            // progressBar1
            // 
            progressBar1.Dock = DockStyle.Top;
            progressBar1.MarqueeAnimationSpeed = 30;
            progressBar1.Name = "progressBar1";
            progressBar1.Style = ProgressBarStyle.Marquee;
            // 
            // CapturingWaveStep2
            // 
            Controls.Add(progressBar1);
            Controls.Add(tableLayoutPanel1);
            Controls.Add(lbInstructions);
            Controls.Add(lbTitle);
            Name = "CapturingWaveStep2";
            Padding = new Padding(10);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
    }
}
