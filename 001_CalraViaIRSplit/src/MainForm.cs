/*
 * Runs the application's main window, which switches between a database-browsing mode and a
 * project-editing mode and rearranges its editor panes to match. Every mode change goes through
 * the nested Context. A caller opens an edit with BeginEdit, sets the mode, model, project or
 * importing flag, and closes it with EndEdit, which raises Changed once if anything differs from
 * the snapshot. MainForm handles Changed by moving the dirty-state subscription to the new
 * project, enabling or disabling project commands, and offering to save the replaced project. It
 * then asks the nested LayoutManager to load the matching panes into the LayoutControl sites. Menu
 * and toolbar handlers create, open, save, compile and download projects, update firmware, pick
 * the serial port and switch language; a change of text direction restarts the program.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using CalraVia.GUI.CommonComponents.Misc;
using CalraVia.IRSplit.Common;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Common.Patterns;
using CalraVia.IRSplit.Common.Types;
using CalraVia.IRSplit.Compiling;
using CalraVia.IRSplit.Core;
using CalraVia.IRSplit.Core.FwUpdate;
using CalraVia.IRSplit.Core.Globalization;
using CalraVia.IRSplit.Core.Validators;
using CalraVia.IRSplit.Dialogs;
using CalraVia.IRSplit.Entities;
using CalraVia.IRSplit.IO.Ports;
using CalraVia.IRSplit.Panes;
using CalraVia.IRSplit.UI.Common;
using CalraVia.IRSplit.UI.Common.Controls;
using CalraVia.IRSplit.UI.Common.Forms;
using CalraVia.IRSplit.UI.Common.Globalization;
using CalraVia.IRSplit.UI.Common.Themes;

namespace CalraVia.IRSplit
{
   /// <summary>
   /// The window starts maximized and fully transparent. Its first visible state is built in
   /// _Handle_Form_Load. After that it reacts to Context.Changed, pane events, menu clicks and
   /// settings events, and it reaches the panes only through the context and the layout manager.
   /// </summary>
   internal class MainForm : DevComponents.DotNetBar.Office2007Form
   {
       #region Private Nested Types

       /// <summary>
       /// Holds the shared mode, model, project and importing flag. Every editor pane receives this
       /// object in its constructor. The setters only work between BeginEdit and EndEdit, so a
       /// group of related changes is announced by a single Changed event with flags saying what
       /// changed.
       /// </summary>
       private class Context : IContext
       {
            #region Internal Methods

            /// <summary>
            /// Snapshots the four current values so that EndEdit can tell which of them the setters
            /// replaced.
            /// </summary>
            internal void BeginEdit()
            {
                // Edits cannot nest. A second BeginEdit before EndEdit fails this check, and every
                // setter below fails when no edit is open.
                Check.ValidatePrecondition(!m_editEnabled);

                m_editEnabled = true;
                m_prevContextMode = m_contextMode;
                m_prevModel = m_currentModel;
                m_prevProject = m_currentProject;
                m_prevIsImporting = m_isImporting;
            }


            /// <summary>
            /// Closes the edit, checks that the new state is consistent for its mode, and raises
            /// Changed once with four flags. Each flag is computed against the snapshot taken by
            /// the matching BeginEdit.
            /// </summary>
            internal void EndEdit()
            {
                Check.ValidatePrecondition(m_editEnabled);
                 
                m_editEnabled = false;
                
                // In database mode no project may remain set, so database transitions must call
                // SetCurrentProject(null), as _OpenDatabase does. In project mode both project and
                // model must be set, and the model must be the same object the project exposes as
                // Model. For that reason callers pass project.Model rather than a separate lookup.
                if (DatabaseMode)
                {
                    Check.ValidateInvariant(m_currentProject == null);
                }
                else
                {
                    Check.ValidateInvariant(m_currentProject != null);
                    Check.ValidateInvariant(m_currentModel != null);
                    Check.ValidateInvariant(ReferenceEquals(m_currentProject.Model, m_currentModel));
                }

                // The mode is compared by value, while model and project are compared by
                // reference, so an equal but distinct object still counts as a change. Example:
                // _CreateNewDatabaseProject coming from database mode gives contextModeChanged and
                // projectChanged true, and modelChanged true unless the same model object was
                // already current.
                Boolean contextModeChanged = (!Equals(m_prevContextMode, m_contextMode));
                Boolean modelChanged = (!ReferenceEquals(m_prevModel, m_currentModel));
                Boolean projectChanged = (!ReferenceEquals(m_prevProject, m_currentProject));
                Boolean isImportingChanged = (m_isImporting != m_prevIsImporting);

                // When nothing differs no event is raised, so an edit that re-sets identical
                // values is silent and listeners such as MainForm._Handle_Context_Changed run only
                // on real transitions.
                if (contextModeChanged || modelChanged || projectChanged || isImportingChanged)
                {
                    if (Changed != null)
                    {
                        var e = new ContextChangedEventArgs(contextModeChanged, modelChanged, projectChanged, isImportingChanged);
                        Changed(this, e);
                    }
                }
            }


            internal void SetMode(eContextMode value)
            {
                Check.ValidatePrecondition(m_editEnabled);
                // Undefined can never be stored through this setter; after a successful SetMode
                // the mode is some other enum value.
                Check.ValidatePrecondition(value != eContextMode.Undefined);

                m_contextMode = value;
            }


            internal void SetCurrentModel(IModel value)
            {
                // A null model is rejected. Database mode without a selected model uses
                // Model.NullModel instead, which is why MainForm tests CurrentModel.IsNull rather
                // than comparing with null.
                Check.ValidateNotNullPrecondition(value);
                Check.ValidatePrecondition(m_editEnabled);

                m_currentModel = value;
            }


            internal void SetCurrentProject(Project value)
            {
                // Unlike the model, null is accepted here, because database mode requires having
                // no project, as EndEdit checks.
                Check.ValidatePrecondition(m_editEnabled);

                m_currentProject = value;
            }


            /// <summary>
            /// Returns the value captured by the latest BeginEdit. Inside a Changed handler this is
            /// the project that was just replaced; MainForm uses it to offer saving unsaved work.
            /// </summary>
            internal Project PreviousProject
            {
                get { return m_prevProject; }
            }


            /// <summary>
            /// Same snapshot as PreviousProject, for the model. MainForm checks its IsNull before
            /// offering to save the previous project.
            /// </summary>
            internal IModel PreviousModel
            {
                get { return m_prevModel; }
            }


            /// <summary>
            /// Set to true by _Handle_DbExplorer_ImportStarted and back to false by
            /// _Handle_DbExplorer_ImportCompleted. Each call runs in its own edit, so listeners get
            /// an event whose IsImportingChanged flag is set.
            /// </summary>
            internal void SetImportingModel(Boolean value)
            {
                Check.ValidatePrecondition(m_editEnabled);

                m_isImporting = value;
            }
            #endregion


            #region IContext Members

            /// <summary>
            /// Raised from EndEdit on the thread that called it, with this Context as sender.
            /// </summary>
            public event EventHandler<ContextChangedEventArgs> Changed;

            public Boolean IsImporting
            {
                get { return m_isImporting; }
            }

            /// <summary>
            /// Derives the project mode from the current project. It returns Undefined in database
            /// mode or when there is no project. A Database-type project maps to Advanced when
            /// UseScenarios is false and to BaseFromDatabase when it is true. Every other type maps
            /// to BaseAcquisition. Example: the project built by _CreateNewAdvancedProject passes
            /// useScenarios false, so the mode is Advanced. The project built from the project
            /// editor's FromDatabase choice passes true, so the mode is BaseFromDatabase.
            /// </summary>
            public eProjectMode ProjectMode
            {
                get
                {
                    if (DatabaseMode || m_currentProject == null)
                        return eProjectMode.Undefined;

                    eProjectMode result;

                    if (m_currentProject.Type == eProjectType.Database)
                    {
                        if (m_currentProject.UseScenarios == false)
                        {
                            result = eProjectMode.Advanced;
                        }
                        else
                        {
                            result = eProjectMode.BaseFromDatabase;
                        }
                    }
                    else
                    {
                        result = eProjectMode.BaseAcquisition;
                    }

                    // Every branch above assigns a defined mode, so this check only guards against
                    // later edits to the mapping.
                    Check.ValidatePostcondition(result != eProjectMode.Undefined);
                    return result;
                }
            }


            public eContextMode ContextMode
            {
                get { return m_contextMode; }
            }


            public IModel CurrentModel
            {
                get
                {
                    // Reading the model before any edit has set one fails this precondition.
                    // _Handle_Form_Load therefore runs the first edit with NullModel before any
                    // handler that reads CurrentModel can fire.
                    Check.ValidateNotNullPrecondition(m_currentModel);
                    return m_currentModel;
                }
            }


            public Boolean DatabaseMode
            {
                get
                {
                    // This is the single test the rest of the form uses to split database
                    // behaviour from project behaviour.
                    return (m_contextMode == eContextMode.Database);
                }
            }


            public Project CurrentProject
            {
                // May be null, and is null whenever DatabaseMode is true once an edit has ended.
                get { return m_currentProject; }
            }
            #endregion

            /// <summary>
            /// The mode last stored by SetMode. Before the first edit it holds the enum's default
            /// value.
            /// </summary>
            private eContextMode m_contextMode;
            private IModel m_currentModel;
            private Project m_currentProject;
            private Boolean m_editEnabled;
            /// <summary>
            /// Snapshot fields written only by BeginEdit and read by EndEdit and the Previous
            /// properties.
            /// </summary>
            private eContextMode m_prevContextMode;
            private IModel m_prevModel;
            private Project m_prevProject;
            private Boolean m_isImporting;
            private Boolean m_prevIsImporting;
        }


        /// <summary>
        /// Decides which pane goes into each LayoutControl site and which side hosts are visible,
        /// for six layout kinds. It remembers the last kind applied, so a request for the same kind
        /// returns early without reloading panes. This lets MainForm ask for a layout after every
        /// context change at little cost.
        /// </summary>
        private class LayoutManager
        {
            internal LayoutManager(MainForm mainForm)
            {
                Check.ValidateNotNullPrecondition(mainForm);

                // The text direction at construction is remembered so that the language handler
                // can tell whether a new language reverses it.
                m_rightToLeftLayout = Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft;
                m_mainForm = mainForm;
                // This runs alongside MainForm's own LanguageChanged handler. That one relocalizes
                // texts, while this one only redoes pane placement when the text direction flips.
                Singleton<AppSettings>.Instance.LanguageChanged += _Handle_AppSettings_LanguageChanged;
            }


            #region Private Methods

            /// <summary>
            /// Used for database-backed projects that use scenarios. Project info goes top-left,
            /// the database explorer left, waveforms top-right, scenarios right and errors bottom,
            /// with all three side hosts shown.
            /// </summary>
            private void _SetBaseFromDatabaseProjectLayout()
            {
                if (m_layoutType == eLayoutType.BaseFromDatabaseProject)
                    return;

                // The kind is recorded before any pane is moved, so a repeated call during the
                // same state returns at the guard above.
                m_layoutType = eLayoutType.BaseFromDatabaseProject;

                // Clear the form and load initial controls if not already loaded.
                m_mainForm.m_layoutControl.WestHostVisible = true;
                m_mainForm.m_layoutControl.EastHostVisible = true;
                m_mainForm.m_layoutControl.SouthHostVisible = true;
                m_mainForm.m_layoutControl.LoadControl(m_mainForm.m_projectPane, LayoutControl.eSite.NorthWest);
                m_mainForm.m_layoutControl.LoadControl(m_mainForm.m_databasePane, LayoutControl.eSite.West);
                m_mainForm.m_layoutControl.LoadControl(m_mainForm.m_waveFormsPane, LayoutControl.eSite.NorthEast);
                m_mainForm.m_layoutControl.LoadControl(m_mainForm.m_scenariosPane, LayoutControl.eSite.East);
                m_mainForm.m_layoutControl.LoadControl(m_mainForm.m_errorsPane, LayoutControl.eSite.South);
            }


            /// <summary>
            /// Used for database-backed projects without scenarios. Both advanced kinds load the
            /// same five panes; only the east host visibility differs. When showModeCaps is false
            /// the ModeCaps pane is loaded into East but its host is hidden.
            /// </summary>
            private void _SetAdvancedProjectLayout(Boolean showModeCaps)
            {
                // Clear the form and load initial controls if not already loaded.
                // When closing, this code is not necessary and it is dangeorus too because
                // causes the layout to be saved with the wrong settings.

                eLayoutType layoutType = showModeCaps ? eLayoutType.AdvancedProject : eLayoutType.AdvancedWithoutModeCapsProject;

                // The two advanced kinds are distinct values, so switching to a brand with a
                // different database type reapplies the layout even though the project mode stays
                // Advanced.
                if (m_layoutType == layoutType)
                    return;

                m_layoutType = layoutType;

                // Clear the form and load initial controls if not already loaded.
                m_mainForm.m_layoutControl.WestHostVisible = true;
                // The east host carries the ModeCaps pane, so its visibility follows showModeCaps
                // directly.
                m_mainForm.m_layoutControl.EastHostVisible = showModeCaps;
                m_mainForm.m_layoutControl.SouthHostVisible = true;

                // While the form is closing, host visibility is still updated but no pane is
                // reloaded. The kind was already recorded above, so a later call asking for the
                // same kind returns early.
                if (m_mainForm.m_closing)
                    return;

                m_mainForm.m_layoutControl.LoadControl(m_mainForm.m_projectPane, LayoutControl.eSite.NorthWest);
                m_mainForm.m_layoutControl.LoadControl(m_mainForm.m_databasePane, LayoutControl.eSite.West);
                m_mainForm.m_layoutControl.LoadControl(m_mainForm.m_waveFormsPane, LayoutControl.eSite.NorthEast);
                m_mainForm.m_layoutControl.LoadControl(m_mainForm.m_modeCapsPane, LayoutControl.eSite.East);
                m_mainForm.m_layoutControl.LoadControl(m_mainForm.m_errorsPane, LayoutControl.eSite.South);
            }


            /// <summary>
            /// Used for standalone projects. There is no database explorer, so the west host is
            /// hidden and its site emptied, and scenarios occupy the east side.
            /// </summary>
            private void _SetBaseAcquisitionProjectLayout()
            {
                if (m_layoutType == eLayoutType.BaseAcquisitionProject)
                    return;

                m_layoutType = eLayoutType.BaseAcquisitionProject;

                // Clear the form and load initial controls if not already loaded.
                m_mainForm.m_layoutControl.WestHostVisible = false;
                m_mainForm.m_layoutControl.EastHostVisible = true;
                m_mainForm.m_layoutControl.SouthHostVisible = true;

                if (m_mainForm.m_closing)
                    return;

                m_mainForm.m_layoutControl.LoadControl(m_mainForm.m_projectPane, LayoutControl.eSite.NorthWest);
                // Loading null empties the West site, so a database pane left there by an earlier
                // layout does not stay attached to a hidden host.
                m_mainForm.m_layoutControl.LoadControl(null, LayoutControl.eSite.West);
                m_mainForm.m_layoutControl.LoadControl(m_mainForm.m_waveFormsPane, LayoutControl.eSite.NorthEast);
                m_mainForm.m_layoutControl.LoadControl(m_mainForm.m_scenariosPane, LayoutControl.eSite.East);
                m_mainForm.m_layoutControl.LoadControl(m_mainForm.m_errorsPane, LayoutControl.eSite.South);
            }


            /// <summary>
            /// Chosen for a real model whose brand has the DataWedgeOnly database type. Only the
            /// explorer (top-left), the waveforms (top-right) and the errors (bottom) are loaded;
            /// West and East are emptied and their hosts hidden.
            /// </summary>
            private void _SetLightDatabaseLayout()
            {
                // Clear the form and load initial controls if not already loaded.
                // When closing, this code is not necessary and it is dangeorus too because
                // causes the layout to be saved with the wrong settings.

                if (m_layoutType == eLayoutType.LightDatabase)
                    return;

                m_layoutType = eLayoutType.LightDatabase;

                // Clear the form and load initial controls if not already loaded.
                m_mainForm.m_layoutControl.WestHostVisible = false;
                // The east host stays hidden here, so the ModeCaps pane has no place in this
                // layout.
                m_mainForm.m_layoutControl.EastHostVisible = false;
                m_mainForm.m_layoutControl.SouthHostVisible = true;

                if (m_mainForm.m_closing)
                    return;

                m_mainForm.m_layoutControl.LoadControl(m_mainForm.m_databasePane, LayoutControl.eSite.NorthWest);
                m_mainForm.m_layoutControl.LoadControl(null, LayoutControl.eSite.West);
                m_mainForm.m_layoutControl.LoadControl(m_mainForm.m_waveFormsPane, LayoutControl.eSite.NorthEast);
                m_mainForm.m_layoutControl.LoadControl(null, LayoutControl.eSite.East);
                m_mainForm.m_layoutControl.LoadControl(m_mainForm.m_errorsPane, LayoutControl.eSite.South);
            }


            /// <summary>
            /// Chosen in database mode for the null model or for any brand not of the DataWedgeOnly
            /// type. The ModeCaps pane is shown on the east side next to the waveforms.
            /// </summary>
            private void _SetFullDatabaseLayout()
            {
                // Clear the form and load initial controls if not already loaded.
                // When closing, this code is not necessary and it is dangeorus too because
                // causes the layout to be saved with the wrong settings.

                if (m_layoutType == eLayoutType.FullDatabase)
                    return;

                m_layoutType = eLayoutType.FullDatabase;

                // Clear the form and load initial controls if not already loaded.
                m_mainForm.m_layoutControl.WestHostVisible = false;
                m_mainForm.m_layoutControl.EastHostVisible = true;
                m_mainForm.m_layoutControl.SouthHostVisible = true;

                if (m_mainForm.m_closing)
                    return;

                // West is emptied before the database pane is loaded into NorthWest. The project
                // layouts put that same pane in West.
                m_mainForm.m_layoutControl.LoadControl(null, LayoutControl.eSite.West);
                m_mainForm.m_layoutControl.LoadControl(m_mainForm.m_databasePane, LayoutControl.eSite.NorthWest);
                m_mainForm.m_layoutControl.LoadControl(m_mainForm.m_waveFormsPane, LayoutControl.eSite.NorthEast);
                m_mainForm.m_layoutControl.LoadControl(m_mainForm.m_modeCapsPane, LayoutControl.eSite.East);
                m_mainForm.m_layoutControl.LoadControl(m_mainForm.m_errorsPane, LayoutControl.eSite.South);
            }


            /// <summary>
            /// Reads the context through the owning form; this manager does not keep a reference of
            /// its own.
            /// </summary>
            private IContext _Context
            {
                get { return m_mainForm.m_context; }
            }
            #endregion


            #region EventHandlers

            /// <summary>
            /// Reapplies the current layout only when the new UI culture reverses text direction; a
            /// change between two cultures with the same direction does nothing here. Example: a
            /// left-to-right culture followed by another left-to-right one leaves
            /// m_rightToLeftLayout unchanged and skips the block.
            /// </summary>
            private void _Handle_AppSettings_LanguageChanged(Object sender, EventArgs e)
            {
                if (m_rightToLeftLayout != Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft)
                {
                    m_rightToLeftLayout = Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft;

                    eLayoutType prevLayoutType = m_layoutType;

                    // Resetting to Undefined defeats the early-return guard in each _Set method,
                    // forcing the panes to be reloaded under the new direction.
                    m_layoutType = eLayoutType.Undefined;

                    switch (prevLayoutType)
                    {
                        case eLayoutType.FullDatabase:
                            _SetFullDatabaseLayout();
                            break;

                        case eLayoutType.LightDatabase:
                            _SetLightDatabaseLayout();
                            break;

                        case eLayoutType.AdvancedProject:
                        case eLayoutType.AdvancedWithoutModeCapsProject:
                        case eLayoutType.BaseFromDatabaseProject:
                        case eLayoutType.BaseAcquisitionProject:

                            // Project layouts are rebuilt from the live context rather than from
                            // the remembered kind, so the advanced choice between showing and
                            // hiding ModeCaps is recomputed from the current brand.
                            Project project = _Context.CurrentProject;
                            SetProjectLayout(project, _Context.ProjectMode);
                            break;

                        // If no layout had been applied yet, prevLayoutType is Undefined and
                        // execution lands here.
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }
            #endregion


            #region Internal Methods

            /// <summary>
            /// Maps a project mode to a layout kind, then reapplies the form's color scheme even
            /// when the guard skipped the layout. Any mode other than the three listed, Undefined
            /// included, throws, so callers must pass the mode of a project context.
            /// </summary>
            internal void SetProjectLayout(Project project, eProjectMode projectMode)
            {
                switch (projectMode)
                {
                    case eProjectMode.Advanced:
                        var model = (Model)project.Model;
                        // For Advanced the project's model is cast to the concrete Model to reach
                        // its Brand. The ModeCaps side is shown unless the brand's database type
                        // is DataWedgeOnly.
                        _SetAdvancedProjectLayout(model.Brand.DatabaseType != eDatabaseType.DataWedgeOnly);
                        break;

                    case eProjectMode.BaseAcquisition:
                        _SetBaseAcquisitionProjectLayout();
                        break;

                    case eProjectMode.BaseFromDatabase:
                        _SetBaseFromDatabaseProjectLayout();
                        break;

                    default:
                        throw new ArgumentOutOfRangeException("projectMode");
                }

                m_mainForm._SetColorScheme();
            }


            /// <summary>
            /// Chooses the database layout from the model shown in database mode. The model must
            /// not be null; use Model.NullModel when nothing is selected.
            /// </summary>
            internal void SetDatabaseLayout(Model model)
            {
                Check.ValidateNotNullPrecondition(model);

                // A real model picks the light or full layout from its brand, and the null model
                // falls through to the full layout. Example: at form load NullModel gives
                // FullDatabase; selecting a model whose brand is DataWedgeOnly then switches to
                // LightDatabase.
                if (!model.IsNull)
                {
                    if (model.Brand.DatabaseType == eDatabaseType.DataWedgeOnly)
                        _SetLightDatabaseLayout();
                    else 
                        _SetFullDatabaseLayout();
                }
                else
                {
                    _SetFullDatabaseLayout();
                }

                m_mainForm._SetColorScheme();
            }
            #endregion


            #region Private Nested Types

            /// <summary>
            /// Undefined is the state before the first layout and the value the language handler
            /// uses to force a reload; the other six values each match one _Set method.
            /// </summary>
            private enum eLayoutType
            {
                Undefined = 0,
                FullDatabase,
                LightDatabase,
                AdvancedProject,
                AdvancedWithoutModeCapsProject,
                BaseFromDatabaseProject,
                BaseAcquisitionProject
            }
            #endregion


            #region Private Fields

            private readonly MainForm m_mainForm;
            /// <summary>
            /// The kind applied last, compared by every _Set method to skip identical requests.
            /// </summary>
            private eLayoutType m_layoutType;
            private Boolean m_rightToLeftLayout;
            #endregion
        }


        #endregion


        #region Private Constants

        /// <summary>
        /// Firmware update packages are filtered by this extension in the open dialog of
        /// _Handle_MnuFwUpdate_Click.
        /// </summary>
        private const String k_firmwareFileExt = ".fwz";
        /// <summary>
        /// This and the next three constants are shown unchanged in the supported-versions form,
        /// each paired with the caption built in _Handle_MnuSupportedVersion_Click.
        /// </summary>
        private const String k_uploadValue = "1.0.0";
        private const String k_downloadValue = "1.0.0";
        private const String k_updateValue = "1.0.0";
        private const String k_modelValue = "IrSplit";
        #endregion


        #region Construction and Destruction

        internal MainForm()
        {
            // The context is created first because every editor built below takes it in its
            // constructor.
            m_context = new Context();
            m_layoutControl = new LayoutControl();

            // The designer controls, including panel1, exist only after this call, so the layout
            // control is attached afterwards.
            InitializeComponent();
            
            panel1.Controls.Add(m_layoutControl);
            m_layoutControl.Dock = DockStyle.Fill;

            // Create controls.
            m_context.Changed += _Handle_Context_Changed;

            // Both the cancellable LanguageChanging and the LanguageChanged events are handled.
            // The first may restart the program when text direction flips; the second relocalizes
            // this form.
            AppSettings appSettings = Singleton<AppSettings>.Instance;
            appSettings.LanguageChanging += _Handle_AppSettings_LanguageChanging;
            appSettings.LanguageChanged += _Handle_AppSettings_LanguageChanged;

            // All six editors share the same Context, so they see the same mode, model and project
            // and receive the same Changed notifications.
            m_dbExplorer = new DbExplorer(m_context);
            m_waveFormsEditor = new WaveFormsEditor(m_context);
            m_modeCapsEditor = new ModeCapsEditor(m_context);
            m_scenariosEditor = new ScenariosEditor(m_context);
            m_projectEditor = new ProjectInfoEditor(m_context);
            m_errorsViewer = new ErrorList(m_context);

            // Switching the project editor between database-based and standalone mode replaces the
            // whole current project; see _Handle_ProjectEditor_BaseProjectModeChanged.
            m_projectEditor.BaseProjectModeChanged += _Handle_ProjectEditor_BaseProjectModeChanged;
            m_errorsViewer.ErrorsChanged += _Handle_ErrorsViewer_ErrorsChanged;

            // The layout manager only stores this form, so it can be built before the panes that
            // its _Set methods later read.
            m_layoutManager = new LayoutManager(this);
            // Each Pane wraps one editor under a localized title; _LocalizeForm sets the titles
            // again after a language change.
            m_databasePane = new Pane(m_dbExplorer, Resx.Texts.txtDbExplorerPaneTitle);
            m_waveFormsPane = new Pane(m_waveFormsEditor, Resx.Texts.txtWaveEditorPaneTitle);
            m_modeCapsPane = new Pane(m_modeCapsEditor, Resx.Texts.txtModeCapsPaneTitle);
            m_scenariosPane = new Pane(m_scenariosEditor, Resx.Texts.txtScenarioEditorPaneTitle);
            m_projectPane = new Pane(m_projectEditor, Resx.Texts.txtProjectInfoPaneTitle);
            m_errorsPane = new Pane(m_errorsViewer, Resx.Texts.txtErrorListPaneTitle);

            // Initialize language flag.
            labelLanguage.Text = Singleton<AppSettings>.Instance.Language.Name;

            // Import start and completion lock and unlock the form and several panes; see the two
            // import handlers.
            m_dbExplorer.ImportStarted += _Handle_DbExplorer_ImportStarted;
            m_dbExplorer.ImportCompleted += _Handle_DbExplorer_ImportCompleted;
            // The waveform editor asks this form to attach a wave to, or detach it from, the
            // current project's scenarios.
            m_waveFormsEditor.BindingWaveToScenario += _Handle_WaveFormsEditor_BindingWaveToScenario;
            m_waveFormsEditor.UnbindingWaveFromScenario += _Handle_WaveFormsEditor_UnbindingWaveFromScenario;
            // Explorer selection drives the current model in database mode and can replace the
            // current project in project mode.
            m_dbExplorer.SelectionChanged += _Handle_DbExplorer_SelectionChanged;

            WindowState = FormWindowState.Maximized;

            // The compile command is shown only in debug mode, and the settings command only when
            // advanced configuration is enabled.
            mnuCompileProject.Visible = Program.DebugMode;
            mnuSettings.Visible = Program.AdvancedConfigEnabled;

            _InitMenuItemImages();
            _PopulateLanguageMenuItems();
            // Selects the port stored in the settings if it is still available and stores back
            // whichever port ends up selected.
            _PopulateComPortsComboBox();
            _InitializeTags();

            // The tags assigned just above exist before the theme is applied.
            ThemeManager.ApplyTheme(this);

            // Load layout manager settings if any.
            m_layoutControl.LoadLayout();
            // The form stays transparent until _Handle_Form_Load has run the first context edit,
            // applied a layout and localized the texts.
            Opacity = 0;
            // Menu items are wired here, while the toolbar buttons are wired in
            // InitializeComponent; several buttons share a handler with their menu item.
            _EventRegister();
        }


        protected override void Dispose(Boolean disposing)
        {
            // Only the designer container is disposed here.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Private Methods
        private void _EventRegister()
        {
            mnuNewAdvancedProject.Click += _Handle_MnuNewAdvancedProject_Click;
            mnuNewBaseProject.Click += _Handle_MnuNewBaseProject_Click;
            mnuSaveProject.Click += _Handle_MnuSaveProject_Click;
            mnuSaveProjectAs.Click += _Handle_MnuSaveProjectAs_Click;
            mnuCompileProject.Click += _Handle_MnuCompile_Click;
            mnuExit.Click += _Handle_MnuExit_Click;
            mnuProjectDownload.Click += _Handle_MnuProjectDownload_Click;
            mnuDeviceInfoRequest.Click += _Handle_MnuDeviceInfoRequest_Click;
            mnuSettings.Click += _Handle_MnuSettings_Click;
            mnuAbout.Click += _Handle_MnuAbout_Click;
            mnuSupportedVersion.Click += _Handle_MnuSupportedVersion_Click;
            // Opening the menu bar refreshes the check marks of the language submenu.
            bar2.PopupShowing += _Handle_MenuStrip_MenuActivate;
            mnuFwUpdate.Click += _Handle_MnuFwUpdate_Click;
            mnuOpenDatabase.Click += _Handle_MnuOpenDatabase_Click;
            mnuOpenProject.Click += _Handle_MnuOpenProject_Click;
        }

        /// <summary>
        /// Refills the port box from the ports available now and selects the one stored in the
        /// settings. SelectedIndexChanged is detached meanwhile, so clearing and refilling do not
        /// save intermediate selections. Example: ports A, B, C with B stored select index 1. With
        /// D stored, index 0 is selected and the stored name becomes A.
        /// </summary>
        private void _PopulateComPortsComboBox()
        {
            // Suppress events.
            cbPorts.SelectedIndexChanged -= _Handle_ComboPorts_SelectedIndexChanged;

            // Populate the com ports combo box and try to select the right com port if available.

            Int32 portIndex = 0;
            // Stays 0 when the stored name is not found, so the first port becomes the fallback.
            Int32 prevSelectedIndex = 0;
            var availComPorts = SerialPortManager.GetAvailableComPorts();
            cbPorts.Items.Clear();
            foreach (String portName in availComPorts)
            {
                // If the same name appeared twice, the later index would win.
                if (portName == Singleton<AppSettings>.Instance.PelsarioPortName)
                    prevSelectedIndex = portIndex;

                cbPorts.Items.Add(portName);
                ++portIndex;
            }

            // With no ports the box stays empty and the stored name is left as it was.
            if (cbPorts.Items.Count > 0)
            {
                cbPorts.SelectedIndex = prevSelectedIndex;
                // The settings object is updated in memory only; nothing is saved here.
                Singleton<AppSettings>.Instance.PelsarioPortName = (String)cbPorts.SelectedItem;
            }

            // Restore events.
            cbPorts.SelectedIndexChanged += _Handle_ComboPorts_SelectedIndexChanged;
        }


        /// <summary>
        /// Menu items and their matching toolbar buttons get the same resource icon, each converted
        /// to a 16x16 image.
        /// </summary>
        private void _InitMenuItemImages()
        {
            mnuOpen.Image = IconHelper.ConvertIconToImage(Resx.Imgs.File_Open, IconHelper.Sizes.Size16x16);
            btnOpen.Image = IconHelper.ConvertIconToImage(Resx.Imgs.File_Open, IconHelper.Sizes.Size16x16);
            mnuSaveProject.Image = IconHelper.ConvertIconToImage(Resx.Imgs.File_Save, IconHelper.Sizes.Size16x16);
            btnSaveProject.Image = IconHelper.ConvertIconToImage(Resx.Imgs.File_Save, IconHelper.Sizes.Size16x16);
            mnuSaveProjectAs.Image = IconHelper.ConvertIconToImage(Resx.Imgs.File_SaveAs, IconHelper.Sizes.Size16x16);
            btnSaveProjectAs.Image = IconHelper.ConvertIconToImage(Resx.Imgs.File_SaveAs, IconHelper.Sizes.Size16x16);
            mnuNew.Image = IconHelper.ConvertIconToImage(Resx.Imgs.File_New, IconHelper.Sizes.Size16x16);
            mnuProjectDownload.Image = IconHelper.ConvertIconToImage(Resx.Imgs.Download, IconHelper.Sizes.Size16x16);
            btnProjectDownload.Image = IconHelper.ConvertIconToImage(Resx.Imgs.Download, IconHelper.Sizes.Size16x16);
            mnuFwUpdate.Image = IconHelper.ConvertIconToImage(Resx.Imgs.FirmwareUpdate, IconHelper.Sizes.Size16x16);
            btnFwUpdate.Image = IconHelper.ConvertIconToImage(Resx.Imgs.FirmwareUpdate, IconHelper.Sizes.Size16x16);
            mnuExit.Image = IconHelper.ConvertIconToImage(Resx.Imgs.Exit, IconHelper.Sizes.Size16x16);
            btnRefreshPorts.Image = IconHelper.ConvertIconToImage(Resx.Imgs.Refresh, IconHelper.Sizes.Size16x16);
            btnLanguage.Image = IconHelper.ConvertIconToImage(Resx.Imgs.flags, IconHelper.Sizes.Size16x16);
            mnuDeviceInfoRequest.Image = IconHelper.ConvertIconToImage(Resx.Imgs.InfoRequest, IconHelper.Sizes.Size16x16);
            btnDeviceInfoRequest.Image = IconHelper.ConvertIconToImage(Resx.Imgs.InfoRequest, IconHelper.Sizes.Size16x16);
            btnNew.Image = IconHelper.ConvertIconToImage(Resx.Imgs.File_New, IconHelper.Sizes.Size16x16);
            mnuAbout.Image = IconHelper.ConvertIconToImage(Resx.Imgs.About, IconHelper.Sizes.Size16x16);
            mnuSupportedVersion.Image = IconHelper.ConvertIconToImage(Resx.Imgs.lock_information, IconHelper.Sizes.Size16x16);
        }


        /// <summary>
        /// Adds, for each language in the repository, one item under the Language menu and one
        /// under the toolbar language button. Both items are tagged with the Language object that
        /// _Handle_LanguageItem_Click and the check-mark handlers read back.
        /// </summary>
        private void _PopulateLanguageMenuItems()
        {
            DevComponents.DotNetBar.ButtonItem mnuItem;
            DevComponents.DotNetBar.ButtonItem btnItem;

            foreach (Language language in Singleton<LanguageRepository>.Instance.Languages)
            {
                mnuItem = new DevComponents.DotNetBar.ButtonItem();
                // The prefixes keep the menu and toolbar item names distinct for the same
                // language.
                mnuItem.Name = "mnuLanguage_" + language.Name;
                mnuItem.Text = language.Name;
                mnuItem.Tag = language;
                mnuLanguage.SubItems.Add(mnuItem);
                mnuItem.Click += _Handle_LanguageItem_Click;

                btnItem = new DevComponents.DotNetBar.ButtonItem(
                    "btnLanguage_" + language.Name,
                    language.Name
                );
                btnItem.Tag = language; 
                btnLanguage.SubItems.Add(btnItem);
                btnItem.Click += _Handle_LanguageItem_Click;
            }
        }


        /// <summary>
        /// Assigns string tags to the form, its bars and the logo button; the constructor calls
        /// this before ThemeManager.ApplyTheme.
        /// </summary>
        private void _InitializeTags()
        {
            // Initialize form tags.
            Tag = @"standardForm/mainOffice2007Form";
            bar2.Tag = @"standardForm/menuStrip";
            barStatus.Tag = @"standardForm/uiStatusBar";
            btnLogoCalraVia.Tag = @"btnLogoCalraVia";
            bar1.Tag = @"standardForm/bar1";
            bar2.Tag = @"standardForm/uiCommandBar";
        }


        /// <summary>
        /// Creates a database-backed project for the given model and clears its dirty flag, so the
        /// project starts unmodified and the next Changed handling does not count it as unsaved.
        /// One edit then switches to project mode with both project and model. The layout is
        /// applied by _Handle_Context_Changed when it sees projectChanged.
        /// </summary>
        private void _CreateNewDatabaseProject(String projectName, IModel model, Boolean useScenarios)
        {
            Project project = new DatabaseProject(projectName, model, useScenarios);
            project.ClearDirtyFlag();

            m_context.BeginEdit();
            m_context.SetMode(eContextMode.Project);
            m_context.SetCurrentProject(project);
            // project.Model is passed rather than the model argument, to meet EndEdit's
            // reference-equality invariant.
            m_context.SetCurrentModel(project.Model);
            m_context.EndEdit();
        }


        /// <summary>
        /// Null is not a model, so a cleared selection counts the same as selecting another entity
        /// type.
        /// </summary>
        private Boolean _IsModel(Entity entity)
        {
            if (entity == null)
                return false;

            return (entity.EntityType == eEntityType.Model);
        }
       
       
        /// <summary>
        /// Creates a standalone project with the default project, brand and model names and makes
        /// it current in one edit.
        /// </summary>
        private void _CreateNewStandaloneProject()
        {
            Project project = new StandaloneProject(
                Resx.Texts.txtDefaultBaseProjectName,
                Resx.Texts.txtDefaultBrandName,
                Resx.Texts.txtDefaultModelName
            );
            project.ClearDirtyFlag();

            m_context.BeginEdit();
            m_context.SetMode(eContextMode.Project);
            m_context.SetCurrentProject(project);
            m_context.SetCurrentModel(project.Model);
            m_context.EndEdit();
            // The Changed handler has already applied this layout for the new project. This call
            // finds the same kind and only reapplies the color scheme.
            m_layoutManager.SetProjectLayout(project, m_context.ProjectMode);
        }


        /// <summary>
        /// Uses the model selected in the explorer, falls back to TryGetFirstAvailableModel(true),
        /// and shows an info message with no state change when neither yields a model. Scenarios
        /// are off, so the resulting ProjectMode is Advanced.
        /// </summary>
        private void _CreateNewAdvancedProject()
        {
            // Create a new advanced project.

            Model model = m_dbExplorer.SelectedItem as Model;
            if (model == null)
            {
                // Try to take any model into the database.

                model = DatabaseTasks.TryGetFirstAvailableModel(true);
                if (model == null)
                {
                    MsgBox.ShowInfo(Resx.Texts.msgNoModelFoundIntoDatabase);
                    return;
                }
            }

            _CreateNewDatabaseProject(Resx.Texts.txtDefaultAdvancedProjectName, model, false);
        }


        /// <summary>
        /// Lets the user pick a plain or zipped project file and loads it through
        /// ProjectTasks.Open. A project opened with errors becomes current and the errors are
        /// listed as warnings. A failed open lists them as critical errors, or shows a generic
        /// message when none were returned.
        /// </summary>
        private void _OpenProject()
        {
            // User has selected to open a xml project file.

            using (var dialog = new OpenFileDialog())
            {
                AppSettings appSettings = Singleton<AppSettings>.Instance;

                var dialogFilterBuilder = new DialogFilterBuilder();
                dialogFilterBuilder.AddFileExtensions(appSettings.PlainProjectFileExtension,
                    appSettings.ZippedProjectFileExtension);
                dialog.Filter = dialogFilterBuilder.ToDialogFilter();

                if(dialog.ShowDialog() == DialogResult.OK)
                {
                    ReadOnlyCollection<Error> errors;
                    // A non-null result may still come with errors; null means loading failed.
                    var project = ProjectTasks.Open(dialog.FileName, out errors);

                    if (project != null)
                    {
                        // The opened project replaces the current one in a single edit, so the
                        // Changed handler may first offer to save the project it displaces.
                        m_context.BeginEdit();
                        m_context.SetMode(eContextMode.Project);
                        m_context.SetCurrentProject(project);
                        m_context.SetCurrentModel(project.Model);
                        m_context.EndEdit();

                        m_layoutManager.SetProjectLayout(project, m_context.ProjectMode);

                        // Each error description goes on its own line after the heading, prefixed
                        // with " - ".
                        if (errors.Count > 0)
                        {
                            var sb = new StringBuilder();
                            sb.AppendLine(Resx.Texts.msgProjectHasBeenLoadedWithTheFollowingWarnings);
                            foreach (var error in errors)
	                        {
		                        sb.AppendLine(" - " + error.Description);
	                        }

                            MsgBox.ShowWarning(sb.ToString());
                        }
                    }
                    else
                    {
                        if (errors.Count > 0)
                        {
                            var sb = new StringBuilder();
                            sb.AppendLine(Resx.Texts.msgProjectCannotBeLoadedDueToTheFollowingCriticalErrors);
                            foreach (var error in errors)
                            {
                                sb.AppendLine(" - " + error.Description);
                            }

                            MsgBox.ShowError(sb.ToString());
                            
                        }
                        else
                        {
                            // Due to security reasons the user is not allowed to see the actual exception message.
                            MsgBox.ShowError(Resx.Texts.msgProjectCannotBeLoaded);    
                        }
                    }


                }
            }
        }


        /// <summary>
        /// Switches to database mode and clears the project. The model is the explorer's selection,
        /// or NullModel when nothing model-like is selected. Clearing the project is required for
        /// EndEdit's database invariant.
        /// </summary>
        private void _OpenDatabase()
        {
            m_context.BeginEdit();
            m_context.SetMode(eContextMode.Database);
            m_context.SetCurrentProject(null);

            Model model = m_dbExplorer.SelectedItem as Model;
            if (model == null)
                model = Model.NullModel;    // Do not set model to null if user has not selected any model.

            m_context.SetCurrentModel(model);
            m_context.EndEdit();
            // The Changed handler has already chosen this layout for database mode; the repeated
            // call hits the guard and reapplies the color scheme.
            m_layoutManager.SetDatabaseLayout(model);
        }


        private void _SetColorScheme()
        {
            // Program.UseCalberixTheme selects the blue Office 2007 scheme; otherwise the black
            // scheme applies.
            if (Program.UseCalberixTheme)
            {
                // Blue color style
                Office2007ColorTable = DevComponents.DotNetBar.Rendering.eOffice2007ColorScheme.Blue;
            }
            else
            {
                // Black color style
                Office2007ColorTable = DevComponents.DotNetBar.Rendering.eOffice2007ColorScheme.Black;
            }
        }

       
        /// <summary>
        /// Shows the project's file name, a not-saved text when the project has no file name yet,
        /// or nothing when there is no project.
        /// </summary>
        private void _UpdateFileNameLabel()
        {
            if (m_currentProject != null)
            {
                if (String.IsNullOrEmpty(m_currentProject.FileName))
                    labelFileName.Text = Resx.Texts.txtProjectNotSaved;
                else
                    labelFileName.Text = m_currentProject.FileName;
            }
            else
            {
                labelFileName.Text = String.Empty;
            }
        }


        /// <summary>
        /// Rebuilds every visible text in the current UI language: the form through
        /// LocalizationHelper, the pane titles from the resource texts, the status labels, and each
        /// editor user control.
        /// </summary>
        private void _LocalizeForm()
        {
            var lh = new LocalizationHelper();

            lh.AddLocalizationInfo(panel1, false, false);
            lh.LocalizeForm(this);

            m_databasePane.Localize(Resx.Texts.txtDbExplorerPaneTitle);
            m_waveFormsPane.Localize(Resx.Texts.txtWaveEditorPaneTitle);
            m_modeCapsPane.Localize(Resx.Texts.txtModeCapsPaneTitle);
            m_scenariosPane.Localize(Resx.Texts.txtScenarioEditorPaneTitle);
            m_projectPane.Localize(Resx.Texts.txtProjectInfoPaneTitle);
            m_errorsPane.Localize(Resx.Texts.txtErrorListPaneTitle);

            labelLanguage.Text = Singleton<AppSettings>.Instance.Language.Name;
            // The not-saved text is itself localized, so the file-name label is recomputed here
            // too.
            _UpdateFileNameLabel();

            lh.LocalizeUserControl(m_dbExplorer);
            lh.LocalizeUserControl(m_waveFormsEditor);
            lh.LocalizeUserControl(m_modeCapsEditor);
            lh.LocalizeUserControl(m_scenariosEditor);
            lh.LocalizeUserControl(m_projectEditor);
            lh.LocalizeUserControl(m_errorsViewer);

            // The window title comes from Program.SwFriendlyName and is set last.
            Text = Program.SwFriendlyName;
        }


        /// <summary>
        /// Shows the red or green save icon when the current project's dirty state changes. Only
        /// the project held in m_currentProject is subscribed.
        /// </summary>
        private void _Handle_Project_DirtyChanged(Object sender, EventArgs<Boolean> e)
        {
            // _Handle_Project_DirtyChanged can be fired in a separated thread, twice during _Handle_Context_Changed method.
            // This thread fires 'DirtyChanged' event passing 'false'. The second time SaveStatus is changed from green to red.
            // This happens when user opens a project.

            // Run on gui thread if we are not already running on it.
            if (InvokeRequired)
            {
                // Invoke is synchronous, so the raising thread waits until the icon has been
                // updated on the UI thread.
                Invoke(new Action<Object, EventArgs<Boolean>>(_Handle_Project_DirtyChanged), sender, e);
                return;
            }

            // true means unsaved changes and shows the ko image; false shows the ok image.
            if (e.Value)    // IsDirty: True
            {
                labelSaveStatus.Image = Resx.Imgs.prj_saved_ko;
            }
            else            // IsDirty: False
            {
                labelSaveStatus.Image = Resx.Imgs.prj_saved_ok;
            }
        }


        /// <summary>
        /// Reverses what _Handle_DbExplorer_ImportStarted did: it re-enables the form, unlocks the
        /// three panes, stops the progress dialog and clears the context's importing flag.
        /// </summary>
        private void _Handle_DbExplorer_ImportCompleted(Object sender, EventArgs<ImportModelResult> e)
        {
            // This handler can be fired in a separated thread.

            // Run on gui thread if we are not already running on it.
            if (InvokeRequired)
            {
                Invoke(new Action<Object, EventArgs<ImportModelResult>>(_Handle_DbExplorer_ImportCompleted), sender, e);
                return;
            }

            // The form is re-enabled before any pane is touched, mirroring the disable done at the
            // start of the import.
            Enabled = true;
            // Only Ok and Error set a message; any other result leaves the dialog text as it was.
            switch (e.Value.Result)
            {
                case eImportModelResult.Ok:
                    m_importModelProgressDialog.SetMessage(Resx.Texts.msgModelImportedSuccessfully);
                    break;

                case eImportModelResult.Error:
                    m_importModelProgressDialog.SetMessage(Resx.Texts.msgModelImportingFailed);
                    break;
            }
            m_waveFormsPane.ShowPaneContentAndUnlock(this);
            m_errorsPane.ShowPaneContentAndUnlock(this);
            m_modeCapsPane.ShowPaneContentAndUnlock(this);

            // After this the progress dialog shows no running progress and its close button is
            // enabled, so the user dismisses it. The field is then released so the next import
            // creates a new dialog.
            m_importModelProgressDialog.StopProgress();
            m_importModelProgressDialog.EnableCloseButton();
            m_importModelProgressDialog = null;

            // The importing flag is cleared last, in its own edit, so listeners learn of it only
            // after the panes are visible again.
            m_context.BeginEdit();
            m_context.SetImportingModel(false);
            m_context.EndEdit();
        }


        /// <summary>
        /// Disables the whole form, sets the importing flag, hides and locks the waveform, error
        /// and ModeCaps panes, then shows the progress dialog.
        /// </summary>
        private void _Handle_DbExplorer_ImportStarted(Object sender, System.EventArgs e)
        {
            Enabled = false;

            m_context.BeginEdit();
            m_context.SetImportingModel(true);
            m_context.EndEdit();

            m_waveFormsPane.HidePaneContentAndLock(this);
            m_errorsPane.HidePaneContentAndLock(this);
            m_modeCapsPane.HidePaneContentAndLock(this);

            // ShowDialog is modal, so this handler does not return until the progress dialog
            // closes. _Handle_DbExplorer_ImportCompleted uses the field while the dialog is still
            // open.
            m_importModelProgressDialog = new ImportModelProgressDialog();
            m_importModelProgressDialog.ShowDialog();
        }


        /// <summary>
        /// Handles a wave being removed in the waveform editor: the wave is cleared from every
        /// scenario of the current project that references it, the scenarios are shrunk, and the
        /// scenario editor is refreshed. The event is never cancelled here.
        /// </summary>
        private void _Handle_WaveFormsEditor_UnbindingWaveFromScenario(Object sender, CancelableEventArgs<WaveForm> e)
        {
            // There is not wave capture ui for bounding.
            // Then the user unbound a wave, check if this was attached, in case ok, restore the scenario.

            Project project = m_context.CurrentProject;
            // Matching is by reference, so only scenarios holding this exact WaveForm object are
            // cleared. The query is lazy and is evaluated by the loop below.
            IEnumerable<Scenario> scenarios = project.Scenarios.Where(s => ReferenceEquals(s.WaveForm, e.Value));

            foreach (var scenario in scenarios)
            {
                scenario.WaveForm = null;
            }

            // Runs after all matching scenarios have been cleared, so the shrink sees every freed
            // slot.
            project.ShrinkScenarios();

            // Trigger update of existing data in scenarios.
            m_scenariosEditor.UpdateContent();
        }


        /// <summary>
        /// Attaches a newly added wave to the first scenario of the current project that has no
        /// wave. If every scenario is taken, it warns and sets Cancel so the editor can abort the
        /// binding.
        /// </summary>
        private void _Handle_WaveFormsEditor_BindingWaveToScenario(Object sender, CancelableEventArgs<WaveForm> e)
        {
            Project project = m_context.CurrentProject;
            // The query is lazy, so Count and First below each re-run it over the current
            // scenarios.
            IEnumerable<Scenario> scenarios = project.Scenarios.Where(s => s.WaveForm == null);

            // Make sure if we have at least one empty scenario, otherwise return an error.
            if (scenarios.Count() == 0)
            {
                MsgBox.ShowWarning(Resx.Texts.txtCannotBindWaveToScenario);
                e.Cancel = true;
                return;
            }

            // The wave is ok, bind it with the first scenario.
            Scenario scenario = scenarios.First();
            // Example: with scenarios holding wave, none, none, the second scenario receives the
            // new wave.
            scenario.WaveForm = e.Value;

            // Trigger update of existing data in scenarios.
            m_scenariosEditor.UpdateContent();
        }


        /// <summary>
        /// Applies the language chosen from the Language menu or the toolbar button. Both kinds of
        /// item carry the Language object in Tag; the branch only decides which cast reads it.
        /// </summary>
        private void _Handle_LanguageItem_Click(Object sender, EventArgs e)
        {
            // User has selected one language.

            Language language;
            if (sender is ToolStripItem)  // Item clicked on a submenu.
            {
                var clickedItem = sender as ToolStripItem;
                language = (Language)clickedItem.Tag;
            }
            else // Item clicked on toolbar.
            {
                var clickedItem = (DevComponents.DotNetBar.BaseItem)sender;
                language = (Language)clickedItem.Tag;
            }

            AppSettings appSettings = Singleton<AppSettings>.Instance;

            // Check if selected language is the same you have.
            if (appSettings.Language.Id != language.Id)
            {
                // Selecting the language already in use changes nothing and saves nothing; only a
                // different Id is assigned and saved.
                appSettings.Language = language;

                // Store settings.
                appSettings.Save();
            }
        }


        /// <summary>
        /// Rebuilds the current project when the project editor switches base mode. FromDatabase
        /// creates a database project with scenarios for the selected model, or the first available
        /// one. Any other mode creates a standalone project.
        /// </summary>
        private void _Handle_ProjectEditor_BaseProjectModeChanged(Object sender, EventArgs e)
        {
            // Sender will be the project editor.
            var projectEditor = (ProjectInfoEditor)sender;
            if (projectEditor.BaseProjectMode == ProjectInfoEditor.eBaseProjectMode.FromDatabase)
            {
                Model model = m_dbExplorer.SelectedItem as Model;

                // When user switch base project mode but no model is selected into the database
                // pane, try to get any available model and use it. If it is also not possible
                // show an error message and do nothing.
                if (model == null)
                {
                    // The fallback here passes false, whereas _CreateNewAdvancedProject passes
                    // true.
                    model = DatabaseTasks.TryGetFirstAvailableModel(false);
                    if (model == null)
                    {
                        MsgBox.ShowInfo(Resx.Texts.msgNoModelFoundIntoDatabase);
                        return;
                    }
                }

                // Scenarios are on, so the new project's ProjectMode is BaseFromDatabase.
                _CreateNewDatabaseProject(Resx.Texts.txtDefaultBaseProjectName, model, true);
            }
            else
            {
                _CreateNewStandaloneProject();
            }
        }


        /// <summary>
        /// Central reaction to every Context edit that changed something. It moves the dirty
        /// subscription to a new project, refreshes the file name and command states, offers to
        /// save a replaced dirty project, and applies the project or database layout. In database
        /// mode this layout step runs on every event, including model selection changes.
        /// </summary>
        private void _Handle_Context_Changed(Object sender, ContextChangedEventArgs e)
        {
            // m_currentProject still refers to the previous project at this point, so its
            // subscription is removed before the field is overwritten.
            if (e.ProjectChanged)
            {
                // Unsubscribe from event of previous project, if any.
                if (m_currentProject != null)
                {
                    m_currentProject.DirtyChanged -= _Handle_Project_DirtyChanged;
                }

                m_currentProject = m_context.CurrentProject;

                // Update project features with the new project.
                if (m_currentProject != null)
                {
                    m_currentProject.DirtyChanged += _Handle_Project_DirtyChanged;
                    // A new project starts with the green icon; _Handle_Project_DirtyChanged
                    // updates it from then on.
                    labelSaveStatus.Image = Resx.Imgs.prj_saved_ok;
                }
            }

            // Update ui with current project file name.
            _UpdateFileNameLabel();

            // Users cannot save database from a database context.

            mnuSaveProject.Enabled = !m_context.DatabaseMode && !m_context.CurrentModel.IsNull;
            // These command states, and the save item just above, share one condition: project
            // mode and a non-null model. Example: a new advanced project on a real model enables
            // them all; selecting a non-model entity in project mode sets NullModel and disables
            // them.
            mnuSaveProjectAs.Enabled = !m_context.DatabaseMode && !m_context.CurrentModel.IsNull;
            mnuCompileProject.Enabled = !m_context.DatabaseMode && !m_context.CurrentModel.IsNull;
            mnuProjectDownload.Enabled = !m_context.DatabaseMode && !m_context.CurrentModel.IsNull;
            btnSaveProject.Enabled = !m_context.DatabaseMode && !m_context.CurrentModel.IsNull;
            btnSaveProjectAs.Enabled = !m_context.DatabaseMode && !m_context.CurrentModel.IsNull;
            btnProjectDownload.Enabled = !m_context.DatabaseMode && !m_context.CurrentModel.IsNull;

            if (e.ProjectChanged)
            {
                // Read through the context's snapshot, because m_currentProject has already moved
                // to the new project.
                Project prevProject = m_context.PreviousProject;
                IModel prevModel = m_context.PreviousModel;

                // Notify user if the previous dataset is still dirty.
                if (prevProject != null)
                {
                    // Only a dirty previous project with a non-null model is offered a save. This
                    // happens after the switch, so answering Yes saves the old project even though
                    // the context already holds the new one.
                    if (prevProject.IsDirty)
                    {
                        if (!prevModel.IsNull)
                        {
                            if (MsgBox.PromptYesNo(Resx.Texts.msgConfirmSaveProject) == DialogResult.Yes)
                            {
                                // Save if user wants.
                                ProjectTasks.Save(prevProject);
                            }
                        }
                    }
                }

                // A project transition that ends with no project is a move to database mode, which
                // is handled below.
                if (m_context.CurrentProject != null)
                {
                    // Move user interface layout.
                    m_layoutManager.SetProjectLayout(m_context.CurrentProject, m_context.ProjectMode);
                }
            }

            // Update Gui after client has switched context.
            if (m_context.ContextMode == eContextMode.Database)
            {
                // Database mode shows no save or error state, so both status icons are cleared.
                labelSaveStatus.Image = null;
                labelErrorStatus.Image = null;

                // The database layout is re-chosen from the current model on each event, which is
                // how the light or full layout follows the explorer selection.
                var model = (Model)m_context.CurrentModel;
                m_layoutManager.SetDatabaseLayout(model);
            }
        }


        /// <summary>
        /// In database mode, the explorer selection becomes the current model, or NullModel when
        /// the item is not a model. In project mode with a database-type project, the selection
        /// replaces the whole project with a fresh one for the selected model. A standalone project
        /// ignores the selection.
        /// </summary>
        private void _Handle_DbExplorer_SelectionChanged(Object sender, EventArgs e)
        {
            // The sender must be a PaneContent; the selected item may be null or a non-model
            // entity.
            var pane = (PaneContent)sender;
            var entity = (pane.SelectedItem as Entity);

            // If we are database mode, user wants to view different items.
            // If we are base structure mode, user want to create a new project or edit the current one.

            if (m_context.DatabaseMode)
            {
                // Setting NullModel instead of leaving the old model makes the Changed handler
                // switch to the full database layout and disable the project commands.
                if (!_IsModel(entity))
                {
                    m_context.BeginEdit();
                    m_context.SetCurrentModel(Model.NullModel);
                    m_context.EndEdit();
                }
                else
                {
                    // Update context with new model.
                    var model = (Model)entity;

                    m_context.BeginEdit();
                    m_context.SetCurrentModel(model);
                    m_context.EndEdit();
                }
            }
            else    // Project mode.
            {
                Project project = m_context.CurrentProject;

                // Check if we have selected project made from database.
                if (project.Type == eProjectType.Database)
                {
                    // Defaults to NullModel, so selecting a non-model item still creates a
                    // project, but one whose commands stay disabled.
                    IModel m = Model.NullModel;
                    if (_IsModel(entity))
                        m = (IModel)entity;

                    // Create new project for this item.
                    string newProjectName = m_context.ProjectMode == eProjectMode.Advanced ?
                        Resx.Texts.txtDefaultAdvancedProjectName :
                        Resx.Texts.txtDefaultBaseProjectName;

                    // UseScenarios is copied from the current project, so an advanced project is
                    // replaced by an advanced one and a base project by a base one.
                    Project newProject = new DatabaseProject(
                        newProjectName, m,
                        project.UseScenarios);

                    // The replacement starts clean; the Changed handler may still prompt to save
                    // the project it replaces.
                    newProject.ClearDirtyFlag();

                    // Create a brand new advanced project.
                    m_context.BeginEdit();
                    // The model passed is the same m used to build the project, which EndEdit
                    // checks against newProject.Model.
                    m_context.SetCurrentProject(newProject);
                    m_context.SetCurrentModel(m);
                    m_context.EndEdit();
                }
            }
        }


        /// <summary>
        /// Ticks the Language submenu item whose Id matches the current language and unticks the
        /// others.
        /// </summary>
        private void _Handle_MenuStrip_MenuActivate(Object sender, EventArgs e)
        {
            // Updates language menu items check marks.

            AppSettings settings = Singleton<AppSettings>.Instance;
            foreach (DevComponents.DotNetBar.ButtonItem mnuItem in mnuLanguage.SubItems)
            {
                var language = (Language)mnuItem.Tag;
                mnuItem.Checked = (language.Id == settings.Language.Id);
            }
        }
        #endregion


        #region EventHandlers

        private void _Handle_MnuOpenDatabase_Click(Object sender, EventArgs e)
        {
            _OpenDatabase();
        }


        private void _Handle_MnuExit_Click(Object sender, EventArgs e)
        {
            // Close program.
            Close();
        }


        private void _Handle_MnuNewBaseProject_Click(Object sender, EventArgs e)
        {
            // Create a new standalone project.
            _CreateNewStandaloneProject();
        }


        private void _Handle_MnuNewAdvancedProject_Click(Object sender, EventArgs e)
        {
            _CreateNewAdvancedProject();
        }


        /// <summary>
        /// Saves only when every child control of the project editor validates; the file-name label
        /// is refreshed in case the save assigned a file name.
        /// </summary>
        private void _Handle_MnuSaveProject_Click(Object sender, EventArgs e)
        {
            // Validate children and then save the changes.
            Boolean success = m_projectEditor.ValidateChildren(ValidationConstraints.None);
            if (success)
            {
                ProjectTasks.Save(m_context.CurrentProject);
                _UpdateFileNameLabel();
            }
        }


        /// <summary>
        /// Same validation gate as Save. SaveAs may pick a new file name, so the label is refreshed
        /// afterwards.
        /// </summary>
        private void _Handle_MnuSaveProjectAs_Click(Object sender, EventArgs e)
        {
            // Validate children and then save the changes.
            Boolean success = m_projectEditor.ValidateChildren(ValidationConstraints.None);
            if (success)
            {
                ProjectTasks.SaveAs(m_context.CurrentProject);
                _UpdateFileNameLabel();
            }
        }


        /// <summary>
        /// The open dialog's Result picks between switching to database mode and loading a project
        /// file; cancelling does nothing.
        /// </summary>
        private void _Handle_BtnOpen_Click(Object sender, EventArgs e)
        {
            // User has selected to open a project or a database.
            using (var d = new OpenDialog())
            {
                if (d.ShowDialog() == DialogResult.OK)
                {
                    if (d.Result == eContextMode.Database)
                        _OpenDatabase();
                    else
                        _OpenProject();
                }
            }
        }


        private void _Handle_MnuCompile_Click(Object sender, EventArgs e)
        {
            // User has ask to create a project (only advanced ones).
            ReadOnlyCollection<Error> errors;
            // On validation failure one warning is shown and nothing is compiled.
            if (!ProjectTasks.Validate(m_context.CurrentProject, out errors))
            {
                MsgBox.ShowWarning(Resx.Texts.msgProjectCannotBeCompiled);
                return;
            }

            ProjectTasks.CompileToFile(m_context.CurrentProject);
        }


        /// <summary>
        /// Copies the two port names, the capture source and the match tolerance from the dialog
        /// into the settings and saves them together; cancelling changes nothing.
        /// </summary>
        private void _Handle_MnuSettings_Click(Object sender, EventArgs e)
        {
            using (var dlg = new SettingsDialog())
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // Update user settings with new value and save the changes.
                    AppSettings settings = Singleton<AppSettings>.Instance;
                    settings.WaveCapturePortName = dlg.CaptureComPortName;
                    settings.PelsarioPortName = dlg.PelsarioComPortName;
                    settings.WaveCaptureSource = dlg.WaveCaptureSource;

                    settings.WaveMatchTolerancePerc = dlg.WaveMatchTolerancePerc;
                    settings.Save();
                }
            }
        }


        /// <summary>
        /// Downloads the current project to the device in order: validate, optionally save, compile
        /// to a memory image, check that image against the size and symbol-count limits, then start
        /// the download dialog. A failure at validation, the limit check or the start stops the
        /// process with a warning.
        /// </summary>
        private void _Handle_MnuProjectDownload_Click(Object sender, EventArgs e)
        {
            // Validate project and alert user if has errors.
            ReadOnlyCollection<Error> errors;
            // Uses the same validation and message as the compile command.
            if (!ProjectTasks.Validate(m_context.CurrentProject, out errors))
            {
                MsgBox.ShowWarning(Resx.Texts.msgProjectCannotBeCompiled);
                return;
            }

            // Ask user the save the project, in a base structure context the project must be saved.
            if (m_context.CurrentProject.IsDirty)
            {
                // Declining the save does not stop the download; the unsaved project is compiled
                // as it is.
                if (MsgBox.PromptYesNo(Resx.Texts.msgConfirmSaveProject) == DialogResult.Yes)
                {
                    ProjectTasks.Save(m_context.CurrentProject);
                    _UpdateFileNameLabel();
                }
            }

            // Compile project to get data to download to the device.
            // Validate data before start download.
            Memory memory = ProjectTasks.Compile(m_context.CurrentProject);
            // Validation runs on the compiled image, so limits are judged on the data actually
            // sent.
            var validator = new MemoryValidator(memory);
            validator.Validate();
            if (!validator.IsValid)
            {
                var sb = new StringBuilder();
                sb.AppendLine(Resx.Texts.msgProjectCannotBeDownloaded);

                // Each overflow adds its own line with the actual value and the limit. Example: an
                // image of 1200 against a limit of 1000 fills those two numbers into the memory
                // message, and the symbol line is added only if symbols also overflow.
                if (validator.MemoryOverflow)
                {
                    sb.AppendLine(string.Format(Resx.Texts.msgMemoryOverflow, validator.ActualMemorySize, validator.MemorySizeLimit));
                }

                if (validator.SymbolsOverflow)
                {
                    sb.AppendLine(string.Format(Resx.Texts.msgSymbolCountOverflow, validator.ActualSymbolCount, validator.SymbolCountLimit));
                }

                MsgBox.ShowWarning(sb.ToString());
                return;
            }

            // If everything is ok trigger download.
            using (var dlg = new FwDatabaseDownloadDialog())
            {
                // The bytes of the compiled image are handed to the dialog; it is shown only if
                // the transfer could start.
                if (dlg.StartDownload(memory.GetBytes()))
                {
                    dlg.ShowDialog();
                }
                else
                {
                    MsgBox.ShowWarning(Resx.Texts.msgFwDatabaseDownloadCannotStart);
                }
            }
        }


        /// <summary>
        /// Runs before the window closes. It marks the form as closing, offers to save a dirty
        /// project, parks the layout in its database form and saves the layout. Nothing here
        /// cancels the close, so answering No still exits.
        /// </summary>
        private void _Handle_Form_FormClosing(Object sender, FormClosingEventArgs e)
        {
            // Set first so that the layout call below changes only host visibility and does not
            // reload panes.
            m_closing = true;

            // Ask user the save the project before exit.
            if (!m_context.DatabaseMode)
            {
                // m_skipProjectSave is true when the language-change restart already asked about
                // saving, so the question is not asked twice.
                if (m_context.CurrentProject.IsDirty &&
                    !m_skipProjectSave)
                {
                    if (MsgBox.PromptYesNo(Resx.Texts.msgConfirmSaveProject) == DialogResult.Yes)
                    {
                        ProjectTasks.Save(m_context.CurrentProject);
                    }
                }
            }
            // Switching to the database layout before SaveLayout stores the full-database host
            // settings, whatever layout was on screen. If the layout was already FullDatabase the
            // guard returns early.
            m_layoutManager.SetDatabaseLayout(Model.NullModel);

            // Save layout before exit.
            m_layoutControl.SaveLayout();
        }

        /// <summary>
        /// Runs before a new language is applied. When the new culture's text direction differs
        /// from the current one, it offers to save a dirty project, restarts the program and
        /// cancels the in-place change. A change that keeps the direction falls through to
        /// _Handle_AppSettings_LanguageChanged.
        /// </summary>
        private void _Handle_AppSettings_LanguageChanging(Object sender, CancelableEventArgs<Language> e)
        {
            // If a different language is chosen, there are some cases (like Hebrew) where text vanishes.
            // If mainform is not restarted.
            // This happens because objectcontainer, and help texts are unloaded.
            // It could be fixed persisting from error list, wave form editor and so on all things are needed
            // to redraw ui, but it is a long and painful task. It's simpler to restart the app.

            Boolean rtlNow = Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft;
            Boolean rtlNext = e.Value.CultureInfo.TextInfo.IsRightToLeft;

            // Example: moving from a left-to-right culture to a right-to-left one makes rtlNow
            // false and rtlNext true, so the restart path runs.
            if (rtlNow != rtlNext)
            {
                // If the current project was dirty, user must save it before restarting app.
                if (m_context.ContextMode == eContextMode.Project && m_context.CurrentProject.IsDirty)
                {
                    // Set before the prompt, whether or not the user saves, so that the closing
                    // handler does not ask again during the restart.
                    m_skipProjectSave = true;

                    if (MsgBox.PromptYesNo(Resx.Texts.msgConfirmSaveProject) == DialogResult.Yes)
                    {
                        ProjectTasks.Save(m_context.CurrentProject);
                    }
                }

                Program.Restart();
                // Cancelling keeps the current language from being applied in place.
                e.Cancel = true;
            }
        }


        /// <summary>
        /// Relocalizes the form for a language change that kept the text direction.
        /// </summary>
        private void _Handle_AppSettings_LanguageChanged(Object sender, EventArgs e)
        {
            _LocalizeForm();
        }


        /// <summary>
        /// Updates the device firmware from a chosen package. The package is decompressed and
        /// validated, its info file is parsed for the firmware version, and the version and hex
        /// file path start the update dialog. Each failure shows a warning and stops.
        /// </summary>
        private void _Handle_MnuFwUpdate_Click(Object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog())
            {
                var dialogFilterBuilder = new DialogFilterBuilder();
                dialogFilterBuilder.AddFileExtensions(k_firmwareFileExt);
                dialog.Filter = dialogFilterBuilder.ToDialogFilter();

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // The hex and info file paths come from this manager and are used only inside
                    // its using block.
                    using (var fum = new FwUpdateFileManager(dialog.FileName))
                    {
                        // Decompress the selected file and validate.
                        if (!fum.DecompressAndValidate())
                        {
                            MsgBox.ShowWarning(Resx.Texts.msgInvalidFirmwareUpdateFile);
                            return;
                        }

                        // Parse information file to retrieve new version.
                        var ifp = new FwInfoFileParser(fum.FwInfoFilePath);
                        // A package that decompresses correctly can still fail here when the info
                        // file cannot be parsed.
                        if (!ifp.TryParse())
                        {
                            MsgBox.ShowWarning(Resx.Texts.msgInvalidFirmwareUpdateFile);
                            return;
                        }

                        // Start download routine.
                        using (var dlg = new FwUpdateDownloadDialog())
                        {
                            // The dialog is shown only when the update could start; otherwise a
                            // warning replaces it.
                            if (dlg.StartDownload(fum.HexFilePath, ifp.FwVersion))
                            {
                                dlg.ShowDialog();
                            }
                            else
                            {
                                MsgBox.ShowWarning(Resx.Texts.msgFwUpdateDownloadCannotStart);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Opens the brand site with the shell; any failure to start it is ignored.
        /// </summary>
        private void _Handle_BtnLogo_Click(Object sender, EventArgs e)
        {
            // Open uri.
            try
            {
                Process.Start(Program.BrandSiteUrl);
            }
            catch (Exception)
            {
                // Do not handle exception.
            }
        }


        /// <summary>
        /// A user change of port is stored and saved at once. _PopulateComPortsComboBox detaches
        /// this handler so its own refill is not saved here.
        /// </summary>
        private void _Handle_ComboPorts_SelectedIndexChanged(Object sender, EventArgs e)
        {
            AppSettings setting = Singleton<AppSettings>.Instance;
            setting.PelsarioPortName = (String)cbPorts.SelectedItem;
            setting.Save();
        }


        /// <summary>
        /// Refreshes the port list, then runs a port search. When the search finds a port,
        /// selecting it in the box fires SelectedIndexChanged, which stores and saves it.
        /// </summary>
        private void _Handle_BtnRefreshPorts_Click(Object sender, EventArgs e)
        {
            _PopulateComPortsComboBox();
            using (var dlg = new SearchComPortDialog())
            {
                dlg.ShowDialog();

                if (dlg.ComPortFound)
                {
                    cbPorts.SelectedItem = dlg.ComPort;
                }
            }
        }


        /// <summary>
        /// Same check-mark refresh as _Handle_MenuStrip_MenuActivate, applied to the toolbar
        /// language items.
        /// </summary>
        private void _Handle_BtnLanguage_PopupOpen(Object sender, DevComponents.DotNetBar.PopupOpenEventArgs e)
        {

            // Updates language menu items check marks.
            AppSettings settings = Singleton<AppSettings>.Instance;
            foreach (DevComponents.DotNetBar.ButtonItem mnuItem in btnLanguage.SubItems)
            {
                var language = (Language)mnuItem.Tag;
                mnuItem.Checked = (language.Id == settings.Language.Id);
            }
        }

        private void _Handle_MnuDeviceInfoRequest_Click(Object sender, EventArgs e)
        {
            using (var dlg = new DeviceInfoRequestDialog())
            {
                // The dialog is shown only when the request could start; otherwise a warning
                // appears.
                if (dlg.Start())
                {
                    dlg.ShowDialog();
                }
                else
                {
                    MsgBox.ShowWarning(Resx.Texts.msgDeviceInfoRequestCannotStart);
                }
            }
        }


        /// <summary>
        /// The new-project dialog's Result selects an advanced or a standalone project; cancelling
        /// does nothing.
        /// </summary>
        private void _Handle_BtnNew_Click(Object sender, EventArgs e)
        {
            using (var dlg = new NewProjectDialog())
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    if (dlg.Result == NewProjectDialog.eProjectKind.Advanced)
                    {
                        _CreateNewAdvancedProject();
                    }
                    else
                    {
                        _CreateNewStandaloneProject();
                    }
                }
            }
        }


        private void _Handle_MnuOpenProject_Click(Object sender, EventArgs e)
        {
            _OpenProject();
        }


        private void _Handle_MnuAbout_Click(Object sender, EventArgs e)
        {
            // The splash screen form doubles as the About box and is disposed when it closes.
            using (var aboutBox = new SplashScreen())
            {
                aboutBox.ShowDialog();
            }
        }


        private void _Handle_MnuSupportedVersion_Click(Object sender, EventArgs e)
        {
            using (var f = new SupportedVersionsForm())
            {
                string formTitle = Resx.Texts.txtSupportedVersionFormTitle;
                string btnTitle = Resx.Texts.txtSupportedVersionFormButtonCaption;
                string modelSwVersionCaption = Resx.Texts.txtModelSupportedVersionCaption;
                string uploadCtxVersionCaption = Resx.Texts.txtUploadConfigurationRangeCaption;
                string downloadCtxVersionCaption = Resx.Texts.txtDownloadConfigurationRangeCaption;
                string updateCtxVersionCaption = Resx.Texts.txtFirmwareUpdateRangeCaption;

                // Each caption is paired with the constant shown next to it in the form.
                f.SetCaptions(formTitle, btnTitle, modelSwVersionCaption, k_modelValue, uploadCtxVersionCaption,
                              k_uploadValue, downloadCtxVersionCaption, k_downloadValue,
                              updateCtxVersionCaption, k_updateValue);
                f.ShowDialog();
            }
        }


        /// <summary>
        /// Builds the first visible state: hides the splash, performs the first context edit,
        /// applies the database layout and localizes before making the form visible.
        /// </summary>
        private void _Handle_Form_Load(Object sender, EventArgs e)
        {
            Program.HideSplash();

            // This first edit sets a mode, so Changed fires and the handler already reads
            // CurrentModel. NullModel is therefore set in the same edit.
            m_context.BeginEdit();
            m_context.SetMode(eContextMode.Database);
            m_context.SetCurrentModel(Model.NullModel);
            m_context.EndEdit();

            // The Changed handler has already applied this layout; the repeated call hits the
            // guard and reapplies the color scheme.
            m_layoutManager.SetDatabaseLayout(Model.NullModel);
            // Localization runs after the panes are placed and before the form becomes visible, so
            // the first frame already shows the chosen language.
            _LocalizeForm();
            Opacity = 100;
        }


        /// <summary>
        /// Shows the red error icon when the error list contains at least one Critical entry, and
        /// the green icon otherwise. In database mode the icon is left alone; the Changed handler
        /// clears it there.
        /// </summary>
        private void _Handle_ErrorsViewer_ErrorsChanged(Object sender, EventArgs<ReadOnlyCollection<Error>> e)
        {
            // Check if we are not in database mode.
            if (!m_context.DatabaseMode)
            {
                // Lower levels do not count. Example: two warnings and no critical entry give the
                // green icon.
                var errors = e.Value.Where(error => error.Level == eErrorLevel.Critical);
                if (errors.Count() > 0)
                {
                    // There are error/s in the project.
                    labelErrorStatus.Image = Resx.Imgs.prj_error_ko;
                }
                else
                {
                    // There are not error/s in the project.
                    labelErrorStatus.Image = Resx.Imgs.prj_error_ok;
                }
            }
        }
        #endregion


        #region Windows Form Designer generated code

        /// <summary>
        /// Designer-generated setup of the tool bar, status bar and menu bar. Several toolbar
        /// buttons reuse menu handlers: save, save as, download, firmware update and device info.
        /// The Load and FormClosing handlers are attached at its end.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            panel1 = new System.Windows.Forms.Panel();
            bar1 = new DevComponents.DotNetBar.Bar();
            btnNew = new DevComponents.DotNetBar.ButtonItem();
            btnOpen = new DevComponents.DotNetBar.ButtonItem();
            btnSaveProject = new DevComponents.DotNetBar.ButtonItem();
            btnSaveProjectAs = new DevComponents.DotNetBar.ButtonItem();
            btnProjectDownload = new DevComponents.DotNetBar.ButtonItem();
            btnFwUpdate = new DevComponents.DotNetBar.ButtonItem();
            btnDeviceInfoRequest = new DevComponents.DotNetBar.ButtonItem();
            cbPorts = new DevComponents.DotNetBar.ComboBoxItem();
            btnRefreshPorts = new DevComponents.DotNetBar.ButtonItem();
            btnLanguage = new DevComponents.DotNetBar.ButtonItem();
            btnLogoCalraVia = new DevComponents.DotNetBar.ButtonItem();
            barStatus = new DevComponents.DotNetBar.Bar();
            labelErrorStatus = new DevComponents.DotNetBar.LabelItem();
            labelEmpty = new DevComponents.DotNetBar.LabelItem();
            labelSaveStatus = new DevComponents.DotNetBar.LabelItem();
            labelFileName = new DevComponents.DotNetBar.LabelItem();
            labelLanguage = new DevComponents.DotNetBar.LabelItem();
            bar2 = new DevComponents.DotNetBar.Bar();
            fileToolStripMenuItem = new DevComponents.DotNetBar.ButtonItem();
            mnuNew = new DevComponents.DotNetBar.ButtonItem();
            mnuNewAdvancedProject = new DevComponents.DotNetBar.ButtonItem();
            mnuNewBaseProject = new DevComponents.DotNetBar.ButtonItem();
            mnuOpen = new DevComponents.DotNetBar.ButtonItem();
            mnuOpenDatabase = new DevComponents.DotNetBar.ButtonItem();
            mnuOpenProject = new DevComponents.DotNetBar.ButtonItem();
            mnuSaveProject = new DevComponents.DotNetBar.ButtonItem();
            mnuSaveProjectAs = new DevComponents.DotNetBar.ButtonItem();
            mnuCompileProject = new DevComponents.DotNetBar.ButtonItem();
            mnuExit = new DevComponents.DotNetBar.ButtonItem();
            mnuTools = new DevComponents.DotNetBar.ButtonItem();
            mnuProjectDownload = new DevComponents.DotNetBar.ButtonItem();
            mnuFwUpdate = new DevComponents.DotNetBar.ButtonItem();
            mnuDeviceInfoRequest = new DevComponents.DotNetBar.ButtonItem();
            mnuSettings = new DevComponents.DotNetBar.ButtonItem();
            mnuLanguage = new DevComponents.DotNetBar.ButtonItem();
            mnuHelp = new DevComponents.DotNetBar.ButtonItem();
            mnuAbout = new DevComponents.DotNetBar.ButtonItem();
            mnuSupportedVersion = new DevComponents.DotNetBar.ButtonItem();
            ((System.ComponentModel.ISupportInitialize)(bar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(barStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(bar2)).BeginInit();
            SuspendLayout();
            // 
            // panel1
            // 
            resources.ApplyResources(panel1, "panel1");
            panel1.Name = "panel1";
            // 
            // bar1
            // 
            resources.ApplyResources(bar1, "bar1");
            bar1.AccessibleRole = System.Windows.Forms.AccessibleRole.ToolBar;
            bar1.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
                btnNew,
                btnOpen,
                btnSaveProject,
                btnSaveProjectAs,
                btnProjectDownload,
                btnFwUpdate,
                btnDeviceInfoRequest,
                cbPorts,
                btnRefreshPorts,
                btnLanguage,
                btnLogoCalraVia});
            bar1.Name = "bar1";
            bar1.Stretch = true;
            bar1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            bar1.TabStop = false;
            // 
            // btnNew
            // 
            btnNew.ImagePaddingHorizontal = 8;
            btnNew.Name = "btnNew";
            resources.ApplyResources(btnNew, "btnNew");
            btnNew.Click += new System.EventHandler(_Handle_BtnNew_Click);
            // 
            // btnOpen
            // 
            btnOpen.ImagePaddingHorizontal = 8;
            btnOpen.Name = "btnOpen";
            resources.ApplyResources(btnOpen, "btnOpen");
            btnOpen.Click += new System.EventHandler(_Handle_BtnOpen_Click);
            // 
            // btnSaveProject
            // 
            btnSaveProject.ImagePaddingHorizontal = 8;
            btnSaveProject.Name = "btnSaveProject";
            resources.ApplyResources(btnSaveProject, "btnSaveProject");
            btnSaveProject.Click += new System.EventHandler(_Handle_MnuSaveProject_Click);
            // 
            // btnSaveProjectAs
            // 
            btnSaveProjectAs.ImagePaddingHorizontal = 8;
            btnSaveProjectAs.Name = "btnSaveProjectAs";
            resources.ApplyResources(btnSaveProjectAs, "btnSaveProjectAs");
            btnSaveProjectAs.Click += new System.EventHandler(_Handle_MnuSaveProjectAs_Click);
            // 
            // btnProjectDownload
            // 
            btnProjectDownload.BeginGroup = true;
            btnProjectDownload.ImagePaddingHorizontal = 8;
            btnProjectDownload.Name = "btnProjectDownload";
            resources.ApplyResources(btnProjectDownload, "btnProjectDownload");
            btnProjectDownload.Click += new System.EventHandler(_Handle_MnuProjectDownload_Click);
            // 
            // btnFwUpdate
            // 
            btnFwUpdate.ImagePaddingHorizontal = 8;
            btnFwUpdate.Name = "btnFwUpdate";
            resources.ApplyResources(btnFwUpdate, "btnFwUpdate");
            btnFwUpdate.Click += new System.EventHandler(_Handle_MnuFwUpdate_Click);
            // 
            // btnDeviceInfoRequest
            // 
            btnDeviceInfoRequest.ImagePaddingHorizontal = 8;
            btnDeviceInfoRequest.Name = "btnDeviceInfoRequest";
            resources.ApplyResources(btnDeviceInfoRequest, "btnDeviceInfoRequest");
            btnDeviceInfoRequest.Click += new System.EventHandler(_Handle_MnuDeviceInfoRequest_Click);
            // 
            // cbPorts
            // 
            cbPorts.BeginGroup = true;
            cbPorts.DropDownHeight = 106;
            cbPorts.Name = "cbPorts";
            cbPorts.SelectedIndexChanged += new System.EventHandler(_Handle_ComboPorts_SelectedIndexChanged);
            // 
            // btnRefreshPorts
            // 
            btnRefreshPorts.ImagePaddingHorizontal = 8;
            btnRefreshPorts.Name = "btnRefreshPorts";
            resources.ApplyResources(btnRefreshPorts, "btnRefreshPorts");
            btnRefreshPorts.Click += new System.EventHandler(_Handle_BtnRefreshPorts_Click);
            // 
            // btnLanguage
            // 
            btnLanguage.BeginGroup = true;
            btnLanguage.ImagePaddingHorizontal = 8;
            btnLanguage.Name = "btnLanguage";
            resources.ApplyResources(btnLanguage, "btnLanguage");
            btnLanguage.PopupOpen += new DevComponents.DotNetBar.DotNetBarManager.PopupOpenEventHandler(_Handle_BtnLanguage_PopupOpen);
            // 
            // btnLogoCalraVia
            // 
            btnLogoCalraVia.ImagePaddingHorizontal = 8;
            btnLogoCalraVia.ItemAlignment = DevComponents.DotNetBar.eItemAlignment.Far;
            btnLogoCalraVia.Name = "btnLogoCalraVia";
            resources.ApplyResources(btnLogoCalraVia, "btnLogoCalraVia");
            btnLogoCalraVia.Click += new System.EventHandler(_Handle_BtnLogo_Click);
            // 
            // barStatus
            // 
            resources.ApplyResources(barStatus, "barStatus");
            barStatus.AccessibleRole = System.Windows.Forms.AccessibleRole.StatusBar;
            barStatus.BarType = DevComponents.DotNetBar.eBarType.StatusBar;
            barStatus.ColorScheme.BarBackground = System.Drawing.Color.FromArgb(105, 105, 105);
            barStatus.ColorScheme.BarBackground2 = System.Drawing.Color.FromArgb(0, 0, 0);
            barStatus.GrabHandleStyle = DevComponents.DotNetBar.eGrabHandleStyle.ResizeHandle;
            barStatus.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
                labelErrorStatus,
                labelEmpty,
                labelSaveStatus,
                labelFileName,
                labelLanguage});
            barStatus.Name = "barStatus";
            barStatus.Stretch = true;
            barStatus.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            barStatus.TabStop = false;
            // 
            // labelErrorStatus
            // 
            labelErrorStatus.Name = "labelErrorStatus";
            labelErrorStatus.Width = 25;
            // 
            // labelEmpty
            // 
            labelEmpty.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            labelEmpty.Name = "labelEmpty";
            // 
            // labelSaveStatus
            // 
            labelSaveStatus.Name = "labelSaveStatus";
            labelSaveStatus.Width = 25;
            // 
            // labelFileName
            // 
            labelFileName.ForeColor = System.Drawing.Color.White;
            labelFileName.Name = "labelFileName";
            labelFileName.Stretch = true;
            labelFileName.Width = 500;
            // 
            // labelLanguage
            // 
            labelLanguage.BeginGroup = true;
            labelLanguage.ForeColor = System.Drawing.Color.White;
            labelLanguage.ItemAlignment = DevComponents.DotNetBar.eItemAlignment.Far;
            labelLanguage.Name = "labelLanguage";
            labelLanguage.TextAlignment = System.Drawing.StringAlignment.Far;
            labelLanguage.Width = 120;
            // 
            // bar2
            // 
            resources.ApplyResources(bar2, "bar2");
            bar2.AccessibleRole = System.Windows.Forms.AccessibleRole.MenuBar;
            bar2.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
                fileToolStripMenuItem,
                mnuTools,
                mnuLanguage,
                mnuHelp});
            bar2.MenuBar = true;
            bar2.Name = "bar2";
            bar2.Stretch = true;
            bar2.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            bar2.TabStop = false;
            // 
            // fileToolStripMenuItem
            // 
            fileToolStripMenuItem.ImagePaddingHorizontal = 8;
            fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            fileToolStripMenuItem.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
                mnuNew,
                mnuOpen,
                mnuSaveProject,
                mnuSaveProjectAs,
                mnuCompileProject,
                mnuExit});
            resources.ApplyResources(fileToolStripMenuItem, "fileToolStripMenuItem");
            // 
            // mnuNew
            // 
            mnuNew.ImagePaddingHorizontal = 8;
            mnuNew.Name = "mnuNew";
            mnuNew.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
                mnuNewAdvancedProject,
                mnuNewBaseProject});
            resources.ApplyResources(mnuNew, "mnuNew");
            // 
            // mnuNewAdvancedProject
            // 
            mnuNewAdvancedProject.ImagePaddingHorizontal = 8;
            mnuNewAdvancedProject.Name = "mnuNewAdvancedProject";
            resources.ApplyResources(mnuNewAdvancedProject, "mnuNewAdvancedProject");
            // 
            // mnuNewBaseProject
            // 
            mnuNewBaseProject.ImagePaddingHorizontal = 8;
            mnuNewBaseProject.Name = "mnuNewBaseProject";
            resources.ApplyResources(mnuNewBaseProject, "mnuNewBaseProject");
            // 
            // mnuOpen
            // 
            mnuOpen.ImagePaddingHorizontal = 8;
            mnuOpen.Name = "mnuOpen";
            mnuOpen.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
                mnuOpenDatabase,
                mnuOpenProject});
            resources.ApplyResources(mnuOpen, "mnuOpen");
            // 
            // mnuOpenDatabase
            // 
            mnuOpenDatabase.ImagePaddingHorizontal = 8;
            mnuOpenDatabase.Name = "mnuOpenDatabase";
            resources.ApplyResources(mnuOpenDatabase, "mnuOpenDatabase");
            // 
            // mnuOpenProject
            // 
            mnuOpenProject.ImagePaddingHorizontal = 8;
            mnuOpenProject.Name = "mnuOpenProject";
            resources.ApplyResources(mnuOpenProject, "mnuOpenProject");
            // 
            // mnuSaveProject
            // 
            mnuSaveProject.BeginGroup = true;
            mnuSaveProject.ImagePaddingHorizontal = 8;
            mnuSaveProject.Name = "mnuSaveProject";
            resources.ApplyResources(mnuSaveProject, "mnuSaveProject");
            // 
            // mnuSaveProjectAs
            // 
            mnuSaveProjectAs.ImagePaddingHorizontal = 8;
            mnuSaveProjectAs.Name = "mnuSaveProjectAs";
            resources.ApplyResources(mnuSaveProjectAs, "mnuSaveProjectAs");
            // 
            // mnuCompileProject
            // 
            mnuCompileProject.ImagePaddingHorizontal = 8;
            mnuCompileProject.Name = "mnuCompileProject";
            resources.ApplyResources(mnuCompileProject, "mnuCompileProject");
            // 
            // mnuExit
            // 
            mnuExit.BeginGroup = true;
            mnuExit.ImagePaddingHorizontal = 8;
            mnuExit.Name = "mnuExit";
            resources.ApplyResources(mnuExit, "mnuExit");
            // 
            // mnuTools
            // 
            mnuTools.ImagePaddingHorizontal = 8;
            mnuTools.Name = "mnuTools";
            mnuTools.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
                mnuProjectDownload,
                mnuFwUpdate,
                mnuDeviceInfoRequest,
                mnuSettings});
            resources.ApplyResources(mnuTools, "mnuTools");
            // 
            // mnuProjectDownload
            // 
            mnuProjectDownload.ImagePaddingHorizontal = 8;
            mnuProjectDownload.Name = "mnuProjectDownload";
            resources.ApplyResources(mnuProjectDownload, "mnuProjectDownload");
            // 
            // mnuFwUpdate
            // 
            mnuFwUpdate.ImagePaddingHorizontal = 8;
            mnuFwUpdate.Name = "mnuFwUpdate";
            resources.ApplyResources(mnuFwUpdate, "mnuFwUpdate");
            // 
            // mnuDeviceInfoRequest
            // 
            mnuDeviceInfoRequest.ImagePaddingHorizontal = 8;
            mnuDeviceInfoRequest.Name = "mnuDeviceInfoRequest";
            resources.ApplyResources(mnuDeviceInfoRequest, "mnuDeviceInfoRequest");
            // 
            // mnuSettings
            // 
            mnuSettings.ImagePaddingHorizontal = 8;
            mnuSettings.Name = "mnuSettings";
            resources.ApplyResources(mnuSettings, "mnuSettings");
            // 
            // mnuLanguage
            // 
            mnuLanguage.ImagePaddingHorizontal = 8;
            mnuLanguage.Name = "mnuLanguage";
            resources.ApplyResources(mnuLanguage, "mnuLanguage");
            // 
            // mnuHelp
            // 
            mnuHelp.ImagePaddingHorizontal = 8;
            mnuHelp.Name = "mnuHelp";
            mnuHelp.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
                mnuAbout,
                mnuSupportedVersion});
            resources.ApplyResources(mnuHelp, "mnuHelp");
            // 
            // mnuAbout
            // 
            mnuAbout.ImagePaddingHorizontal = 8;
            mnuAbout.Name = "mnuAbout";
            resources.ApplyResources(mnuAbout, "mnuAbout");
            // 
            // mnuSupportedVersion
            // 
            mnuSupportedVersion.ImagePaddingHorizontal = 8;
            mnuSupportedVersion.Name = "mnuSupportedVersion";
            resources.ApplyResources(mnuSupportedVersion, "mnuSupportedVersion");
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(barStatus);
            Controls.Add(bar1);
            Controls.Add(bar2);
            Controls.Add(panel1);
            Name = "MainForm";
            Load += new System.EventHandler(_Handle_Form_Load);
            FormClosing += new System.Windows.Forms.FormClosingEventHandler(_Handle_Form_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(bar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(barStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(bar2)).EndInit();
            ResumeLayout(false);
        }
        #endregion


        #region Private Fields

        /// <summary>
        /// The single shared Context, passed to every editor and edited only through BeginEdit and
        /// EndEdit.
        /// </summary>
        private readonly Context m_context;
        private readonly LayoutControl m_layoutControl;
        private readonly Pane m_databasePane;
        private readonly Pane m_waveFormsPane;
        private readonly Pane m_modeCapsPane;
        private readonly Pane m_scenariosPane;
        private readonly Pane m_projectPane;
        private readonly Pane m_errorsPane;
        /// <summary>
        /// Places the six panes below into m_layoutControl sites according to the context.
        /// </summary>
        private readonly LayoutManager m_layoutManager;
        private readonly DbExplorer m_dbExplorer;
        private readonly WaveFormsEditor m_waveFormsEditor;
        private readonly ModeCapsEditor m_modeCapsEditor;
        private readonly ScenariosEditor m_scenariosEditor;
        private readonly ProjectInfoEditor m_projectEditor;
        private readonly ErrorList m_errorsViewer;
        /// <summary>
        /// Non-null only from the start of a model import until its completion handler releases it.
        /// </summary>
        private ImportModelProgressDialog m_importModelProgressDialog;
        /// <summary>
        /// The project whose DirtyChanged is subscribed. It is kept apart from the context so the
        /// Changed handler can unsubscribe the old project after the context already holds the new
        /// one.
        /// </summary>
        private Project m_currentProject;
        /// <summary>
        /// Set once when closing begins; from then on the layout manager skips pane reloading.
        /// </summary>
        private Boolean m_closing;
        /// <summary>
        /// Set when the language-change restart has already offered to save, so the closing prompt
        /// is skipped.
        /// </summary>
        private Boolean m_skipProjectSave;

        /// <summary>
        /// Designer component container, disposed in Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private DevComponents.DotNetBar.Bar bar1;
        private DevComponents.DotNetBar.ButtonItem btnOpen;
        private DevComponents.DotNetBar.ButtonItem btnSaveProject;
        private DevComponents.DotNetBar.ButtonItem btnProjectDownload;
        private DevComponents.DotNetBar.ButtonItem btnFwUpdate;
        private DevComponents.DotNetBar.ButtonItem btnSaveProjectAs;
        private DevComponents.DotNetBar.Bar barStatus;
        private DevComponents.DotNetBar.ComboBoxItem cbPorts;
        private DevComponents.DotNetBar.ButtonItem btnRefreshPorts;
        private DevComponents.DotNetBar.ButtonItem btnLanguage;
        private DevComponents.DotNetBar.ButtonItem btnNew;
        private DevComponents.DotNetBar.ButtonItem btnDeviceInfoRequest;
        private DevComponents.DotNetBar.LabelItem labelEmpty;
        private DevComponents.DotNetBar.LabelItem labelFileName;
        private DevComponents.DotNetBar.LabelItem labelErrorStatus;
        private DevComponents.DotNetBar.LabelItem labelSaveStatus;
        private DevComponents.DotNetBar.LabelItem labelLanguage;
        private DevComponents.DotNetBar.ButtonItem btnLogoCalraVia;
        private DevComponents.DotNetBar.Bar bar2;
        private DevComponents.DotNetBar.ButtonItem fileToolStripMenuItem;
        private DevComponents.DotNetBar.ButtonItem mnuNew;
        private DevComponents.DotNetBar.ButtonItem mnuNewAdvancedProject;
        private DevComponents.DotNetBar.ButtonItem mnuNewBaseProject;
        private DevComponents.DotNetBar.ButtonItem mnuOpen;
        private DevComponents.DotNetBar.ButtonItem mnuOpenDatabase;
        private DevComponents.DotNetBar.ButtonItem mnuOpenProject;
        private DevComponents.DotNetBar.ButtonItem mnuSaveProject;
        private DevComponents.DotNetBar.ButtonItem mnuSaveProjectAs;
        private DevComponents.DotNetBar.ButtonItem mnuCompileProject;
        private DevComponents.DotNetBar.ButtonItem mnuExit;
        private DevComponents.DotNetBar.ButtonItem mnuTools;
        private DevComponents.DotNetBar.ButtonItem mnuProjectDownload;
        private DevComponents.DotNetBar.ButtonItem mnuFwUpdate;
        private DevComponents.DotNetBar.ButtonItem mnuDeviceInfoRequest;
        private DevComponents.DotNetBar.ButtonItem mnuSettings;
        private DevComponents.DotNetBar.ButtonItem mnuLanguage;
        private DevComponents.DotNetBar.ButtonItem mnuHelp;
        private DevComponents.DotNetBar.ButtonItem mnuAbout;
        private DevComponents.DotNetBar.ButtonItem mnuSupportedVersion;
        #endregion
    }
}
