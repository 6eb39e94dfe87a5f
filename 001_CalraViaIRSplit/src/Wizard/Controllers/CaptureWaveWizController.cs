/*
 * Runs a wizard that captures the same wave twice through a COM port, checks that the two captures
 * match and stores their average on a model. The wizard framework calls NextEnabled, BackEnabled,
 * FinishEnabled, GoNext, GoBack and Finish, which decide what comes next by comparing _CurrentStep
 * with the fixed step fields. Leaving the two capturing steps is driven by the shared
 * WaveCaptureService instead of buttons. Its WaveFormReceived and ErrorOccurred events are hooked
 * when the form loads, marshalled to the UI thread and unhooked on closing. The two captured
 * segment lists stay in fields until Finish averages them.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CalraVia.IRSplit.Common;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Common.Patterns;
using CalraVia.IRSplit.Core;
using CalraVia.IRSplit.Core.WaveCapture;
using CalraVia.IRSplit.Entities;
using CalraVia.IRSplit.Resx;
using CalraVia.IRSplit.UI.Common.Wizard;
using CalraVia.IRSplit.Wizard.Steps;

namespace CalraVia.IRSplit.Wizard.Controllers
{
    // A wizard controller allows to manage wizard steps driving and to 
    // concentrate a lot of screen logic in a single place.
    internal class CaptureWaveWizController : WizardController
    {
        // Some steps are private members of the controleer class because they are constant,
        // they should never be changed and therefore they don't have to be dynamically loaded.
        private readonly MessageStep m_errorMsgStep = new MessageStep();
        /// <summary>
        /// Used for the port-failure, mismatch and duplicate-wave messages; m_errorMsgStep is kept
        /// separate so GoBack can recognise a capture error and restart capture.
        /// </summary>
        private readonly MessageStep m_msgStep = new MessageStep();
        private readonly BeforeCaptureFirstWaveStep m_step0 = new BeforeCaptureFirstWaveStep();
        private readonly CapturingWaveStep m_step1 = new CapturingWaveStep(Texts.txtCapturing1stWave);
        private readonly BeforeCaptureSecondWaveStep m_step2 = new BeforeCaptureSecondWaveStep();
        private readonly CapturingWaveStep m_step3 = new CapturingWaveStep(Texts.txtCapturing2ndWave);
        /// <summary>
        /// Chosen in the constructor from the model and brand, so Finish and FinishEnabled test its
        /// runtime type rather than a flag.
        /// </summary>
        private readonly WizardStep m_step4;
        /// <summary>
        /// One shared instance from Singleton, so its event subscriptions would outlive this form
        /// unless they are removed on closing.
        /// </summary>
        private readonly WaveCaptureService m_waveCaptureSvc = Singleton<WaveCaptureService>.Instance;

        // These values should be send in the Initialize() method, but
        // bacause the wizard step are not dynamically created
        // we have to do something like this to keep a reference
        // to this values during the controller execution.
        private readonly IModel m_model;
        /// <summary>
        /// Filled by WaveFormReceived while m_step1 or m_step3 is showing; both must be set before
        /// Finish averages them.
        /// </summary>
        private OnOffSegmentList m_1StSegmentList;
        private OnOffSegmentList m_2NdSegmentList;
        /// <summary>
        /// Read once here, so changing the settings while the wizard is open does not change the
        /// port used.
        /// </summary>
        private readonly String m_comPortName;

        internal CaptureWaveWizController(IModel model) 
        {
            Check.ValidateNotNullPrecondition(model);

            m_model = model;

            // Database models whose brand uses MultipleTags, and all non-database models, get only
            // a description step; other database models get a search-tags step, whose tags Finish
            // stores with the wave.
            if (model.Type == eModelType.Database)
            {
                var m = (Model)model;

                if (m.Brand.DatabaseType == eDatabaseType.MultipleTags)
                    m_step4 = new SetWaveDescriptionStep();
                else
                    m_step4 = new SetWaveSearchTagsStep(model);                
            }
            else
            {
                m_step4 = new SetWaveDescriptionStep();
            }
            // Finish depends on the last step's content, so its changes re-query the buttons.
            m_step4.UIStateChanged += (sender, e) => _UpdateButtons();

            AppSettings s = Singleton<AppSettings>.Instance;
            if (s.WaveCaptureSource == eWaveCaptureSource.Pelsario)
                m_comPortName = s.PelsarioPortName;
            else
                m_comPortName = s.WaveCapturePortName;
        }

        /// <summary>
        /// Any failure shows a generic warning, except a timeout, which has its own text; the
        /// capture step showing at the time is handed to the message step.
        /// </summary>
        private void _Handle_WaveCaptureService_ErrorOccurred(object sender, EventArgs<eWaveCaptureErrorReason> e)
        {
            // Service events may arrive on another thread; Invoke re-runs this handler
            // synchronously on the form's thread, and the original call then returns.
            if (WizardForm.InvokeRequired)
            {
                WizardForm.Invoke(
                    new Action<Object, EventArgs<eWaveCaptureErrorReason>>(_Handle_WaveCaptureService_ErrorOccurred)
                    , new[] { sender, e });
                return;
            }

            String msg = Texts.msgErrorOccurredDuringWaveCapturing;

            if (e.Value == eWaveCaptureErrorReason.Timeout)
                msg = Texts.msgTimeoutCapturingWave;

            m_errorMsgStep.Initialize(msg, Texts.txtWarningMessageTitle, MessageStep.eMsgType.Warning, _CurrentStep);

            _LoadStep(m_errorMsgStep);
        }

        private void _Handle_WaveCaptureService_WaveFormReceived(object sender, EventArgs<OnOffSegmentList> e)
        {
            if (WizardForm.InvokeRequired)
            {
                WizardForm.Invoke(
                      new Action<Object, EventArgs<OnOffSegmentList>>(_Handle_WaveCaptureService_WaveFormReceived)
                    , new[] { sender, e });
                return;
            }

            // Stops the service after each capture, so the next capture starts from a fresh Start
            // call in GoNext.
            if (m_waveCaptureSvc.IsRunning)
                m_waveCaptureSvc.Stop();

            if (_CurrentStep == m_step1)
            {
                m_1StSegmentList = e.Value;
                _LoadStep(m_step2);
            }

            if (_CurrentStep == m_step3)
            {
                m_2NdSegmentList = e.Value;
                // Only identical captures go on to the naming step; on a mismatch the message
                // points back to m_step2, so the user repeats the second capture and the first is
                // kept.
                if (m_1StSegmentList.Equals(m_2NdSegmentList))                
                {
                    _LoadStep(m_step4);
                }
                else
                {
                    m_msgStep.Initialize(Texts.msgWavesMismatch, Texts.txtWarningMessageTitle, MessageStep.eMsgType.Warning, m_step2);
                    _LoadStep(m_msgStep);
                }
            }
            // The buttons are re-queried because the step was changed by an event, not by a button
            // press.
            _UpdateButtons();
        }

        /// <summary>
        /// Subscribing here rather than in the constructor ties the service handlers to the
        /// lifetime of the shown form.
        /// </summary>
        private void _Handle_WizardForm_Load(Object sender, EventArgs e)
        {
            WizardForm.Size = new System.Drawing.Size(500, 350);
            WizardForm.FormBorderStyle = FormBorderStyle.FixedDialog;
            WizardForm.Text = Texts.txtCaptureSingleWave;
            m_waveCaptureSvc.WaveFormReceived += _Handle_WaveCaptureService_WaveFormReceived;
            m_waveCaptureSvc.ErrorOccurred += _Handle_WaveCaptureService_ErrorOccurred;
        }

        private void _Handle_WizardForm_FormClosing(Object sender, FormClosingEventArgs e)
        {
            m_waveCaptureSvc.WaveFormReceived -= _Handle_WaveCaptureService_WaveFormReceived;
            m_waveCaptureSvc.ErrorOccurred -= _Handle_WaveCaptureService_ErrorOccurred;
        }

        /// <summary>
        /// Hooks the form's load and closing events, which attach and detach the capture-service
        /// handlers.
        /// </summary>
        protected override void _OnWizardFormInitialized()
        {
            WizardForm.Load += new EventHandler(_Handle_WizardForm_Load);
            WizardForm.FormClosing += new FormClosingEventHandler(_Handle_WizardForm_FormClosing);
        }

        /// <summary>
        /// The capturing steps and m_step4 never enable Next: capture steps are left through
        /// service events, and m_step4 ends with Finish.
        /// </summary>
        public override bool NextEnabled()
        {
            if (_CurrentStep is MessageStep)
            {
                var m = (MessageStep)_CurrentStep;
                return m.NextStep != null;
            }
            
            if ((_CurrentStep == m_step0) || (_CurrentStep == m_step2))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Back is offered only from m_step2 and from message steps that carry a back step; during
        /// a capture the user can only cancel or wait for an event.
        /// </summary>
        public override bool BackEnabled()
        {
            if (_CurrentStep is MessageStep)
            {
                var m = (MessageStep)_CurrentStep;
                return m.BackStep != null;
            }

            if (_CurrentStep == m_step2)
            {
                return true;
            }

            return false;
        }

        public override Boolean FinishEnabled()
        {
            if (_CurrentStep is MessageStep)
            {
                var m = (MessageStep)_CurrentStep;
                // A message step can end the wizard when it is marked as the last step, which lets
                // Finish run from it.
                return m.IsLastStep;
            }
            else if (_CurrentStep == m_step4)
            {
                // We don't want to delegate the responsability of checking the steps content
                // to each "isWizardStepReady" since it would imply dealing with lots of events and exposing
                // things like the textbox content to let the controller inspect them.
                // Since it is obviously not a design-time check (Finish button is enabled and clicking on it
                // causes an error message instead of closing the wizard), we just try to execute the "Finish" wizard step
                // code and return false in case of fail.

                if (_CurrentStep is SetWaveSearchTagsStep)
                {
                    try
                    {
                        var o = (SetWaveSearchTagsStep)_CurrentStep;
                        o.GetSearchTags();  // It throws an exception if the user didn't input enough search tags.
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
                return true;
            }

            return false; 
        }

        public override bool CancelEnabled()
        {
            return true;
        }

        /// <summary>
        /// Next from m_step0 or m_step2 starts capture before showing the matching capturing step;
        /// if Start fails, a message naming the port points back to the same step so the user can
        /// retry.
        /// </summary>
        public override WizardStep GoNext()
        {
            if (_CurrentStep is MessageStep)
            {
                var m = (MessageStep)_CurrentStep;
                return m.NextStep;
            }

            if (_CurrentStep == m_step0)
            {
                if (_TryStartWaveCaptureService())
                    return m_step1;
                else
                {
                    String msg = String.Format(Texts.msgCannotOpenComPort, m_comPortName);
                    m_msgStep.Initialize(msg, Texts.txtWarningMessageTitle, MessageStep.eMsgType.Warning, m_step0);
                    return m_msgStep;
                }                       
            }
            else if (_CurrentStep == m_step2)
            {
                if (_TryStartWaveCaptureService())
                    return m_step3;
                else
                {
                    String msg = String.Format(Texts.msgCannotOpenComPort, m_comPortName);
                    m_msgStep.Initialize(msg, Texts.txtWarningMessageTitle, MessageStep.eMsgType.Warning, m_step2);
                    return m_msgStep;
                }
            }
            return null;
        }

        /// <summary>
        /// Any exception from Start becomes false, and the exception itself is discarded.
        /// </summary>
        private Boolean _TryStartWaveCaptureService()
        {
            try
            {
                m_waveCaptureSvc.Start(m_comPortName);                
                return true;
            }
            catch
            {
                return false;
            }
        }

        public override WizardStep GoBack()
        {
            WizardStep stepToLoad = null;
            if (_CurrentStep is MessageStep)
            {
                var m = (MessageStep)_CurrentStep;
                stepToLoad = m.BackStep;
            }
            // Leaving the error message restarts capture from a stopped state, because the user
            // returns to the capture step that failed. If the port fails to open here, a message
            // leads back to the matching "before capture" step.
            if (_CurrentStep == m_errorMsgStep)
            {
                if(m_waveCaptureSvc.IsRunning)
                    m_waveCaptureSvc.Stop();

                if (!_TryStartWaveCaptureService())
                {
                    String msg = String.Format(Texts.msgCannotOpenComPort, m_comPortName);
                    // At this point stepToLoad is the error message's back step; if that is the
                    // second capturing step, m_step2 is offered, otherwise m_step0.
                    m_msgStep.Initialize(msg, Texts.txtWarningMessageTitle, MessageStep.eMsgType.Warning, stepToLoad == m_step3 ? (WizardStep)m_step2 : m_step0);
                    stepToLoad = m_msgStep;
                }

            }
            // Back from m_step2 returns to the first-wave instructions; the first segment list
            // stays in its field until a new first capture overwrites it.
            if (_CurrentStep == m_step2)
            {
                stepToLoad = m_step0;
            }

            return stepToLoad;
        }

        public override void Finish()
        {
            // The averaging happens before anything else, so both captures must already have been
            // received.
            OnOffSegmentList averaged = m_1StSegmentList.Average(m_2NdSegmentList);

            // When Finish is pressed from m_msgStep, as on the duplicate-wave warning, the
            // uniqueness check is skipped and the wave is added anyway.
            if (_CurrentStep != m_msgStep)
            {
                if (Singleton<AppSettings>.Instance.CheckWaveUniquenessOnAdding && m_model.WaveFormExists(averaged))
                {
                    // The duplicate warning refers back to m_step0, so going back starts both
                    // captures over.
                    m_msgStep.Initialize(Texts.msgWaveAlreadyExists, Texts.txtWarningMessageTitle, MessageStep.eMsgType.Warning, m_step0);
                    _LoadStep(m_msgStep);
                    return;
                }
            }

            WaveForm wave;                       
            // For the search-tags step, FinishEnabled calls GetSearchTags and keeps Finish
            // disabled while that call throws.
            if (m_step4 is SetWaveSearchTagsStep)
            {
                var step = (SetWaveSearchTagsStep)m_step4;
                wave = m_model.CreateNewWaveForm(Singleton<AppSettings>.Instance.DefaultCarrierFrequency, averaged, step.GetSearchTags());                
                wave.Description = step.WaveDescription;
            }
            else
            {
                var step = (SetWaveDescriptionStep)m_step4;
                wave = m_model.CreateNewWaveForm(Singleton<AppSettings>.Instance.DefaultCarrierFrequency, averaged, SearchTags.Empty);                
                wave.Description = step.WaveDescription;
            }
            m_model.AddWaveForm(wave);

            // Same teardown as Cancel: stop the service if it is still running, then release its
            // resources before closing the form.
            if (m_waveCaptureSvc.IsRunning)
                m_waveCaptureSvc.Stop();
            m_waveCaptureSvc.ReleaseResources();

            WizardForm.Close();
        }

        public override void Cancel()
        {
            if (m_waveCaptureSvc.IsRunning)
                m_waveCaptureSvc.Stop();
            m_waveCaptureSvc.ReleaseResources();

            WizardForm.Close(); 
        }

        public override WizardStep GetFirstStep()
        {
            // Every run starts at the first-wave instructions; no capture runs until Next is
            // pressed there.
            return m_step0;
        }

    }
}
