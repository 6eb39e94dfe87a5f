/*
 * Drives a wizard that captures infrared waves group by group. Each group's tags are captured once
 * in order and then again in reverse order to validate them, and only pairs that match are
 * averaged and stored in the model. Control alternates between user actions (GoNext, GoBack,
 * Cancel, Finish) and events from the shared WaveCaptureService, which is started before each
 * capture and stopped as soon as a wave arrives. The two wave maps, the group and tag enumerators
 * and the m_isValidatingWaves flag carry progress between these calls. Per-group counters feed a
 * partial report between groups, and running totals feed the final report.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using CalraVia.IRSplit.Common;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Common.Multimedia;
using CalraVia.IRSplit.Common.Patterns;
using CalraVia.IRSplit.Core;
using CalraVia.IRSplit.Core.WaveCapture;
using CalraVia.IRSplit.Entities;
using CalraVia.IRSplit.Resx;
using CalraVia.IRSplit.UI.Common.Wizard;
using CalraVia.IRSplit.Wizard.Steps;

namespace CalraVia.IRSplit.Wizard.Controllers
{
	internal class MultiCaptureWaveWizController : WizardController
	{
		/// <summary>
		/// Timeout passed to the short notification shown after each captured wave; the partial
		/// report between groups gets the longer k_partialReportTimeOut.
		/// </summary>
		private const int k_msgTimeOut = 1000;	
		private const int k_partialReportTimeOut = 4000;
		/// <summary>
		/// Sound resources loaded once by the static constructor and handed to
		/// PlaySoundService.PlayAsync: ok after each wave, error on a capture failure, report
		/// before a partial or final report.
		/// </summary>
		private static readonly byte[] ms_okSound;
		private static readonly byte[] ms_errorSound;
		private static readonly byte[] ms_reportSound;
		/// <summary>
		/// First-pass captures keyed by tag; m_waveMap2 holds the reverse-order validation pass.
		/// Both are cleared after each group is processed, so tags must be distinct within a group
		/// or Dictionary.Add throws.
		/// </summary>
		private readonly Dictionary<SearchTags, OnOffSegmentList> m_waveMap = new Dictionary<SearchTags, OnOffSegmentList>();
		private readonly Dictionary<SearchTags, OnOffSegmentList> m_waveMap2 = new Dictionary<SearchTags, OnOffSegmentList>();
		private readonly string m_comPortName;
		private readonly WaveCaptureService m_waveCaptureSvc = Singleton<WaveCaptureService>.Instance;
		/// <summary>
		/// Stays on the current group until that group has been validated and processed.
		/// m_searchTagsEnumerator walks that group's tags and is replaced for each new group and
		/// for the validation pass.
		/// </summary>
		private readonly IEnumerator<MultiCaptureGroup> m_captureGroupEnumerator;
		private IEnumerator<SearchTags> m_searchTagsEnumerator;
		private readonly BeforeCaptureWaveGroupStep m_prepareToCaptureNewGroupOfWavesStep = new BeforeCaptureWaveGroupStep();
		private readonly WizardStep m_prepareToValidateGroupOfWavesStep = new BeforeValidateWaveGroupStep();
		private readonly CapturingWaveStep2 m_waitingForWaveStep = new CapturingWaveStep2();
		private readonly MessageStep m_notifyWaveCapturedStep = new MessageStep();
		private readonly MessageStep m_finalReportMessageStep = new MessageStep();
		private readonly MessageStep m_partialReportMessageStep = new MessageStep();
		private readonly MessageStep m_errorMsgStep = new MessageStep();
		private readonly Model m_model;
		/// <summary>
		/// False during the first pass and true during the validation pass; it decides which map a
		/// received wave goes into and what follows the last tag.
		/// </summary>
		private bool m_isValidatingWaves;
		/// <summary>
		/// Total counters accumulate over the whole run; the partial ones are reset for each group
		/// in _TryAddWaveIntoDatabase.
		/// </summary>
		private int m_totalWaveMismatchCount;
		private int m_totalAddedWaveCount;
		private int m_totalDuplicateWaveCount;
		private int m_partialWaveMismatchCount;
		private int m_partialAddedWaveCount;
		private int m_partialDuplicateWaveCount;

		static MultiCaptureWaveWizController()
		{
			ms_okSound = _StreamToByteArray(Sounds.whizpop);
			ms_errorSound = _StreamToByteArray(Sounds.siren);
			ms_reportSound = _StreamToByteArray(Sounds.tada);
		}

		public MultiCaptureWaveWizController(Model model, ReadOnlyCollection<MultiCaptureGroup> captureGroups)
		{
			Check.ValidateNotNullPrecondition(model);
			Check.ValidateNotNullPrecondition(captureGroups);
			var appSettings = Singleton<AppSettings>.Instance;

			Check.ValidateNotNullPrecondition(model);
			Check.ValidatePrecondition(appSettings.WaveCaptureSource != eWaveCaptureSource.None);

			// The service is a shared singleton, so these handlers are detached again in
			// _Handle_WizardForm_FormClosing.
			m_waveCaptureSvc.WaveFormReceived += _Handle_WaveCaptureService_WaveFormReceived;
			m_waveCaptureSvc.ErrorOccurred += _Handle_WaveCaptureService_ErrorOccurred;
			m_model = model;
			m_captureGroupEnumerator = captureGroups.GetEnumerator();
			// Positions on the first group. The tag enumerator below is left before its first tag
			// and is advanced only when the first capture starts in GoNext.
			m_captureGroupEnumerator.MoveNext();

			m_searchTagsEnumerator = m_captureGroupEnumerator.Current.GetEnumerator();
			
			// A Pelsario source reads from its own port setting; every other source uses the general
			// capture port.
			if (appSettings.WaveCaptureSource == eWaveCaptureSource.Pelsario)
			{
				m_comPortName = appSettings.PelsarioPortName;
				return;
			}
			m_comPortName = appSettings.WaveCapturePortName;
		}

		private static byte[] _StreamToByteArray(Stream stream)
		{
			// Reads the whole resource in one call using its Length, then closes the stream.
			int bytes = (int)stream.Length;
			var array = new byte[bytes];
			stream.Read(array, 0, bytes);
			stream.Close();
			return array;
		}

		/// <summary>
		/// Pairs each first-pass wave with the validation wave of the same tag. The m_waveMap2
		/// indexer needs every key of m_waveMap, which holds because the validation pass walks the
		/// same tags. For tags A, B, C captured as A, B, C and then C, B, A, each tag yields one
		/// added, duplicate or mismatched result.
		/// </summary>
		private void _TryAddWaveIntoDatabase()
		{
			m_partialAddedWaveCount = 0;
			m_partialWaveMismatchCount = 0;
			m_partialDuplicateWaveCount = 0;
			foreach (var waveTags in m_waveMap.Keys)
			{
				OnOffSegmentList wave = m_waveMap[waveTags];
				OnOffSegmentList wave2 = m_waveMap2[waveTags];
				string logMessage = _CreateLogMessage(waveTags, wave, wave2);
				if (wave.Equals(wave2))
				{
					Logger.WriteInfo(logMessage);
					// A matching pair is averaged into one segment list and wrapped in a new
					// waveform at the default carrier frequency.
					var averageSegments = wave.Average(wave2);
					var newWaveform = m_model.CreateNewWaveForm(Singleton<AppSettings>.Instance.DefaultCarrierFrequency, averageSegments, waveTags);
					var shouldCheckWaveUniquenessOnAdding = Singleton<AppSettings>.Instance.CheckWaveUniquenessOnAdding;
					// With the uniqueness setting on, an averaged wave already in the model is
					// counted as a duplicate and not added.
					if (shouldCheckWaveUniquenessOnAdding && m_model.WaveFormExists(averageSegments))
					{
						m_partialDuplicateWaveCount++;
						m_totalDuplicateWaveCount++;
						continue;
					}
					m_partialAddedWaveCount++;
					m_totalAddedWaveCount++;
					m_model.AddWaveForm(newWaveform);
					continue;
				}
				// Waves that differ are only logged as a warning and counted as a mismatch;
				// nothing is stored for that tag.
				Logger.WriteWarning(logMessage);
				m_partialWaveMismatchCount++;
				m_totalWaveMismatchCount++;
			}
		}

		/// <summary>
		/// Builds the log text for a pair of waves: the largest percentage difference (a ratio of
		/// 0.05 prints as 5), the tags, then each wave with its '|' separators turned into line
		/// breaks, followed by its DebugInfo if present.
		/// </summary>
		private string _CreateLogMessage(SearchTags tags, OnOffSegmentList first, OnOffSegmentList second)
		{
			var strBuilder = new StringBuilder();
			strBuilder.AppendLine("Wave Mismatch");
			strBuilder.AppendLine("");
			strBuilder.AppendLine("Diff% : " + first.GetMaxPercentageDiffWith(second) * 100d);			
			strBuilder.AppendLine("Tags  : " + tags);
			strBuilder.AppendLine("--------------------------------------");
			strBuilder.AppendLine("1st wave:");
			strBuilder.AppendLine("--------------------------------------");
			strBuilder.AppendLine(first.ToString().Replace("|", "\r\n"));
			strBuilder.AppendLine("");
			if (first.DebugInfo != null)
			{
				// NUL characters are removed and LF line ends become CRLF before appending.
				strBuilder.Append(first.DebugInfo.ToString().Replace("\0", "").Replace("\n", "\r\n"));
			}

			strBuilder.AppendLine("--------------------------------------");
			strBuilder.AppendLine("2nd wave:");
			strBuilder.AppendLine("--------------------------------------");
			strBuilder.AppendLine(second.ToString().Replace("|", "\r\n"));
			strBuilder.AppendLine("");
			if (second.DebugInfo != null)
			{
				strBuilder.Append(second.DebugInfo.ToString().Replace("\0", "").Replace("\n", "\r\n"));
			}
			
			return strBuilder.ToString();
		}

		/// <summary>
		/// Uses a separate enumerator only to read the group's first tag for the preparation step,
		/// so m_searchTagsEnumerator stays before its first element until GoNext advances it.
		/// </summary>
		private void _InitializeBeforeCaptureWaveGroupStep()
		{
			MultiCaptureGroup groupOfWaves = m_captureGroupEnumerator.Current;
			IEnumerator<SearchTags> searchTagsEnumerator = groupOfWaves.GetEnumerator();
			searchTagsEnumerator.MoveNext();
			m_prepareToCaptureNewGroupOfWavesStep.Initialize(searchTagsEnumerator.Current, m_captureGroupEnumerator.Current.VaryingType);
		}

		#region event handlers

		/// <summary>
		/// Detaches from the shared capture service so later events don't reach this controller
		/// after the form closes.
		/// </summary>
		private void _Handle_WizardForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			m_waveCaptureSvc.WaveFormReceived -= _Handle_WaveCaptureService_WaveFormReceived;
			m_waveCaptureSvc.ErrorOccurred -= _Handle_WaveCaptureService_ErrorOccurred;
		}

		private void _Handle_WizardForm_Load(object sender, EventArgs e)
		{
			WizardForm.Size = new Size(500, 350);		
			WizardForm.FormBorderStyle = FormBorderStyle.FixedDialog;
			WizardForm.Text = Texts.txtCaptureMultipleWaves;			
		}

		private void _Handle_WaveCaptureService_WaveFormReceived(object sender, EventArgs<OnOffSegmentList> e)
		{
			// Events may arrive on another thread, so the call is re-issued on the UI thread
			// through Invoke and the original call returns.
			if (WizardForm.InvokeRequired)
			{
				WizardForm.Invoke(new Action<object, EventArgs<OnOffSegmentList>>(_Handle_WaveCaptureService_WaveFormReceived), new object[] { sender, e });
				return;
			}
			// The service is stopped after every wave; GoNext restarts it when the next step is
			// another capture.
			if (m_waveCaptureSvc.IsRunning)
			{
				m_waveCaptureSvc.Stop();
			}
			if (!m_isValidatingWaves)
			{
				m_waveMap.Add(m_searchTagsEnumerator.Current, e.Value);
			}
			else
			{
				m_waveMap2.Add(m_searchTagsEnumerator.Current, e.Value);
			}
			WizardStep nextWizardStep;
			// Three outcomes: more tags in this pass lead to another capture; the last tag of the
			// validation pass processes the group; the last tag of the first pass leads to the
			// validation preparation step.
			if (m_searchTagsEnumerator.MoveNext())
			{
				m_waitingForWaveStep.Initialize(m_searchTagsEnumerator.Current, m_captureGroupEnumerator.Current.VaryingType);
				nextWizardStep = m_waitingForWaveStep;
			}
			else if (m_isValidatingWaves)
			{
				_TryAddWaveIntoDatabase();
				// _InitializeBeforeCaptureWaveGroupStep must run after MoveNext so that it reads
				// the new group's first tag.
				if (m_captureGroupEnumerator.MoveNext())
				{
					m_searchTagsEnumerator = m_captureGroupEnumerator.Current.GetEnumerator();
					string formattedReportMessage = string.Format(Texts.msgMultiCaptureReport, m_partialAddedWaveCount, m_partialWaveMismatchCount);
					_InitializeBeforeCaptureWaveGroupStep();
					m_partialReportMessageStep.Initialize(formattedReportMessage, Texts.txtMultiCapurePartialReportTitle, MessageStep.eMsgType.Info, null, m_prepareToCaptureNewGroupOfWavesStep, k_partialReportTimeOut);
					nextWizardStep = m_partialReportMessageStep;
				}
				else
				{
					string formattedReportMessage = string.Format(Texts.msgMultiCaptureReport, m_totalAddedWaveCount, m_totalWaveMismatchCount);
					// No next step is given, which makes NextEnabled false and FinishEnabled true
					// on this report.
					m_finalReportMessageStep.Initialize(formattedReportMessage, Texts.txtMultiCapureFinalReportTitle, MessageStep.eMsgType.Info, null, null);
					nextWizardStep = m_finalReportMessageStep;
				}
				// Clearing both maps lets the next group's Add calls run without key clashes.
				m_waveMap.Clear();
				m_waveMap2.Clear();
			}
			else
			{
				nextWizardStep = m_prepareToValidateGroupOfWavesStep;
			}
			PlaySoundService.PlayAsync(ms_okSound);
			// Every received wave is acknowledged through this notification, which forwards to the
			// step chosen above.
			m_notifyWaveCapturedStep.Initialize(Texts.msgWaveCapturedSuccessfully, Texts.txtInformationMessageTitle, MessageStep.eMsgType.Info, null, nextWizardStep, k_msgTimeOut);
			_LoadStep(m_notifyWaveCapturedStep);
		}

		private void _Handle_WaveCaptureService_ErrorOccurred(object sender, EventArgs<eWaveCaptureErrorReason> e)
		{
			if (WizardForm.InvokeRequired)
			{
				WizardForm.Invoke(new Action<object, EventArgs<eWaveCaptureErrorReason>>(_Handle_WaveCaptureService_ErrorOccurred), new object[] { sender, e });
				return;
			}
			PlaySoundService.PlayAsync(ms_errorSound);
			string msg = Texts.msgErrorOccurredDuringWaveCapturing;
			if (e.Value == eWaveCaptureErrorReason.Timeout)
			{
				msg = Texts.msgTimeoutCapturingWave;
			}
			// The back step is the step that was waiting for the wave, and there is no next step,
			// so only Back, which restarts capture in GoBack, leaves this message.
			m_errorMsgStep.Initialize(msg, Texts.txtWarningMessageTitle, MessageStep.eMsgType.Warning, _CurrentStep, null);
			_LoadStep(m_errorMsgStep);
		}

		protected override void _OnWizardFormInitialized()
		{
			WizardForm.Load += _Handle_WizardForm_Load;
			WizardForm.FormClosing += _Handle_WizardForm_FormClosing;
		}

		#endregion
		#region WizardController Members

		public override bool NextEnabled()
		{
			// Message steps allow Next only when they have a next step. The waiting step falls
			// through to false, since only a received wave moves it on.
			if (_CurrentStep is MessageStep)
			{
				var msgStep = (MessageStep)_CurrentStep;
				return msgStep.NextStep != null;
			}

			if (_CurrentStep == m_prepareToCaptureNewGroupOfWavesStep)
			{
				return true;
			}

			if (_CurrentStep == m_prepareToValidateGroupOfWavesStep)
			{
				return true;
			}

			return false;
		}

		public override bool BackEnabled()
		{
			if (_CurrentStep is MessageStep)
			{
				var msgStep = (MessageStep) _CurrentStep;
				return msgStep.BackStep != null;
			}
			return false;
		}

		public override bool FinishEnabled()
		{
			// The final report is the only step where Finish is offered and the only one where
			// Cancel is not.
			return _CurrentStep == m_finalReportMessageStep;
		}

		public override bool CancelEnabled()
		{
			return _CurrentStep != m_finalReportMessageStep;
		}

		/// <summary>
		/// Each branch that returns the waiting step starts the service first, because the
		/// received-wave handler stops it.
		/// </summary>
		public override WizardStep GoNext()
		{
			if (_CurrentStep == m_prepareToCaptureNewGroupOfWavesStep)
			{
				m_isValidatingWaves = false;
				// Moves the fresh tag enumerator onto the group's first tag before capture starts.
				m_searchTagsEnumerator.MoveNext();
				m_waveCaptureSvc.Start(m_comPortName);
				MultiCaptureGroup groupOfWaves = m_captureGroupEnumerator.Current;				
				m_waitingForWaveStep.Initialize(m_searchTagsEnumerator.Current, groupOfWaves.VaryingType);
				return m_waitingForWaveStep;
			}

			if (_CurrentStep == m_notifyWaveCapturedStep)
			{
				var nextStep = m_notifyWaveCapturedStep.NextStep;
				if (nextStep == m_partialReportMessageStep || nextStep == m_finalReportMessageStep)
				{
					PlaySoundService.PlayAsync(ms_reportSound);
				}
				if (nextStep == m_waitingForWaveStep)
				{
					m_waveCaptureSvc.Start(m_comPortName);
				}
				return nextStep;
			}

			if (_CurrentStep == m_prepareToValidateGroupOfWavesStep)
			{
				m_isValidatingWaves = true;
				// The validation pass walks the same tags in reverse order, from the last tag back
				// to the first.
				m_searchTagsEnumerator = m_captureGroupEnumerator.Current.Reverse().GetEnumerator();
				m_searchTagsEnumerator.MoveNext();
				m_waveCaptureSvc.Start(m_comPortName);
				MultiCaptureGroup groupOfWaves = m_captureGroupEnumerator.Current;				
				m_waitingForWaveStep.Initialize(m_searchTagsEnumerator.Current, groupOfWaves.VaryingType);
				return m_waitingForWaveStep;
			}

			if(_CurrentStep == m_partialReportMessageStep)
			{
				return m_partialReportMessageStep.NextStep;
			}

			// No other current step has a forward path here.
			throw new ViolatedPostconditionException();
		}

		public override WizardStep GoBack()
		{
			WizardStep backWizardStep = null;
			// From a message step, the result is that step's back step.
			if (_CurrentStep is MessageStep)
			{
				var msgStep = (MessageStep)_CurrentStep;
				backWizardStep = msgStep.BackStep;
			}
			// The capture service is restarted when leaving the error message, stopping it first
			// if it is still running. If the port fails to open, the message tells so and stays.
			if (_CurrentStep == m_errorMsgStep)
			{
				if (m_waveCaptureSvc.IsRunning)
				{
					m_waveCaptureSvc.Stop();
				}
				try
				{
					m_waveCaptureSvc.Start(m_comPortName);
				}
				catch (Exception)
				{
					// If reopening the port fails, the error message is rebuilt with the port name
					// and the same back step, and the wizard stays on it.
					m_errorMsgStep.Initialize(String.Format(Texts.msgCannotOpenComPort, m_comPortName), Texts.txtWarningMessageTitle, MessageStep.eMsgType.Warning, backWizardStep, null);
					backWizardStep = m_errorMsgStep;
				}
			}
			return backWizardStep;
		}

		public override void Finish()
		{
			// Stops capture if needed and releases the service's resources before closing.
			if (m_waveCaptureSvc.IsRunning)
			{
				m_waveCaptureSvc.Stop();
			}
			m_waveCaptureSvc.ReleaseResources();
			WizardForm.Close();
		}

		public override void Cancel()
		{
			if (m_waveCaptureSvc.IsRunning)
			{
				m_waveCaptureSvc.Stop();
			}
			m_waveCaptureSvc.ReleaseResources();
			// Cancelling before the end shows the final report with the totals gathered so far
			// instead of closing; on the final report itself the form is closed.
			if (_CurrentStep != m_finalReportMessageStep)
			{
				string msg = string.Format(Texts.msgMultiCaptureReport, m_totalAddedWaveCount, m_totalWaveMismatchCount);
				m_finalReportMessageStep.Initialize(msg, Texts.txtMultiCapureFinalReportTitle, MessageStep.eMsgType.Info, null, null);
				_LoadStep(m_finalReportMessageStep);
				return;
			}
			WizardForm.Close();
		}

		public override WizardStep GetFirstStep()
		{
			// The wizard starts on the preparation step for the first group.
			_InitializeBeforeCaptureWaveGroupStep();
			return m_prepareToCaptureNewGroupOfWavesStep;
		}

		#endregion
	}
}
