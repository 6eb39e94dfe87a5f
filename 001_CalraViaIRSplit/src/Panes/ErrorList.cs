/*
 * Shows the validation errors and warnings of the current project, or of the current model when no
 * project is set, in a read-only two-column grid (icon, description). When the context changes,
 * the pane moves its event subscriptions from the old project and model to the new ones, rebuilds
 * the grid and shows or hides itself. Scenario, waveform, mode-capability and language changes
 * also rebuild the grid. Each rebuild runs a fresh validator and raises ErrorsChanged with its
 * full error list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CalraVia.IRSplit.Common;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Common.Patterns;
using CalraVia.IRSplit.Core;
using CalraVia.IRSplit.Core.Validators;
using CalraVia.IRSplit.Entities;
using CalraVia.IRSplit.Resx;
using CalraVia.IRSplit.UI.Common.Controls;

namespace CalraVia.IRSplit.Panes
{
  /// <summary>
  /// Lista degli errori presenti nel progetto corrente o nel ComBox-Remote aperto
  /// </summary>
  internal class ErrorList : PaneContent
  {
    #region Fields
    private IContainer components = null;
    private DataGridViewEx dataGridView1;
    private DataGridViewImageColumn Column4;
    private DataGridViewTextBoxColumn Column2;

    /// <summary>
    /// Riferimento alla classe che incapsula lo stato dell'applicazione
    /// </summary>
    readonly IContext m_context = null;

    /// <summary>
    /// Riferimento al progetto corrente aperto
    /// </summary>
    Project m_project = null;

    /// <summary>
    /// Riferimento al modello corrente aperto
    /// </summary>
    IModel m_model = null;
    #endregion

    #region Costruttore
    /// <summary>
    /// The context subscription is made before InitializeComponent, so the grid stays empty until
    /// the first context or language change triggers _PopulateGrid.
    /// </summary>
    internal ErrorList(IContext context)
    {
      Check.ValidateNotNullPrecondition(context);

      m_context = context;
      m_context.Changed += _Handle_Context_Changed;
      
      this.InitializeComponent();

      Singleton<AppSettings>.Instance.LanguageChanged += _Handle_AppSettings_LanguageChanged;

      //Assegno gli stili standard del DataGridView.
      dataGridView1.ApplyDefaultStyles();
    } 
    #endregion

    #region Designer
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(ErrorList));
      DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
      DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
      DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
      DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
      this.dataGridView1 = new DataGridViewEx();
      this.Column4 = new DataGridViewImageColumn();
      this.Column2 = new DataGridViewTextBoxColumn();
      ((ISupportInitialize)(this.dataGridView1)).BeginInit();
      this.SuspendLayout();
      // 
      // dataGridView1
      // 
      this.dataGridView1.AccessibleDescription = null;
      this.dataGridView1.AccessibleName = null;
      this.dataGridView1.AllowUserToAddRows = false;
      this.dataGridView1.AllowUserToDeleteRows = false;
      this.dataGridView1.AllowUserToResizeRows = false;
      resources.ApplyResources(this.dataGridView1, "dataGridView1");
      this.dataGridView1.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
      this.dataGridView1.BackgroundColor = Color.White;
      this.dataGridView1.BackgroundImage = null;
      this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
      this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] {
            this.Column4,
            this.Column2});
      dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle3.BackColor = Color.White;
      dataGridViewCellStyle3.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      dataGridViewCellStyle3.ForeColor = SystemColors.ControlText;
      dataGridViewCellStyle3.SelectionBackColor = Color.White;
      dataGridViewCellStyle3.SelectionForeColor = Color.Black;
      dataGridViewCellStyle3.WrapMode = DataGridViewTriState.False;
      this.dataGridView1.DefaultCellStyle = dataGridViewCellStyle3;
      this.dataGridView1.EditMode = DataGridViewEditMode.EditOnEnter;
      this.dataGridView1.Font = null;
      this.dataGridView1.Name = "dataGridView1";
      this.dataGridView1.ReadOnly = true;
      dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle4.BackColor = SystemColors.Control;
      dataGridViewCellStyle4.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      dataGridViewCellStyle4.ForeColor = SystemColors.WindowText;
      dataGridViewCellStyle4.SelectionBackColor = Color.Khaki;
      dataGridViewCellStyle4.SelectionForeColor = Color.Black;
      dataGridViewCellStyle4.WrapMode = DataGridViewTriState.True;
      this.dataGridView1.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
      this.dataGridView1.RowHeadersVisible = false;
      this.dataGridView1.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
      this.dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
      // 
      // Column4
      // 
      this.Column4.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
      dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
      dataGridViewCellStyle1.NullValue = resources.GetObject("dataGridViewCellStyle1.NullValue");
      dataGridViewCellStyle1.SelectionBackColor = Color.White;
      dataGridViewCellStyle1.SelectionForeColor = Color.White;
      this.Column4.DefaultCellStyle = dataGridViewCellStyle1;
      resources.ApplyResources(this.Column4, "Column4");
      this.Column4.Name = "Column4";
      this.Column4.ReadOnly = true;
      this.Column4.Resizable = DataGridViewTriState.False;
      // 
      // Column2
      // 
      this.Column2.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
      dataGridViewCellStyle2.WrapMode = DataGridViewTriState.True;
      this.Column2.DefaultCellStyle = dataGridViewCellStyle2;
      resources.ApplyResources(this.Column2, "Column2");
      this.Column2.MaxInputLength = 150;
      this.Column2.Name = "Column2";
      this.Column2.ReadOnly = true;
      this.Column2.SortMode = DataGridViewColumnSortMode.NotSortable;
      // 
      // ErrorList
      // 
      this.AccessibleDescription = null;
      this.AccessibleName = null;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = AutoScaleMode.Font;
      this.BackgroundImage = null;
      this.Controls.Add(this.dataGridView1);
      this.Font = null;
      this.Name = "ErrorList";
      ((ISupportInitialize)(this.dataGridView1)).EndInit();
      this.ResumeLayout(false);
    }
    #endregion

    #region Gestori eventi
    /// <summary>
    /// Rebuilds every row so that the resource text and validator descriptions are read again after
    /// a language change.
    /// </summary>
    private void _Handle_AppSettings_LanguageChanged(object sender, EventArgs e)
    {
      _PopulateGrid();
    }

    #endregion

    #region Metodi privati
    /// <summary>
    /// Must run on the same m_project and m_model references that a later _DeatchEventHandlers call
    /// will see; otherwise handlers stay attached to objects that are no longer current.
    /// </summary>
    private void _AttachEventHandlers()
    {
      if (m_project != null)
      {
        m_project.ScenariosChanged += _Handle_Project_ScenariosChanged;
      }
      if (m_model != null)
      {
        m_model.WaveFormAdded += _Handle_Model_WaveFormAdded;
        m_model.WaveFormRemoved += _Handle_Model_WaveFormRemoved;
				m_model.ModeCapabilitiesChanged += _Handle_Model_ModeCapabilitiesChanged;
      }
    }

    private void _DeatchEventHandlers()
    {
      if (m_project != null)
      {
        m_project.ScenariosChanged -= _Handle_Project_ScenariosChanged;
      }
      if (m_model != null)
      {
        m_model.WaveFormAdded -= _Handle_Model_WaveFormAdded;
        m_model.WaveFormRemoved -= _Handle_Model_WaveFormRemoved;
				m_model.ModeCapabilitiesChanged -= _Handle_Model_ModeCapabilitiesChanged;
      }
    }

    /// <summary>
    /// Visibility depends only on the current model: a project with no model still hides the pane.
    /// </summary>
    private void _ShowHidePaneContent()
    {
      if (m_context.CurrentModel.IsNull)
      {
        m_ownerPane.HidePaneContent();
      }
      else
      {
        m_ownerPane.ShowPaneContent();
      }
    }

    /// <summary>
    /// Re-enters itself on the grid's UI thread when called from another thread, because the model
    /// and project events may fire elsewhere.
    /// </summary>
    private void _PopulateGrid()
    {
      if (dataGridView1.InvokeRequired)
      {
        dataGridView1.Invoke(new Action(_PopulateGrid));
        return;
      }

      dataGridView1.Rows.Clear();
      Validator validator = null;

      // The project takes precedence: with both a project and a model set, only the project
      // validator runs.
      if (m_project != null)
      {
        validator = Validator.CreateProjectValidator(m_project);
      }
      else if(m_model != null)
      {
        validator = Validator.CreateModelValidator(m_model);
      }

      if (validator != null)
      {
        validator.Validate();

        // An empty error list produces one informational row instead of an empty grid.
        if (validator.ErrorList.Count == 0)
        {
          dataGridView1.Rows.Add(Imgs.info_16x16, Texts.msgEverythingIsOK);
        }
        else
        {
          // Critical errors are listed before warnings. Errors at any other level appear in no row
          // but are still passed to ErrorsChanged.
          foreach (Error error in validator.ErrorList.Where(e => e.Level == eErrorLevel.Critical))
          {
            _AddErrorToGrid(error);
          }
          foreach (Error warning in validator.ErrorList.Where(e => e.Level == eErrorLevel.Warning))
          {
            _AddErrorToGrid(warning);
          }
        }

        // Raised only when a validator exists. With no project and no model, the grid is cleared
        // and no event fires.
        _RaiseErrorsChanged(validator.ErrorList);
      }
    }

    private void _AddErrorToGrid(Error error)
    {
      Image image = _GetErrorImage(error.Level);
      // The row's Tag keeps the Error object, so a selected row can be mapped back to its source
      // error.
      int rowIndex = dataGridView1.Rows.Add(image, error.Description);
      DataGridViewRow row = dataGridView1.Rows[rowIndex];
      row.Tag = error;
    }

    /// <summary>
    /// Every level other than Critical gets the warning icon.
    /// </summary>
    private Image _GetErrorImage(eErrorLevel level)
    {
      if (level == eErrorLevel.Critical)
      {
        return Imgs.error_16x16;
      }
      else
      {
        return Imgs.warning_16x16;
      }
    }

    #region Eventi
    private void _RaiseErrorsChanged(ReadOnlyCollection<Error> errorList)
    {
      if (m_errorsChanged != null)
      {
        m_errorsChanged(this, new EventArgs<ReadOnlyCollection<Error>>(errorList));
      }
    }
    #endregion 
    #endregion

    #region Gestori eventi
    private void _Handle_Context_Changed(object sender, ContextChangedEventArgs e)
    {
      // While importing, the stored references and subscriptions stay as they were until a later
      // context change.
      if (m_context.IsImporting)
      {
        //Ignoro questo evento durante l'importazione di un articolo da archivio
        return;
      }

      // The old handlers are detached before the references are replaced; reversing this order
      // would leave subscriptions on the previous objects. Only the parts flagged as changed are
      // replaced.
      _DeatchEventHandlers();
      if (e.ModelChanged)
      {
        m_model = m_context.CurrentModel;
      }
      if (e.ProjectChanged)
      {
        m_project = m_context.CurrentProject;
      }
      _AttachEventHandlers();

      _PopulateGrid();
      _ShowHidePaneContent();
    }

    private void _Handle_Project_ScenariosChanged(object sender, EventArgs e)
    {
      _PopulateGrid();
    }

    private void _Handle_Model_WaveFormRemoved(object sender, EventArgs<WaveForm> e)
    {
      _PopulateGrid();
    }

    private void _Handle_Model_WaveFormAdded(object sender, EventArgs<WaveForm> e)
    {
      _PopulateGrid();
    }

		private void _Handle_Model_ModeCapabilitiesChanged(object sender, EventArgs e)
		{
			_PopulateGrid();
		}
    #endregion


    #region Eventi
    /// <summary>
    /// The explicit add and remove accessors store handlers in this field, which
    /// _RaiseErrorsChanged checks for null before invoking.
    /// </summary>
    private EventHandler<EventArgs<ReadOnlyCollection<Error>>> m_errorsChanged;
    /// <summary>
    /// Evento scatenato quando cambia la lista degli errori
    /// </summary>
    public event EventHandler<EventArgs<ReadOnlyCollection<Error>>> ErrorsChanged
    {
      add
      {
        m_errorsChanged += value;
      }
      remove
      {
        m_errorsChanged -= value;
      }
    }
    #endregion
  }
}
