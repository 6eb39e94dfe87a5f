/*
 * Runs a two-step wizard that imports one wave from a text file. The first step picks the file.
 * The second holds a description, or search tags plus a description when the model is a database.
 * Choosing a file copies its name into the second step and refreshes the buttons. Finish parses
 * the file and creates the wave with the default carrier frequency. An unreadable file or an
 * existing wave switches to a shared message step instead, whose own back and next targets then
 * drive navigation.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Common.Patterns;
using CalraVia.IRSplit.Core;
using CalraVia.IRSplit.Entities;
using CalraVia.IRSplit.Resx;
using CalraVia.IRSplit.UI.Common.Wizard;
using CalraVia.IRSplit.Wizard.Steps;

namespace CalraVia.IRSplit.Wizard.Controllers
{
    internal class CaptureWaveFromFileWizController : WizardController
    {
        private readonly LoadWaveFromFileStep m_step1 = new LoadWaveFromFileStep();
        /// <summary>
        /// The constructor picks the concrete type from the model type, and later code casts it
        /// back to match m_model.Type, so the two must stay consistent.
        /// </summary>
        private readonly WizardStep m_step2;
        private readonly IModel m_model;
        private readonly MessageStep m_msgStep = new MessageStep();

        internal CaptureWaveFromFileWizController(IModel model)
        {
            Check.ValidateNotNullPrecondition(model);

            m_model = model;

            if (model.Type == eModelType.Database)
                m_step2 = new SetWaveSearchTagsStep(model);
            else
                m_step2 = new SetWaveDescriptionStep();

            // subscribe to events
            m_step1.UIStateChanged += _Handle_Step_UIStateChanged;
            m_step2.UIStateChanged += _Handle_Step_UIStateChanged;
        }

        /// <summary>
        /// Expects one integer per line, each becoming a segment numbered from zero in file order.
        /// A non-numeric or empty line makes Int32.Parse throw; Finish shows that as a message step.
        /// </summary>
        private OnOffSegmentList _ParseWaveFile(String fileName)
        {
            List<OnOffSegment> tmpSegs = null;
            using (var sr = new StreamReader(fileName))
            {
                int index = 0;
                tmpSegs = new List<OnOffSegment>();
                // Peek returns -1 at the end of the stream, which ends the loop.
                while (sr.Peek() > 0)
                {
                    var value = sr.ReadLine();
                    int intValue = Int32.Parse(value);
                    tmpSegs.Add(new OnOffSegment(index++, intValue));
                }
            }
            return new OnOffSegmentList(tmpSegs);
        }

        private void _Handle_Step_UIStateChanged(Object sender, System.EventArgs e)
        {
            if (sender == m_step1)
            {
                // FileInfo.Name drops the directory, so C:\waves\tv.txt gives "tv.txt" as the
                // default description.
                var file = new FileInfo(m_step1.FileName);
                if (m_model.Type == eModelType.Database)
                    ((SetWaveSearchTagsStep) m_step2).WaveDescription = file.Name;
                else
                    ((SetWaveDescriptionStep)m_step2).WaveDescription = file.Name;
            }

            // Every UIStateChanged from either step ends here, so the buttons are re-evaluated on
            // each change.
            _UpdateButtons();
        }

        private void _Handle_WizardForm_Load(object sender, EventArgs e)
        {
            WizardForm.Size = new Size(500, 350);
            WizardForm.FormBorderStyle = FormBorderStyle.FixedDialog;
            WizardForm.Text = Texts.txtCaptureSingleWave;
        }

        protected override void _OnWizardFormInitialized()
        {
            // The form's size, border and title are applied in its Load event.
            WizardForm.Load += _Handle_WizardForm_Load;
        }

        public override bool NextEnabled()
        {
            if (_CurrentStep == m_msgStep)
                return m_msgStep.NextStep != null;
            // The second step has no next step, so Next is enabled only on the file step once a
            // file is chosen.
            if (_CurrentStep == m_step1 && !String.IsNullOrEmpty(m_step1.FileName))
                return true;
            return false;
        }

        public override bool BackEnabled()
        {
            if (_CurrentStep == m_msgStep)
                return m_msgStep.BackStep != null;
            if (_CurrentStep == m_step2)
                return true;
            return false;
        }

        public override bool FinishEnabled()
        {
            if (_CurrentStep == m_msgStep)
                return m_msgStep.IsLastStep;
            if (_CurrentStep == m_step2)
            {
                // As in the live capture wizard, Finish stays disabled while the search tags are
                // incomplete, because Finish reads them.
                try
                {
                    (m_step2 as SetWaveSearchTagsStep)?.GetSearchTags();
                }
                catch (Exception)
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        public override bool CancelEnabled()
        {
            return true;
        }

        public override WizardStep GoNext()
        {
            if (_CurrentStep == m_msgStep)
                return m_msgStep.NextStep;
            if (_CurrentStep == m_step1)
                return m_step2;
            // The second step is the last one, so there is nothing after it.
            return null; 
        }

        public override WizardStep GoBack()
        {
            if (_CurrentStep == m_msgStep)
                return m_msgStep.BackStep;
            if (_CurrentStep == m_step2)
                return m_step1;
            // The file step is the first one, so there is nothing before it.
            return null; 
        }

        public override void Finish()
        {
            OnOffSegmentList wfs;
            try
            {
                wfs = _ParseWaveFile(m_step1.FileName);
            }
            catch (FormatException ex)
            {
                // Back from the message returns to the file step so another file can be chosen.
                m_msgStep.Initialize(ex.Message, Texts.txtWarningMessageTitle,
                     MessageStep.eMsgType.Warning, m_step1, null);
                _LoadStep(m_msgStep);
                return;
            }
            // check if wave form already exists
            if (_CurrentStep != m_msgStep && m_model.WaveFormExists(wfs))
            {
                // Back from this message leads to the description or tags step; its next target is
                // null, so Next stays disabled there.
                m_msgStep.Initialize(Texts.msgWaveAlreadyExists, Texts.txtWarningMessageTitle,
                     MessageStep.eMsgType.Warning, m_step2, null);
                _LoadStep(m_msgStep);
                return;
            }

            WaveForm waveForm;
            // create wave form
            if (m_model.Type == eModelType.Database)
            {
                var step = ((SetWaveSearchTagsStep)m_step2);
                // GetSearchTags already passed in FinishEnabled, which is what enabled this
                // Finish.
                waveForm = m_model.CreateNewWaveForm(Singleton<AppSettings>.Instance.DefaultCarrierFrequency, wfs, step.GetSearchTags());
                waveForm.Description = step.WaveDescription;
            }
            else
            {
                var step = ((SetWaveDescriptionStep)m_step2);
                // Models that are not databases store the wave with empty search tags.
                waveForm = m_model.CreateNewWaveForm(Singleton<AppSettings>.Instance.DefaultCarrierFrequency, wfs, SearchTags.Empty);
                waveForm.Description = step.WaveDescription;
            }
            // add it to model
            m_model.AddWaveForm(waveForm);
            // close wizard
            WizardForm.Close();
        }

        public override void Cancel()
        {
            // Cancel closes the form without adding anything to the model.
            WizardForm.Close();
        }

        public override WizardStep GetFirstStep()
        {
            // The wizard always opens on the file step.
            return m_step1;
        }
    }
}
