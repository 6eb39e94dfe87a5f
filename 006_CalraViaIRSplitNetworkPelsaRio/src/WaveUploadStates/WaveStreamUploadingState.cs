/*
 * Handles each incoming stream frame during the wave upload phase. A frame that passes the header
 * checks has its INFO bytes appended to the shared WaveUploadEngine instance and is acknowledged.
 * The state repeats itself until the frame's missing-frame count reaches zero, which ends the
 * sequence with Ok. Any frame that fails the checks ends the sequence with Error and a nack.
 */
using System;
using System.Linq;
using System.Text;
using Nit.Pelsario.Comm.Command;
using CalraVia.IRSplit.Network.PelsaRio.Messages;
using System.Diagnostics;

namespace CalraVia.IRSplit.Network.PelsaRio.WaveUploadStates
{
	class WaveStreamUploadingState : BaseState
	{
		int m_messageCount;

		/// <summary>
		/// Accepts only frames with type 0x7d whose first FC byte and first PD byte match the
		/// stream transfer constants.
		/// </summary>
		bool _ValidateMessage(Message message)
		{
			if (message.FieldFT != 0x7d) //125
				return false;
			if (message.FieldFC[0] != IrStreamTransferMessage.k_fieldFc)
				return false;
			if (message.FieldPD[0] != IrStreamTransferMessage.k_fieldPd0)
				return false;
			return true;
		}

		/// <summary>
		/// Returns the count of missing frames that have to be sent yet for completing the download
		/// </summary>
		/// <param name="message">The incoming PelsaRio data message from the node</param>
		ushort _GetNumOfMissingFrames(Message message)
		{
			byte[] lsb_msb = new byte[2];
			// Reads PD[1] as the high byte and PD[2] as the low byte, and the reversal on
			// little-endian hosts keeps this order, so PD[1]=0x01 and PD[2]=0x02 give 258.
			Array.Copy(message.FieldPD, 1, lsb_msb, 0, 2);
			if (BitConverter.IsLittleEndian)
				lsb_msb = lsb_msb.Reverse().ToArray<byte>();
			return BitConverter.ToUInt16(lsb_msb, 0);
		}

		[Conditional("DEBUG")]
		private void _PrintToDebugWindow(byte[] retVal)
		{
			UTF8Encoding enc = new UTF8Encoding();
			string data = enc.GetString(retVal);
		}
		public override void HandleDataReceived(object receivedMessage)
		{
			Message msg = (Message)receivedMessage;

			if (_ValidateMessage(msg))
			{
				byte[] retVal = _ExtractPayload(msg);

				//for debug purposes only
				m_messageCount++;

				//pass data to the WaveUploadEngine instance
				WaveUploadEngine.Instance.AppendData(retVal);

				ushort remainingTrs = _GetNumOfMissingFrames(msg);
				if (remainingTrs == 0)	//nothing remaining to send
				{
					_SetNextState(new TerminalState(eOperationResult.Ok, MessageFactory.CreateAckMessage()));
				}
				else
				{
					// Re-entering this state keeps the loop going, so the next frame is validated
					// and appended the same way.
					_SetNextState(this);
					_SetMessageToSend(MessageFactory.CreateAckMessage());
				}

				return;
			}
			_SetNextState(new TerminalState(eOperationResult.Error, MessageFactory.CreateNackMessage()));
		}

		private byte[] _ExtractPayload(Message message)
		{
			byte[] retVal;

			int retValLenght = message.FieldINFO.Length;
			retVal = new byte[retValLenght];
			Array.Copy(message.FieldINFO, 0, retVal, 0, retValLenght);
			return retVal;

		}

		public override int OperationPhase { get { return (int)eWaveFormUploadPhase.WaveUploading; } }

		public override eStateKind Kind { get { return eStateKind.Slave; } }

	}
}
