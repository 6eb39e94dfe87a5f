/*
 * Recognises incoming protocol messages by comparing them with reference messages that the static
 * constructor builds once from MessageFactory. Exact tests serialise both messages and compare
 * every byte, checksum included. Field tests compare only the frame type, function code and
 * parameter bytes, and sometimes a prefix of INFO, so replies that carry variable data still
 * match. IsNullMessage instead tests identity with the NullMessage singleton, whose members all
 * throw, so a message that may be the null message has to pass that test before any other.
 */
using System;
using Nit.Pelsario.Comm.Command;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Common.Patterns;
using CalraVia.IRSplit.Network.PelsaRio.Settings;

namespace CalraVia.IRSplit.Network.PelsaRio.Messages
{
    public static class MessageHelper
    {
        /// <summary>
        /// Reference messages, built once and only read afterwards; each test compares against one
        /// of them.
        /// </summary>
        private static readonly IMessage ms_ackMessage;
        private static readonly IMessage ms_irStreamAcquiredMessage;
        private static readonly IMessage ms_startWaveCaptureMessage;
        private static readonly IMessage ms_go2CfgMessage;
        private static readonly IMessage ms_endCfgMessage;
        private static readonly IMessage ms_go2FwUpdateMessage;
        private static readonly IMessage ms_objectModelReplyMessage;
        private static readonly IMessage ms_tryConnectMessage;
        private static readonly IMessage ms_objectModelRequestMessage;
        private static readonly IMessage ms_firmwareVersionRequestMessage;
        private static readonly IMessage ms_firmwareVersionReplyMessage;
        private static readonly IMessage ms_hardwareVersionRequestMessage;
        private static readonly IMessage ms_hardwareVersionReplyMessage;

        /// <summary>
        /// Runs once, before the class is first used, so the object-model reference captures the
        /// PelsarioSettings values of that moment and later changes to those settings do not reach
        /// IsValidObjectModelReplyMessage.
        /// </summary>
        static MessageHelper()
        {
            ms_ackMessage = MessageFactory.CreateAckMessage();
            ms_irStreamAcquiredMessage = MessageFactory.CreateIrStreamAcquisitionResultMessage(3800);
            ms_startWaveCaptureMessage = MessageFactory.CreateStartWaveCaptureMessage();
            ms_go2CfgMessage = MessageFactory.CreateGo2CfgMessage();
            ms_endCfgMessage = MessageFactory.CreateEndCfgMessage();
            ms_go2FwUpdateMessage = MessageFactory.CreateGo2FwUpdateMessage();
            PelsarioSettings pelsarioSettings = Singleton<PelsarioSettings>.Instance;
            ms_objectModelReplyMessage = MessageFactory.CreateObjectModelReplyMessage(pelsarioSettings.ObjectModel,
                                                                                      pelsarioSettings.BrandCode,
                                                                                      pelsarioSettings.LineCode);
            ms_tryConnectMessage = MessageFactory.CreateTryConnectMessage();
            ms_objectModelRequestMessage = MessageFactory.CreateObjectModelRequestMessage();
            ms_firmwareVersionRequestMessage = MessageFactory.CreateFirmwareVersionRequestMessage();
            // Only the type, function code and parameter fields of the two version-reply
            // references are compared, so the version bytes given here never take part in a match.
            ms_firmwareVersionReplyMessage = MessageFactory.CreateFirmwareVersionReplyMessage(00, 00, 00);
            ms_hardwareVersionRequestMessage = MessageFactory.CreateHardwareVersionRequestMessage();
            ms_hardwareVersionReplyMessage = MessageFactory.CreateHardwareVersionReplyMessage(00, 00, 00);
        }

        /// <summary>
        /// Exact array equality: every index of the first array is compared with the second, then
        /// the lengths must match, e.g. {1,2} against {1,2,3} agrees element by element but fails
        /// on length.
        /// </summary>
        private static bool _AreEquals(Byte[] firstArray, Byte[] secondArray)
        {
            return _AreEquals(firstArray, secondArray, 0, firstArray.Length) && firstArray.Length == secondArray.Length;
        }

