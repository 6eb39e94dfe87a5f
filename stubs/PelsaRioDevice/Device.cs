// Stand-in for the PelsaRio device (hardware): plays the device on a pseudo-terminal, see Program.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalraVia.IRSplit.Network.PelsaRio.Messages;
using CalraVia.IRSplit.Network.PelsaRio.Settings;
using Nit.Pelsario.Comm.Command;
using Nit.Pelsario.Comm.Core;

namespace PelsaRioDevice
{
	/// <summary>
	/// The device's side of the protocol: each request is answered from the request itself and
	/// from what the device keeps (identity, versions, downloaded image, last wave played).
	/// </summary>
	class Device
	{
		/// <summary>
		/// Bytes of wave data per stream frame, that is 35 durations. A 100-duration wave is 200
		/// bytes, so it goes as frames of 70, 70 and 60 bytes.
		/// </summary>
		const int k_streamBlockSize = 70;
		/// <summary>
		/// Milliseconds from the start-capture request to the acquisition result. Run checks the
		/// deadline only after each read of up to 50 ms, so the result can come up to that much
		/// later.
		/// </summary>
		const int k_acquisitionDelay = 300;

		Pty m_pty;

		/// <summary>
		/// Image bytes taken from accepted memory blocks, without each block's two index bytes. The
		/// erase request clears it.
		/// </summary>
		List<byte> m_image = new List<byte>();
		/// <summary>
		/// Size given by the memory-define request. End of configuration refuses the image unless
		/// m_image holds exactly this many bytes.
		/// </summary>
		uint m_imageSize;
		/// <summary>
		/// Index the next memory block must carry. A refused block does not advance it, so the
		/// program has to resend that same index.
		/// </summary>
		int m_nextBlock;
		/// <summary>
		/// Wave bytes the program sends before a playback, joined in arrival order. The playback
		/// request turns them into durations.
		/// </summary>
		List<byte> m_transferBack = new List<byte>();

		/// <summary>
		/// Set when a capture starts and cleared when the result is sent or the capture stops. Null
		/// means no result is pending.
		/// </summary>
		DateTime? m_acquisitionDue;
		/// <summary>
		/// Frames of the captured wave still to send, one per ACK from the program. Null outside a
		/// capture stream.
		/// </summary>
		Queue<byte[]> m_stream;

		internal IPelsarioSettings Identity;
		internal Version FirmwareVersion = new Version(1, 0, 0);
		internal Version HardwareVersion = new Version(1, 0, 0);
		internal string ImageFile;
		/// <summary>
		/// Durations in microseconds sent on a capture. Each playback replaces it, so without a
		/// --wave file a capture returns the last wave played.
		/// </summary>
		internal int[] Wave;
		/// <summary>
		/// Values below 101 send the result alone, with no wave stream after it.
		/// </summary>
		internal ushort AcquisitionResult = 101;

		internal static void Say(string text)
		{
			Console.Out.WriteLine(text);
			Console.Out.Flush();
		}

		/// <summary>
		/// Loops forever. Each pass reads for up to 50 ms, cuts the bytes into frames, answers each
		/// complete frame and then sends an acquisition result once it is due. In silent mode
		/// frames are read but never answered, so the port shows no device.
		/// </summary>
		internal void Run(Pty pty, string configuration, bool silent)
		{
			m_pty = pty;
			var reader = new FrameReader(configuration);
			var buffer = new byte[512];
			while (true)
			{
				var count = pty.Read(buffer, 50);
				foreach (var frame in reader.Append(buffer, count))
				{
					if (silent)
					{
						continue;
					}
					// A frame with a bad check sequence gets a NACK and is never dispatched.
					if (!FrameReader.HasValidFCS(frame))
					{
						Say("INVALID " + BitConverter.ToString(frame.ToByteArray()));
						_Send(MessageFactory.CreateNackMessage());
						continue;
					}
					_Handle(frame);
				}

				if (m_acquisitionDue.HasValue && DateTime.UtcNow >= m_acquisitionDue.Value)
				{
					m_acquisitionDue = null;
					_SendAcquisitionResult();
				}
			}
		}

