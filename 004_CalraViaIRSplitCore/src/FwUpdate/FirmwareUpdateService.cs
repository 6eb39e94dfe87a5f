using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using CalraVia.IRSplit.Common;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Common.Patterns;
using CalraVia.IRSplit.Common.Reflection;
using CalraVia.IRSplit.Network.PelsaRio;

namespace CalraVia.IRSplit.Core.FwUpdate
{
    /// <summary>
    /// Servizio di aggiornamento del firmware.
    /// Si occupa di gestire l'intero processo di aggiornamento del firmware.
    /// </summary>
    public class FirmwareUpdateService : Singleton<FirmwareUpdateService>
    {
        /// <summary>
        /// Codici di uscita rimandati dal processo per l'aggiornamento del firmware.
        /// </summary>
        private enum eFwUpdaterExitCode
        {
            /// <summary>
            /// Matches the updater's process exit codes; only 0 counts as success.
            /// </summary>
            Ok = 0,
            NoDevice = 1,
            FileNotFound = 2,
            InvalidFile = 3,
            EraseFailure = 4,
            UploadFailure = 5,
            UnknownError = 6,
            ErrorUsage = 7,
            OutOfMemory = 8,
            VerificationFailed = 9
        }

        /// <summary>
        /// Le varie fasi del servizio.
        /// </summary>
        public enum eState
        {
            Idle,
            QueryingDeviceInfo,
            EnteringFwUpdateMode,
            UpdatingFirmware
        }
        /// <summary>
        /// Nome del processo fittizio utilizzato per simulare l'aggiornamento del firmware.
        /// </summary>
        private const string k_fakeFwUpdaterProgram = "FakeFwUpdater.exe";

        /// <summary>
        /// Nome del processo utilizzato per l'aggiornamento del firmware.
        /// </summary>
        private const string k_fwUpdaterProgram = "CliBootloader.exe";

        /// <summary>
        /// Guards Start only; the later steps run on engine callbacks and pool threads without this
        /// lock.
        /// </summary>
        private readonly object m_locker = new object();

        private readonly EnterFwUpdateModeEngine m_enterFwUpdateModeEngine =
            EnterFwUpdateModeEngine.Instance;

        private readonly DeviceInfoRequestEngine m_deviceInfoRequestEngine = new DeviceInfoRequestEngine();

        private eState m_state;

        private bool m_isRunning;

        private string m_hexFilePath;

        private int m_fwUpdateCompletionPercentage;
        /// <summary>
        /// Chooses FakeFwUpdater.exe in place of CliBootloader.exe, both expected next to the
        /// executing assembly.
        /// </summary>
        private bool m_useFakeFwUpdater;

        #region ValidatingDeviceInfo
        private EventHandler<CancelableEventArgs<DeviceInfo>> _ValidatingDeviceInfo;

        /// <summary>
        /// Evento scatenato prima che i dati del dispositivo siano validati dal servizio.
        /// <para>Chi è in ascolto può decidere di annullare l'aggiornamento (vedi ci cui maggiori dettagli nella documentazioene di <see cref="CancelableEventArgs{T}"></see>).</para>
        /// </summary>
        public event EventHandler<CancelableEventArgs<DeviceInfo>> ValidatingDeviceInfo
        {
            add { _ValidatingDeviceInfo += value; }
            remove { _ValidatingDeviceInfo -= value; }
        }
        #endregion

        #region Progress
        private EventHandler<EventArgs<double>> _Progress;
        /// <summary>
        /// Evento scatenato ad ogni avanzamento del processo di aggiornamento.
        /// <para>Il valore dell'evento è un numero 0.0 ed 1.0 a rappresentare la percentuale di avanzamento del processo.</para>
        /// </summary>
        public event EventHandler<EventArgs<double>> Progress
        {
            add { _Progress += value; }
            remove { _Progress -= value; }
        }
        #endregion

        #region Completed
        private EventHandler<EventArgs<bool>> _Completed;
        /// <summary>
        /// Evento scatenato a completamento del del processo di aggiornamento.
        /// <para>Il valore dell'evento è <c>true</c> se il processo di aggiornamento ha avuto esito positivo, <c>false</c> altrimenti.</para>
        /// </summary>
        public event EventHandler<EventArgs<bool>> Completed
        {
            add { _Completed += value; }
            remove { _Completed -= value; }
        }
        #endregion

        /// <summary>
        /// Restituisce un valore che indica se l'aggiornamento è in corso.
        /// </summary>
        public bool IsRunning
        {
            get { return m_isRunning; }
        }

        /// <summary>
        /// Restituisce la fase attuale del processo.
        /// </summary>
        public eState State
        {
            get { return m_state; }
        }

