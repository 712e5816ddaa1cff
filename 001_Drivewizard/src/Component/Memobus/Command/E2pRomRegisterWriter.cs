/*
 * Writes a block of values starting at an EEPROM address. The frame holds the slave address,
 * function code, subfunction code, the address as given, the value count and each value as a
 * short, then a CRC-16. Decode checks the count echoed in bytes 6-7 of the response against the
 * number of values sent.
 */
using System;
using DriveWizard.Component.Memobus.Utils;
using DriveWizard.Component.Memobus.Command.Base;
using DriveWizard.Application;

namespace DriveWizard.Component.Memobus.Command
{
	public class E2pRomRegisterWriter : NewMemobusCommand
	{
        public E2pRomRegisterWriter(int subFunctionCode, int startE2promAddress, int[] writeData)
        {
            this.mSubFuncCode = subFunctionCode;
            // The address is kept in mRegisterNumbers and written as it is; unlike the register
            // readers, it is not passed through GetTargetRegisterNo.
            this.mRegisterNumbers = new int[] { startE2promAddress };
            this.mNumberOfData = writeData.Length;
            this.mWriteData = new int[writeData.Length];
            // The values are copied, so later changes to the caller's array do not change the
            // frame.
            Array.Copy(writeData, 0, this.mWriteData, 0, writeData.Length);
        }

        public override byte[] Encode(InverterEnum.InverterConnectType type, int slaveAddress)
        {
            ByteArrayOutputStream baos = new ByteArrayOutputStream();
            DataOutputStream dos = new DataOutputStream(baos);
            dos.Write(slaveAddress);
            dos.Write(this.mFuncCode);
            dos.WriteShort(this.mSubFuncCode);
            dos.WriteShort(this.mRegisterNumbers[0]);
            dos.WriteShort(this.mNumberOfData);
            foreach(int data in mWriteData)
            {
                dos.WriteShort(data);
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
            // The parameterless form fixes slave address 1; otherwise it matches the typed Encode,
            // which does not use type.
            dos.Write(1);
            dos.Write(this.mFuncCode);
            dos.WriteShort(this.mSubFuncCode);
            dos.WriteShort(this.mRegisterNumbers[0]);
            dos.WriteShort(this.mNumberOfData);
            foreach (int data in mWriteData)
            {
                dos.WriteShort(data);
            }
            byte[] crc16 = CRC16Calculator.Calculate(baos.ToByteArray());
            dos.Write(crc16);
            byte[] bData = baos.ToByteArray();
            baos.Dispose();
            return bData;
        }

        public override Boolean Decode(InverterEnum.InverterConnectType type, byte[] rawByteData)
        {
            int[] sRawData = new int[rawByteData.Length];
            // mReadData receives every raw response byte, header and CRC included, rather than
            // decoded values.
            this.mReadData = new int[rawByteData.Length];
            for (int i = 0; i < rawByteData.Length; i++)
            {
                sRawData[i] = rawByteData[i] & 0xFF;
                this.mReadData[i] = rawByteData[i] & 0xFF;
            }
            int numOfData = GetNumOfData(sRawData);
            // Succeeds when the echoed count is at least the number of values sent: with 4 sent,
            // an echo of 4 or 5 succeeds and 3 fails.
            if (this.mNumberOfData <= numOfData)
            {
                return true;
            }
            return false;
        }

        protected internal override int GetNumOfData(int[] rawData)
        {
            lock (this)
            {
                // Bytes 6 and 7 form a big-endian count, so 0x01 0x02 gives 258.
                return (rawData[6] << 8) + rawData[7];
            }
        }
    }
}
