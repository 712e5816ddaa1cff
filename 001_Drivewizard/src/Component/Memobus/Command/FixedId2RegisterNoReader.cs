/*
 * Sends a list of fixed IDs and reads one value back for each. The frame carries the slave
 * address, function code, subfunction code, the ID count and then each ID, closed by a CRC-16. The
 * IDs sit in mRegisterNumbers and their count in mNumberOfRegister, so these fields hold IDs here,
 * not register numbers. Decode accepts the response only when its data count matches the ID count
 * exactly.
 */
using System;
using DriveWizard.Component.Memobus.Command.Base;
using DriveWizard.Component.Memobus.Utils;
using DriveWizard.Application;

namespace DriveWizard.Component.Memobus.Command
{
	public class FixedId2RegisterNoReader : NewMemobusCommand
	{
        public FixedId2RegisterNoReader(int subFunctionCode, int[] fixedIds)
        {
            this.mSubFuncCode = subFunctionCode;
            this.mNumberOfRegister = fixedIds.Length;
            this.mRegisterNumbers = new int[fixedIds.Length];
            // Copying the IDs keeps the frame independent of later changes to the caller's array.
            Array.Copy(fixedIds, 0, this.mRegisterNumbers, 0, fixedIds.Length);
        }

        public override byte[] Encode(InverterEnum.InverterConnectType type, int slaveAddress)
        {
            ByteArrayOutputStream baos = new ByteArrayOutputStream();
            DataOutputStream dos = new DataOutputStream(baos);
            dos.Write(slaveAddress);
            dos.Write(this.mFuncCode);
            dos.WriteShort(this.mSubFuncCode);
            dos.WriteShort(this.mNumberOfRegister);        // FIXED_ID・・・RegisterCountとして使用する。
            // IDs are written as given, without GetTargetRegisterNo, in the caller's order.
            for (int i = 0; i < this.mNumberOfRegister; i++)
            {
                dos.WriteShort(this.mRegisterNumbers[i]);              // 実際はFIXED_ID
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
            // The parameterless form fixes slave address 1.
            dos.Write(1);
            dos.Write(this.mFuncCode);
            dos.WriteShort(this.mSubFuncCode);
            dos.WriteShort(this.mNumberOfRegister);        // FIXED_ID・・・RegisterCountとして使用する。
            for (int i = 0; i < this.mNumberOfRegister; i++)
            {
                dos.WriteShort(this.mRegisterNumbers[i]);              // 実際はFIXED_ID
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
            for (int i = 0; i < rawByteData.Length; i++)
            {
                sRawData[i] = rawByteData[i] & 0xFF;
            }
            //特定弱あり？0x63以外
            if (GetNumOfData(sRawData) == this.mNumberOfRegister * 2)
            {
                this.mReadData = new int[this.mNumberOfRegister];
                for (int i = 0; i < this.mNumberOfRegister; i++)
                {
                    // Values come out in the same order in which the IDs were sent.
                    this.mReadData[i] = GetTargetData(sRawData, i);
                }
                return true;
            }
            return false;
        }
	}
}
