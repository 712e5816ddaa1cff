/*
 * Builds a single flash-command frame and checks the reply to it. The constructor stores the
 * function code, a sub-function code and one data word. Each Encode writes the slave address, the
 * function code, the sub-function code and the data word, then appends a CRC16 of those bytes.
 * Decode accepts a reply only when it echoes the same data word. The two Encode overloads differ
 * only in where the slave address comes from.
 */
using static DriveWizard.Application.InverterEnum;
using DriveWizard.Component.Memobus.Command.Base;
using DriveWizard.Component.Memobus.Utils;
using DriveWizard.Utils;

namespace DriveWizard.Component.Memobus.Command
{
    /// <summary>
    /// Flash command 0x73 (FunctionCode.FlashCommand) with a sub-function code and one 16-bit data
    /// word.
    /// </summary>
    public class ClearBlockWriter : NewMemobusCommand
    {
        /// <summary>
        /// Address given to the constructor; only the parameterless Encode uses it, while the other
        /// overload writes the address passed in as its argument.
        /// </summary>
        int slaveAddrss;

        public ClearBlockWriter(int slaveAddress, int subFunctionCode, int writeData)
        {
            slaveAddrss = slaveAddress;
            mFuncCode = Constants.FunctionCode.FlashCommand;
            mSubFuncCode = subFunctionCode;
            mNumberOfRegister = 1;
            // One register gives two data bytes.
            mNumberOfData = 2 * mNumberOfRegister;
            mRegisterNumbers = new int[1];
            mWriteData = new int[1];
            mWriteData[0] = writeData;
        }

        public override byte[] Encode(InverterConnectType type, int slaveAddress)
        {
            var sendData = new ByteArrayOutputStream();
            var dos = new DataOutputStream(sendData);
            dos.Write(slaveAddress);
            dos.Write(mFuncCode);
            dos.Write(mSubFuncCode);
            dos.WriteShort(mWriteData[0]);

            // The CRC is computed from the bytes written so far, before it is appended, so it
            // covers the address through the data word.
            var crc16 = CRC16Calculator.Calculate(sendData.ToByteArray());
            dos.Write(crc16);
            var result = sendData.ToByteArray();
            sendData.Dispose();

            return result;
        }

        public override byte[] Encode()
        {
            var sendData = new ByteArrayOutputStream();
            var dos = new DataOutputStream(sendData);
            dos.Write(slaveAddrss);
            dos.Write(mFuncCode);
            dos.Write(mSubFuncCode);
            dos.WriteShort(mWriteData[0]);

            var crc16 = CRC16Calculator.Calculate(sendData.ToByteArray());
            dos.Write(crc16);
            var result = sendData.ToByteArray();
            sendData.Dispose();

            return result;
        }

        public override bool Decode(InverterConnectType type, byte[] rawByteData)
        {
            var ret = true;
            var data = new int[rawByteData.Length];
            for (int i = 0; i < rawByteData.Length; i++)
            {
                data[i] = rawByteData[i] & 0xff;
            }
            // Indexes 3 and 4 hold the echoed data word, read high byte first, so the reply needs
            // at least five bytes. For writeData 0x1234, a reply with 0x12 and 0x34 there gives
            // (0x12 << 8) + 0x34 = 0x1234, and Decode returns true.
            var set = (data[4 - 1] << 8) + data[5 - 1];

            if (mWriteData[0] != set)
            {
                ret = false;
            }

            return ret;
        }
    }
}
