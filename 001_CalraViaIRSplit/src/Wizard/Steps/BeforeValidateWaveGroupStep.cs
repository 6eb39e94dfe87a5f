/*
 * A wizard step that only shows a title, instructions and a picture, all taken from resources; it
 * has no behavior beyond building these controls.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalraVia.IRSplit.UI.Common.Wizard;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Entities;

namespace CalraVia.IRSplit.Wizard.Steps
{
    internal class BeforeValidateWaveGroupStep : WizardStep
    {
        public BeforeValidateWaveGroupStep()
        {
            InitializeComponent();
        }

        #region Component Designer generated code

        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private PictureBox pictureBox1;
        private Label lbInstructions;
        private Label lbTitle;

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

        /// <summary>
        /// The title spans three columns in row 0, and row 2 holds the instructions in column 1 and
        /// the picture in column 2.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BeforeValidateWaveGroupStep));
            tableLayoutPanel1 = new TableLayoutPanel();
            pictureBox1 = new PictureBox();
            lbInstructions = new Label();
            lbTitle = new Label();
            tableLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)pictureBox1).BeginInit();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.AccessibleDescription = null;
            tableLayoutPanel1.AccessibleName = null;
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.BackgroundImage = null;
            tableLayoutPanel1.Controls.Add(pictureBox1, 2, 2);
            tableLayoutPanel1.Controls.Add(lbInstructions, 1, 2);
            tableLayoutPanel1.Controls.Add(lbTitle, 0, 0);
            tableLayoutPanel1.Font = null;
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // pictureBox1
            // 
            pictureBox1.AccessibleDescription = null;
            pictureBox1.AccessibleName = null;
            resources.ApplyResources(pictureBox1, "pictureBox1");
            pictureBox1.BackgroundImage = null;
            pictureBox1.Font = null;
            pictureBox1.ImageLocation = null;
            pictureBox1.Name = "pictureBox1";
            pictureBox1.TabStop = false;
            // 
            // lbInstructions
            // 
            lbInstructions.AccessibleDescription = null;
            lbInstructions.AccessibleName = null;
            resources.ApplyResources(lbInstructions, "lbInstructions");
            lbInstructions.Name = "lbInstructions";
            // 
            // lbTitle
            // 
            lbTitle.AccessibleDescription = null;
            lbTitle.AccessibleName = null;
            resources.ApplyResources(lbTitle, "lbTitle");
            tableLayoutPanel1.SetColumnSpan(lbTitle, 3);
            lbTitle.Name = "lbTitle";
            // 
            // BeforeValidateWaveGroupStep
            // 
            AccessibleDescription = null;
            AccessibleName = null;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackgroundImage = null;
            Controls.Add(tableLayoutPanel1);
            Font = null;
            Name = "BeforeValidateWaveGroupStep";
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ((ISupportInitialize)pictureBox1).EndInit();
            ResumeLayout(false);
        }
        #endregion
    }
}