		void _Handle(IMessage request)
		{
			// ACK and NACK from the program are tested first. They drive the capture stream and
			// are not requests; any frame no branch matches gets a NACK.
			if (MessageHelper.IsAckMessage(request) || MessageHelper.AreEquals(request, MessageFactory.CreateNackMessage()))
			{
				_HandleStreamReply(MessageHelper.IsAckMessage(request));
			}
			else if (MessageHelper.IsTryConnectMessage(request))
			{
				_Reply("TRYCONNECT");
			}
			else if (MessageHelper.IsObjectModelRequestMessage(request))
			{
				_Reply("OBJECTMODEL", MessageFactory.CreateObjectModelReplyMessage(Identity.ObjectModel, Identity.BrandCode, Identity.LineCode));
			}
			else if (MessageHelper.IsFirmwareVersionRequestMessage(request))
			{
				_Reply("FWVERSION", MessageFactory.CreateFirmwareVersionReplyMessage((byte)FirmwareVersion.Major, (byte)FirmwareVersion.Minor, (byte)FirmwareVersion.Build));
			}
			else if (MessageHelper.IsHardwareVersionRequestMessage(request))
			{
				_Reply("HWVERSION", MessageFactory.CreateHardwareVersionReplyMessage((byte)HardwareVersion.Major, (byte)HardwareVersion.Minor, (byte)HardwareVersion.Build));
			}
			else if (MessageHelper.IsGo2FwUpdateMessage(request))
			{
				_Reply("GO2FWUPDATE");
			}
			else if (MessageHelper.IsGo2CfgMessage(request))
			{
				_Reply("GO2CFG");
			}
			else if (MessageHelper.AreEquals(request, MessageFactory.CreateGo2CfgEx8Message()))
			{
				_Reply("GO2CFGEX8");
			}
			else if (MessageHelper.AreEquals(request, MessageFactory.CreateEraseEx8Message()))
			{
				m_image.Clear();
				m_nextBlock = 0;
				_Reply("ERASEEX8");
			}
			else if (request.FieldFT == 0x7D && request.FieldFC[0] == 0x23)
			{
				m_imageSize = BitConverter.ToUInt32(request.FieldINFO, 0);
				_Reply("MEMORYDEFINE " + m_imageSize);
			}
			else if (request.FieldFT == 0x7D && request.FieldFC[0] == 0x22)
			{
				_HandleMemoryBlock(request);
			}
			else if (MessageHelper.AreEquals(request, MessageFactory.CreateEndCfgEx8Message()))
			{
				_Reply("ENDCFGEX8");
			}
			else if (MessageHelper.IsEndCfgMessage(request))
			{
				_HandleEndCfg();
			}
			else if (MessageHelper.IsStartWaveCaptureMessage(request))
			{
				m_acquisitionDue = DateTime.UtcNow.AddMilliseconds(k_acquisitionDelay);
				_Reply("STARTCAPTURE");
			}
			else if (MessageHelper.AreEquals(request, MessageFactory.CreateStopWaveCaptureMessage()))
			{
				m_acquisitionDue = null;
				m_stream = null;
				Say("STOPCAPTURE");
			}
			else if (MessageHelper.IsIrStreamTransferBackMessage(request))
			{
				m_transferBack.AddRange(request.FieldINFO);
				// Logs the frame number held big-endian in PD bytes 1 and 2; for example, 0x01 and
				// 0x02 give 258.
				_Reply("TRANSFERBACK " + ((request.FieldPD[1] << 8) | request.FieldPD[2]));
			}
			else if (MessageHelper.IsWavePlayBackMessage(request))
			{
				_HandlePlayBack(request);
			}
			else
			{
				Say("UNKNOWN " + BitConverter.ToString(request.ToByteArray()));
				_Send(MessageFactory.CreateNackMessage());
			}
		}

		void _HandleMemoryBlock(IMessage request)
		{
			// The block is refused unless it has the expected index and PD byte 2 equals the INFO
			// length, the two index bytes included.
			var index = BitConverter.ToInt16(request.FieldINFO, 0);
			if (index != m_nextBlock || request.FieldPD[2] != request.FieldINFO.Length)
			{
				Say("MEMORYBLOCK " + index + " refused (expected " + m_nextBlock + ")");
				_Send(MessageFactory.CreateNackMessage());
				return;
			}
			m_nextBlock++;
			m_image.AddRange(request.FieldINFO.Skip(2));
			_Reply("MEMORYBLOCK " + index);
		}