        private FirmwareUpdateService()
        {
            m_state = eState.Idle;
            // The engines are subscribed once for the singleton's lifetime, so each completion
            // drives the next step.
            m_enterFwUpdateModeEngine.OperationCompleted +=
                _Handle_EnterFwUpdateModeEngine_OperationCompleted;
            m_deviceInfoRequestEngine.OperationCompleted +=
                _Handle_DeviceInfoRequestEngine_OperationCompleted;
        }

        /// <summary>
        /// Avvia il processo di aggiornamento del firmware.
        /// </summary>
        /// <param name="comPortName"></param>
        /// <param name="hexFilePath"></param>
        /// <param name="useFakeFwUpdater"></param>
        /// <returns></returns>
        public bool Start(string comPortName, string hexFilePath, bool useFakeFwUpdater)
        {
            // The hex file must exist when Start is called; later removal is noticed only by the
            // updater process.
            Check.ValidateNotNullPrecondition(hexFilePath);
            Check.ValidatePrecondition(File.Exists(hexFilePath));

            bool startResult = false;

            lock (m_locker)
            {
                // A second Start while an update runs fails this precondition instead of queueing.
                Check.ValidatePrecondition(!m_isRunning);

                _ClearState();
                m_isRunning = true;
                m_hexFilePath = hexFilePath;
                m_useFakeFwUpdater = useFakeFwUpdater;

                m_state = eState.QueryingDeviceInfo;
                startResult = m_deviceInfoRequestEngine.StartOperation(comPortName, null);
                // If the device info query cannot start, the device query and mode switch are
                // skipped and the updater runs directly.
                if (!startResult)
                {
                    m_state = eState.UpdatingFirmware;
                    _RaiseProgressEvent();
                    // ReSharper disable AssignNullToNotNullAttribute
                    ThreadPool.QueueUserWorkItem(_WorkerFunction);
                    // ReSharper restore AssignNullToNotNullAttribute

                    startResult = true;
                }
            }

            return startResult;
        }

        private void _WorkerFunction(object data)
        {
            // Pauses one second before the updater process starts.
            Thread.Sleep(1000);
            bool successful = false;
            m_state = eState.UpdatingFirmware;

            var process = new Process();

            string processFileName;
            if (m_useFakeFwUpdater)
            {
                processFileName = Path.Combine(AssemblyUtility.GetExecutingAssemblyDirectory(),
                                               k_fakeFwUpdaterProgram);
            }
            else
            {
                processFileName = Path.Combine(AssemblyUtility.GetExecutingAssemblyDirectory(),
                                               k_fwUpdaterProgram);
            }

            // Quotes the path so a hex file path with spaces reaches the updater as one argument.
            process.StartInfo =
                new ProcessStartInfo(processFileName, "\"" + m_hexFilePath + "\"");
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.CreateNoWindow = true;
            // Redirected output carries the PRG/VRF progress lines parsed below.
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;

            process.OutputDataReceived += _Handle_Process_OutputDataReceived;

            try
            {
                process.Start();
                process.BeginOutputReadLine();
                process.WaitForExit();

                // Only exit code 0 counts as success; any other code, known or not, reports
                // failure.
                successful = process.ExitCode == 0;

                if (!successful)
                {
                    //Prova a determinare la causa dell'insuccesso
                    var reasonText = string.Empty;
                    // Unknown exit codes are logged without a reason line.
                    if (Enum.IsDefined(typeof(eFwUpdaterExitCode), process.ExitCode))
                    {
                        var exitCode = (eFwUpdaterExitCode) process.ExitCode;
                        reasonText = exitCode.ToString();
                    }

                    var sb = new StringBuilder();

                    sb.AppendLine("Firmware update failed");
                    if (!string.IsNullOrEmpty(reasonText))
                    {
                        sb.Append("Failure reason: ");
                        sb.AppendLine(reasonText);
                    }
                    
                    Logger.WriteWarning(sb.ToString());
                }
            }
            catch (Exception)
            {
            }

            // Raised even when starting the process throws, with successful still false.
            _RaiseCompletedEvent(successful);
        }

        private void _RaiseCompletedEvent(bool successful)
        {
            if (_Completed != null)
            {
                _Completed(this, new EventArgs<bool>(successful));
            }

            // Runs after the Completed handlers, so during Completed IsRunning is still true and
            // State is unchanged.
            _ClearState();
        }

        private void _ClearState()
        {
            m_state = eState.Idle;
            m_isRunning = false;
            m_hexFilePath = null;
            m_fwUpdateCompletionPercentage = 0;
            m_useFakeFwUpdater = false;
        }


        private void _RaiseProgressEvent()
        {
            if (_Progress != null)
            {
                // Idle has no progress value, so this must not be reached in the Idle state.
                double percentCompleted = _CalcPercentageOfCompletion();
                _Progress(this, new EventArgs<double>(percentCompleted));
            }
        }

