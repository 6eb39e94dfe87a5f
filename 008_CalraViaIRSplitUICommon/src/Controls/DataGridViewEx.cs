using System;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;

namespace CalraVia.IRSplit.UI.Common.Controls
{
  /// <summary>
  /// Event Arguments class for combobox editing
  /// </summary>
  public class ValidatingComboBoxSelectedItemEventArgs : System.ComponentModel.CancelEventArgs
  {
    /// <summary>
    /// Selected Value
    /// </summary>
    private readonly Object m_selectedItem;
    /// <summary>
    /// XMLRow index
    /// </summary>
    private readonly int m_rowIndex;
    /// <summary>
    /// XMLRow column Index
    /// </summary>
    private readonly int m_columnIndex;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="selectedItem">new combo selected item</param>
    /// <param name="rowIndex">row index</param>
    /// <param name="columnIndex">column index</param>
    internal ValidatingComboBoxSelectedItemEventArgs(Object selectedItem, int rowIndex, int columnIndex)
    {
      // Selected item proposed by the combo box; setting Cancel makes the grid restore the
      // previous index.
      m_selectedItem = selectedItem;
      m_rowIndex = rowIndex;
      m_columnIndex = columnIndex;
    }

    /// <summary>
    /// Selected Value
    /// </summary>
    public Object SelectedItem
    {
      get { return m_selectedItem; }
    }
    /// <summary>
    /// XMLRow index
    /// </summary>
    public int RowIndex
    {
      get { return m_rowIndex; }
    }
    /// <summary>
    /// XMLRow column Index
    /// </summary>
    public int ColumnIndex
    {
      get { return m_columnIndex; }
    }
  }

  /// <summary>
  /// Event Arguments class for checkbox editing
  /// </summary>
  public class ValidatingCheckBoxCellEventArgs : System.ComponentModel.CancelEventArgs
  {
    /// <summary>
    /// NEw value
    /// </summary>
    private readonly bool m_newValue;
    /// <summary>
    /// XMLRow index
    /// </summary>
    private readonly int m_rowIndex;
    /// <summary>
    /// XMLRow column Index
    /// </summary>
    private readonly int m_columnIndex;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="newValue">new check state</param>
    /// <param name="rowIndex">row index</param>
    /// <param name="columnIndex">column index</param>
    internal ValidatingCheckBoxCellEventArgs(bool newValue, int rowIndex, int columnIndex)
    {
      // Check state after the click; when the handler cancels, the grid puts back the opposite
      // value.
      m_newValue = newValue;
      m_rowIndex = rowIndex;
      m_columnIndex = columnIndex;
    }

    /// <summary>
    /// New value
    /// </summary>
    public bool NewValue
    {
      get { return m_newValue; }
    }
    /// <summary>
    /// XMLRow index
    /// </summary>
    public int RowIndex
    {
      get { return m_rowIndex; }
    }
    /// <summary>
    /// XMLRow column Index
    /// </summary>
    public int ColumnIndex
    {
      get { return m_columnIndex; }
    }
  }

  /// <summary>
  /// Class that Extends the standard controls.DataGridView to intercept
  /// the mouse events of clicking the combobox item and checkboxes
  /// </summary>
  public class DataGridViewEx : DataGridView
  {
    #region PrivateAttributes
    /// <summary>
    /// Column Header background color
    /// </summary>
    private static readonly Color ms_columnHeaderBackColor = Color.FromArgb(215, 216, 217);
    /// <summary>
    /// Cell background color
    /// </summary>
    private static readonly Color ms_cellBackColor = Color.FromArgb(220, 220, 220);
    /// <summary>
    /// Selected Cell background color
    /// </summary>
    private static readonly Color ms_selectedCellBackColor = Color.FromArgb(234, 234, 234);
    /// <summary>
    /// Readonly Cell text color
    /// </summary>
    private static readonly Color ms_readOnlyCellForeColor = Color.FromArgb(245, 245, 245);
    /// <summary>
    /// Readonly Cell background color
    /// </summary>
    private static readonly Color ms_readOnlyCellBackColor = Color.FromArgb(171, 171, 171);
    /// <summary>
    /// Disabled Checkbox cell text color
    /// </summary>
    private static readonly Color ms_disabledCheckBoxCellForeColor = Color.FromArgb(74, 74, 74);
    /// <summary>
    /// ComboBox Editing Control
    /// </summary>
    private DataGridViewComboBoxEditingControl m_comboBox = null;
    #endregion

