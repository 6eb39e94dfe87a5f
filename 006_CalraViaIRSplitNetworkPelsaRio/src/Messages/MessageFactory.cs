/*
 * Creates every outgoing frame of the protocol, so states need not know frame layouts. Most
 * builders construct the command object, adjust payload bytes where needed, then compute the frame
 * checksum last so it covers the final bytes. Frames whose constructors already compute their
 * checksum, and a few more, are returned straight from their constructors. The null message is one
 * shared instance rather than a new frame.
 */
using System.Collections.Generic;
using Nit.Pelsario.Comm.Core;
using Nit.Pelsario.Comm.Command;
using CalraVia.IRSplit.Common.Patterns;

namespace CalraVia.IRSplit.Network.PelsaRio.Messages
{
    public static class MessageFactory
    {
        public static IMessage CreateNullMessage()
        {
            // Every call returns the same shared instance, so callers must not alter it.
            return Singleton<NullMessage>.Instance;
        }

        public static IMessage CreateFirmwareVersionRequestMessage()
        {
            var message = new AskFwVersion();
            message.CalculateFCS();
            return message;
        }

        /// <summary>
        /// The three bytes are passed to the reply frame in this order: version, release, build.
        /// </summary>
        public static IMessage CreateFirmwareVersionReplyMessage(byte version, byte release, byte build)
        {
            var message = new ResponseFwVersion(version, release, build);
            message.CalculateFCS();
            return message;
        }

        public static IMessage CreateHardwareVersionRequestMessage()
        {
            var message = new AskHwVersion();
            message.CalculateFCS();
            return message;
        }

        public static IMessage CreateHardwareVersionReplyMessage(byte version, byte release, byte build)
        {
            var message = new ResponseHwVersion(version, release, build);
            message.CalculateFCS();
            return message;
        }
 
        public static IMessage CreateGo2FwUpdateMessage()
        {
            var message = new ExecuteGo2FwUpdate();
            message.CalculateFCS();
            return message;
        }

        public static IMessage CreateTryConnectMessage()
        {
            var message = new ExecuteTryConnection();
            message.CalculateFCS();
            return message;
        }

        public static IMessage CreateAckMessage()
        {
            var message = new ExecuteAck();
            message.CalculateFCS();
            return message;
        }

        public static IMessage CreateNackMessage()
        {
            var message = new ExecuteNack();
            message.CalculateFCS();
            return message;
        }

        public static IMessage CreateIrStreamAcquisitionResultMessage(ushort acquisitionResult)
        {
            // Its constructor already computes the checksum.
            return new IrStreamAcquisitionResultMessage(acquisitionResult);
        }

        public static IMessage CreateGo2CfgMessage()
        {
            var message = new ExecuteGo2Cfg();
            return message;
        }

        public static IMessage CreateGo2CfgEx8Message()
        {
            var message = new ExecuteGo2CfgEx();
            // The payload byte is set before CalculateFCS so the checksum covers it; reversing the
            // two steps would leave a stale checksum.
            message.FieldINFO[0] = 0x08;
            message.CalculateFCS();
            return message;
        }

        public static IMessage CreateEraseEx8Message()
        {
            var message = new ExecuteEraseEx();
            message.FieldINFO[0] = 0x08;
            message.CalculateFCS();
            return message;
        }

        /// <summary>
        /// Memory and transfer frames are returned as built; their constructors receive the sizes
        /// and data blocks unchanged.
        /// </summary>
        public static IMessage CreateMemoryDefineMessage(uint memorySize)
        {
            return new MemoryDefineMessage(memorySize);
        }

        public static IMessage CreateMemoryBlockMessage(short blockIndex, IEnumerable<byte> memoryBlock)
        {
            return new MemoryBlockMessage(blockIndex, memoryBlock);
        }

        public static IMessage CreateEndCfgEx8Message()
        {
            var message = new ExecuteEndOfCfgEx();
            message.FieldINFO[0] = 0x08;
            message.CalculateFCS();
            return message;
        }

        public static IMessage CreateObjectModelRequestMessage()
        {
            var message = new AskObjectModel();
            message.CalculateFCS();
            return message;
        }

        public static IMessage CreateObjectModelReplyMessage(
            ushort objModel,
            byte brandCode,
            byte lineCode)
        {
            var objModelSN = (byte)(brandCode << 4);
            objModelSN |= lineCode;

            var message = new ResponseObjectModel(objModel, objModelSN);
            // The first two payload bytes are swapped after construction, so if the constructor
            // wrote 0x12, 0x34 the frame carries 0x34, 0x12; the checksum is computed afterwards
            // over the swapped order.
            var tmp = message.FieldINFO[0];
            message.FieldINFO[0] = message.FieldINFO[1];
            message.FieldINFO[1] = tmp;
            message.CalculateFCS();
            return message;
        }

        public static IMessage CreateEndCfgMessage()
        {
            return new ExecuteEndOfCfg();
        }

        public static IMessage CreateStartWaveCaptureMessage()
        {
            return new StartWaveCaptureMessage();
        }

        public static IMessage CreateStopWaveCaptureMessage()
        {
            return new StopWaveCaptureMessage();
        }

        public static IMessage CreateIrStreamTransferMessage(
            ushort numOfMissingFrames,
            IEnumerable<byte> dataBlock)
        {
            return new IrStreamTransferMessage(
                    numOfMissingFrames,
                    dataBlock);
        }

        public static IMessage CreateIrStreamTransferBackMessage(
            ushort numOfMissingFrames,
            IEnumerable<byte> dataBlock)
        {
            return new IrStreamTransferBackMessage(
                    numOfMissingFrames,
                    dataBlock);
        }

        public static IMessage CreateWavePlayBackMessage()
        {
            return new WavePlayBackMessage();
        }
    }
}