		void _HandleEndCfg()
		{
			// For example, if 1000 bytes were defined and 930 arrived, the request gets a NACK and
			// no file is written.
			if (m_image.Count != m_imageSize)
			{
				Say("ENDCFG image of " + m_image.Count + " bytes, " + m_imageSize + " defined");
				_Send(MessageFactory.CreateNackMessage());
				return;
			}
			if (ImageFile != null)
			{
				File.WriteAllBytes(ImageFile, m_image.ToArray());
			}
			_Reply("ENDCFG image " + m_image.Count + " bytes");
		}

		void _HandlePlayBack(IMessage request)
		{
			// The carrier is only logged. The wave comes from the transfer-back bytes, which are
			// then cleared so that the next playback starts empty.
			var carrier = BitConverter.ToUInt16(request.FieldINFO, 0);
			Wave = _ToDurations(m_transferBack);
			m_transferBack.Clear();
			_Reply("PLAYBACK carrier=" + carrier + " wave=" + string.Join(",", Wave));
		}

		void _SendAcquisitionResult()
		{
			Say("ACQUISITION " + AcquisitionResult);
			_Send(MessageFactory.CreateIrStreamAcquisitionResultMessage(AcquisitionResult));
			// Results below 101 mean failure, so no stream follows.
			if (AcquisitionResult < 101)
			{
				return;
			}

			// Each duration goes as a little-endian word of tens of microseconds, in blocks of
			// even size so that no word is split between two frames.
			var bytes = (Wave ?? new int[0]).SelectMany(d => BitConverter.GetBytes((ushort)(d / 10))).ToArray();
			// Durations are divided by 10 and truncated: 1234 µs goes as 123 and returns as 1230.
			// Values above 655350 µs wrap in the ushort cast.
			m_stream = new Queue<byte[]>();
			// The Count == 0 test adds one empty frame for an empty wave, so the program still
			// gets a stream frame to end on.
			for (int i = 0; i < bytes.Length || m_stream.Count == 0; i += k_streamBlockSize)
			{
				m_stream.Enqueue(bytes.Skip(i).Take(k_streamBlockSize).ToArray());
			}
		}

		/// <summary>
		/// During a capture the program's ACK asks for the next stream frame; a NACK ends it.
		/// </summary>
		void _HandleStreamReply(bool ack)
		{
			if (m_stream == null)
			{
				return;
			}
			// An ACK with nothing left, or any NACK, ends the stream and clears it.
			if (!ack || m_stream.Count == 0)
			{
				Say(ack ? "CAPTURE sent" : "CAPTURE refused");
				m_stream = null;
				return;
			}
			var block = m_stream.Dequeue();
			// Each frame carries the number of frames still to follow, so the last frame carries
			// 0.
			_Send(MessageFactory.CreateIrStreamTransferMessage((ushort)m_stream.Count, block));
		}

		/// <summary>
		/// Reads 16-bit words in host byte order as tens of microseconds, and an odd trailing byte
		/// is dropped. For example, bytes 0x2C and 0x01 give 300, which is 3000 µs.
		/// </summary>
		static int[] _ToDurations(List<byte> bytes)
		{
			var array = bytes.ToArray();
			var durations = new int[array.Length / 2];
			for (int i = 0; i < durations.Length; i++)
			{
				durations[i] = BitConverter.ToUInt16(array, 2 * i) * 10;
			}
			return durations;
		}

		/// <summary>
		/// Each accepted request gets an ACK first, then its reply frame if it has one.
		/// </summary>
		void _Reply(string what, IMessage reply = null)
		{
			Say(what);
			_Send(MessageFactory.CreateAckMessage());
			if (reply != null)
			{
				_Send(reply);
			}
		}

		void _Send(IMessage message)
		{
			m_pty.Write(message.ToByteArray());
		}
	}
}
