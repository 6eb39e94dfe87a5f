/*
 * Captures waveforms from a serial device as a singleton. Start opens the named port at 57600 baud
 * with 8 data bits, no parity and one stop bit. Each received chunk is decoded as UTF-8 and
 * appended to a text buffer. When the buffer contains the end token, it is emptied and parsed line
 * by line into numbered on/off segments, which reach WaveFormReceived subscribers on a thread-pool
 * thread. Stop ends reading and disposes the port manager.
 */
namespace CalraVia.IRSplit.Core.WaveCapture
{
    #region using directives

    using System;
    using System.Collections.Generic;
    using System.IO.Ports;
    using System.Text;
    using System.Threading;
    using Common;
    using Common.Diagnostics;
    using Common.Patterns;
    using Entities;
    using IO.Ports;

    #endregion

    internal class SerialPortWaveCaptureImpl : Singleton<SerialPortWaveCaptureImpl>, IWaveCaptureImpl
    {

        #region private fields

        private const string k_eofToken = "Number of code";
        private const string k_segmentPrefix = "Time=";
        private SerialPortManager m_serialPortManager;
        /// <summary>
        /// Set true only after the port opens; Start's finally block reads it to decide whether to
        /// tear the manager down.
        /// </summary>
        private bool m_isRunning;

        private static readonly int ms_segmentPrefixLength = k_segmentPrefix.Length;

        /// <summary>
        /// Accumulates text across DataReceived calls, because one capture can arrive in several
        /// chunks; Start replaces it with a new builder.
        /// </summary>
        private StringBuilder m_buffer;
        #endregion

        #region events

        public event EventHandler<EventArgs<eWaveCaptureErrorReason>> ErrorOccurred;

        public event EventHandler<EventArgs<OnOffSegmentList>> WaveFormReceived;

        #endregion

        #region private constructors

        private SerialPortWaveCaptureImpl()
        {
        }

        #endregion

        #region private methods

        /// <summary>
        /// Returns at once when no manager exists, so a second call does nothing. Otherwise it
        /// closes the connection, detaches the handler, disposes the manager and clears the field.
        /// </summary>
        private void _DestroySerialPortManager()
        {
            if (m_serialPortManager == null)
            {
                return;
            }

            m_serialPortManager.CloseConnection();

            m_serialPortManager.DataReceived -= _Handle_SerialPortManager_DataReceived;
            m_serialPortManager.Dispose();
            m_serialPortManager = null;
        }

        private bool _EndOfStreamExists(string stream)
        {
            return stream.IndexOf(k_eofToken) != -1;
        }

        /// <summary>
        /// Example: lines Time=12, Time=450 and Time=300, followed by a line with the end token,
        /// give segments (0, 450) and (1, 300). Lines without the prefix, or with non-numeric text
        /// after it, are ignored and not counted.
        /// </summary>
        private OnOffSegmentList _ParseStream(string stream)
        {
            List<OnOffSegment> items = new List<OnOffSegment>(200);
            /*
             * leggo il buffer riga per riga
             * 
             * 
             * quando ne trovo una contenente il token Time= mi prendo il
             * valore decimale e lo aggiungo allo stream finale
             * 
             * la prima riga del buffer che contiene il modo event in byte (formato esadecimale)
             * 
             * 
             * al verificarsi della condizione di end of stream terminare la ricezione
             */
            String[] lines = stream.Split('\n');

            int segmentIndex = 0;
            int lineProcessedCount = 0;
            foreach (string line in lines)
            {
                string lineTrimmed = line.Trim();
                if (_EndOfStreamExists(lineTrimmed))
                {
                    break;
                }
                // IndexOf finds the prefix anywhere in the line, and only the text after it is
                // parsed.
                int idx = lineTrimmed.IndexOf(k_segmentPrefix);
                if (idx > -1)
                {
                    lineTrimmed = lineTrimmed.Substring(idx + ms_segmentPrefixLength);
                    int n;
                    if (Int32.TryParse(lineTrimmed, out n))
                    {
                        lineProcessedCount++;
                        if (lineProcessedCount == 1) // skip first line
                        {
                            continue;
                        }
                        int timeLong = Int32.Parse(lineTrimmed);
                        Check.ValidatePrecondition(timeLong > 0);
                        if (timeLong > 0)
                        {
                            OnOffSegment segment = new OnOffSegment(segmentIndex, timeLong);
                            items.Add(segment);
                            segmentIndex++;
                        }
                    }
                }
            }
            return new OnOffSegmentList(items);
        }

        #endregion

        #region event handlers

        /// <summary>
        /// Runs on whatever thread the port manager raises DataReceived on. The waveform is queued
        /// to the thread pool only when someone is subscribed at that moment.
        /// </summary>
        private void _Handle_SerialPortManager_DataReceived(object sender, EventArgs<byte[]> e)
        {
            UTF8Encoding utf8 = new UTF8Encoding();
            string text = utf8.GetString(e.Value);
            m_buffer.Append(text);
            string s = m_buffer.ToString();
            // The buffer is cleared after a parse, so later data starts a new waveform.
            if (_EndOfStreamExists(s))
            {
                m_buffer.Length = 0;
                OnOffSegmentList segments = _ParseStream(s);
                segments.DebugInfo = s;
                if (WaveFormReceived != null)
                {
                    ThreadPool.QueueUserWorkItem(_RaiseWaveFormReceivedEvent, segments);
                }
            }
        }

        private void _RaiseWaveFormReceivedEvent(object data)
        {
            OnOffSegmentList segments = (OnOffSegmentList)data;
            // Copying the handler to a local keeps a concurrent unsubscribe from nulling it
            // between the check and the call.
            EventHandler<EventArgs<OnOffSegmentList>> handler = WaveFormReceived;
            if (handler != null)
            {
                handler(this, new EventArgs<OnOffSegmentList>(segments));
            }
        }

        #endregion

        #region public methods

        public void Start(string comPortName)
        {
            m_serialPortManager = new SerialPortManager(comPortName,
                SerialPortManager.eBaudRate._57600,
                Parity.None,
                SerialPortManager.eDataBits.Eight, StopBits.One);

            m_serialPortManager.DataReceived += _Handle_SerialPortManager_DataReceived;

            // If OpenConnection throws, m_isRunning stays false and the finally block disposes the
            // manager while the exception still propagates. ClearReadBuffer runs before BeginRead
            // so that bytes left in the port from before this start are dropped.
            try
            {
                m_buffer = new StringBuilder();
                m_serialPortManager.OpenConnection();
                m_isRunning = true;
                m_serialPortManager.ClearReadBuffer();
                m_serialPortManager.BeginRead();
            }
            finally
            {
                if (!m_isRunning)
                {
                    _DestroySerialPortManager();
                }
            }

        }

        public void ReleaseResources()
        {

        }

        public bool IsRunning
        {
            get { return m_isRunning; }
        }

        /// <summary>
        /// Must follow a successful Start, because EndRead is called on the manager without a null
        /// check; m_isRunning is cleared only after teardown.
        /// </summary>
        public void Stop()
        {
            m_serialPortManager.EndRead();
            _DestroySerialPortManager();
            m_isRunning = false;
        }

        #endregion

    }
}
