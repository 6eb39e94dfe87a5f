using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.IO.Ports;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;

using CalraVia.IRSplit.Common.Diagnostics;



namespace CalraVia.IRSplit.IO.Ports
{
    /// <summary>
    /// Wraps a SerialPort, raising DataReceived with each chunk read; chunks are delivered only
    /// between BeginRead and EndRead.
    /// </summary>
    public class SerialPortManager : IDisposable
    {

        #region implementation

        /// <summary>
        /// Milliseconds a Read waits before giving up.
        /// </summary>
        private const int K_READ_TIME_OUT = 500;
        /// <summary>
        /// Largest chunk taken per Read; bursts larger than this arrive as several events.
        /// </summary>
        private const int K_READ_BUFFER_SIZE = 1024;


        /// <summary>
        /// Objects for locking
        /// </summary>
        private readonly object m_locker = new object();

        private readonly SerialPort m_serialPort;
        private bool m_asyncReadPending;
        private Thread m_readerThread;
        private Stream m_innerSerialPortStream;

        private EventHandler<Common.EventArgs<byte[]>> _innerHandler;

        #endregion implementation



        #region public

        /// <summary>
        /// The only baud rate and data-bit count the constructor can be given.
        /// </summary>
        public enum eBaudRate
        {
            _57600 = 57600
        }

        public enum eDataBits
        {
            Eight = 8
        }


        public SerialPortManager(string comPortName,
                                 eBaudRate baudRate,
                                 Parity parity,
                                 eDataBits dataBits,
                                 StopBits stopBits)
        {
            Check.ValidateNotNullPrecondition(comPortName);

            // Trim removes spaces around the port name.
            m_serialPort = new SerialPort(comPortName.Trim(),
                (int)baudRate,
                parity,
                (int)dataBits,
                stopBits);

            m_serialPort.ReadTimeout = K_READ_TIME_OUT;

            m_serialPort.DataReceived += _Handle_SerialPort_DataReceived;
        }

        ~SerialPortManager()
        {
            _Dispose(false);
        }

        private void _Dispose(bool disposing)
        {
            // Only managed objects are released here; the finalizer path does nothing, since the
            // SerialPort has its own cleanup.
            if (disposing)
            {
                m_serialPort.Dispose();

                _TryDisposeInnerSerialPortStream();
            }
        }


        /// <summary>
        /// Orders "COM2" before "COM10" by the number a name ends with instead of by text; a name
        /// that does not end with a digit throws.
        /// </summary>
        private static int _SortComPortAscending(string strPort_A, string strPort_B)
        {
            int valueA = int.Parse(strPort_A.Substring(strPort_A.TrimEnd("0123456789".ToCharArray()).Length));
            int valueB = int.Parse(strPort_B.Substring(strPort_B.TrimEnd("0123456789".ToCharArray()).Length));

            return (valueA - valueB);
        }

        private void _TryDisposeInnerSerialPortStream()
        {
            if (m_innerSerialPortStream != null)
            {
                try
                {
                    // Otherwise we see the following exception on re-connection 2 and onwards:
                    //
                    // I/O operation aborted
                    // Description: I/O operation aborted
                    // StackTrace:
                    //    at System.IO.Ports.SerialStream.EndWrite(IAsyncResult asyncResult)
                    //    at System.IO.Ports.SerialStream.Finalize()

                    GC.SuppressFinalize(m_innerSerialPortStream);

                    // Cleared after dispose so a second close or dispose does not touch it again.
                    m_innerSerialPortStream.Dispose();
                    m_innerSerialPortStream = null;
                }
                catch { }
            }
        }


        private void _Handle_SerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            _ReadBufferedBytes();
        }

        /// <summary>
        /// Raises DataReceived with the bytes the port holds: on the port's DataReceived, or from
        /// the reader thread under Mono.
        /// </summary>
        private void _ReadBufferedBytes()
        {
            // Data arriving outside BeginRead/EndRead stays in the driver buffer for
            // ClearReadBuffer or a later read.
            if (m_asyncReadPending == false)
            {
                return;
            }

            try
            {
                // Drains everything buffered in one event, since one event can cover several
                // arrivals.
                while (m_serialPort.IsOpen && (m_serialPort.BytesToRead > 0))
                {

                    var byteRead = new byte[K_READ_BUFFER_SIZE];
                    int bytesStored = m_serialPort.Read(byteRead, 0, K_READ_BUFFER_SIZE);

                    if (bytesStored > 0)
                    {
                        if (_innerHandler != null)
                        {
                            // Each handler gets its own array sized to the bytes actually read.
                            var oReadBytes = new byte[bytesStored];
                            Array.Copy(byteRead, oReadBytes, bytesStored);

                            _innerHandler(this, new Common.EventArgs<byte[]>(oReadBytes));
                        }
                    }
                }
            }
            catch { } // mask intermittent read-exceptions which decimate the buffer full content
        }

