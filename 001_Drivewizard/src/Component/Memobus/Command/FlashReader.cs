/*
 * Reads a block of flash data from a 32-bit address. The constructor sets the flash function code
 * and splits the address into upper and lower 16-bit halves kept in mRegisterNumbers. Encode
 * writes the slave address, function code, subfunction code, both halves and the data count, then
 * a CRC-16. Decode checks the echoed count and copies the payload into mReadData.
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
	public class FlashReader : NewMemobusCommand
	{
        /// <summary>
        /// The slave address stored at construction is used only by the parameterless Encode; the
        /// typed Encode writes its own argument.
        /// </summary>
        private int slaveAddrss;

        public FlashReader(int slaveAddress, int subFunctionCode, long address, int numOfData)
        {
            this.slaveAddrss = slaveAddress;
            this.mFuncCode = Constants.FunctionCode.FlashCommand;
            this.mSubFuncCode = subFunctionCode;
            this.mNumberOfData = numOfData;
            this.mRegisterNumbers = new int[2];

            // The address is formatted as eight hex digits and cut in two, so 0x12345 becomes
            // "00012345", with upper 0x0001 and lower 0x2345. Only 0 to 0xFFFFFFFF give exactly
            // eight digits; larger or negative values give more, and the halves then come from the
            // leading digits.
            string tmpAddress = String.Format("{0:X8}", address);
            string upperHex = tmpAddress.Substring(0, 4);
            string lowerHex = tmpAddress.Substring(4, 4);
            int upper = Convert.ToInt32("0x" + upperHex, 16);
            int lower = Convert.ToInt32("0x" + lowerHex, 16);
            this.mRegisterNumbers[0] = upper;
            this.mRegisterNumbers[1] = lower;
        }

        public override byte[] Encode(InverterEnum.InverterConnectType type, int slaveAddress)
        {
            ByteArrayOutputStream baos = new ByteArrayOutputStream();
            DataOutputStream dos = new DataOutputStream(baos);
            dos.Write(slaveAddress);
            dos.Write(this.mFuncCode);
            // The subfunction code goes out through Write rather than WriteShort, unlike in the
            // register commands.
            dos.Write(this.mSubFuncCode);
            dos.WriteShort(this.mRegisterNumbers[0]);
            dos.WriteShort(this.mRegisterNumbers[1]);
            dos.WriteShort(this.mNumberOfData);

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
            // The stored address from the constructor is used here, so this form ignores the 224
            // that CommandCreator passes to the typed Encode.
            dos.Write(this.slaveAddrss);
            dos.Write(this.mFuncCode);
            dos.Write(this.mSubFuncCode);
            dos.WriteShort(this.mRegisterNumbers[0]);
            dos.WriteShort(this.mRegisterNumbers[1]);
            dos.WriteShort(this.mNumberOfData);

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
            // The echoed count is read big-endian from bytes 3-4 and must equal the requested
            // count. On a match, the payload bytes that follow are copied into mReadData, one per
            // entry, as FlashWriter sends one byte per entry.
            int numOfData = (sRawData[3] << 8) + sRawData[4];
            if (numOfData != this.mNumberOfData)
            {
                // On a mismatch mReadData keeps its earlier contents and false is returned.
                ret = false;
            }
            else
            {
                this.mReadData = new int[this.mNumberOfData];
                for (int i = 0; i < this.mNumberOfData; i++)
                {
                    this.mReadData[i] = sRawData[5 + i];
                }
            }
            return ret;
        }

    }
}