    #region Events
    /// <summary>
    /// Event fired when mouse left click the combobox drop down item
    /// </summary>
    public event EventHandler<ValidatingComboBoxSelectedItemEventArgs> ValidatingComboBoxSelectedValue;
    /// <summary>
    /// Event fired when mouse left click the checkbox
    /// </summary>
    public event EventHandler<ValidatingCheckBoxCellEventArgs> ValidatingCheckBoxCell;
    #endregion

    #region Contructors

    /// <summary>
    /// Default constructor
    /// </summary>
    public DataGridViewEx()
    {
      InitializeComponent();
      // Styles are applied at construction, so designer settings applied later can still override
      // them.
      ApplyDefaultStyles();
    }
    #endregion

    #region Protected Methods

    /// <summary>
    /// Event fired when showing the object editing control
    /// </summary>
    /// <param name="e">Event Params</param>
    protected override void OnEditingControlShowing(DataGridViewEditingControlShowingEventArgs e)
    {
      // The base call comes first so EditingControlShowing subscribers see the control before this
      // hook wires it.
      base.OnEditingControlShowing(e);

      //If the control editing is based on combobox then attach the events and
      //store the combobox selected index to restore it if user inserts a not enabled item
      if (e.Control is DataGridViewComboBoxEditingControl)
      {
        // The grid reuses or replaces its editing control, so the handler is detached from the
        // previous one to avoid firing twice or on a stale control.
        if( m_comboBox != null )
        {
          m_comboBox.SelectedIndexChanged -= _Handle_ComboBox_SelectedIndexChanged;
        }
        m_comboBox = e.Control as DataGridViewComboBoxEditingControl;
        m_comboBox.SelectedIndexChanged += _Handle_ComboBox_SelectedIndexChanged;
        // The index at edit start is kept in Tag so a vetoed choice can be rolled back to it.
        m_comboBox.Tag = (Int32)m_comboBox.SelectedIndex;
      }
    }

    /// <summary>
    /// Event fired when cell is double clicked
    /// Manage the mouse event over the checkbox for enabled/readonly getting
    /// ignored from overridden cell value
    /// </summary>
    /// <param name="e">Event Params</param>
    protected override void OnCellContentDoubleClick(DataGridViewCellEventArgs e)
    {
      base.OnCellContentDoubleClick(e);
      // Double clicks toggle the check box too, so they go through the same veto logic as single
      // clicks.
      _ManageCellContentClick(e);
    }

    /// <summary>
    /// Event fired when cell is clicked
    /// Manage the mouse event over the checkbox for enabled/readonly getting
    /// ignored from overridden cell value
    /// </summary>
    /// <param name="e">Event Params</param>
    protected override void OnCellContentClick(DataGridViewCellEventArgs e)
    {
      base.OnCellContentClick(e);
      _ManageCellContentClick(e);
    }

