/*
 * Writes a block of bytes to keypad flash. The constructor sets the keypad flash function code and
 * splits the address into two 16-bit halves. Encode writes the slave address, function code, both
 * halves, the count halved, the full count and each data entry through Write, closed by a CRC-16,
 * with no subfunction code. Decode checks that the response echoes both halves and the halved
 * count.
 */
using System;
using DriveWizard.Component.Memobus.Utils;
using DriveWizard.Component.Memobus.Command.Base;
using DriveWizard.Application;

namespace DriveWizard.Component.Memobus.Command
{
	public class KeypadFlashWriter : NewMemobusCommand
	{
        public KeypadFlashWriter(long address, int[] writeData, int numOfData)
        {
            this.mFuncCode = Constants.FunctionCode.KeypadFlashWriteCommand;
            this.mNumberOfData = numOfData;
            this.mRegisterNumbers = new int[2];

            // Same eight-hex-digit split as in FlashReader, exact only for addresses from 0 to
            // 0xFFFFFFFF.
            string tmpAddress = String.Format("{0:X8}", address);
            string upperHex = tmpAddress.Substring(0, 4);
            string lowerHex = tmpAddress.Substring(4, 4);
            int upper = Convert.ToInt32("0x" + upperHex, 16);
            int lower = Convert.ToInt32("0x" + lowerHex, 16);
            this.mRegisterNumbers[0] = upper;
            this.mRegisterNumbers[1] = lower;
            this.mWriteData = new int[writeData.Length];
            // The caller's array is kept by reference and is not copied.
            this.mWriteData = writeData;
        }

        public override byte[] Encode(InverterEnum.InverterConnectType type, int slaveAddress)
        {
            ByteArrayOutputStream baos = new ByteArrayOutputStream();
            DataOutputStream dos = new DataOutputStream(baos);
            dos.Write(slaveAddress);
            dos.Write(this.mFuncCode);
            dos.WriteShort(this.mRegisterNumbers[0]);
            dos.WriteShort(this.mRegisterNumbers[1]);
            // Two counts go out, first numOfData / 2 and then numOfData itself, so 256 entries
            // give 128 and then 256; integer division truncates, so 5 entries give 2.
            dos.WriteShort(this.mNumberOfData / 2);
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

        public override byte[] Encode()
        {
            ByteArrayOutputStream baos = new ByteArrayOutputStream();
            DataOutputStream dos = new DataOutputStream(baos);
            dos.Write(1);             // connection address
            dos.Write(this.mFuncCode);
            dos.WriteShort(this.mRegisterNumbers[0]);
            dos.WriteShort(this.mRegisterNumbers[1]);
            dos.WriteShort(this.mNumberOfData / 2);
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
            // With no subfunction field, the echoed halves start at byte 2, one byte earlier than
            // in FlashWriter's response: upper at 2-3 and lower at 4-5.
            int upper = (sRawData[2] << 8) + sRawData[3];
            int lower = (sRawData[4] << 8) + sRawData[5];
            if ((upper != this.mRegisterNumbers[0]) || (lower != this.mRegisterNumbers[1]))
            {
                ret = false;
            }
            // 書込み数の確認
            else if (((sRawData[6] << 8) + sRawData[7]) != (this.mNumberOfData / 2))
            {
                ret = false;
            }

            return ret;
        }
	}
}
