/*
 * Shows the values of a set of search tags in four read-only boxes and highlights the box whose
 * tag type matches a given varying type. The constructor maps each tag type id to its box.
 * Initialize walks the tags, writes each value, or a dash for an invalid one, and sets the box
 * color, moving to the UI thread first when called from another thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Entities;
using CalraVia.IRSplit.UI.Common.Wizard;

namespace CalraVia.IRSplit.Wizard.Steps
{
    internal class BeforeCaptureWaveGroupStep : WizardStep
    {
        /// <summary>
        /// The plain color matches the Gainsboro set in the designer; Khaki marks the varying tag.
        /// </summary>
        private static readonly Color ms_backColor = Color.Gainsboro;
        private static readonly Color ms_highlightedBackColor = Color.Khaki;

        /// <summary>
        /// Holds one entry for each of the four boxes; a tag whose type id has no entry makes the
        /// indexer in Initialize throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<eTagTypeId, Control> m_controlMap = new Dictionary<eTagTypeId, Control>(4);

        #region Constructor(s)
        /// <summary>
        /// Initializes a new instance of the <see cref="BeforeCaptureWaveGroupStep"/> class.
        /// </summary>
        internal BeforeCaptureWaveGroupStep()
        {
            InitializeComponent();

            m_controlMap.Add(eTagTypeId.FanSpeed, txtFanSpeed);
            m_controlMap.Add(eTagTypeId.Mode, txtMode);
            m_controlMap.Add(eTagTypeId.Temperature, txtTemperature);
            m_controlMap.Add(eTagTypeId.Swing, txtSwing);
        }
        #endregion

        internal void Initialize(SearchTags searchTags, TagType varyingType)
        {
            Check.ValidateNotNullPrecondition(searchTags);
            Check.ValidateNotNullPrecondition(varyingType);

            // Invoke reruns this method on the UI thread and waits for it, and the return keeps
            // the body from also running on the calling thread.
            if (InvokeRequired)
            {
                Invoke(new Action<SearchTags, TagType>(Initialize), searchTags, varyingType);
                return;
            }

            Control control;
            // Boxes with no tag in searchTags keep their earlier text and color.
            foreach (Tag tag in searchTags)
            {
                control = m_controlMap[tag.Type.Id];
                if (tag.Value.IsInvalid)
                {
                    control.Text = " - ";
                }
                else
                {
                    control.Text = tag.Value.ToString();
                }

                // Example: with varyingType Temperature, txtTemperature turns Khaki and the other
                // filled boxes return to Gainsboro.
                if (tag.Type.Equals(varyingType))
                {
                    control.BackColor = ms_highlightedBackColor;
                }
                else
                {
                    control.BackColor = ms_backColor;
                }
            }
        }

        #region Component Designer generated code

        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private PictureBox pictureBox1;
        private Label lbInstructions;
        private Label lbTitle;
        private TableLayoutPanel tableLayoutPanel2;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private TextBox txtMode;
        private TextBox txtTemperature;
        private TextBox txtFanSpeed;
        private TextBox txtSwing;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BeforeCaptureWaveGroupStep));
            tableLayoutPanel1 = new TableLayoutPanel();
            pictureBox1 = new PictureBox();
            lbTitle = new Label();
            lbInstructions = new Label();
            tableLayoutPanel2 = new TableLayoutPanel();
            label2 = new Label();
            label3 = new Label();
            label4 = new Label();
            label5 = new Label();
            txtMode = new TextBox();
            txtTemperature = new TextBox();
            txtFanSpeed = new TextBox();
            txtSwing = new TextBox();
            tableLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)pictureBox1).BeginInit();
            tableLayoutPanel2.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(pictureBox1, 2, 2);
            tableLayoutPanel1.Controls.Add(lbTitle, 0, 0);
            tableLayoutPanel1.Controls.Add(lbInstructions, 1, 1);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 1, 2);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(pictureBox1, "pictureBox1");
            pictureBox1.Name = "pictureBox1";
            pictureBox1.TabStop = false;
            // 
            // lbTitle
            // 
            resources.ApplyResources(lbTitle, "lbTitle");
            tableLayoutPanel1.SetColumnSpan(lbTitle, 3);
            lbTitle.Name = "lbTitle";
            // 
            // lbInstructions
            // 
            resources.ApplyResources(lbInstructions, "lbInstructions");
            tableLayoutPanel1.SetColumnSpan(lbInstructions, 2);
            lbInstructions.Name = "lbInstructions";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(tableLayoutPanel2, "tableLayoutPanel2");
            tableLayoutPanel2.Controls.Add(label2, 0, 0);
            tableLayoutPanel2.Controls.Add(label3, 0, 1);
            tableLayoutPanel2.Controls.Add(label4, 0, 2);
            tableLayoutPanel2.Controls.Add(label5, 0, 3);
            tableLayoutPanel2.Controls.Add(txtMode, 1, 0);
            tableLayoutPanel2.Controls.Add(txtTemperature, 1, 1);
            tableLayoutPanel2.Controls.Add(txtFanSpeed, 1, 2);
            tableLayoutPanel2.Controls.Add(txtSwing, 1, 3);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";
            // 
            // txtMode
            // 
            resources.ApplyResources(txtMode, "txtMode");
            txtMode.BackColor = Color.Gainsboro;
            txtMode.Name = "txtMode";
            txtMode.ReadOnly = true;
            // 
            // txtTemperature
            // 
            resources.ApplyResources(txtTemperature, "txtTemperature");
            txtTemperature.BackColor = Color.Gainsboro;
            txtTemperature.Name = "txtTemperature";
            txtTemperature.ReadOnly = true;
            // 
            // txtFanSpeed
            // 
            resources.ApplyResources(txtFanSpeed, "txtFanSpeed");
            txtFanSpeed.BackColor = Color.Gainsboro;
            txtFanSpeed.Name = "txtFanSpeed";
            txtFanSpeed.ReadOnly = true;
            // 
            // txtSwing
            // 
            resources.ApplyResources(txtSwing, "txtSwing");
            txtSwing.BackColor = Color.Gainsboro;
            txtSwing.Name = "txtSwing";
            txtSwing.ReadOnly = true;
            // 
            // BeforeCaptureWaveGroupStep
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tableLayoutPanel1);
            Name = "BeforeCaptureWaveGroupStep";
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ((ISupportInitialize)pictureBox1).EndInit();
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel2.PerformLayout();
            ResumeLayout(false);
        }
        #endregion
    }
}