        /// <summary>
        /// Starts the thread that reads the port until EndRead. The thread of an earlier BeginRead
        /// is waited for first, so that one thread at a time reads the port.
        /// </summary>
        private void _StartReaderThread()
        {
            Thread previousThread = m_readerThread;
            m_readerThread = new Thread(_ReadUntilEndRead);
            m_readerThread.IsBackground = true;
            if (previousThread != null && previousThread != Thread.CurrentThread)
            {
                previousThread.Join();
            }
            m_readerThread.Start();
        }

        private void _ReadUntilEndRead()
        {
            while (m_asyncReadPending && m_readerThread == Thread.CurrentThread && m_serialPort.IsOpen)
            {
                _ReadBufferedBytes();
                Thread.Sleep(20);
            }
        }

        
        /// <summary>
        /// Synchronized accessors lock on this instance, so handler changes do not race with each
        /// other.
        /// </summary>
        public event EventHandler<Common.EventArgs<byte[]>> DataReceived
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _innerHandler += value; }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _innerHandler -= value; }
        }

        #endregion public



        #region public static members

        /// <summary>
        /// Distinct port names in numeric order; GetPortNames can report the same name more than
        /// once.
        /// </summary>
        public static ReadOnlyCollection<string> GetAvailableComPorts()
        {
            string[] commPorts = SerialPort.GetPortNames();

            var comPorts = new List<string>();

            for (int i = 0; i < commPorts.Length; i++)
            {
                if (comPorts.Contains(commPorts[i]) == false)
                {
                    comPorts.Add(commPorts[i]);
                }
            }

            comPorts.Sort(_SortComPortAscending);

            var readOnlyComPorts = new ReadOnlyCollection<string>(comPorts);
            return readOnlyComPorts;
        }
        
        #endregion public static members



        #region public members

        public bool IsOpen
        {
            get { return m_serialPort.IsOpen; }
        }

        public void OpenConnection()
        {
            // Opening an already open port throws here instead of in SerialPort.
            Check.ValidatePrecondition(!m_serialPort.IsOpen);

            m_serialPort.Open();

            // On Windows 7 machines we experimented a state where the serial port was open and
            // we could read inbound data from the bus, but writing failed because the inner stream was not ready yet.
            //
            // Therefore here we get the inner stream as soon as the serial port is open.
            if (m_serialPort.IsOpen)
            {
                // Reading BaseStream right after Open creates the inner stream at once.
                m_innerSerialPortStream = m_serialPort.BaseStream;
            }
        }

        public void CloseConnection()
        {
            if (m_serialPort.IsOpen)
            {
                m_serialPort.Close();
            }

            // Runs even when the port was already closed, so the inner stream is released in every
            // case.
            _TryDisposeInnerSerialPortStream();
        }

        public void BeginRead()
        {
            lock (m_locker)
            {
                Check.ValidatePrecondition(m_serialPort.IsOpen);
                // Nested BeginRead calls are rejected; every BeginRead needs exactly one EndRead.
                Check.ValidatePrecondition(!m_asyncReadPending);

                m_asyncReadPending = true;

                // Mono's SerialPort never raises DataReceived: there a reader thread raises it.
                if (Type.GetType("Mono.Runtime") != null)
                {
                    _StartReaderThread();
                }
            }
        }

        public void EndRead()
        {
            lock (m_locker)
            {
                Check.ValidatePrecondition(m_asyncReadPending);

                m_asyncReadPending = false;
            }
        }

        /// <summary>
        /// Reads and throws away everything buffered on the port; read errors are ignored.
        /// </summary>
        public void ClearReadBuffer()
        {
            Check.ValidatePrecondition(IsOpen);

            try
            {
                // Volgendo a svuotare la serial port buffer con write e read in m_innerSerialPortStream
                // si hanno sempre incomprensibili e sporadiche exceptions (urto per dispose corrente o di altro thread ?!?)
                // affligge il write si parla di "I/O operation aborted" e di una "task canceled", mentre la read sembra 
                // cannibalizzare il delegate BeginRead/EndRead con le sue ultime Flush e InstallIndBytes
                // Quindi preferisco anche su questa versione di Common e per riflesso sulla V2.0 spostare
                // la responsabilita' sullo strato in alto quindi su ComSession con tutti i vantaggi del case
                // conseguente perdita di performance per flush+init device mi sembra irrilevante date le tabulate
                while (m_serialPort.BytesToRead > 0)
                {
                    var byteRead = new byte[K_READ_BUFFER_SIZE];
                    m_serialPort.Read(byteRead, 0, K_READ_BUFFER_SIZE);
                }
            }
            catch { }
        }

        #endregion public members



        #region IDisposable members

        public void Dispose()
        {
            // The finalizer is suppressed first, so a failure while disposing never leads to a
            // second cleanup pass.
            GC.SuppressFinalize(this);
            _Dispose(true);
        }

        #endregion IDisposable members
    }
}
