/*
 * A project that builds its own StandaloneModel from the given model and brand names, with
 * scenarios enabled. It listens to that model, so renaming it or adding, changing or removing a
 * waveform marks the project dirty. Removing a waveform also clears it from any scenario slot that
 * used it and compacts the slots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalraVia.IRSplit.Common;
using CalraVia.IRSplit.Common.Diagnostics;

namespace CalraVia.IRSplit.Entities
{
    public class StandaloneProject : Project
    {
        #region - Constructors -
        public StandaloneProject(string name, string brandName, string modelName)
            : base(name, new StandaloneModel(modelName, brandName), true)
        {
            // The base class stores the model as IModel. The cast is valid because the base
            // constructor call above created a StandaloneModel.
            StandaloneModel model = (StandaloneModel)m_model;

            model.NameChanged += _Handle_StandaloneModel_NameChanged;
            model.BrandNameChanged += _Handle_StandaloneModel_BrandNameChanged;
            m_model.WaveFormAdded += _Handle_Model_WaveFormAdded;
            m_model.WaveFormChanged += _Handle_Model_WaveFormChanged;
            m_model.WaveFormRemoved += _Handle_Model_WaveFormRemoved;
        }

        #endregion

        #region - Event Handling -
        void _Handle_Model_WaveFormRemoved(object sender, EventArgs<WaveForm> e)
        {
            WaveForm wave = e.Value;

            // Matches waveforms with ==. After they are cleared, ShrinkScenarios closes the gaps
            // so the remaining used slots stay numbered from 1.
            IEnumerable<Scenario> scens = Scenarios.Where(s => s.WaveForm == wave);
            foreach( Scenario scenario in scens)
            {
                scenario.WaveForm = null;
            }
            this.ShrinkScenarios();

            _SetDirty();
        }

        void _Handle_Model_WaveFormChanged(object sender, EventArgs<WaveForm> e)
        {
            _SetDirty();
        }

        void _Handle_Model_WaveFormAdded(object sender, EventArgs<WaveForm> e)
        {
            _SetDirty();
        }

        void _Handle_StandaloneModel_BrandNameChanged(object sender, EventArgs e)
        {
            _SetDirty();
        }

        void _Handle_StandaloneModel_NameChanged(object sender, EventArgs e)
        {
            _SetDirty();
        }
        #endregion

        #region Overrides of Project

        public override eProjectType Type
        {
            get { return eProjectType.Standalone; }
        }
        #endregion
    }
}