        /// <summary>
        /// Compares indexes startPos through length - 1 of both arrays; length must not exceed the
        /// first array's size, or the precondition fails.
        /// </summary>
        private static bool _AreEquals(Byte[] firstArray, Byte[] secondArray, int startPos, int length)
        {
            Check.ValidateNotNullPrecondition(firstArray);
            Check.ValidateNotNullPrecondition(secondArray);
            Check.ValidatePrecondition(startPos >= 0);
            Check.ValidatePrecondition(length <= firstArray.Length);
            // A second array too short for the range gives false.
            if (secondArray.Length < length)
            {
                return false;
            }
            for (int i = startPos; i < length; i++)
            {
                if (firstArray[i] != secondArray[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Byte-for-byte comparison of the whole serialised messages, so header, payload and
        /// checksum must all agree; passing NullMessage.Instance throws NotSupportedException from
        /// ToByteArray.
        /// </summary>
        public static bool AreEquals(IMessage first, IMessage second)
        {
            Check.ValidateNotNullPrecondition(first);
            Check.ValidateNotNullPrecondition(second);
            Byte[] firstMessageBytes = first.ToByteArray();
            Byte[] secondMessageBytes = second.ToByteArray();
            return _AreEquals(firstMessageBytes, secondMessageBytes);
        }

        /// <summary>
        /// Extension method; an exact match against the acknowledge reference.
        /// </summary>
        public static bool IsAckMessage(this IMessage message)
        {
            return AreEquals(message, ms_ackMessage);
        }

        public static bool IsGo2FwUpdateMessage(IMessage message)
        {
            return AreEquals(message, ms_go2FwUpdateMessage);
        }

        /// <summary>
        /// Field test: INFO is ignored, so an acquisition result with any payload matches as long
        /// as its type, function code and parameters equal the reference's.
        /// </summary>
        public static bool IsIrStreamAcquisitionResultMessage(IMessage message)
        {
            Check.ValidateNotNullPrecondition(message);
            if (message.FieldFT != ms_irStreamAcquiredMessage.FieldFT)
            {
                return false;
            }
            if (!_AreEquals(message.FieldFC, ms_irStreamAcquiredMessage.FieldFC))
            {
                return false;
            }
            if (!_AreEquals(message.FieldPD, ms_irStreamAcquiredMessage.FieldPD))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Matches only if INFO starts with the same three bytes as the reference built from the
        /// configured object model, brand code and line code. Later bytes may differ, and an INFO
        /// shorter than three bytes fails the Check precondition instead of returning false.
        /// </summary>
        public static bool IsValidObjectModelReplyMessage(this IMessage message)
        {
            Check.ValidateNotNullPrecondition(message);
            IMessage referenceMessage = ms_objectModelReplyMessage;
            if (message.FieldFT != referenceMessage.FieldFT)
            {
                return false;
            }
            if (!_AreEquals(message.FieldFC, referenceMessage.FieldFC))
            {
                return false;
            }
            if (!_AreEquals(message.FieldPD, referenceMessage.FieldPD))
            {
                return false;
            }
            if (!_AreEquals(message.FieldINFO, referenceMessage.FieldINFO, 0, 3))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Uses constants from IrStreamTransferBackMessage rather than a stored reference, since
        /// the count, length and data vary: only the type, the single function-code byte and the
        /// first parameter byte (21) are checked.
        /// </summary>
        public static bool IsIrStreamTransferBackMessage(IMessage message)
        {
            Check.ValidateNotNullPrecondition(message);
            if (message.FieldFT != IrStreamTransferBackMessage.k_fieldFt)
            {
                return false;
            }
            if (!_AreEquals(message.FieldFC, new[] {IrStreamTransferBackMessage.k_fieldFc}))
            {
                return false;
            }
            // Guards the index read below, so an empty parameter field gives false rather than an
            // IndexOutOfRangeException.
            if (message.FieldPD.Length < 1)
            {
                return false;
            }
            if (message.FieldPD[0] != IrStreamTransferBackMessage.k_fieldPd0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same shape as IsIrStreamTransferBackMessage but with the WavePlayBackMessage constants;
        /// bytes after the first parameter byte, and INFO, are not checked.
        /// </summary>
        public static bool IsWavePlayBackMessage(IMessage message)
        {
            Check.ValidateNotNullPrecondition(message);
            if (message.FieldFT != WavePlayBackMessage.k_fieldFt)
            {
                return false;
            }
            if (!_AreEquals(message.FieldFC, new[] {WavePlayBackMessage.k_fieldFc}))
            {
                return false;
            }
            if (message.FieldPD.Length < 1)
            {
                return false;
            }
            if (message.FieldPD[0] != WavePlayBackMessage.k_fieldPd)
            {
                return false;
            }
            return true;
        }

        public static bool IsStartWaveCaptureMessage(IMessage message)
        {
            return AreEquals(message, ms_startWaveCaptureMessage);
        }

        public static bool IsGo2CfgMessage(IMessage message)
        {
            return AreEquals(message, ms_go2CfgMessage);
        }

        public static bool IsEndCfgMessage(IMessage message)
        {
            return AreEquals(message, ms_endCfgMessage);
        }

        public static bool IsTryConnectMessage(IMessage message)
        {
            return AreEquals(message, ms_tryConnectMessage);
        }

        public static bool IsObjectModelRequestMessage(IMessage message)
        {
            return AreEquals(message, ms_objectModelRequestMessage);
        }

        /// <summary>
        /// Field test, so any version numbers in INFO are accepted; FirmwareVersionRequestState
        /// then reads them.
        /// </summary>
        public static bool IsFirmwareVersionReplyMessage(IMessage message)
        {
            Check.ValidateNotNullPrecondition(message);
            IMessage referenceMessage = ms_firmwareVersionReplyMessage;
            if (message.FieldFT != referenceMessage.FieldFT)
            {
                return false;
            }
            if (!_AreEquals(message.FieldFC, referenceMessage.FieldFC))
            {
                return false;
            }
            if (!_AreEquals(message.FieldPD, referenceMessage.FieldPD))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same test as IsFirmwareVersionReplyMessage, made against the hardware-version reference.
        /// </summary>
        public static bool IsHardwareVersionReplyMessage(IMessage message)
        {
            Check.ValidateNotNullPrecondition(message);
            IMessage referenceMessage = ms_hardwareVersionReplyMessage;
            if (message.FieldFT != referenceMessage.FieldFT)
            {
                return false;
            }
            if (!_AreEquals(message.FieldFC, referenceMessage.FieldFC))
            {
                return false;
            }
            if (!_AreEquals(message.FieldPD, referenceMessage.FieldPD))
            {
                return false;
            }
            return true;
        }

        public static bool IsFirmwareVersionRequestMessage(IMessage message)
        {
            return AreEquals(message, ms_firmwareVersionRequestMessage);
        }

        public static bool IsHardwareVersionRequestMessage(IMessage message)
        {
            return AreEquals(message, ms_hardwareVersionRequestMessage);
        }

        /// <summary>
        /// The only test here that reads none of the message's members, so it works on NullMessage,
        /// which throws from all of them.
        /// </summary>
        public static bool IsNullMessage(this IMessage message)
        {
            return message == NullMessage.Instance;
        }
    }
}
