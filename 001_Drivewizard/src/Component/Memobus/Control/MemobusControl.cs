/*
 * Sends encoded commands through a connection service and judges the raw replies taken from a
 * response queue. Send encodes a command, rejects an empty encoding and hands the bytes on with
 * the slave address and the codes. Receive polls the queue, and IsCRC and IsSuccess then check a
 * reply's checksum and its error flags. The slave address, the service and the queue are fixed at
 * construction and shared by every call; Cancel passes a cancel through to the queue.
 */
using System;
using DriveWizard.Component.IO.ConnectControl;
using static DriveWizard.Application.InverterEnum;
using DriveWizard.Component.Memobus.Command.Base;
using DriveWizard.Component.Memobus.Utils;
using DriveWizard.Utils;

using DriveWizard.Component.Memobus.Command;

namespace DriveWizard.Component.Memobus.Control
{
    public class MemobusControl
    {
        /// <summary>
        /// These four constants are single-bit values (16, 32, 1, 2), so they can be combined or
        /// tested with bitwise operators.
        /// </summary>
        public const int BitComNet = 16;

        public const int BitComCtrl = 32;

        public const int BitRun = 1;

        public const int BitReverse = 2;

        /// <summary>
        /// IsSuccess returns only NOT_SUPPORTED, SUCCESS or FAILURE.
        /// </summary>
        public enum MessageCheckResultEnum { NOT_SUPPORTED, SUCCESS, FAILURE, CANCEL, ERROR_MESSAGE }

        /// <summary>
        /// Class name, used as the log tag.
        /// </summary>
        public static readonly string Tag = typeof(MemobusControl).Name;

        protected internal int mSlaveAddress;
        protected internal ConnectService mReceiver;
        protected internal ResponseQueue mResponseQueue;

        public MemobusControl(int slaveAddress, ConnectService receiver, ResponseQueue responseQueue)
        {
            this.mSlaveAddress = slaveAddress;
            this.mReceiver = receiver;
            this.mResponseQueue = responseQueue;
        }

        public void Send(InverterConnectType type, NewMemobusCommand command)
        {
            byte[] sendData;
            // Function code 115 is 0x73, the flash command, and such commands use their
            // parameterless Encode. For ClearBlockWriter, that overload writes the address given
            // to its constructor instead of mSlaveAddress.
            if (command.GetFuncCode() == 115)
            {
                sendData = command.Encode();
            }
            else
            {
                sendData = command.Encode(type, mSlaveAddress);
            }

            // An empty frame is treated as an encoding failure and raised as a plain Exception
            // before anything is sent.
            if (sendData.Length == 0)
            {
                throw new Exception();
            }

            mReceiver.Send(mSlaveAddress, command.GetFuncCode(), command.GetSubFuncCode(), sendData);
        }

        public byte[] Receive()
        {
            // Any exception from Poll is caught here, so the caller sees null instead of the
            // exception.
            try
            {
                return mResponseQueue.Poll();
            }
            catch (Exception)
            {
                return null;
            }
        }

        public bool IsCRC(byte[] recvData)
        {
            bool isCRC = true;

            // Null or empty input counts as a passing check and returns true.
            if (recvData == null || recvData.Length == 0)
            {
                return isCRC;
            }

            // Two bytes or fewer leave nothing for the CRC to cover, so the check fails.
            if (recvData.Length <= 2)
            {
                isCRC = false;
                LogUtil.d(Tag, "short recvData.length");
                return isCRC;
            }

            // The last two bytes are the received CRC. It is recomputed over everything before
            // them, and the first calculated byte is compared with the second-to-last byte. In a
            // five-byte reply, bytes 0 to 2 are hashed and compared with bytes 3 and 4.
            var calcData = new byte[recvData.Length - 2];
            System.Array.Copy(recvData, 0, calcData, 0, calcData.Length);
            var calcCrc = CRC16Calculator.Calculate(calcData);
            if (calcCrc[0] != recvData[recvData.Length - 2] || calcCrc[1] != recvData[recvData.Length - 1])
            {
                isCRC = false;
                LogUtil.d(Tag, "Invalid CRC code detected.   recvCRC[0] = " + recvData[recvData.Length - 2] + " recvCRC[1] = " + recvData[recvData.Length - 1] + " calcCRC[0] = " + calcCrc[0] + " calcCRC[1] = " + calcCrc[1]);
            }

            return isCRC;
        }

        public MessageCheckResultEnum IsSuccess(byte[] recvData)
        {
            var resultEnum = MessageCheckResultEnum.SUCCESS;

            // Null or empty input counts as SUCCESS.
            if (recvData == null || recvData.Length == 0)
            {
                return resultEnum;
            }

            // Both branches read the second byte, so non-empty input must hold at least two bytes.
            // A first byte of 224 (0xE0) is a failure only when all four upper bits of the second
            // byte are set, for example 0xF3.
            if (recvData[0] == 224)
            {
                if ((recvData[1] & 240) == 240)
                {
                    resultEnum = MessageCheckResultEnum.FAILURE;
                    LogUtil.d(Tag, "ErrorCode:" + recvData[1]);
                }
            }
            else
            {
                // Otherwise, bit 7 (128) of the second byte marks an error. With more than three
                // bytes and a third byte of 1 the result is NOT_SUPPORTED, and otherwise FAILURE:
                // 0x83 then 0x01 gives NOT_SUPPORTED, while 0x83 then 0x02 gives FAILURE.
                if ((recvData[1] & 128) == 128)
                {
                    if (recvData.Length > 3 && recvData[2] == 1)
                    {
                        resultEnum = MessageCheckResultEnum.NOT_SUPPORTED;
                    }
                    else
                    {
                        resultEnum = MessageCheckResultEnum.FAILURE;
                    }
                    LogUtil.d(Tag, "ErrorCode:" + recvData[1]);
                }
            }

            return resultEnum;
        }

        public void Cancel()
        {
            mResponseQueue.Cancel();
        }
    }
}
