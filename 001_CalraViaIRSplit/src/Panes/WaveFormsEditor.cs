/*
 * Shows the wave forms of the context's current model in a grid, with one row per wave form
 * holding its id, search-tag values, description and a scenario check box, plus a toolbar for
 * single and multi capture and playback. Context changes drive nearly everything: they set column
 * visibility and read-only state, rebuild the wave-to-scenario map, move the model event
 * subscriptions to the new model, refill the grid and then refresh buttons and cell colours. Each
 * row's Tag holds its WaveForm, and finding, deleting, playback and validation all read the wave
 * back from it. Model add and remove events keep the rows in step after the first fill. Check-box
 * toggles are sent out as cancelable events, so a subscriber can veto binding or unbinding a wave.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using CalraVia.IRSplit.Common;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Common.Patterns;
using CalraVia.IRSplit.Core;
using CalraVia.IRSplit.Core.Security;
using CalraVia.IRSplit.Core.WaveCapture;
using CalraVia.IRSplit.Dialogs;
using CalraVia.IRSplit.Entities;
using CalraVia.IRSplit.Resx;
using CalraVia.IRSplit.UI.Common;
using CalraVia.IRSplit.UI.Common.Controls;
using CalraVia.IRSplit.UI.Common.Forms;
using CalraVia.IRSplit.UI.Common.Wizard;
using CalraVia.IRSplit.Wizard.Controllers;

namespace CalraVia.IRSplit.Panes
{
    internal class WaveFormsEditor : PaneContent, IContainer
    {
        /// <summary>
        /// Placeholder shown in the fan speed, temperature, swing and mode cells for a wave that
        /// carries a Power search tag.
        /// </summary>
        private const string k_nullCellValue = " - ";

        /// <summary>
        /// Values are positions in the grid, following the designer's AddRange order and not the
        /// column field names: Column1 is Id (0), Column7 is Power (1), Column2 to Column5 are Mode
        /// to Swing (2 to 5), Column6 is the editable Description (6) and the Column8 check box is
        /// Selected (7). Count (8) is the bound for loops over every cell of a row.
        /// </summary>
        private enum eColumn : int
        {
            Id = 0,
            Power = 1,
            Mode = 2,
            Temperature = 3,
            FanSpeed = 4,
            Swing = 5,
            Description = 6,
            Selected = 7,
            Count = 8
        }

        /// <summary>
        /// Disposes the designer container, which owns the context menu, before the base control is
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WaveFormsEditor));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dataGridView1 = new DataGridViewEx();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuWavePlayBack = new System.Windows.Forms.ToolStripMenuItem();
            this.Column7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column8 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.bar1 = new DevComponents.DotNetBar.Bar();
            this.btnSingleCapture = new DevComponents.DotNetBar.ButtonItem();
            this.btnMultiCapture = new DevComponents.DotNetBar.ButtonItem();
            this.btnTestCommand = new DevComponents.DotNetBar.ButtonItem();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bar1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToOrderColumns = true;
            this.dataGridView1.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dataGridView1, "dataGridView1");
            this.dataGridView1.BackgroundColor = Color.White;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column7,
            this.Column2,
            this.Column3,
            this.Column4,
            this.Column5,
            this.Column6,
            this.Column8});
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.Khaki;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView1.DefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView1.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dataGridView1.Name = "dataGridView1";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.Khaki;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.ContextMenuStrip = this.contextMenuStrip1;
            this.dataGridView1.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this._Handle_DataGridView_CellMouseDown);
            this.dataGridView1.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this._Handle_DataGridView_CellValidating);
            this.dataGridView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this._Handle_DataGridView_KeyDown);
            // 
            // Column1
            // 
            this.Column1.ContextMenuStrip = this.contextMenuStrip1;
            resources.ApplyResources(this.Column1, "Column1");
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuRemove,
            this.mnuWavePlayBack});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this._Handle_ContextMenuStrip1_Opening);
            // 
            // mnuRemove
            // 
            this.mnuRemove.Name = "mnuRemove";
            resources.ApplyResources(this.mnuRemove, "mnuRemove");
            this.mnuRemove.Click += new System.EventHandler(this._Handle_MnuRemove_Click);
            // 
            // mnuWavePlayBack
            // 
            this.mnuWavePlayBack.Name = "mnuWavePlayBack";
            resources.ApplyResources(this.mnuWavePlayBack, "mnuWavePlayBack");
            this.mnuWavePlayBack.Click += new System.EventHandler(this._Handle_WavePlayBack_Click);
            // 
            // Column7
            // 
            this.Column7.ContextMenuStrip = this.contextMenuStrip1;
            resources.ApplyResources(this.Column7, "Column7");
            this.Column7.Name = "Column7";
            this.Column7.ReadOnly = true;
            // 
            // Column2
            // 
            this.Column2.ContextMenuStrip = this.contextMenuStrip1;
            resources.ApplyResources(this.Column2, "Column2");
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            // 
            // Column3
            // 
            this.Column3.ContextMenuStrip = this.contextMenuStrip1;
            resources.ApplyResources(this.Column3, "Column3");
            this.Column3.Name = "Column3";
            this.Column3.ReadOnly = true;
            // 
            // Column4
            // 
            this.Column4.ContextMenuStrip = this.contextMenuStrip1;
            resources.ApplyResources(this.Column4, "Column4");
            this.Column4.Name = "Column4";
            this.Column4.ReadOnly = true;
            // 
            // Column5
            // 
            this.Column5.ContextMenuStrip = this.contextMenuStrip1;
            resources.ApplyResources(this.Column5, "Column5");
            this.Column5.Name = "Column5";
            this.Column5.ReadOnly = true;
            // 
            // Column6
            // 
            this.Column6.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column6.ContextMenuStrip = this.contextMenuStrip1;
            resources.ApplyResources(this.Column6, "Column6");
            this.Column6.MaxInputLength = 150;
            this.Column6.Name = "Column6";
            // 
            // Column8
            // 
            this.Column8.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.Column8, "Column8");
            this.Column8.Name = "Column8";
            // 
            // bar1
            // 
            resources.ApplyResources(this.bar1, "bar1");
            this.bar1.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.btnSingleCapture,
            this.btnMultiCapture,
            this.btnTestCommand});
            this.bar1.Name = "bar1";
            this.bar1.Stretch = true;
            this.bar1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.bar1.TabStop = false;
            // 
            // btnSingleCapture
            // 
            this.btnSingleCapture.ImagePaddingHorizontal = 8;
            this.btnSingleCapture.Name = "btnSingleCapture";
            resources.ApplyResources(this.btnSingleCapture, "btnSingleCapture");
            this.btnSingleCapture.Click += new System.EventHandler(this._Handle_BtnSingleCapture_Click);
            // 
            // btnMultiCapture
            // 
            this.btnMultiCapture.ImagePaddingHorizontal = 8;
            this.btnMultiCapture.Name = "btnMultiCapture";
            resources.ApplyResources(this.btnMultiCapture, "btnMultiCapture");
            this.btnMultiCapture.Click += new System.EventHandler(this._Handle_BtnMultiCapture_Click);
            // 
            // btnTestCommand
            // 
            this.btnTestCommand.BeginGroup = true;
            this.btnTestCommand.ImagePaddingHorizontal = 8;
            this.btnTestCommand.Name = "btnTestCommand";
            resources.ApplyResources(this.btnTestCommand, "btnTestCommand");
            this.btnTestCommand.Click += new System.EventHandler(this._Handle_WavePlayBack_Click);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.bar1);
            this.Controls.Add(this.dataGridView1);
            this.Name = "WaveFormsEditor";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bar1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private System.ComponentModel.IContainer components;
        private DataGridViewEx dataGridView1;
        private System.Windows.Forms.ToolStripMenuItem mnuRemove;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem mnuWavePlayBack;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column7;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column3;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column4;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column5;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column6;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Column8;
        private DevComponents.DotNetBar.Bar bar1;
        private DevComponents.DotNetBar.ButtonItem btnSingleCapture;
        private DevComponents.DotNetBar.ButtonItem btnMultiCapture;
        private DevComponents.DotNetBar.ButtonItem btnTestCommand;

        /// <summary>
        /// The model whose WaveFormAdded and WaveFormRemoved events are subscribed. It is kept
        /// apart from m_context.CurrentModel so the handlers can be detached from the old model
        /// after the context has already switched to a new one.
        /// </summary>
        private IModel m_dataSource;
        private readonly IContext m_context;

        /// <summary>
        /// Maps a wave form to the first scenario found using it and feeds the Selected column. It
        /// is rebuilt on each project-mode context change, before the grid is refilled.
        /// </summary>
        private readonly Dictionary<WaveForm, Scenario> m_scenarioMap = new Dictionary<WaveForm, Scenario>();

        internal WaveFormsEditor(IContext context)
        {
            // Initialization
            this.InitializeComponent();
            // The designer setup runs before this check, so a null context is rejected only after
            // the child controls exist.
            Check.ValidateNotNullPrecondition(context);

            // Assign icons to menus
            mnuRemove.Image = IconHelper.ConvertIconToImage(Resx.Imgs.Remove, IconHelper.Sizes.Size16x16);
            mnuWavePlayBack.Image = IconHelper.ConvertIconToImage(Resx.Imgs.TestCommand, IconHelper.Sizes.Size16x16);

            // Assign bar icons
            btnSingleCapture.Image = IconHelper.ConvertIconToImage(Resx.Imgs.RemoteControl, IconHelper.Sizes.Size16x16);
            btnMultiCapture.Image = IconHelper.ConvertIconToImage(Resx.Imgs.remotecontrol2, IconHelper.Sizes.Size16x16);
            btnTestCommand.Image = IconHelper.ConvertIconToImage(Resx.Imgs.TestCommand, IconHelper.Sizes.Size16x16);

            // Setup event handlers            
            m_context = context;
            // Subscribing here means the pane stays empty until the context first raises Changed.
            m_context.Changed += _Handle_Context_Changed;
            AppSettings.Instance.LanguageChanged += _Handle_AppSettings_LanguageChanged;
            // Check-box toggles in the Selected column go through this handler, which can cancel
            // them.
            dataGridView1.ValidatingCheckBoxCell += _Handle_DataGridViewEx_ValidatingCheckBoxCell;
            dataGridView1.ApplyDefaultStyles();
        }

        /// <summary>
        /// Clears the grid first, so a null data source leaves it empty rather than showing rows
        /// from the previous model.
        /// </summary>
        private void _PopulateGrid()
        {
            dataGridView1.Rows.Clear();
            if (m_dataSource == null) { return; }
            foreach (WaveForm waveForm in m_dataSource.WaveForms) { 
                _AddRow(waveForm);
            }
        }

        /// <summary>
        /// Marshals onto the grid's thread when needed, then stores the wave form in the row's Tag
        /// so later lookups can find it by reference.
        /// </summary>
        private void _AddRow(WaveForm waveForm)
        {   
            if (dataGridView1.InvokeRequired)
            {       // Will be called on different thread
                dataGridView1.Invoke(new System.Action<WaveForm>(_AddRow), waveForm);
                return;
            }
            int index = dataGridView1.Rows.Add(_CreateCellValues(waveForm));
            dataGridView1.Rows[index].Tag = waveForm;
        }

        /// <summary>
        /// Builds one value per grid column. Id, Description and Selected are filled directly, and
        /// the tag columns come from the wave's search tags. Any column without a matching tag
        /// stays null, so its cell is blank; for example a wave whose only tag is Mode leaves Swing
        /// empty. Temperature shows a fixed invalid text or the value followed by the Celsius
        /// label.
        /// </summary>
        private object[] _CreateCellValues(WaveForm waveForm)
        {
            object[] cellValues = new object[dataGridView1.Columns.Count];
            cellValues[(int)eColumn.Id] = waveForm.Id;
            cellValues[(int)eColumn.Description] = waveForm.Description;
            cellValues[(int)eColumn.Selected] = m_scenarioMap.ContainsKey(waveForm);

            bool isOn = false;
            EnumTagValue enumTagVal;
            foreach (Tag tag in waveForm.SearchTags)
            {
                switch (tag.Type.Id)
                {
                    case eTagTypeId.Power:
                        isOn = true;
                        cellValues[(int)eColumn.Power] = tag.Value.ToString();
                        break;
                    case eTagTypeId.FanSpeed:
                        cellValues[(int)eColumn.FanSpeed] = tag.Value.ToString();
                        break;
                    case eTagTypeId.Mode:
                        cellValues[(int)eColumn.Mode] = tag.Value.ToString();
                        break;
                    case eTagTypeId.Swing:
                        cellValues[(int)eColumn.Swing] = tag.Value.ToString();
                        break;
                    case eTagTypeId.Temperature:
                        if (tag.Value.IsInvalid)
                        {
                            cellValues[(int)eColumn.Temperature] = Texts.txtTemperatureInvalidValue;
                        }
                        else
                        {
                            cellValues[(int)eColumn.Temperature] = tag.Value + " " + Texts.txtCelsiusUnitLabel;
                        }
                        break;
                }
                if (!isOn)
                {
                    enumTagVal = (EnumTagValue)TagTypeRepository.Instance[eTagTypeId.Power].CreateValue((int)ePowerState.On);
                    cellValues[(int)eColumn.Power] = enumTagVal.ToString();
                }
                else
                {
                    cellValues[(int)eColumn.FanSpeed] = k_nullCellValue;
                    cellValues[(int)eColumn.Temperature] = k_nullCellValue;
                    cellValues[(int)eColumn.Swing] = k_nullCellValue;
                    cellValues[(int)eColumn.Mode] = k_nullCellValue;
                }
            }
            return cellValues;
        }

        /// <summary>
        /// Both attach and detach do nothing when there is no data source, so they can be called on
        /// a context that has no model yet.
        /// </summary>
        private void _AttachEventHandlersToDataSource()
        {
            if (m_dataSource == null) { return; }
            m_dataSource.WaveFormAdded += _Handle_Model_WaveFormAdded;
            m_dataSource.WaveFormRemoved += _Handle_Model_WaveFormRemoved;
        }

        private void _DetachEventHandlersFromDataSource()
        {
            if (m_dataSource == null) { return; }
            m_dataSource.WaveFormAdded -= _Handle_Model_WaveFormAdded;
            m_dataSource.WaveFormRemoved -= _Handle_Model_WaveFormRemoved;
        } 

        /// <summary>
        /// Compares Tags by reference, scanning rows in order and returning the first match. The
        /// postcondition makes a wave with no row fail here rather than returning null to the
        /// caller.
        /// </summary>
        private DataGridViewRow _FindRow(WaveForm waveForm)
        {
            DataGridViewRow foundedRow = null;
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                if (row.Tag == waveForm)
                {
                    foundedRow = row;
                    break;
                }
            }
            Check.ValidateNotNullPostcondition(foundedRow);
            return foundedRow;
        }

        /// <summary>
        /// Shows or hides all five search-tag columns together, leaving Id, Description and
        /// Selected as they are.
        /// </summary>
        private void _ShowHideSearchTagColumns(bool value)
        {
            dataGridView1.Columns[(int)eColumn.Power].Visible = value;
            dataGridView1.Columns[(int)eColumn.Mode].Visible = value;
            dataGridView1.Columns[(int)eColumn.Temperature].Visible = value;
            dataGridView1.Columns[(int)eColumn.FanSpeed].Visible = value;
            dataGridView1.Columns[(int)eColumn.Swing].Visible = value;
        }

        private void _ShowHideSelectionColumn(bool value)
        {
            dataGridView1.Columns[(int)eColumn.Selected].Visible = value;
        }

        /// <summary>
        /// In database mode the answer comes from the current user's database policy for the
        /// model's brand database type. In project mode only standalone projects allow deletion.
        /// </summary>
        private bool _CanDeleteWaveForms()
        {
            // Can always delete in database mode (both individually and in batches)
            // Can always delete wave in Base Acquisition mode
            // Cannot delete wave in Remote Acquisiton mode
            bool canDelete;
            if (m_context.DatabaseMode)
            {
                DatabasePolicy policy = (DatabasePolicy)Membership.CurrentUser.GetPolicy(ePolicyId.Database);
                Model model = (Model)m_dataSource;
                canDelete = policy.CanDeleteWaves(model.Brand.DatabaseType);
            }
            else
            {   // Project mode
                canDelete = (m_context.CurrentProject.Type == eProjectType.Standalone);
            }
            return canDelete;
        }

        /// <summary>
        /// Separators are not counted, so a menu holding only separators counts as empty.
        /// </summary>
        private int _CountAvailableMenuItems()
        {
            int count = 0;
            foreach (ToolStripItem item in contextMenuStrip1.Items)
            {
                if (!(item is ToolStripSeparator) && item.Available)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// The list follows the order of the grid's SelectedRows collection, and each wave is read
        /// back from its row's Tag.
        /// </summary>
        private List<WaveForm> _GetSelectedWaves()
        {
            List<WaveForm> waveForms = new List<WaveForm>(dataGridView1.SelectedRows.Count);
            WaveForm waveForm;
            foreach (DataGridViewRow row in dataGridView1.SelectedRows)
            {
                waveForm = (WaveForm)row.Tag;
                waveForms.Add(waveForm);
            }
            return waveForms;
        }

        /// <summary>
        /// Asks once for the whole selection, using the wave id when one row is selected and the
        /// row count otherwise; answering anything but Yes deletes nothing. Rows are not removed
        /// here. Each wave is removed from the current model, and the model's WaveFormRemoved event
        /// removes the matching row.
        /// </summary>
        private void _DeleteSelectedRows()
        {
            // Prompt confirmation
            List<WaveForm> waveForms = _GetSelectedWaves();
            string txt;
            if (waveForms.Count == 1)
            {
                txt = string.Format(Texts.msgConfirmSingleWaveRemoval, waveForms[0].Id);
                if (MsgBox.PromptYesNo(txt) != DialogResult.Yes) { return; }
            }
            else
            {
                txt = string.Format(Texts.msgConfirmMultiWaveRemoval, waveForms.Count);
                if (MsgBox.PromptYesNo(txt) != DialogResult.Yes) { return; }
            }
            // Delete waves
            foreach (DataGridViewRow row in dataGridView1.SelectedRows)
            {
                WaveForm waveForm = (WaveForm)row.Tag;
                m_context.CurrentModel.RemoveWaveForm(waveForm);
            }
        }

        /// <summary>
        /// With no current model both capture buttons are disabled and the Description column's
        /// read-only state is left unchanged. Otherwise database mode follows the user's policy for
        /// the brand database type, and Series2 never allows multi capture. Project mode never
        /// allows multi capture and allows single capture and description editing only in base
        /// acquisition.
        /// </summary>
        private void _UpdateControls()
        {
            if (m_context.CurrentModel == null)
            {
                btnSingleCapture.Enabled = false;
                btnMultiCapture.Enabled = false;
                return;
            }
            DatabasePolicy policy = (DatabasePolicy)Membership.CurrentUser.GetPolicy(ePolicyId.Database);
            if (m_context.DatabaseMode)
            {
                Model model = (Model)m_context.CurrentModel;
                eDatabaseType dbType = model.Brand.DatabaseType;

                // single wave capture
                btnSingleCapture.Enabled = policy.CanAddSingleWave(dbType);

                // multi wave capture
                btnMultiCapture.Enabled = policy.CanAddMultiWaves(dbType) &&
                      (dbType != eDatabaseType.Series2);    // Series2 does not support multi wave capture

                // Set description read-only column of wave datagridview
                dataGridView1.Columns[(int)eColumn.Description].ReadOnly = !policy.CanModifyWaveDescription(dbType);
            }
            else
            {   // Project mode
                btnMultiCapture.Enabled = false;
                if (m_context.ProjectMode == eProjectMode.BaseAcquisition)
                {
                    btnSingleCapture.Enabled = true;
                    dataGridView1.Columns[(int)eColumn.Description].ReadOnly = false;
                }
                else 
                {    // Remote Acquisition
                    btnSingleCapture.Enabled = false;
                    dataGridView1.Columns[(int)eColumn.Description].ReadOnly = true;
                }
            }

            // If capture source is a file then disable multi capture button
            if (AppSettings.Instance.WaveCaptureSource == eWaveCaptureSource.File)
            {
                btnMultiCapture.Enabled = false;
            }
        }

        /// <summary>
        /// Raised before a wave's Selected box is ticked or cleared; a subscriber sets Cancel to
        /// reject the change.
        /// </summary>
        internal event EventHandler<CancelableEventArgs<WaveForm>> BindingWaveToScenario;
        internal event EventHandler<CancelableEventArgs<WaveForm>> UnbindingWaveFromScenario;

        /// <summary>
        /// Returns the Tag of the first entry in SelectedRows, so with several rows selected only
        /// one wave is reported, and null when nothing is selected.
        /// </summary>
        public override object SelectedItem
        {
            get
            {
                if (dataGridView1.SelectedRows.Count == 0)
                {
                    return null;
                }
                else
                {
                    return dataGridView1.SelectedRows[0].Tag;
                }
            }
        }

        /// <summary>
        /// Raises the binding event when the box is being ticked and the unbinding event when it is
        /// being cleared. The args' Cancel value is copied back so the grid keeps the old check
        /// state when a subscriber refuses. With no subscriber Cancel keeps its default value.
        /// </summary>
        private void _Handle_DataGridViewEx_ValidatingCheckBoxCell(object sender, ValidatingCheckBoxCellEventArgs e)
        {
            DataGridViewRow row = dataGridView1.Rows[e.RowIndex];
            WaveForm waveForm = (WaveForm)row.Tag;
            CancelableEventArgs<WaveForm> args = new CancelableEventArgs<WaveForm>(waveForm);
            if (e.NewValue)
            {
                if (BindingWaveToScenario != null)
                {
                    BindingWaveToScenario(this, args);
                }
            }
            else
            {
                if (UnbindingWaveFromScenario != null)
                {
                    UnbindingWaveFromScenario(this, args);
                }
            }
            e.Cancel = args.Cancel;
        }

        /// <summary>
        /// Rebuilds every row's values and copies columns 1 to Count - 2. With 8 cells that is
        /// columns 1 to 6, so the Id (0) and the Selected check box (7) keep their values while the
        /// tag texts and the description are rewritten.
        /// </summary>
        private void _Handle_AppSettings_LanguageChanged(object sender, System.EventArgs e)
        {
            // Update cells with new language-dependent strings
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                WaveForm waveForm = (WaveForm)row.Tag;
                object[] cellValues = _CreateCellValues(waveForm);
                for (int col = 1; col < row.Cells.Count - 1; col++)
                {
                    row.Cells[col].Value = cellValues[col];
                }
            }
        }

        /// <summary>
        /// Model events can arrive on another thread, so the handler re-invokes itself on the
        /// grid's thread before adding the row.
        /// </summary>
        private void _Handle_Model_WaveFormAdded(object sender, EventArgs<WaveForm> e)
        {
            if (dataGridView1.InvokeRequired)
            {   // Will be called on different thread
                dataGridView1.Invoke(new System.Action<object, EventArgs<WaveForm>>(_Handle_Model_WaveFormAdded), sender, e);
                return;
            }
            _AddRow(e.Value);
        }

        /// <summary>
        /// Relies on the row having been added earlier; _FindRow's postcondition fails otherwise.
        /// </summary>
        private void _Handle_Model_WaveFormRemoved(object sender, EventArgs<WaveForm> e)
        {
            DataGridViewRow row = _FindRow(e.Value);
            dataGridView1.Rows.Remove(row);
        }

        /// <summary>
        /// Column visibility and read-only state are set first. In database mode the Selected
        /// column is hidden, and Series2 models hide the search-tag columns. In project mode the
        /// scenario map is rebuilt and the check-box column appears only when the project uses
        /// scenarios.
        /// </summary>
        private void _Handle_Context_Changed(object sender, ContextChangedEventArgs e)
        {
            if (m_context.DatabaseMode)
            {
                dataGridView1.Columns[(int)eColumn.Description].ReadOnly = false;
                Model dataSrc = (Model)m_context.CurrentModel;
                if (dataSrc == null)
                {
                    _ShowHideSearchTagColumns(true);
                }
                else if (dataSrc.Brand.DatabaseType == eDatabaseType.Series2)
                {   // Search tags not feasible with Series 2
                    _ShowHideSearchTagColumns(false);
                }
                else
                {
                    _ShowHideSearchTagColumns(true);
                }
                _ShowHideSelectionColumn(false);
            }
            else
            {   // Project mode
                // Setup bidirectional waveform-scenario mapping
                m_scenarioMap.Clear();
                if (m_context.CurrentProject.UseScenarios)
                {
                    foreach (Scenario scenario in m_context.CurrentProject.Scenarios)
                    {
                        if (scenario.WaveForm != null)
                        {
                            // A wave used by several scenarios keeps the first scenario in project
                            // order; later ones are skipped rather than overwriting it.
                            if (!m_scenarioMap.ContainsKey(scenario.WaveForm))
                            {
                                m_scenarioMap.Add(scenario.WaveForm, scenario);
                            }
                        }
                    }
                }			
                
                _ShowHideSelectionColumn(m_context.CurrentProject.UseScenarios);

                if (m_context.CurrentProject.Type == eProjectType.Standalone)
                {
                    dataGridView1.Columns[(int)eColumn.Description].ReadOnly = false;
                    _ShowHideSearchTagColumns(false);
                }
                else
                {   // Remote acquisition project
                    dataGridView1.Columns[(int)eColumn.Description].ReadOnly = true;
                    // Assumes a remote-acquisition project always has a current model that is a
                    // Model, because the brand is read without a null check.
                    Model dataSrc = (Model)m_context.CurrentModel;
                    if (dataSrc.Brand.DatabaseType == eDatabaseType.Series2)
                    {   // Search tags not feasible with Series 2
                        _ShowHideSearchTagColumns(false);
                    }
                    else
                    {
                        _ShowHideSearchTagColumns(true);
                    }
                }
            }
            // Only model or project changes swap the data source and refill the grid. Detaching
            // before the reassignment stops the old model's events from reaching this pane, and
            // the refill runs after the scenario map above has been rebuilt so the Selected cells
            // are correct.
            if (e.ModelChanged || e.ProjectChanged)
            {
                if (m_context.CurrentModel.IsNull)
                {
                    m_ownerPane.HidePaneContent();
                }
                else
                {
                    m_ownerPane.ShowPaneContent();
                }
                _DetachEventHandlersFromDataSource();
                m_dataSource = m_context.CurrentModel;
                _AttachEventHandlersToDataSource();
                _PopulateGrid();
            }
            // Controls are updated before cell styles because _UpdateControls may change the
            // Description column's read-only flag, and the colours are chosen from that flag.
            _UpdateControls();
            _UpdateCellStyles();
        }

        private void _UpdateCellStyles()
        {
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                _UpdateCellStyles(row);
            }
        }

        /// <summary>
        /// Loops over all eColumn.Count cells and colours each one from its ReadOnly flag, which
        /// follows its column's read-only setting.
        /// </summary>
        private void _UpdateCellStyles(DataGridViewRow row)
        {
            for (int col = 0; col < (int)eColumn.Count; col++)
            {
                DataGridViewCell cell = row.Cells[col];
                if (cell.ReadOnly)
                {
                    cell.Style.BackColor = DataGridViewEx.ReadOnlyCellBackColor;
                    cell.Style.ForeColor = DataGridViewEx.ReadOnlyCellForeColor;
                }
                else
                {
                    cell.Style.BackColor = DataGridViewEx.CellBackColor;
                    cell.Style.ForeColor = DataGridViewEx.CellForeColor;
                }
            }
        }

        private void _Handle_DataGridView_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // A negative row index means the header is being validated, and there is no wave to
            // update.
            if (e.RowIndex < 0) { return; }     // Validation request after header double-click

            // Each validation of a Description cell writes the typed text straight into the
            // WaveForm, even when it has not changed.
            if (e.ColumnIndex == (int)eColumn.Description)
            {
                DataGridViewRow row = dataGridView1.Rows[e.RowIndex];
                WaveForm waveForm = (WaveForm)row.Tag;
                waveForm.Description = e.FormattedValue.ToString();
            }
        }

        private void _Handle_MnuRemove_Click(object sender, EventArgs e)
        {
            _DeleteSelectedRows();
        }

        /// <summary>
        /// Cancels when nothing is selected. Remove is shown only when deletion is allowed, and if
        /// that leaves no visible items the menu is not opened at all.
        /// </summary>
        private void _Handle_ContextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            if (dataGridView1.SelectedRows.Count == 0)
            {
                e.Cancel = true;
            }
            // Enable/disable items
            mnuRemove.Available = _CanDeleteWaveForms();

            // If there are no applicable menu items then do not show
            if (_CountAvailableMenuItems() == 0)
            {
                e.Cancel = true;
            }                      
        }

        private void _Handle_DataGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
			// A -1 index means a header was clicked, and headers have no row to select.
			if ((e.ColumnIndex == -1) || (e.RowIndex == -1)) { return; }	// Case of column sorting
			
            // Right-click selects the clicked row before the context menu opens, so its actions
            // apply to that row; rows already selected stay selected.
            if (e.Button == MouseButtons.Right)
            {
                dataGridView1.Rows[e.RowIndex].Selected = true;
            }
        }

        /// <summary>
        /// Shared by the context menu item and the toolbar button. Playback needs exactly one
        /// selected wave: nothing happens with none, and an info message is shown for more than
        /// one.
        /// </summary>
        private void _Handle_WavePlayBack_Click(object sender, EventArgs e)
        {
            List<WaveForm> selectedWaves = _GetSelectedWaves();
            if (selectedWaves.Count == 0)
            {
                return;
            }
            if (selectedWaves.Count > 1)
            {
                MsgBox.ShowInfo(Resx.Texts.msgTooManyCommandsSelected);
                return;
            }            
            WaveForm waveForm = selectedWaves[0];

            // Open playback window with command to play
            using (WavePlayBackDialog dlg = new WavePlayBackDialog())
            {
                // The dialog is shown only when playback has started; otherwise a warning is
                // shown, and the using block disposes the dialog either way.
                if (dlg.StartPlayBack(waveForm))
                {
                    dlg.ShowDialog();
                }
                else
                {
                    MsgBox.ShowWarning(Resx.Texts.msgWavePlayBackCannotStart);
                }
            }
        }

        private void _Handle_DataGridView_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete key removal uses the same permission check as the context menu, so it is
            // ignored where the Remove item would be hidden.
            if (e.KeyCode == Keys.Delete)
            {
                if (_CanDeleteWaveForms())
                {
                    _DeleteSelectedRows();
                }
            }
        }

        /// <summary>
        /// A file capture source uses the file wizard and any other source uses the live capture
        /// wizard, both built on the current model and run modally.
        /// </summary>
        private void _Handle_BtnSingleCapture_Click(object sender, EventArgs e)
        {
            WizardController ctrl;
            if (AppSettings.Instance.WaveCaptureSource == eWaveCaptureSource.File)
            {
                ctrl = new CaptureWaveFromFileWizController(m_context.CurrentModel);
            }
            else
            {
                ctrl = new CaptureWaveWizController(m_context.CurrentModel);
            }
            using (WizardForm wiz = new WizardForm(ctrl))
            {
                wiz.ShowDialog();
            }
        }

        /// <summary>
        /// The warning is always shown first. The precondition then requires a full Model, and when
        /// no capture groups remain the user is told so and no wizard opens.
        /// </summary>
        private void _Handle_BtnMultiCapture_Click(object sender, EventArgs e)
        {
            MsgBox.ShowWarning(Texts.msgMultiCaptureWarning);

            Check.ValidatePrecondition(m_context.CurrentModel is Model);
            Model model = (Model)m_context.CurrentModel;
            var multiCapGroups = MultiCaptureGroupsFactory.CreateMultiCaptureGroups(model);
            if (multiCapGroups.Count == 0)
            {
                MsgBox.ShowInfo(Resx.Texts.msgNoMoreWavesToCapture);
                return;
            }
            WizardController ctrl = new MultiCaptureWaveWizController(model, multiCapGroups);
            using (WizardForm wiz = new WizardForm(ctrl))
            {
                wiz.ShowDialog();
            }
        }

        /// <summary>
        /// Explicit IContainer members reject adding and removing components from outside; only the
        /// designer container's component list is exposed.
        /// </summary>
        void IContainer.Add(IComponent component)
        {
            throw new InvalidOperationException();
        }

        void IContainer.Add(IComponent component, string name)
        {
            throw new InvalidOperationException();
        }

        void IContainer.Remove(IComponent component)
        {
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Returns the components owned by the designer container created in InitializeComponent.
        /// </summary>
        ComponentCollection IContainer.Components
        {
            get
            {
                return components.Components;
            }
        }
	}
}
