/*
 * Holds a model and a fixed set of numbered scenario slots for a project, and tracks whether the
 * project has unsaved changes. The constructor creates every slot and subscribes to it, so any
 * scenario change marks the project dirty and raises ScenariosChanged. Property setters and
 * subclasses call _SetDirty, which raises DirtyChanged; ClearDirtyFlag resets the flag.
 * ShrinkScenarios compacts the slots that have a waveform into the lowest numbers, keeping their
 * order. MoveScenario renumbers slots, then compacts them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CalraVia.IRSplit.Common;
using CalraVia.IRSplit.Common.Diagnostics;

namespace CalraVia.IRSplit.Entities
{
    public abstract class Project
    {
        #region - Constants -

        /// <summary>
        /// Fixed number of scenario slots. The constructor creates exactly this many, and
        /// GetScenario rejects any index outside 1 to this value.
        /// </summary>
        private const int k_numberOfScenarios = 20;

        #endregion

        #region - Fields -

        protected readonly IModel m_model;
        private readonly List<Scenario> m_scenarios;
        private readonly bool m_useScenarios;
        
        private string m_name = string.Empty;
        private string m_author = string.Empty;
        private string m_description = string.Empty;
        private string m_fileName = string.Empty;
        /// <summary>
        /// Starts true, so a newly constructed project reports unsaved changes until ClearDirtyFlag
        /// is called.
        /// </summary>
        private bool m_isDirty = true;

        #endregion

        #region - Constructors -

        protected Project(string name, IModel model, bool useScenarios)
        {
            m_name = name;
            m_useScenarios = useScenarios;
            m_model = model;

            m_scenarios = new List<Scenario>();
            // Slots are numbered from 1, not 0, to match the 1-based checks in GetScenario and
            // MoveScenario. Each slot starts with an empty description and is wired so that any
            // change to it marks the project dirty.
            for (int i = 1; i <= k_numberOfScenarios; i++)
            {
                Scenario scenario = new Scenario(this, string.Empty, i);
                m_scenarios.Add(scenario);
                scenario.Changed += _Handle_Scenario_Changed;
            } 
        }

        #endregion

        #region - Event Handling -

        private void _Handle_Scenario_Changed(object sender, EventArgs e)
        {
            _SetDirty();

            if (ScenariosChanged != null)
            {
                ScenariosChanged(this, EventArgs.Empty);
            }
        }

        #endregion

        /// <summary>
        /// Sorting is needed because MoveScenario changes Index values without reordering
        /// m_scenarios, so list order and index order can differ. The list holds the results of
        /// Clone rather than the live scenarios, which _ResetScenarios clears next.
        /// </summary>
        private List<Scenario> _GetUsedScenarios()
        {
            List<Scenario> scenarios = new List<Scenario>();
            foreach (Scenario scenario in m_scenarios)
            {
                if (scenario.WaveForm != null)
                {
                    scenarios.Add((Scenario)scenario.Clone());
                }
            }

            scenarios.Sort(
                (x, y) => x.Index.CompareTo(y.Index)
                );

            return scenarios;
        }

        /// <summary>
        /// Renumbers the slots by their position in m_scenarios, so after a reset each Index again
        /// equals list position plus one, and every slot is emptied.
        /// </summary>
        private void _ResetScenarios()
        {
            int index = 0;
            foreach (Scenario scenario in m_scenarios)
            {
                index++;
                scenario.SetIndex(index);
                scenario.WaveForm = null;
                scenario.Description = string.Empty;
            }
        }

        #region - Public Interface -

        #region - Dirty Flag Handling -

        private void _RaiseDirtyChangedEvent(bool dirty)
        {
            if (this.DirtyChanged != null)
            {
                this.DirtyChanged(this, new EventArgs<bool>(dirty));
            }
        }

        protected void _SetDirty()
        {
            m_isDirty = true;
            _RaiseDirtyChangedEvent(true);
        }
            
        /// <summary>
        /// Carries the new flag value. It is raised on every _SetDirty call, even when the project
        /// was already dirty.
        /// </summary>
        public event EventHandler<EventArgs<Boolean>> DirtyChanged;

        public bool IsDirty
        {
            get{ return m_isDirty; }
        }

        public void ClearDirtyFlag()
        {
            m_isDirty = false;
            _RaiseDirtyChangedEvent(false);
        }

        #endregion

        /// <summary>
        /// Example: with waveforms on slots 2 and 5, slot 1 receives slot 2's waveform and
        /// description, slot 2 receives slot 5's, and slots 3 to 20 are left empty. The used
        /// scenarios must be captured before the reset, which wipes them.
        /// </summary>
        public void ShrinkScenarios()
        {
            List<Scenario> usedScenarios = _GetUsedScenarios();

            this._ResetScenarios();

            for (int i = 0; i < usedScenarios.Count; i++)
            {
                Scenario scenario = GetScenario(i + 1);
                scenario.WaveForm = usedScenarios[i].WaveForm;
                scenario.Description = usedScenarios[i].Description;
            }
        }

        public void MoveScenario(int fromIndex, int toIndex)
        {
            #region - Contracts -

            Check.ValidatePrecondition(fromIndex >= 1 && fromIndex <= m_scenarios.Count);
            Check.ValidatePrecondition(toIndex >= 1 && toIndex <= m_scenarios.Count);

            #endregion

            // The moved scenario is fetched before the loop because renumbering briefly gives two
            // scenarios the same Index; later lookups only target indexes that are not yet
            // duplicated. Example, moving 5 to 2: slots 4, 3 and 2 become 5, 4 and 3, and the
            // moved scenario takes 2.
            if (fromIndex > toIndex)
            {
                Scenario fromScen = GetScenario(fromIndex);
                for (int i = fromIndex - 1; i >= toIndex; i--)
                {
                    Scenario scen = GetScenario(i);
                    scen.SetIndex(i + 1);
                    
                }
                fromScen.SetIndex(toIndex);
            }
            else if (toIndex > fromIndex)
            {
                Scenario fromScen = GetScenario(fromIndex);
                for (int i = fromIndex + 1; i <= toIndex; i++)
                {
                    Scenario scen = GetScenario(i);
                    scen.SetIndex(i - 1);
                    
                }
                fromScen.SetIndex(toIndex);
            }

            // Runs even when fromIndex equals toIndex. Compaction renumbers the slots by list
            // position again, so the new order ends up in the WaveForm and Description values each
            // slot object holds, not in its Index.
            ShrinkScenarios();

            if (ScenariosChanged != null)
            {
                ScenariosChanged(this, EventArgs.Empty);
            }
        }

        public event EventHandler ScenariosChanged;

        /// <summary>
        /// Gets the scenario with the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns>The found <see cref="Scenario"/></returns>
        public Scenario GetScenario(int index)
        {
            #region - Contract -

            // Checked against the constant, not the list count. Find returns the first scenario
            // with that Index, and the postcondition fails if none has it.
            Check.ValidatePrecondition(index > 0 && index <= k_numberOfScenarios);

            #endregion

            Scenario foundScenario = m_scenarios.Find(s => s.Index == index);

            #region - Contract -

            Check.ValidatePostcondition(foundScenario != null);

            #endregion
            
            return foundScenario;
        }

        #endregion

        #region - Properties -

        public abstract eProjectType Type { get; }

        public string ModelName
        {
            get{ return m_model.Name; }
        }

        public string BrandName
        {
            get{ return m_model.BrandName; }
        }

        public string Name
        {
            get{ return m_name; }
            // Only a real change marks the project dirty; assigning the same name raises no
            // DirtyChanged.
            set
            {
                if (m_name != value)
                {
                    m_name = value; 
                    _SetDirty();
                }
            }
        }

        public string Author
        {
            get{ return m_author; }
            // Marks the project dirty only when the value differs.
            set
            {
                if (m_author != value)
                {
                    _SetDirty(); 
                    m_author = value;
                }
            }
        }

        public string Description
        {
            get{ return m_description; }
            set
            {
                if (m_description != value)
                {
                    _SetDirty();
                    m_description = value;
                }
            }
        }

        public string FileName
        {
            get{ return m_fileName; }
            // Setting the file name does not mark the project dirty.
            set{ m_fileName = value; }
        }

        public IEnumerable<Scenario> Scenarios
        {
            // Read-only wrapper over the live list. Callers cannot add or remove slots, but the
            // Scenario objects they get are the instances the project holds.
            get{ return new ReadOnlyCollection<Scenario>(m_scenarios); }
        }

        public IModel Model
        {
            get{ return m_model; }
        }

        public bool UseScenarios
        {
            get{ return m_useScenarios; }
        }
        #endregion

        public override string ToString()
        {
            return m_name;
        }
    }
}
