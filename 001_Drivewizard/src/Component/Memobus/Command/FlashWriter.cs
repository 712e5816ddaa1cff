/*
 * Writes a block of data to flash at a 32-bit address. Construction mirrors FlashReader, with the
 * flash function code, the address split into two 16-bit halves, and the data to send. Encode
 * writes the header, then each data entry through Write, then a CRC-16. Decode reads no data back;
 * it only checks that the response echoes the same address halves and the same count.
 */
using System;
using DriveWizard.Component.Memobus.Utils;
using DriveWizard.Component.Memobus.Command.Base;
using DriveWizard.Application;

/// <summary>
/// モーバスコマンド作成クラス。
/// </summary>
namespace DriveWizard.Component.Memobus.Command
{
    public class FlashWriter : NewMemobusCommand
    {
        /// <summary>
        /// Used only by the parameterless Encode; the typed Encode writes its own slave address
        /// argument.
        /// </summary>
        private int slaveAddrss;

        public FlashWriter(int slaveAddress, int subFunctionCode, long address, int[] writeData, int numOfData)
        {
            this.slaveAddrss = slaveAddress;
            this.mFuncCode = Constants.FunctionCode.FlashCommand;
            this.mSubFuncCode = subFunctionCode;
            this.mNumberOfData = numOfData;
            this.mRegisterNumbers = new int[2];

            // Same split as in FlashReader, so 0x08001000 gives "08001000", with upper 0x0800 and
            // lower 0x1000.
            string tmpAddress = String.Format("{0:X8}", address);
            string upperHex = tmpAddress.Substring(0, 4);
            string lowerHex = tmpAddress.Substring(4, 4);
            int upper = Convert.ToInt32("0x" + upperHex, 16);
            int lower = Convert.ToInt32("0x" + lowerHex, 16);
            this.mRegisterNumbers[0] = upper;
            this.mRegisterNumbers[1] = lower;
            this.mWriteData = new int[writeData.Length];
            // mWriteData ends up as the caller's array itself, so changes the caller makes before
            // encoding appear in the frame.
            this.mWriteData = writeData;
        }

        public override byte[] Encode(InverterEnum.InverterConnectType type, int slaveAddress)
        {
            ByteArrayOutputStream baos = new ByteArrayOutputStream();
            DataOutputStream dos = new DataOutputStream(baos);
            dos.Write(slaveAddress);
            dos.Write(this.mFuncCode);
            dos.Write(this.mSubFuncCode);
            dos.WriteShort(this.mRegisterNumbers[0]);
            dos.WriteShort(this.mRegisterNumbers[1]);
            dos.WriteShort(this.mNumberOfData);
            // The loop runs mNumberOfData times; CommandCreator passes writeData.Length as that
            // count, so every entry is sent once.
            for (int i = 0; i < this.mNumberOfData; i++)
            {
                dos.Write(this.mWriteData[i]);
            }
            byte[] crc16 = CRC16Calculator.Calculate(baos.ToByteArray());
            dos.Write(crc16);
            byte[] bData = baos.ToByteArray();
            baos.Dispose();
            return bData;
        }

        public override byte[] Encode()
        {
            ByteArrayOutputStream baos = new ByteArrayOutputStream();
            DataOutputStream dos = new DataOutputStream(baos);
            dos.Write(this.slaveAddrss);
            dos.Write(this.mFuncCode);
            dos.Write(this.mSubFuncCode);
            dos.WriteShort(this.mRegisterNumbers[0]);
            dos.WriteShort(this.mRegisterNumbers[1]);
            dos.WriteShort(this.mNumberOfData);
            for (int i = 0; i < this.mNumberOfData; i++)
            {
                dos.Write(this.mWriteData[i]);
            }
            byte[] crc16 = CRC16Calculator.Calculate(baos.ToByteArray());
            dos.Write(crc16);
            byte[] bData = baos.ToByteArray();
            baos.Dispose();
            return bData;
        }

        public override Boolean Decode(InverterEnum.InverterConnectType type, byte[] rawByteData)
        {
            bool ret = true;
            int[] sRawData = new int[rawByteData.Length];
            for (int i = 0; i < rawByteData.Length; i++)
            {
                sRawData[i] = rawByteData[i] & 0xFF;
            }
            // As read here, the address halves sit big-endian at bytes 3-4 and 5-6 and the count
            // at bytes 7-8; for 0x0800/0x1000 with 64 entries, the bytes 08 00 10 00 00 40 pass.
            int upper = (sRawData[3] << 8) + sRawData[4];
            int lower = (sRawData[5] << 8) + sRawData[6];
            if ((upper != this.mRegisterNumbers[0]) || (lower != this.mRegisterNumbers[1]))
            {
                ret = false;
            }
            // 書込み数の確認
            else if (((sRawData[7] << 8) + sRawData[8]) != this.mNumberOfData)
            {
                ret = false;
            }
            return ret;
        }
    }

}
