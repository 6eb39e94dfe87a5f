using System;
using System.Linq;
using System.Windows.Forms;
using CalraVia.IRSplit.UI.Common.Wizard;
using Xunit;

namespace CalraVia.IRSplit.Tests.UICommon
{
    /// <summary>
    /// The wizard framework as the program's controllers use it: WizardForm buttons driven by the
    /// controller, message steps with back / next targets, a timeout, and Finish on a message
    /// shown while finishing.
    /// </summary>
    [Collection(UICommonCollection.Name)]
    public class WizardTests
    {
        /// <summary>
        /// Two steps; Finish on the second warns once (like a duplicate wave) and finishes when
        /// pressed again on the warning. A timed message may be loaded by the test.
        /// </summary>
        private class TwoStepController : WizardController
        {
            internal readonly WizardStep Step1 = new WizardStep();
            internal readonly WizardStep Step2 = new WizardStep();
            internal readonly MessageStep Message = new MessageStep();
            internal bool WarnOnFinish;
            internal int Finished;
            internal int Cancelled;
            internal bool FormInitialized;

            internal WizardStep Current { get { return _CurrentStep; } }

            internal void ShowTimedMessage(int timeoutMs)
            {
                Message.Initialize("captured", "info", MessageStep.eMsgType.Info, null, Step2, timeoutMs);
                _LoadStep(Message);
            }

            protected override void _OnWizardFormInitialized()
            {
                FormInitialized = WizardForm != null;
            }

            public override bool NextEnabled()
            {
                if (_CurrentStep is MessageStep)
                    return ((MessageStep)_CurrentStep).NextStep != null;
                return _CurrentStep == Step1;
            }

            public override bool BackEnabled()
            {
                if (_CurrentStep is MessageStep)
                    return ((MessageStep)_CurrentStep).BackStep != null;
                return _CurrentStep == Step2;
            }

            public override bool FinishEnabled()
            {
                if (_CurrentStep is MessageStep)
                    return ((MessageStep)_CurrentStep).IsLastStep;
                return _CurrentStep == Step2;
            }

            public override bool CancelEnabled() { return true; }

            public override WizardStep GoNext()
            {
                if (_CurrentStep is MessageStep)
                    return ((MessageStep)_CurrentStep).NextStep;
                return _CurrentStep == Step1 ? Step2 : null;
            }

            public override WizardStep GoBack()
            {
                if (_CurrentStep is MessageStep)
                    return ((MessageStep)_CurrentStep).BackStep;
                return _CurrentStep == Step2 ? Step1 : null;
            }

            public override WizardStep GetFirstStep() { return Step1; }

            public override void Finish()
            {
                if (WarnOnFinish && _CurrentStep != Message)
                {
                    Message.Initialize("already exists", "warning", MessageStep.eMsgType.Warning, Step2);
                    _LoadStep(Message);
                    return;
                }
                Finished++;
                WizardForm.Close();
            }

            public override void Cancel()
            {
                Cancelled++;
                WizardForm.Close();
            }
        }

        private static Button _Button(Form form, string text)
        {
            return form.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>())
                .OfType<Button>().Single(b => b.Text == text);
        }

        [Fact]
        public void WizardForm_NextBackFinish_FollowTheController()
        {
            var controller = new TwoStepController();
            using (var form = new WizardForm(controller))
            {
                form.Show();
                Assert.True(controller.FormInitialized);
                Assert.Same(controller.Step1, controller.Current);
                Assert.True(controller.Step1.Visible);
                Assert.False(_Button(form, "Finish").Enabled);
                Assert.False(_Button(form, "< Back").Enabled);

                _Button(form, "Next >").PerformClick();
                Assert.Same(controller.Step2, controller.Current);
                Assert.True(controller.Step2.Visible);
                Assert.False(_Button(form, "Next >").Enabled);

                _Button(form, "< Back").PerformClick();
                Assert.Same(controller.Step1, controller.Current);

                _Button(form, "Next >").PerformClick();
                _Button(form, "Finish").PerformClick();
                Assert.Equal(1, controller.Finished);
                Assert.False(form.Visible);
                Assert.Equal(0, controller.Cancelled);
            }
        }

        [Fact]
        public void MessageShownWhileFinishing_IsLastStep_AndFinishSavesAnyway()
        {
            var controller = new TwoStepController { WarnOnFinish = true };
            using (var form = new WizardForm(controller))
            {
                form.Show();
                _Button(form, "Next >").PerformClick();
                _Button(form, "Finish").PerformClick();

                Assert.Same(controller.Message, controller.Current);
                Assert.True(controller.Message.IsLastStep);
                Assert.Equal(0, controller.Finished);
                Assert.True(_Button(form, "< Back").Enabled);
                Assert.False(_Button(form, "Next >").Enabled);

                _Button(form, "Finish").PerformClick();
                Assert.Equal(1, controller.Finished);

                // A message loaded while navigating is not a last step.
                controller.ShowTimedMessage(0);
                Assert.False(controller.Message.IsLastStep);
            }
        }

        [Fact]
        public void MessageStepWithTimeout_MovesOnByItself()
        {
            var controller = new TwoStepController();
            using (var form = new WizardForm(controller))
            {
                form.Show();
                controller.ShowTimedMessage(200);
                Assert.Same(controller.Message, controller.Current);

                Assert.True(UICommonCollection.PumpUntil(() => controller.Current == controller.Step2, 5000));
                Assert.True(controller.Step2.Visible);
            }
        }

        [Fact]
        public void CloseBox_CancelsThroughTheController()
        {
            var controller = new TwoStepController();
            using (var form = new WizardForm(controller))
            {
                form.Show();
                form.Close();

                Assert.True(UICommonCollection.PumpUntil(() => controller.Cancelled == 1 && !form.Visible, 5000));
                Assert.Equal(0, controller.Finished);
            }
        }
    }
}