    /// <summary>
    /// Manage the mouse event over the checkbox for enabled/readonly getting
    /// ignored from overridden cell value
    /// </summary>
    /// <param name="e">Event Params</param>
    private void _ManageCellContentClick(DataGridViewCellEventArgs e)
    {
      // Negative indexes are header clicks and carry no cell.
      if (e.ColumnIndex > -1 && e.RowIndex > -1)
      {
        DataGridViewCell cell = this[e.ColumnIndex, e.RowIndex];
        // Read-only check box cells are not validated or committed here.
        if ((cell is DataGridViewCheckBoxCell) && (!cell.ReadOnly))
        {
          DataGridViewCheckBoxCell cbc = (DataGridViewCheckBoxCell)cell;
          // EditingCellFormattedValue already holds the toggled state, so jitem is the new value.
          bool jitem = Convert.ToBoolean(cbc.EditingCellFormattedValue);
          bool cancel = false;
          if (ValidatingCheckBoxCell != null)
          {
            ValidatingCheckBoxCellEventArgs cancelEventArgs = new ValidatingCheckBoxCellEventArgs(jitem, cell.RowIndex, cell.ColumnIndex);
            ValidatingCheckBoxCell(this, cancelEventArgs);
            // With no subscribers cancel stays false and the value is always committed.
            cancel = cancelEventArgs.Cancel;
          }
          if (cancel)
          {
            //Restore the old item because the new one is not selectable
            cbc.EditingCellFormattedValue = !jitem;
          }
          else
          {
            // Writing Value commits the toggle at once instead of waiting for the cell to lose
            // focus.
            cbc.Value = jitem;
          }
        }
      }
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// Return the column Header background color
    /// </summary>
    public static Color ColumnHeaderBackColor
    {
      get { return ms_columnHeaderBackColor; }
    }
    /// <summary>
    /// Return the Cell background color
    /// </summary>
    public static Color CellBackColor
    {
      get { return ms_cellBackColor; }
    }
    /// <summary>
    /// Return the Selected Cell background color
    /// </summary>
    public static Color SelectedCellBackColor
    {
      get { return ms_selectedCellBackColor; }
    }

    /// <summary>
    /// Return the ReadOnly Cell text color
    /// </summary>
    public static Color ReadOnlyCellForeColor
    {
      get { return ms_readOnlyCellForeColor; }
    }
    /// <summary>
    /// Return the ReadOnly Cell background color
    /// </summary>
    public static Color ReadOnlyCellBackColor
    {
      get { return ms_readOnlyCellBackColor; }
    }
    /// <summary>
    /// Return the Cell text color
    /// </summary>
    public static Color CellForeColor
    {
      get { return Color.Black; }
    }
    /// <summary>
    /// Return the Selected Cell text color
    /// </summary>
    public static Color SelectedCellForeColor
    {
      get { return Color.Black; }
    }
    /// <summary>
    /// Return the Disabled Checkbox Cell text color
    /// </summary>
    public static Color DisabledCheckBoxCellForeColor
    {
      get { return ms_disabledCheckBoxCellForeColor; }
    }

    /// <summary>
    /// Applies default style
    /// </summary>
    public void ApplyDefaultStyles()
    {
      ColumnHeadersDefaultCellStyle.BackColor = ColumnHeaderBackColor;
      DefaultCellStyle.BackColor = CellBackColor;
      DefaultCellStyle.SelectionBackColor = SelectedCellBackColor;
      // Grid line color is fixed here and not exposed as a static property like the others.
      GridColor = Color.FromArgb(130, 130, 130);
    }
    #endregion

    #region Private Methods

    /// <summary>
    /// Event fired when combobox indes is changed
    /// </summary>
    /// <param name="sender">ComboBox Control</param>
    /// <param name="e">Event Params</param>
    private void _Handle_ComboBox_SelectedIndexChanged(Object sender, EventArgs e)
    {
      // Sender is always the stored editing control, because only that control is subscribed.
      DataGridViewComboBoxEditingControl cbHandle = (DataGridViewComboBoxEditingControl)sender;

      bool cancel = false;
      if (ValidatingComboBoxSelectedValue != null)
      {
        // CurrentCell gives the position, since the editing control belongs to the cell being
        // edited.
        ValidatingComboBoxSelectedItemEventArgs cancelEventArgs = new ValidatingComboBoxSelectedItemEventArgs(cbHandle.SelectedItem, CurrentCell.RowIndex, CurrentCell.ColumnIndex);
        ValidatingComboBoxSelectedValue(this, cancelEventArgs);
        cancel = cancelEventArgs.Cancel;
      }
      if (cancel)
      {
        //Restore the old item because the new one is not selectable
        int oldSelIndex = (int)cbHandle.Tag;
        // Setting SelectedIndex raises SelectedIndexChanged again; the restored item is validated
        // once more and, if accepted, committed.
        cbHandle.SelectedIndex = oldSelIndex;
      }
      else
      {
        // Accepted index becomes the new rollback point before the edit is committed to the cell.
        cbHandle.Tag = (Int32)cbHandle.SelectedIndex;
        CommitEdit(DataGridViewDataErrorContexts.Commit);
      }
    }
    #endregion

    #region InitializeComponent

    private void InitializeComponent()
    {
      ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
      this.SuspendLayout();
      //
      // DataGridViewEx
      //
      this.EnableHeadersVisualStyles = false;
      ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion
  }
}
