/*
 * Keeps a grid of scenario rows in step with the project held by the shared context. A Changed
 * event that reports a project change swaps m_project, rebuilds the rows and shows or hides the
 * owner pane. Each row carries its Scenario in Tag, so the grid handlers and the move buttons act
 * on the entity directly. A move is handed to the Scenario itself, and then the rows are rebuilt.
 * During a rebuild, m_populating makes the grid's handlers return at once, and the selection and
 * buttons are set only when it ends.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Entities;
using CalraVia.IRSplit.Resx;
using CalraVia.IRSplit.UI.Common;
using CalraVia.IRSplit.UI.Common.Controls;

namespace CalraVia.IRSplit.Panes
{
    /// <summary>
    /// Lists the scenarios of the current project in index order with the wave bound to each.
    /// The description of a bound scenario can be edited and a scenario can be moved up, down, to
    /// the top or to the bottom. Binding itself happens in the waves list; the main window calls
    /// UpdateContent afterwards.
    /// </summary>
    internal class ScenariosEditor : PaneContent
    {
        #region Class Data

        /// <summary>
        /// m_project stays null until a Changed event with ProjectChanged arrives. m_populating is
        /// true only while UpdateContent rebuilds the rows.
        /// </summary>
        private readonly IContext m_context;
        private Project m_project;
        private Boolean m_populating;
        #endregion

        /// <summary>
        /// These values are cell positions and must follow the column order given to
        /// Columns.AddRange in InitializeComponent.
        /// </summary>
        private enum eColumn
        {
            Index = 0,
            WaveForm = 1,
            Description = 2
        }

        #region Constructors

        internal ScenariosEditor(IContext context)
        {
            Check.ValidateNotNullPrecondition(context);

            InitializeComponent();

            btnMoveTop.Image = IconHelper.ConvertIconToImage(Imgs.MoveTop, IconHelper.Sizes.Size16x16);
            btnMoveUp.Image = IconHelper.ConvertIconToImage(Imgs.MoveUp, IconHelper.Sizes.Size16x16);
            btnMoveDown.Image = IconHelper.ConvertIconToImage(Imgs.MoveDown, IconHelper.Sizes.Size16x16);
            btnMoveBottom.Image = IconHelper.ConvertIconToImage(Imgs.MoveBottom, IconHelper.Sizes.Size16x16);

            m_context = context;
            m_context.Changed += _Handle_Context_Changed;
            dataGridView1.ApplyDefaultStyles();
        }
        #endregion

        #region Internal Methods

        /// <summary>
        /// Rebuilds the rows from the project's scenarios, keeping the selected row.
        /// </summary>
        internal void UpdateContent()
        {
            // The selection is remembered by scenario Index, not by row, because the rows are
            // recreated. With no current row it falls back to index 0.
            Int32 selectedIndex = _SelectedScenario == null ? 0 : _SelectedScenario.Index;

            // Clearing and adding rows raises SelectionChanged and can raise CellValueChanged; the
            // flag makes both handlers return at once.
            m_populating = true;
            dataGridView1.Rows.Clear();

            if (m_project != null)
            {
                foreach (Scenario scenario in m_project.Scenarios.OrderBy(s => s.Index))
                {
                    // For example, a wave with Id 3 and description "Door" shows as "3 - Door".
                    String waveText = scenario.WaveForm == null
                        ? Texts.txtNotAssigned
                        : scenario.WaveForm.Id + " - " + scenario.WaveForm.Description;

                    // The values are passed in eColumn order.
                    Int32 rowIndex = dataGridView1.Rows.Add(scenario.Index, waveText, scenario.Description);
                    DataGridViewRow row = dataGridView1.Rows[rowIndex];
                    row.Tag = scenario;
                    // Only a bound scenario keeps its description: shrinking clears the others.
                    row.Cells[(int)eColumn.Description].ReadOnly = (scenario.WaveForm == null);
                }

                // If no row has that Index, the current cell is left as the grid set it.
                _SelectScenario(selectedIndex);
            }

            m_populating = false;
            // This is needed because the SelectionChanged handler skipped its own update during
            // the rebuild.
            _UpdateButtons();
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// This returns the Scenario of the current row, or null when there is none.
        /// </summary>
        public override Object SelectedItem
        {
            get { return _SelectedScenario; }
        }
        #endregion

        #region Private Methods

        private Scenario _SelectedScenario
        {
            get
            {
                if (dataGridView1.CurrentRow == null)
                    return null;

                // Every row gets a Scenario in Tag in UpdateContent, and users cannot add rows, so
                // the cast holds.
                return (Scenario)dataGridView1.CurrentRow.Tag;
            }
        }

        private void _SelectScenario(Int32 index)
        {
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                if (((Scenario)row.Tag).Index == index)
                {
                    dataGridView1.CurrentCell = row.Cells[(int)eColumn.Index];
                    return;
                }
            }
        }

        private void _UpdateButtons()
        {
            Scenario scenario = _SelectedScenario;
            // This is the same rule _Move checks, so a disabled button and a guarded move agree.
            Boolean canMove = (scenario != null && scenario.WaveForm != null);

            btnMoveTop.Enabled = canMove;
            btnMoveUp.Enabled = canMove;
            btnMoveDown.Enabled = canMove;
            btnMoveBottom.Enabled = canMove;
        }

        /// <summary>
        /// The project packs the bound scenarios after a move, so the moved wave is looked up
        /// again to keep it selected.
        /// </summary>
        private void _Move(Action<Scenario> move)
        {
            Scenario scenario = _SelectedScenario;
            if (scenario == null || scenario.WaveForm == null)
                return;

            WaveForm waveForm = scenario.WaveForm;
            move(scenario);

            // The wave is matched by reference. If no scenario holds it any more, the old Scenario
            // object's Index is used instead.
            Scenario moved = m_project.Scenarios.FirstOrDefault(s => ReferenceEquals(s.WaveForm, waveForm));
            if (moved != null)
            {
                scenario = moved;
            }

            // UpdateContent first restores the old selection; the next line then moves it to the
            // scenario's new index.
            UpdateContent();
            _SelectScenario(scenario.Index);
        }
        #endregion

        #region EventHandlers

        private void _Handle_Context_Changed(Object sender, ContextChangedEventArgs e)
        {
            // Edits that leave the project unchanged do not touch this pane.
            if (!e.ProjectChanged)
                return;

            m_project = m_context.CurrentProject;
            UpdateContent();

            // The pane is hidden when no project is open and shown again once one is.
            if (m_project == null)
            {
                m_ownerPane.HidePaneContent();
            }
            else
            {
                m_ownerPane.ShowPaneContent();
            }
        }

        private void _Handle_DataGridView_CellValueChanged(Object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex is -1 for the header row; only Description cells map back to the entity.
            if (m_populating || e.RowIndex < 0 || e.ColumnIndex != (int)eColumn.Description)
                return;

            DataGridViewRow row = dataGridView1.Rows[e.RowIndex];
            var scenario = (Scenario)row.Tag;
            // A cleared cell holds null, which is stored as an empty string.
            scenario.Description = (String)row.Cells[e.ColumnIndex].Value ?? String.Empty;
        }

        private void _Handle_DataGridView_SelectionChanged(Object sender, EventArgs e)
        {
            // UpdateContent updates the buttons itself once it has finished.
            if (m_populating)
                return;

            _UpdateButtons();
            _RaiseSelectionChangedEvent();
        }

        /// <summary>
        /// Each move button passes the matching Scenario method to _Move.
        /// </summary>
        private void _Handle_BtnMoveTop_Click(Object sender, EventArgs e)
        {
            _Move(s => s.MoveTop());
        }

        private void _Handle_BtnMoveUp_Click(Object sender, EventArgs e)
        {
            _Move(s => s.MoveUp());
        }

        private void _Handle_BtnMoveDown_Click(Object sender, EventArgs e)
        {
            _Move(s => s.MoveDown());
        }

        private void _Handle_BtnMoveBottom_Click(Object sender, EventArgs e)
        {
            _Move(s => s.MoveBottom());
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// EditOnEnter starts editing as soon as a Description cell is entered, and MaxInputLength
        /// caps descriptions at 150 characters. NotSortable columns keep the index order that
        /// UpdateContent builds.
        /// </summary>
        private void InitializeComponent()
        {
            dataGridView1 = new DataGridViewEx();
            colIndex = new DataGridViewTextBoxColumn();
            colWaveForm = new DataGridViewTextBoxColumn();
            colDescription = new DataGridViewTextBoxColumn();
            toolStrip1 = new ToolStrip();
            btnMoveTop = new ToolStripButton();
            btnMoveUp = new ToolStripButton();
            btnMoveDown = new ToolStripButton();
            btnMoveBottom = new ToolStripButton();
            ((ISupportInitialize)(dataGridView1)).BeginInit();
            toolStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // dataGridView1
            // 
            dataGridView1.AllowUserToAddRows = false;
            dataGridView1.AllowUserToDeleteRows = false;
            dataGridView1.AllowUserToResizeRows = false;
            dataGridView1.BackgroundColor = Color.White;
            dataGridView1.Columns.AddRange(new DataGridViewColumn[] {
                colIndex,
                colWaveForm,
                colDescription});
            dataGridView1.Dock = DockStyle.Fill;
            dataGridView1.EditMode = DataGridViewEditMode.EditOnEnter;
            dataGridView1.MultiSelect = false;
            dataGridView1.Name = "dataGridView1";
            dataGridView1.RowHeadersVisible = false;
            dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridView1.TabIndex = 0;
            dataGridView1.CellValueChanged += _Handle_DataGridView_CellValueChanged;
            dataGridView1.SelectionChanged += _Handle_DataGridView_SelectionChanged;
            // 
            // colIndex
            // 
            colIndex.HeaderText = "#";
            colIndex.Name = "colIndex";
            colIndex.ReadOnly = true;
            colIndex.SortMode = DataGridViewColumnSortMode.NotSortable;
            colIndex.Width = 30;
            // 
            // colWaveForm
            // 
            colWaveForm.HeaderText = "Wave";
            colWaveForm.Name = "colWaveForm";
            colWaveForm.ReadOnly = true;
            colWaveForm.SortMode = DataGridViewColumnSortMode.NotSortable;
            colWaveForm.Width = 160;
            // 
            // colDescription
            // 
            colDescription.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colDescription.HeaderText = "Description";
            colDescription.MaxInputLength = 150;
            colDescription.Name = "colDescription";
            colDescription.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // toolStrip1
            // 
            toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            toolStrip1.Items.AddRange(new ToolStripItem[] {
                btnMoveTop,
                btnMoveUp,
                btnMoveDown,
                btnMoveBottom});
            toolStrip1.Name = "toolStrip1";
            toolStrip1.TabIndex = 1;
            // 
            // btnMoveTop
            // 
            btnMoveTop.Name = "btnMoveTop";
            btnMoveTop.Text = "Move to top";
            btnMoveTop.Click += _Handle_BtnMoveTop_Click;
            // 
            // btnMoveUp
            // 
            btnMoveUp.Name = "btnMoveUp";
            btnMoveUp.Text = "Move up";
            btnMoveUp.Click += _Handle_BtnMoveUp_Click;
            // 
            // btnMoveDown
            // 
            btnMoveDown.Name = "btnMoveDown";
            btnMoveDown.Text = "Move down";
            btnMoveDown.Click += _Handle_BtnMoveDown_Click;
            // 
            // btnMoveBottom
            // 
            btnMoveBottom.Name = "btnMoveBottom";
            btnMoveBottom.Text = "Move to bottom";
            btnMoveBottom.Click += _Handle_BtnMoveBottom_Click;
            // 
            // ScenariosEditor
            // 
            Controls.Add(dataGridView1);
            Controls.Add(toolStrip1);
            Name = "ScenariosEditor";
            Size = new Size(400, 300);
            ((ISupportInitialize)(dataGridView1)).EndInit();
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        private DataGridViewEx dataGridView1;
        private DataGridViewTextBoxColumn colIndex;
        private DataGridViewTextBoxColumn colWaveForm;
        private DataGridViewTextBoxColumn colDescription;
        private ToolStrip toolStrip1;
        private ToolStripButton btnMoveTop;
        private ToolStripButton btnMoveUp;
        private ToolStripButton btnMoveDown;
        private ToolStripButton btnMoveBottom;
    }
}
