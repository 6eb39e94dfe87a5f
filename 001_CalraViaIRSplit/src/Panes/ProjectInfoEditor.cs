/*
 * Shows the current project's name, brand, model, author and description for editing, and lets the
 * user pick a base mode with two radio buttons. The context's Changed notification drives the
 * pane. A mode change hides or shows the pane, and a project change reloads every box while
 * m_updatingContentFromDataSource is raised, so the TextChanged handlers don't write the reload
 * back. Author and description go to the project on each keystroke. Name, brand and model are
 * checked in Validating and written in Validated, and brand and model reach the project only
 * through a StandaloneModel. The radio choice is kept in BaseProjectMode and announced through
 * BaseProjectModeChanged only when it did not come from a reload.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Entities;
using CalraVia.IRSplit.Resx;
using CalraVia.IRSplit.UI.Common.Controls;
using CalraVia.IRSplit.UI.Common.Forms;

namespace CalraVia.IRSplit.Panes
{
    /// <summary>
    /// Represents a Pane for editing the Information about the current programming project.
    /// </summary>
    /// <remarks>
    /// As usual, we could create proper "Custom Controls" and it would be better, but don't
    /// mean it's practical in this context...
    /// </remarks>
    internal class ProjectInfoEditor : PaneContent
    {       
        #region Fields

        /// <summary>
        /// True while _Handle_Context_Changed copies project values into the boxes; the TextChanged
        /// handlers return early while it is set.
        /// </summary>
        private bool m_updatingContentFromDataSource;

        private readonly IContext m_context;

        /// <summary>
        /// Last mode picked with the radio buttons; starts as Acquisition, matching
        /// rbAcquisitionMode being checked in InitializeComponent.
        /// </summary>
        private eBaseProjectMode m_baseProjectMode = eBaseProjectMode.Acquisition;

        /// <summary>
        /// Raised after the radio choice changes, except during a project reload; listeners read
        /// BaseProjectMode for the new value.
        /// </summary>
        internal EventHandler BaseProjectModeChanged;

        /// <summary>
        /// Cleared around the radio updates made by a reload, so BaseProjectModeChanged stays
        /// silent while m_baseProjectMode is still updated.
        /// </summary>
        private bool m_radioButtonsChangedEventEnabled = true;        
        #endregion

        #region Internal instance constructor(s)

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectInfoEditor"/> class.
        /// </summary>
        internal ProjectInfoEditor(IContext context)
        {
            // The controls are created before subscribing, since the Changed handler writes to
            // them.
            InitializeComponent();

            Check.ValidateNotNullPrecondition(context);
            
            m_context = context;
            m_context.Changed += _Handle_Context_Changed;
        }
        #endregion

        #region Event handlers

        private void _Handle_Context_Changed(object sender, ContextChangedEventArgs e)
        {
            // The mode and project flags are independent; one notification can carry both, and
            // each is handled in turn.
            if (e.ModeChanged)
            {
                // In database mode the owning pane hides this content; in any other mode it is
                // shown again.
                if (m_context.DatabaseMode)
                {
                    m_ownerPane.HidePaneContent();
                }
                else
                {
                    m_ownerPane.ShowPaneContent();
                }
            }

            if (e.ProjectChanged)
            {
                // Write-back from the TextChanged handlers is suppressed for the whole reload; the
                // flag is reset only after every box is set.
                m_updatingContentFromDataSource = true;

                // With no project, all five boxes are emptied, but the radio buttons, read-only
                // flags and mode row keep their previous state.
                if (m_context.CurrentProject == null)
                {
                    txtName.Text = string.Empty;
                    txtBrand.Text = string.Empty;
                    txtModel.Text = string.Empty;
                    txtDesc.Text = string.Empty;
                    txtAuthor.Text = string.Empty;                    
                }
                else
                {
                    txtName.Text = m_context.CurrentProject.Name;
                    txtBrand.Text = m_context.CurrentProject.BrandName;
                    txtModel.Text = m_context.CurrentProject.ModelName;
                    txtDesc.Text = m_context.CurrentProject.Description;
                    txtAuthor.Text = m_context.CurrentProject.Author;
                }

                // Example: a project whose Type is not Standalone and whose UseScenarios is false
                // gets read-only brand and model boxes and no mode row.
                if (m_context.CurrentProject != null)
                {
                    // Checking one radio button unchecks the other, which fires the rbDatabaseMode
                    // handler; with this flag off, that handler only updates m_baseProjectMode.
                    m_radioButtonsChangedEventEnabled = false;
                    rbAcquisitionMode.Checked = m_context.ProjectMode == eProjectMode.BaseAcquisition;
                    rbDatabaseMode.Checked = m_context.ProjectMode == eProjectMode.BaseFromDatabase;
                    m_radioButtonsChangedEventEnabled = true;

                    // Brand and model can be edited only when the project type is Standalone.
                    if (m_context.CurrentProject.Type == eProjectType.Standalone)
                    {
                        txtBrand.ReadOnly = false;
                        txtModel.ReadOnly = false;
                    }
                    else
                    {
                        txtBrand.ReadOnly = true;
                        txtModel.ReadOnly = true;
                    }

                    if (m_context.CurrentProject.UseScenarios)
                    {
                        lbMode.Visible = true;
                        flowLayoutPanelMode.Visible = true;
                    }
                    else
                    {
                        lbMode.Visible = false;
                        flowLayoutPanelMode.Visible = false;
                    }
                }                                

                m_updatingContentFromDataSource = false;
            }
        }

        private void _Handle_TxtAuthor_TextChanged(object sender, EventArgs e)
        {
            if (m_updatingContentFromDataSource)
            {
                return;
            }

            // Each keystroke is written straight to the project, untrimmed and unvalidated, unlike
            // the name.
            m_context.CurrentProject.Author = txtAuthor.Text;
        }

        private void _Handle_TxtDesc_TextChanged(object sender, EventArgs e)
        {
            if (m_updatingContentFromDataSource)
            {
                return;
            }

            m_context.CurrentProject.Description = txtDesc.Text;
        }

        /// <summary>
        /// Only rbDatabaseMode is wired to this handler. The two buttons share a container, so
        /// checking either toggles rbDatabaseMode, and this runs for both choices.
        /// </summary>
        private void _Handle_RadioButtonDatabaseMode_CheckedChanged(object sender, EventArgs e)
        {
            // The mode is read from rbAcquisitionMode: clicking the database button leaves it
            // unchecked, which gives FromDatabase.
            if (rbAcquisitionMode.Checked)
            {
                m_baseProjectMode = eBaseProjectMode.Acquisition;
            }
            else
            {
                m_baseProjectMode = eBaseProjectMode.FromDatabase;
            }

            // The event is skipped when there are no subscribers or while a reload has disabled
            // it.
            if (BaseProjectModeChanged != null && m_radioButtonsChangedEventEnabled)
            {
                BaseProjectModeChanged(this, EventArgs.Empty);
            }
        }

        private void _Handle_TxtName_Validating(object sender, CancelEventArgs e)
        {
            Control textBox = (Control)sender;
            // A name of only spaces counts as empty; cancelling keeps the focus in the box until a
            // name is typed.
            if(textBox.Text.Trim().Length == 0)
            {
                // Name is Mandatory
                e.Cancel = true;
                MsgBox.ShowInfo(Texts.msgProjectNameIsMandatory);
            }            
        }

        private void _Handle_TxtBrand_Validating(object sender, CancelEventArgs e)
        {
            // The brand is required only in BaseAcquisition mode; in any other mode an empty brand
            // passes.
            if (m_context.ProjectMode == eProjectMode.BaseAcquisition)
            {
                Control textBox = (Control)sender;
                if (textBox.Text.Trim().Length == 0)
                {
                    // Brand is Mandatory during project capture
                    e.Cancel = true;
                    MsgBox.ShowInfo(Texts.msgBrandNameIsMandatory);
                }
            }
        }

        private void _Handle_TxtModel_Validating(object sender, CancelEventArgs e)
        {
            if (m_context.ProjectMode == eProjectMode.BaseAcquisition)
            {
                Control textBox = (Control)sender;
                if (textBox.Text.Trim().Length == 0)
                {
                    // Model is Mandatory during project capture
                    e.Cancel = true;
                    MsgBox.ShowInfo(Texts.msgModelNameIsMandatory);
                }
            }
        }        

        private void _Handle_TxtName_Validated(object sender, EventArgs e)
        {
            // The box can lose the focus after its project is gone (the database view is being
            // laid out): there is nothing to write then.
            if (m_context.CurrentProject == null)
                return;

            // The name is stored trimmed, so "  Unit " becomes "Unit", while brand and model are
            // stored as typed.
            m_context.CurrentProject.Name = txtName.Text.Trim();
        }

        private void _Handle_TxtBrand_Validated(object sender, EventArgs e)
        {
            if (m_context.CurrentProject == null)
                return;

            // The brand reaches the project only when its model is a StandaloneModel; for any
            // other model the typed text is not stored.
            if (m_context.CurrentProject.Model is StandaloneModel)
            {
                StandaloneModel model = (StandaloneModel)m_context.CurrentProject.Model;
                model.BrandName = txtBrand.Text;
            }
        }

        private void _Handle_TxtModel_Validated(object sender, EventArgs e)
        {
            if (m_context.CurrentProject == null)
                return;

            if (m_context.CurrentProject.Model is StandaloneModel)
            {
                StandaloneModel model = (StandaloneModel)m_context.CurrentProject.Model;
                // The model box feeds StandaloneModel.Name, under the same StandaloneModel
                // condition as the brand.
                model.Name = txtModel.Text;
            }
        }
        #endregion

        #region Internal properties

        /// <summary>
        /// One value for each radio button: Acquisition for rbAcquisitionMode and FromDatabase for
        /// rbDatabaseMode.
        /// </summary>
        internal enum eBaseProjectMode
        {
            Acquisition,
            FromDatabase
        }

        /// <summary>
        /// Read-only; it also reflects radio updates made by a reload, when no event was raised.
        /// </summary>
        internal eBaseProjectMode BaseProjectMode
        {
            get { return m_baseProjectMode; }
        }
        #endregion

        #region Component Designer generated code

        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private TextBox txtName;
        private Label label1;
        private TextBox txtBrand;
        private Label label2;
        private Label label3;
        private TextBox txtModel;
        private Label label4;
        private Label label5;
        private TextBox txtAuthor;
        private TextBox txtDesc;
        private Label lbMode;
        private FlowLayoutPanel flowLayoutPanelMode;
        private RadioButton rbAcquisitionMode;
        private RadioButton rbDatabaseMode;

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
        /// Labels go in column 0 and inputs in column 1, in the rows name, mode, brand, model,
        /// author and description; the validation and text handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ProjectInfoEditor));
            tableLayoutPanel1 = new TableLayoutPanel();
            label5 = new Label();
            txtName = new TextBox();
            label1 = new Label();
            txtBrand = new TextBox();
            label2 = new Label();
            label3 = new Label();
            txtModel = new TextBox();
            label4 = new Label();
            txtAuthor = new TextBox();
            txtDesc = new TextBox();
            lbMode = new Label();
            flowLayoutPanelMode = new FlowLayoutPanel();
            rbAcquisitionMode = new RadioButton();
            rbDatabaseMode = new RadioButton();
            tableLayoutPanel1.SuspendLayout();
            flowLayoutPanelMode.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(label5, 0, 5);
            tableLayoutPanel1.Controls.Add(txtName, 1, 0);
            tableLayoutPanel1.Controls.Add(label1, 0, 0);
            tableLayoutPanel1.Controls.Add(txtBrand, 1, 2);
            tableLayoutPanel1.Controls.Add(label2, 0, 2);
            tableLayoutPanel1.Controls.Add(label3, 0, 3);
            tableLayoutPanel1.Controls.Add(txtModel, 1, 3);
            tableLayoutPanel1.Controls.Add(label4, 0, 4);
            tableLayoutPanel1.Controls.Add(txtAuthor, 1, 4);
            tableLayoutPanel1.Controls.Add(txtDesc, 1, 5);
            tableLayoutPanel1.Controls.Add(lbMode, 0, 1);
            tableLayoutPanel1.Controls.Add(flowLayoutPanelMode, 1, 1);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";
            // 
            // txtName
            // 
            resources.ApplyResources(txtName, "txtName");
            txtName.Name = "txtName";
            txtName.Validated += _Handle_TxtName_Validated;
            txtName.Validating += _Handle_TxtName_Validating;
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // txtBrand
            // 
            resources.ApplyResources(txtBrand, "txtBrand");
            txtBrand.Name = "txtBrand";
            txtBrand.Validated += _Handle_TxtBrand_Validated;
            txtBrand.Validating += _Handle_TxtBrand_Validating;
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
            // txtModel
            // 
            resources.ApplyResources(txtModel, "txtModel");
            txtModel.Name = "txtModel";
            txtModel.Validated += _Handle_TxtModel_Validated;
            txtModel.Validating += _Handle_TxtModel_Validating;
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // txtAuthor
            // 
            resources.ApplyResources(txtAuthor, "txtAuthor");
            txtAuthor.Name = "txtAuthor";
            txtAuthor.TextChanged += _Handle_TxtAuthor_TextChanged;
            // 
            // txtDesc
            // 
            resources.ApplyResources(txtDesc, "txtDesc");
            txtDesc.Name = "txtDesc";
            txtDesc.TextChanged += _Handle_TxtDesc_TextChanged;
            // 
            // lbMode
            // 
            resources.ApplyResources(lbMode, "lbMode");
            lbMode.Name = "lbMode";
            // 
            // flowLayoutPanelMode
            // 
            resources.ApplyResources(flowLayoutPanelMode, "flowLayoutPanelMode");
            flowLayoutPanelMode.Controls.Add(rbAcquisitionMode);
            flowLayoutPanelMode.Controls.Add(rbDatabaseMode);
            flowLayoutPanelMode.Name = "flowLayoutPanelMode";
            // 
            // rbAcquisitionMode
            // 
            resources.ApplyResources(rbAcquisitionMode, "rbAcquisitionMode");
            rbAcquisitionMode.Checked = true;
            rbAcquisitionMode.Name = "rbAcquisitionMode";
            rbAcquisitionMode.TabStop = true;
            rbAcquisitionMode.UseVisualStyleBackColor = true;
            // 
            // rbDatabaseMode
            // 
            resources.ApplyResources(rbDatabaseMode, "rbDatabaseMode");
            rbDatabaseMode.Name = "rbDatabaseMode";
            rbDatabaseMode.UseVisualStyleBackColor = true;
            rbDatabaseMode.CheckedChanged += _Handle_RadioButtonDatabaseMode_CheckedChanged;
            // 
            // ProjectInfoEditor
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BorderStyle = BorderStyle.Fixed3D;
            Controls.Add(tableLayoutPanel1);
            Name = "ProjectInfoEditor";
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            flowLayoutPanelMode.ResumeLayout(false);
            flowLayoutPanelMode.PerformLayout();
            ResumeLayout(false);
        }
        #endregion
    }
}