        /// <summary>
        /// Calcola la percentuale di completamento del processo.
        /// </summary>
        /// <returns></returns>
        private double _CalcPercentageOfCompletion()
        {
            #region Csl

            double num;
            switch (m_state)
            {
                case eState.QueryingDeviceInfo:
                    num = 5;
                    break;
                case eState.EnteringFwUpdateMode:
                    num = 10;
                    break;
                case eState.UpdatingFirmware:
                    num = 10 + m_fwUpdateCompletionPercentage;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Scale is 0..110: the query gives 5/110 ≈ 0.045, the mode switch 10/110 ≈ 0.091 and a
            // full update (10 + 100) gives 1.0.
            double calcCompletion = (num / 110);
            Check.ValidatePostcondition(0 <= calcCompletion && calcCompletion <= 1);

            return calcCompletion;

            #endregion
        }

        private void _Handle_DeviceInfoRequestEngine_OperationCompleted(object sender,
                                                                        EventArgs<eOperationResult>
                                                                            e)
        {
            bool startResult = false;
            // On failure of the device info query, validation and the mode switch are skipped and
            // the updater runs anyway.
            if (e.Value == eOperationResult.Ok)
            {
                var args =
                    new CancelableEventArgs<DeviceInfo>(m_deviceInfoRequestEngine.DeviceInfo);
                if (_ValidatingDeviceInfo != null)
                {
                    _ValidatingDeviceInfo(this, args);
                    // Cancelling ends the update with Completed(false) before any flashing starts.
                    if (args.Cancel)
                    {
                        _RaiseCompletedEvent(false);
                        return;
                    }
                }

                m_state = eState.EnteringFwUpdateMode;
                _RaiseProgressEvent();
                startResult = m_enterFwUpdateModeEngine.StartOperation(
                    m_deviceInfoRequestEngine.ComPort, null);
                // If the mode switch cannot start, the run ends here with Completed(false).
                if (!startResult)
                {
                    _RaiseCompletedEvent(false);
                }
            }
            else
            {
                m_state = eState.UpdatingFirmware;
                _RaiseProgressEvent();
                // ReSharper disable AssignNullToNotNullAttribute
                ThreadPool.QueueUserWorkItem(_WorkerFunction);
                // ReSharper restore AssignNullToNotNullAttribute
            }
        }

        private void _Handle_EnterFwUpdateModeEngine_OperationCompleted(object sender,
                                                                        EventArgs<eOperationResult>
                                                                            e)
        {
            if (e.Value == eOperationResult.Ok)
            {
                // State is still EnteringFwUpdateMode, so this reports 10/110 again; the worker
                // then sets UpdatingFirmware.
                _RaiseProgressEvent();

                // ReSharper disable AssignNullToNotNullAttribute
                ThreadPool.QueueUserWorkItem(_WorkerFunction);
                // ReSharper restore AssignNullToNotNullAttribute

                return;
            }

            // A failed mode switch ends the run without starting the updater process.
            _RaiseCompletedEvent(false);
        }

        private void _Handle_Process_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.Data))
            {
                return;
            }

            // Lines without a '|' or without a PRG/VRF tag, such as CTI lines, are ignored.
            string[] splittedData = e.Data.Split('|');
            if (splittedData.Length < 2)
            {
                return;
            }

            //NOTA: le stringhe restituite dal plugin passate a std::cout sono nel formato (vedi main.cpp nel plugin per i dettagli):
            //Fase di upload: PRG|%d%\n
            //Fase di verifica: VRF|%d%\n
            //CTI|%d|%d\n
            if (splittedData[0] != "PRG" && splittedData[0] != "VRF")
            {
                return;
            }

            //splittedData[0]  contiene "PRG" o "VRF"
            //splittedData[1]  contiene il valore da 0 a 100 percento di completamento secondo la fase corrente
            int verifiedPercentage = 0;
            // Upload fills 0..50 and verification 50..100 of the updater share; for example VRF|40
            // gives 50 + 20 = 70.
            if (splittedData[0] == "VRF")
            {
                verifiedPercentage = 50; //Il processo di upload rappresenta il 50% del processo di aggiornamento
            }

            int converted;
            if (int.TryParse(splittedData[1], out converted))
            {
                // A value over 100 in the output would fail the invariant check below.
                m_fwUpdateCompletionPercentage = verifiedPercentage + (int) (0.5*converted);
                var validRange = new Range<int>(0, 100);
                Check.ValidateInvariant(validRange.Contains(m_fwUpdateCompletionPercentage));

                _RaiseProgressEvent();
            }
        }
    }
}
