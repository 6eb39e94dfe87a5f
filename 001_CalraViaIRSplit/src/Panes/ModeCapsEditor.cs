/*
 * Shows the current model's mode capabilities in a grid, one row per capability, and writes the
 * user's edits back to the matching ModeCapability kept in each row's Tag. Context changes decide
 * whether the user may edit, subscribe the editor to the new model's ModeCapabilitiesChanged
 * event, rebuild the grid and show or hide the pane. Before a checkbox or combo change is
 * accepted, validation handlers check that at least one mode stays enabled, that at least one fan
 * speed stays supported and that the lowest temperature stays below the highest. Row state is kept
 * in step by _UpdateReadOnlyState followed by _UpdateCellStyle, which reads the ReadOnly flags the
 * first one sets.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CalraVia.IRSplit;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Common.Patterns;
using CalraVia.IRSplit.Core;
using CalraVia.IRSplit.Core.Security;
using CalraVia.IRSplit.Entities;
using CalraVia.IRSplit.Resx;
using CalraVia.IRSplit.UI.Common.Controls;
using CalraVia.IRSplit.UI.Common.Forms;

namespace CalraVia.IRSplit.Panes {
    internal class ModeCapsEditor : PaneContent {
        #region Class Data
        /// <summary>
        /// Source of the current model, mode flags and change notifications; subscribed to in the
        /// constructor.
        /// </summary>
        private readonly IContext m_context;
        /// <summary>
        /// The model whose ModeCapabilitiesChanged event is wired to this editor; swapped only when
        /// the context reports a model change, so at most one model is subscribed at a time.
        /// </summary>
        private IModel m_dataSource;

        /// <summary>
        /// True only in database mode when the current user's database policy allows modifying mode
        /// caps for the model's brand; recomputed on every context change and used to grey out
        /// setpoint combo text.
        /// </summary>
        private bool m_canModifyModeCaps;
        #endregion

        #region Constructors
        /// <summary>
        /// Wires the context and language events after the designer has built the grid, so handlers
        /// that fire later always find dataGridView1 in place.
        /// </summary>
        internal ModeCapsEditor(IContext context) {
            Check.ValidateNotNullPrecondition(context);

            InitializeComponent();

            m_context = context;
            m_context.Changed += _Handle_Context_Changed;
            Singleton<AppSettings>.Instance.LanguageChanged += _Handle_AppSettings_LanguageChanged;
            dataGridView1.ApplyDefaultStyles();
        }
        #endregion

        #region Utils
        /// <summary>
        /// Runs on a thread-pool thread, queued by the combo validation handler; the argument is an
        /// object array holding the ModeCapability and then the decimal value.
        /// </summary>
        private void _SetLowestTemperatureAsync(object data) {
            object[] args = (object[])data;
            var modeCap = (ModeCapability)args[0];
            var value = (decimal)args[1];

            modeCap.LowestTemperature = value;
        }

        private void _SetHighestTemperatureAsync(object data) {
            var args = (object[])data;
            var modeCap = (ModeCapability)args[0];
            var value = (decimal)args[1];

            modeCap.HighestTemperature = value;
        }

        /// <summary>
        /// Paints a row from the ReadOnly flags already set on its cells, so call it after
        /// _UpdateReadOnlyState. Read-only cells get the read-only colours, with flat greyed
        /// checkboxes and hidden combo buttons; the Mode cell keeps normal text on a read-only
        /// background; editable cells get normal colours and standard controls.
        /// </summary>
        private void _UpdateCellStyle(DataGridViewRow row) {
            foreach (DataGridViewCell cell in row.Cells) {
                if (cell.ReadOnly) {
                    if (cell.ColumnIndex != (int)eColumn.Mode) {
                        cell.Style.ForeColor = DataGridViewEx.ReadOnlyCellForeColor;
                        cell.Style.SelectionForeColor = DataGridViewEx.ReadOnlyCellForeColor;
                        cell.Style.BackColor = DataGridViewEx.ReadOnlyCellBackColor;
                        cell.Style.SelectionBackColor = DataGridViewEx.ReadOnlyCellBackColor;

                        if (cell is DataGridViewCheckBoxCell) {
                            var checkBox = cell as DataGridViewCheckBoxCell;
                            checkBox.FlatStyle = FlatStyle.Flat;
                            checkBox.Style.ForeColor = DataGridViewEx.DisabledCheckBoxCellForeColor;
                            checkBox.Style.SelectionForeColor = DataGridViewEx.DisabledCheckBoxCellForeColor;
                        }
                    } else {
                        cell.Style.ForeColor = DataGridViewEx.CellForeColor;
                        cell.Style.SelectionForeColor = DataGridViewEx.CellForeColor;
                        cell.Style.BackColor = DataGridViewEx.ReadOnlyCellBackColor;
                        cell.Style.SelectionBackColor = DataGridViewEx.ReadOnlyCellBackColor;
                    }

                    if (cell is DataGridViewComboBoxCell) {
                        DataGridViewComboBoxCell comboBoxCell = cell as DataGridViewComboBoxCell;
                        comboBoxCell.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;

                        var modeCap = (ModeCapability)row.Tag;
                        // A read-only combo in a row whose setpoint is available can only be
                        // read-only because the user lacks permission, so its text is greyed as
                        // well.
                        if (modeCap.TemperatureSetpointAvailable && (!m_canModifyModeCaps)) {
                            cell.Style.ForeColor = DataGridViewEx.ReadOnlyCellForeColor;
                            cell.Style.SelectionForeColor = DataGridViewEx.ReadOnlyCellForeColor;
                        }
                    }
                } else {
                    if (cell is DataGridViewComboBoxCell) {
                        DataGridViewComboBoxCell comboBoxCell = cell as DataGridViewComboBoxCell;
                        comboBoxCell.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;
                    }

                    if (cell is DataGridViewCheckBoxCell) {
                        var checkBox = cell as DataGridViewCheckBoxCell;
                        checkBox.FlatStyle = FlatStyle.Standard;
                    }

                    cell.Style.BackColor = DataGridViewEx.CellBackColor;
                    cell.Style.SelectionBackColor = DataGridViewEx.SelectedCellBackColor;
                    cell.Style.ForeColor = DataGridViewEx.CellForeColor;
                    cell.Style.SelectionForeColor = DataGridViewEx.SelectedCellForeColor;
                }
            }
        }

        /// <summary>
        /// The Mode cell is always read-only. A disabled row locks every cell to the right of the
        /// Enabled checkbox but leaves the checkbox itself editable so the mode can be turned back
        /// on. An enabled row first unlocks those cells, then locks the half-degree and both
        /// temperature cells again when no setpoint is available.
        /// </summary>
        private void _UpdateReadOnlyState(DataGridViewRow row) {
            row.Cells[(int)eColumn.Mode].ReadOnly = true;

            var modeCap = (ModeCapability)row.Tag;

            if (modeCap.IsEnabled == false) {
                _DisableAllCellsAfter(eColumn.Enabled, row);
                return;
            }

            _EnableAllCellsAfter(eColumn.Enabled, row);
            row.Cells[(int)eColumn.HighestTemperature].ReadOnly = !modeCap.TemperatureSetpointAvailable;
            row.Cells[(int)eColumn.LowestTemperature].ReadOnly = !modeCap.TemperatureSetpointAvailable;
            row.Cells[(int)eColumn.HalfDegree].ReadOnly = !modeCap.TemperatureSetpointAvailable;
        }

        /// <summary>
        /// Fills a temperature column with one decimal item per whole degree from the tag type's
        /// minimum to its maximum inclusive; with a minimum of 16 and a maximum of 30 that is 15
        /// items, and a minimum above the maximum leaves the list empty.
        /// </summary>
        private void _UpdateTemperatureComboItems(DataGridViewComboBoxColumn colunn) {
            colunn.Items.Clear();
            colunn.DefaultCellStyle.NullValue = 0;
            // Cell values and items are decimals, matching the ModeCapability temperature
            // properties (Mono's combo cell maps no ValueMember/DisplayMember).

            var tagType = (NumericTagType)Singleton<TagTypeRepository>.Instance[eTagTypeId.Temperature];

            // Items and cell values are both decimal, so a cell value must equal one of these
            // items exactly to be displayed.
            for (decimal i = tagType.MinValue; i <= tagType.MaxValue; i++) {
                colunn.Items.Add(i);
            }
        }

        /// <summary>
        /// The pane is shown only when a current model exists and the context is in database mode
        /// or advanced project mode; every other case hides it.
        /// </summary>
        private void _ShowHideContent() {
            if (m_context.DatabaseMode) {
                if (m_context.CurrentModel.IsNull) {
                    m_ownerPane.HidePaneContent();
                } else {
                    m_ownerPane.ShowPaneContent();
                }
            } else if (m_context.ProjectMode == eProjectMode.Advanced) {
                if (m_context.CurrentModel.IsNull) {
                    m_ownerPane.HidePaneContent();
                } else {
                    m_ownerPane.ShowPaneContent();
                }
            } else {
                m_ownerPane.HidePaneContent();
            }
        }

        /// <summary>
        /// Slot positions follow eColumn: 7 is slow speed, 8 medium, 9 high and 10 silent, even
        /// though they are assigned out of order here. The array is sized to the grid's column
        /// count, so the designer's twelve columns must match these indexes.
        /// </summary>
        private object[] _CreateCellValues(ModeCapability modeCap) {
            object[] values = new object[dataGridView1.Columns.Count];
            values[0] = modeCap.LocalizedText;
            values[1] = modeCap.IsEnabled;
            values[2] = modeCap.TemperatureSetpointAvailable;
            values[3] = modeCap.HalfDegree;
            values[4] = modeCap.LowestTemperature;
            values[5] = modeCap.HighestTemperature;
            values[6] = modeCap.FanAutoAvailable;
            values[9] = modeCap.FanHighSpeedAvailable;
            values[10] = modeCap.FanSilentAvailable;
            values[7] = modeCap.FanSlowSpeedAvailable;
            values[8] = modeCap.FanMediumAvailable;
            values[11] = modeCap.SwingAvailable;


            return values;
        }

        /// <summary>
        /// Rebuilds every row from scratch; triggered by context changes and by the model's
        /// ModeCapabilitiesChanged event.
        /// </summary>
        private void _PopulateGrid() {
            // When called off the grid's owning thread, re-runs itself on that thread through
            // Invoke and returns, so rows are only touched there.
            if (dataGridView1.InvokeRequired) {
                dataGridView1.Invoke(new Action(_PopulateGrid));
                return;
            }

            // Rows are cleared before the null check, so a missing data source leaves an empty
            // grid rather than stale rows.
            dataGridView1.Rows.Clear();

            if (m_dataSource == null) {
                return;
            }

            // Combo items are rebuilt before rows are added, so the temperature values placed in
            // new cells find matching items.
            _UpdateTemperatureComboItems((DataGridViewComboBoxColumn)dataGridView1.Columns[(int)eColumn.HighestTemperature]);
            _UpdateTemperatureComboItems((DataGridViewComboBoxColumn)dataGridView1.Columns[(int)eColumn.LowestTemperature]);

            bool showInvalidCaps;

            // Disabled capabilities are listed only for users who may modify them in database
            // mode; in any other case only enabled ones appear.
            if (m_context.DatabaseMode) {
                var model = (Model)m_context.CurrentModel;
                var policy = (DatabasePolicy)Membership.CurrentUser.GetPolicy(ePolicyId.Database);
                showInvalidCaps = policy.CanModifyModeCaps(model.Brand.DatabaseType);
            } else {
                showInvalidCaps = false;
            }

            foreach (ModeCapability modeCap in m_dataSource.ModeCapabilities) {
                // Deprecated capabilities are never shown and are also left out of the
                // enabled-mode count during validation.
                if (modeCap.IsDeprecated) {
                    continue;
                }

                if (modeCap.IsEnabled || showInvalidCaps) {
                    int rowIndex = dataGridView1.Rows.Add(_CreateCellValues(modeCap));
                    DataGridViewRow row = dataGridView1.Rows[rowIndex];
                    // The Tag is assigned only after Rows.Add has filled the cells, which is why
                    // the value-changed handler skips rows without a Tag.
                    row.Tag = modeCap;
                    _UpdateReadOnlyState(row);
                    _UpdateCellStyle(row);
                }
            }
        }

        /// <summary>
        /// Sets ReadOnly on every cell to the right of the given column; for Enabled (1) that is
        /// cells 2 to 11.
        /// </summary>
        private void _DisableAllCellsAfter(eColumn column, DataGridViewRow row) {
            int start = (int)column;
            start++;

            for (int i = start; i < row.Cells.Count; i++) {
                row.Cells[i].ReadOnly = true;
            }
        }

        /// <summary>
        /// Counterpart of _DisableAllCellsAfter, clearing ReadOnly on the same range of cells.
        /// </summary>
        private void _EnableAllCellsAfter(eColumn column, DataGridViewRow row) {
            int start = (int)column;
            start++;

            for (int i = start; i < row.Cells.Count; i++) {
                row.Cells[i].ReadOnly = false;
            }
        }
        #endregion

        #region EventHandlers
        /// <summary>
        /// Only the Mode text is refreshed, from each row's tagged capability; other cells hold no
        /// localized text.
        /// </summary>
        private void _Handle_AppSettings_LanguageChanged(object sender, EventArgs e) {
            foreach (DataGridViewRow row in dataGridView1.Rows) {
                var modeCap = (ModeCapability)row.Tag;
                row.Cells[(int)eColumn.Mode].Value = modeCap.LocalizedText;
            }
        }

        /// <summary>
        /// Permission is reset to false first, so project mode or a missing model always leaves the
        /// whole grid read-only.
        /// </summary>
        private void _Handle_Context_Changed(object sender, ContextChangedEventArgs e) {
            IModel model = m_context.CurrentModel;

            m_canModifyModeCaps = false;

            if (m_context.DatabaseMode && (model != null)) {
                var m = (Model)model;
                var policy = (DatabasePolicy)Membership.CurrentUser.GetPolicy(ePolicyId.Database);
                m_canModifyModeCaps = policy.CanModifyModeCaps(m.Brand.DatabaseType);
            }

            dataGridView1.ReadOnly = (!m_canModifyModeCaps);

            // Resubscribes only when the model really changed, removing the handler from the old
            // model first so it is never attached twice.
            if (e.ModelChanged && (m_dataSource != m_context.CurrentModel)) {
                if (m_dataSource != null) {
                    m_dataSource.ModeCapabilitiesChanged -= _Handle_Model_ModeCapabilitiesChanged;
                }

                m_dataSource = m_context.CurrentModel;

                if (m_dataSource != null) {
                    m_dataSource.ModeCapabilitiesChanged += _Handle_Model_ModeCapabilitiesChanged;
                }
            }

            // The grid is rebuilt on every context change, even when the model is unchanged,
            // because permission changes alter which rows are shown.
            _PopulateGrid();
            _ShowHideContent();
        }

        private void _Handle_Model_ModeCapabilitiesChanged(object sender, EventArgs e) {
            _PopulateGrid();
        }

        /// <summary>
        /// Copies an edited cell value into the tagged ModeCapability, choosing the property by the
        /// column index cast to eColumn.
        /// </summary>
        private void _Handle_DataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e) {
            // Negative indexes come from header cells, which have no ModeCapability; a row being
            // added (Mono raises the event while Rows.Add fills it) has no Tag yet.
            if (e.ColumnIndex < 0 || e.RowIndex < 0 || dataGridView1.Rows[e.RowIndex].Tag == null) {
                return;
            }

            DataGridViewRow row = dataGridView1.Rows[e.RowIndex];
            DataGridViewCell cell = row.Cells[e.ColumnIndex];
            var modeCap = (ModeCapability)row.Tag;

            var col = (eColumn)e.ColumnIndex;
            switch (col) {
                // Enabled and setpoint availability gate other cells in the row, so these two
                // cases also recompute read-only state and styling.
                case eColumn.Enabled:
                    modeCap.IsEnabled = Convert.ToBoolean(cell.Value);
                    _UpdateReadOnlyState(row);
                    _UpdateCellStyle(row);
                    break;
                case eColumn.TemperatureSetPointAvailable:
                    modeCap.TemperatureSetpointAvailable = Convert.ToBoolean(cell.Value);
                    _UpdateReadOnlyState(row);
                    _UpdateCellStyle(row);
                    break;
                case eColumn.HalfDegree:
                    modeCap.HalfDegree = Convert.ToBoolean(cell.Value);
                    break;
                case eColumn.FanAutoAvailable:
                    modeCap.FanAutoAvailable = Convert.ToBoolean(cell.Value);
                    break;
                case eColumn.FanMediumAvailable:
                    modeCap.FanMediumAvailable = Convert.ToBoolean(cell.Value);
                    break;
                case eColumn.FanHighAvailable:
                    modeCap.FanHighSpeedAvailable = Convert.ToBoolean(cell.Value);
                    break;
                case eColumn.FanSilentAvailable:
                    modeCap.FanSilentAvailable = Convert.ToBoolean(cell.Value);
                    break;
                case eColumn.FanSlowAvailable:
                    modeCap.FanSlowSpeedAvailable = Convert.ToBoolean(cell.Value);
                    break;
                case eColumn.SwingAvailable:
                    modeCap.SwingAvailable = Convert.ToBoolean(cell.Value);
                    break;
                case eColumn.LowestTemperature:
                    modeCap.LowestTemperature = Convert.ToDecimal(cell.Value);
                    break;
                case eColumn.HighestTemperature:
                    modeCap.HighestTemperature = Convert.ToDecimal(cell.Value);
                    break;
            }
        }

        /// <summary>
        /// Runs before a combo selection is committed; setting Cancel keeps the old value. With a
        /// lowest temperature of 18, choosing 18 as the highest is rejected and 19 is accepted.
        /// </summary>
        private void _HandleDataGridView_ValidatingComboBoxSelectedValue(object sender, ValidatingComboBoxSelectedItemEventArgs e) {
            if (e.ColumnIndex < 0 || e.RowIndex < 0) {
                return;
            }

            DataGridViewRow row = dataGridView1.Rows[e.RowIndex];
            var modeCap = (ModeCapability)row.Tag;
            DataGridViewCell cell = row.Cells[e.ColumnIndex];

            var column = (eColumn)e.ColumnIndex;
            switch (column) {
                case eColumn.HighestTemperature:
                    // No item: the vetoed choice was rolled back to an editor that showed none.
                    if (e.SelectedItem == null) {
                        return;
                    }
                    var value = Convert.ToDecimal(e.SelectedItem);

                    if (value <= modeCap.LowestTemperature) {
                        e.Cancel = true;
                        MsgBox.ShowWarning(Texts.msgHighTempMustBeGreaterThanLowTemp);
                        return;
                    }

                    // The model update is queued to the thread pool, so it runs after this handler
                    // has returned rather than during validation.
                    ThreadPool.QueueUserWorkItem(_SetHighestTemperatureAsync, new object[] { modeCap, value });
                    break;
                case eColumn.LowestTemperature:
                    if (e.SelectedItem == null) {
                        return;
                    }
                    var value2 = Convert.ToDecimal(e.SelectedItem);

                    if (value2 >= modeCap.HighestTemperature) {
                        e.Cancel = true;
                        MsgBox.ShowWarning(Texts.msgLowTempMustBeLowerThanHighTemp);
                        return;
                    }

                    ThreadPool.QueueUserWorkItem(_SetLowestTemperatureAsync, new object[] { modeCap, value2 });
                    break;
            }
        }

        /// <summary>
        /// Runs before a checkbox change is committed and cancels it when the change would leave no
        /// fan speed or no enabled mode.
        /// </summary>
        private void _Handle_DataGridView_ValidatingCheckBoxCell(object sender, ValidatingCheckBoxCellEventArgs e) {
            if (e.ColumnIndex < 0 || e.RowIndex < 0) {
                return;
            }

            DataGridViewRow row = dataGridView1.Rows[e.RowIndex];
            var modeCap = (ModeCapability)row.Tag;

            var col = (eColumn)e.ColumnIndex;
            // Unchecking a fan column removes that speed from this list; the check at the end then
            // cancels when none would remain, for example when Auto is the only supported speed
            // and is being unchecked.
            List<eFanSpeed> fanSpeeds = modeCap.GetSupportedFanSpeeds();

            switch (col) {
                case eColumn.FanAutoAvailable:
                    if (!e.NewValue) {
                        fanSpeeds.Remove(eFanSpeed.Auto);
                    }

                    break;
                case eColumn.FanHighAvailable:
                    if (!e.NewValue) {
                        fanSpeeds.Remove(eFanSpeed.High);
                    }

                    break;
                case eColumn.FanMediumAvailable:
                    if (!e.NewValue) {
                        fanSpeeds.Remove(eFanSpeed.Medium);
                    }

                    break;
                case eColumn.FanSilentAvailable:
                    if (!e.NewValue) {
                        fanSpeeds.Remove(eFanSpeed.Silent);
                    }

                    break;
                case eColumn.FanSlowAvailable:
                    if (!e.NewValue) {
                        fanSpeeds.Remove(eFanSpeed.Low);
                    }

                    break;
                case eColumn.Enabled:
                    if (!e.NewValue) {
                        // Counts enabled, non-deprecated capabilities including this row, so a
                        // count of one means this row is the last enabled mode.
                        int count = m_dataSource.ModeCapabilities.Count(mc => (mc.IsEnabled && (!mc.IsDeprecated)));

                        if (count <= 1) {
                            MsgBox.ShowWarning(Texts.msgAtLeastOneModeCapabilityMustBeEnabled);
                            e.Cancel = true;
                        }
                    }
                    break;
            }

            // This check runs for every column, not only fan columns, so any checkbox change is
            // cancelled while the supported fan speed list is empty; both warnings can appear for
            // one click.
            if (fanSpeeds.Count == 0) {
                MsgBox.ShowWarning(Texts.msgAtLeastOneFanModeMustBeEnabled);
                e.Cancel = true;
            }
        }
        #endregion

        #region Framework's Generated Code
        /// <summary>
        /// Column indexes in the order the designer adds the columns (Column1, Column3, Column2,
        /// Column11, Column8, Column9, Column4, Column5, Column12, Column6, Column7, Column10);
        /// handlers cast ColumnIndex to this enum, so both must keep the same order.
        /// </summary>
        private enum eColumn {
            Mode = 0,
            Enabled = 1,
            TemperatureSetPointAvailable = 2,
            HalfDegree = 3,
            LowestTemperature = 4,
            HighestTemperature = 5,
            FanAutoAvailable = 6,
            FanSlowAvailable = 7,
            FanMediumAvailable = 8,
            FanHighAvailable = 9,
            FanSilentAvailable = 10,
            SwingAvailable = 11
        }

        private IContainer components;
        private DataGridViewEx dataGridView1;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewCheckBoxColumn Column3;
        private DataGridViewCheckBoxColumn Column2;
        private DataGridViewCheckBoxColumn Column11;
        private DataGridViewComboBoxColumn Column8;
        private DataGridViewComboBoxColumn Column9;
        private DataGridViewCheckBoxColumn Column4;
        private DataGridViewCheckBoxColumn Column5;
        private DataGridViewCheckBoxColumn Column12;
        private DataGridViewCheckBoxColumn Column6;
        private DataGridViewCheckBoxColumn Column7;
        private DataGridViewCheckBoxColumn Column10;

        /// <summary>
        /// Disposes the designer's component container when disposing, then defers to the base
        /// class.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the grid with twelve columns, a fixed row set (no user add, delete or resize),
        /// edit on enter and single-cell selection, and wires the value-changed and both validation
        /// handlers; captions and layout come from the resources.
        /// </summary>
        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ModeCapsEditor));
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            this.dataGridView1 = new DataGridViewEx();
            this.Column1 = new DataGridViewTextBoxColumn();
            this.Column3 = new DataGridViewCheckBoxColumn();
            this.Column2 = new DataGridViewCheckBoxColumn();
            this.Column11 = new DataGridViewCheckBoxColumn();
            this.Column8 = new DataGridViewComboBoxColumn();
            this.Column9 = new DataGridViewComboBoxColumn();
            this.Column4 = new DataGridViewCheckBoxColumn();
            this.Column5 = new DataGridViewCheckBoxColumn();
            this.Column12 = new DataGridViewCheckBoxColumn();
            this.Column6 = new DataGridViewCheckBoxColumn();
            this.Column7 = new DataGridViewCheckBoxColumn();
            this.Column10 = new DataGridViewCheckBoxColumn();
            ((ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.BackgroundColor = Color.White;
            resources.ApplyResources(this.dataGridView1, "dataGridView1");
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] {
                this.Column1,
                this.Column3,
                this.Column2,
                this.Column11,
                this.Column8,
                this.Column9,
                this.Column4,
                this.Column5,
                this.Column12,
                this.Column6,
                this.Column7,
                this.Column10});
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = SystemColors.Window;
            dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = Color.Khaki;
            dataGridViewCellStyle1.SelectionForeColor = Color.Black;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.False;
            this.dataGridView1.DefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView1.EditMode = DataGridViewEditMode.EditOnEnter;
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = SystemColors.Control;
            dataGridViewCellStyle2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = Color.Khaki;
            dataGridViewCellStyle2.SelectionForeColor = Color.Black;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.True;
            this.dataGridView1.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dataGridView1.SelectionMode = DataGridViewSelectionMode.CellSelect;
            this.dataGridView1.CellValueChanged += new DataGridViewCellEventHandler(this._Handle_DataGridView_CellValueChanged);
            this.dataGridView1.ValidatingCheckBoxCell += new EventHandler<ValidatingCheckBoxCellEventArgs>(this._Handle_DataGridView_ValidatingCheckBoxCell);
            this.dataGridView1.ValidatingComboBoxSelectedValue += new EventHandler<ValidatingComboBoxSelectedItemEventArgs>(this._HandleDataGridView_ValidatingComboBoxSelectedValue);
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle3.BackColor = Color.White;
            dataGridViewCellStyle3.ForeColor = Color.Black;
            dataGridViewCellStyle3.SelectionBackColor = Color.White;
            dataGridViewCellStyle3.SelectionForeColor = Color.Black;
            this.Column1.DefaultCellStyle = dataGridViewCellStyle3;
            this.Column1.FillWeight = 150F;
            resources.ApplyResources(this.Column1, "Column1");
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // Column3
            // 
            this.Column3.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.Column3, "Column3");
            this.Column3.Name = "Column3";
            // 
            // Column2
            // 
            this.Column2.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.Column2, "Column2");
            this.Column2.Name = "Column2";
            // 
            // Column11
            // 
            this.Column11.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.Column11, "Column11");
            this.Column11.Name = "Column11";
            // 
            // Column8
            // 
            this.Column8.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.Column8, "Column8");
            this.Column8.Name = "Column8";
            // 
            // Column9
            // 
            this.Column9.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.Column9, "Column9");
            this.Column9.Name = "Column9";
            // 
            // Column4
            // 
            this.Column4.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.Column4, "Column4");
            this.Column4.Name = "Column4";
            // 
            // Column5
            // 
            this.Column5.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.Column5, "Column5");
            this.Column5.Name = "Column5";
            // 
            // Column12
            // 
            this.Column12.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.Column12, "Column12");
            this.Column12.Name = "Column12";
            // 
            // Column6
            // 
            this.Column6.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.Column6, "Column6");
            this.Column6.Name = "Column6";
            // 
            // Column7
            // 
            this.Column7.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.Column7, "Column7");
            this.Column7.Name = "Column7";
            // 
            // Column10
            // 
            this.Column10.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.Column10, "Column10");
            this.Column10.Name = "Column10";
            // 
            // ModeCapsEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.dataGridView1);
            this.Name = "ModeCapsEditor";
            ((ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
