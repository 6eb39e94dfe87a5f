using System;
using System.IO.Ports;
using System.Threading;
using Nit.CalraVia.Common.Logger;
using Nit.Pelsario.Comm.Command;

namespace Nit.Pelsario.Comm.Core
{
	/// <summary>
	/// Owns the serial link to the PelsaRio device. It writes each message's bytes, cuts the bytes
	/// received into frames as the configuration given to SetupConfiguration describes them, and
	/// raises one OnDataReceived per frame, all from one reading thread. A message sent that gets
	/// no frame back within k_replyTimeout milliseconds raises OnError(Error.Timeout).
	/// </summary>
	public class Core
	{
		#region Types

		public enum Error
		{
			Timeout = 0,
			InvalidFrame = 1,
			PortFailure = 2,
		}

		public delegate void ErrorEventHandler(Error error);
		public delegate void MessageEventHandler(IMessage message);
		public delegate void BlockedMessagesEventHandler(bool sending);

		#endregion

		#region Fields

		public const int k_replyTimeout = 1500;

		const int k_baudRate = 115200;
		const int k_readTimeout = 50;
		const int k_closeTimeout = 500;

		readonly object m_sendLocker = new object();

		SerialPort m_port;
		Thread m_reader;
		FrameReader m_frameReader;
		volatile bool m_closing;
		long m_replyDeadline;
		bool m_log;

		#endregion

		public event ErrorEventHandler OnError;
		public event MessageEventHandler OnDataSended;
		public event MessageEventHandler OnDataReceived;
		public event BlockedMessagesEventHandler OnBlockedMessagesEndSending;

		Core()
		{
		}

		#region Public methods

		/// <summary>
		/// Takes the XML list of frame definitions (see FrameReader).
		/// </summary>
		public void SetupConfiguration(string configuration)
		{
			m_frameReader = new FrameReader(configuration);
		}

		public bool IsConnected
		{
			get
			{
				var port = m_port;
				return port != null && port.IsOpen;
			}
		}

		/// <summary>
		/// Opens the port and starts reading; false when the port cannot be opened. With log on,
		/// the traffic goes to Log.PathLogFile().
		/// </summary>
		public bool Open(string portName, bool log)
		{
			m_log = log;
			SerialPort port;
			try
			{
				port = new SerialPort(portName, k_baudRate, Parity.None, 8, StopBits.One);
				port.ReadTimeout = k_readTimeout;
				port.Open();
			}
			catch (Exception ex)
			{
				_Log("Open " + portName + " failed: " + ex.Message);
				return false;
			}

			_Log("Open " + portName);
			m_frameReader.Reset();
			Interlocked.Exchange(ref m_replyDeadline, 0);
			m_closing = false;
			m_port = port;
			m_reader = new Thread(_ReadLoop);
			m_reader.IsBackground = true;
			m_reader.Name = "PelsaRio " + portName;
			m_reader.Start(port);
			return true;
		}

		/// <summary>
		/// Stops reading and closes the port; it may be called from an event handler.
		/// </summary>
		public void Close()
		{
			m_closing = true;
			var reader = m_reader;
			// Bounded: the reading thread may be inside a handler that waits for the caller's lock;
			// it leaves by itself once it sees the port closed.
			if (reader != null && reader != Thread.CurrentThread)
			{
				reader.Join(k_closeTimeout);
			}
			m_reader = null;

			var port = m_port;
			m_port = null;
			if (port != null)
			{
				_Log("Close " + port.PortName);
				port.Close();
			}
		}

		public void SendMessage(IMessage message)
		{
			var bytes = message.ToByteArray();
			lock (m_sendLocker)
			{
				var port = m_port;
				if (port == null)
				{
					throw new InvalidOperationException("The port is not open.");
				}
				// Armed before writing, so that a reply read at once is never taken for a late one.
				Interlocked.Exchange(ref m_replyDeadline, DateTime.UtcNow.AddMilliseconds(k_replyTimeout).Ticks);
				port.Write(bytes, 0, bytes.Length);
			}
			_Log("PC> " + message + " " + BitConverter.ToString(bytes));

			var handler = OnDataSended;
			if (handler != null)
			{
				handler(message);
			}
		}

		#endregion

		#region Private implementation

		void _ReadLoop(object state)
		{
			var port = (SerialPort)state;
			var buffer = new byte[256];
			while (!m_closing && ReferenceEquals(port, m_port))
			{
				try
				{
					var count = 0;
					try
					{
						count = port.Read(buffer, 0, buffer.Length);
					}
					catch (TimeoutException)
					{
					}

					foreach (var frame in m_frameReader.Append(buffer, count))
					{
						if (m_closing || !ReferenceEquals(port, m_port))
						{
							return;
						}
						Interlocked.Exchange(ref m_replyDeadline, 0);
						_Receive(frame);
					}

					var deadline = Interlocked.Read(ref m_replyDeadline);
					if (deadline != 0 && DateTime.UtcNow.Ticks > deadline
						&& Interlocked.CompareExchange(ref m_replyDeadline, 0, deadline) == deadline)
					{
						_Log("No reply within " + k_replyTimeout + " ms");
						_RaiseError(Error.Timeout);
					}
				}
				catch (Exception ex)
				{
					if (m_closing || !ReferenceEquals(port, m_port))
					{
						return;
					}
					Log.Write("Error: " + ex);
					if (!port.IsOpen)
					{
						_RaiseError(Error.PortFailure);
						return;
					}
				}
			}
		}

		void _Receive(Message frame)
		{
			if (!FrameReader.HasValidFCS(frame))
			{
				_Log("DEV> invalid checksum " + BitConverter.ToString(frame.ToByteArray()));
				_RaiseError(Error.InvalidFrame);
				return;
			}

			_Log("DEV> " + BitConverter.ToString(frame.ToByteArray()));
			var handler = OnDataReceived;
			if (handler != null)
			{
				handler(frame);
			}
		}

		void _RaiseError(Error error)
		{
			var handler = OnError;
			if (handler != null)
			{
				handler(error);
			}
		}

		void _Log(string text)
		{
			if (m_log)
			{
				Log.Write(text);
			}
		}

		#endregion
	}
}
