using System;
using System.Collections.Generic;
using CalraVia.IRSplit.Network.PelsaRio;
using CalraVia.IRSplit.IO.Ports;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Common.Patterns;
using CalraVia.IRSplit.Common;

namespace CalraVia.IRSplit.Core
{
    /// <summary>
    /// Service that scans all the available serial ports
    /// to search for an equipped board.
    /// </summary>
    public static class SerialPortDiscoveryService
    {
        #region Private Fields

        private static readonly List<TryConnectEngine> ms_engines = new List<TryConnectEngine>();
        private static bool                            ms_isRunning;
        private static string                          ms_foundComPort;

        #endregion // Private Fields

        #region Events

        /// <summary>
        /// Event raised when all the serial ports have been scanned.
        /// </summary>
        public static event EventHandler<EventArgs<string>> Completed;

        /// <summary>
        /// Event raised every time a serial port is scanned.
        /// </summary>
        public static event EventHandler<EventArgs<string>> Progress;

        #endregion // Events

        #region Public Methods

        /// <summary>
        /// Start the scan operation.
        /// </summary>
        public static void Start()
        {
            // The whole start runs under the engines lock so completion callbacks from engines
            // started here cannot change the list until the setup is finished.
            lock (ms_engines)
            {
                Check.ValidatePrecondition(!IsRunning);

                ms_engines.Clear();
                ms_isRunning    = true;
                ms_foundComPort = String.Empty;

                var portNames = SerialPortManager.GetAvailableComPorts();
                
                foreach (var comPort in portNames)
                {
                    _CheckSerialPort(comPort);
                }

                // If there's no serial port, stop the process.
                if (ms_engines.Count == 0)
                {
                    if (Completed != null)
                    {
                        Completed(null, new EventArgs<string>(ms_foundComPort));
                    }

                    ms_isRunning = false;
                }
            }
        }

        /// <summary>
        /// Stop the scan operation.
        /// </summary>
        public static void Stop()
        {
            lock (ms_engines)
            {
                foreach (var engine in ms_engines)
                {
                    engine.StopOperation();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the scan operation is running.
        /// </summary>
        public static bool IsRunning
        {
            get { return ms_isRunning; }
        }

        #endregion // Public Methods         
        
        #region Private Methods

        private static void _Handle_TryConnectEngine_Completed(object sender,
            EventArgs<eOperationResult> e)
        {
            lock (ms_engines)
            {
                // Each engine reports once; it is unsubscribed and removed so the list holds only
                // scans still pending.
                var engine = (TryConnectEngine)sender;
                engine.OperationCompleted -= _Handle_TryConnectEngine_Completed;
                ms_engines.Remove(engine);

                if (Progress != null)
                {
                    Progress(null, new EventArgs<string>(engine.ComPort));
                }

                // If the engine founds a board, stop all the other engines.
                if (e.Value == eOperationResult.Ok)
                {
                    ms_foundComPort = engine.ComPort;
                    // The remaining engines are only unsubscribed and dropped, not stopped, so
                    // their results are ignored from here on.
                    foreach (var m in ms_engines)
                    {
                        m.OperationCompleted -= _Handle_TryConnectEngine_Completed;
                    }
                    ms_engines.Clear();
                }

                // Stop the process if all the serial ports have been scanned.
                if (ms_engines.Count == 0)
                {
                    if (Completed != null)
                    {
                        Completed(null, new EventArgs<string>(ms_foundComPort));
                    }

                    ms_isRunning = false;
                }   
            }
        }

        private static void _CheckSerialPort(string comPort)
        {
            TryConnectEngine engine = new TryConnectEngine();
            engine.OperationCompleted += _Handle_TryConnectEngine_Completed;
            // Only engines that actually started are tracked; one that fails to start never counts
            // toward completion.
            bool returnVal = engine.StartOperation(comPort, comPort); 

            if (returnVal)
            {
                ms_engines.Add(engine);
            }
        }

        #endregion // Private Methods
    }
}
