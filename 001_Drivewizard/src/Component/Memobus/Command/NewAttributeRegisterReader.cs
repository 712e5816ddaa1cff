/*
 * Reads the attributes of one register. The constructor fixes the subfunction code to
 * Constants.SubFunctionCode.ContiguousReadNewAttribute. Encode writes the slave address, function
 * code, that code and the register mapped through GetTargetRegisterNo, then a CRC-16, with no
 * count field. Decode accepts only a response whose data count equals
 * Constants.FullAtrributeOneOfDataSize and stores that many entries, taking one raw byte each from
 * offset 6 on.
 */
using System;
using DriveWizard.Component.Memobus.Utils;
using DriveWizard.Component.Memobus.Command.Base;
using DriveWizard.Application;

namespace DriveWizard.Component.Memobus.Command
{
    public class NewAttributeRegisterReader : NewMemobusCommand
    {
        public NewAttributeRegisterReader(int registerNo)
        {
            this.mSubFuncCode = Constants.SubFunctionCode.ContiguousReadNewAttribute;
            // No count is stored; the attribute size comes from the constant checked in Decode.
            this.mRegisterNumbers = new int[] { registerNo };
        }

        public override byte[] Encode(InverterEnum.InverterConnectType type, int slaveAddress)
        {
            lock (this)
            {
                ByteArrayOutputStream baos = new ByteArrayOutputStream();
                DataOutputStream dos = new DataOutputStream(baos);
                dos.Write(slaveAddress);
                dos.Write(this.mFuncCode);
                dos.WriteShort(this.mSubFuncCode);
                dos.WriteShort(GetTargetRegisterNo(type, this.mRegisterNumbers[0]));
                byte[] crc16 = CRC16Calculator.Calculate(baos.ToByteArray());
                dos.Write(crc16);
                byte[] bData = baos.ToByteArray();
                baos.Dispose();
                return bData;
            }
        }

        public override byte[] Encode()
        {
            ByteArrayOutputStream baos = new ByteArrayOutputStream();
            DataOutputStream dos = new DataOutputStream(baos);
            // The parameterless form fixes slave 1 and uses the default connect type for the
            // register mapping.
            dos.Write(1);
            dos.Write(this.mFuncCode);
            dos.WriteShort(this.mSubFuncCode);
            dos.WriteShort(GetTargetRegisterNo(Constants.DefaultInverterConnectType, this.mRegisterNumbers[0]));
            byte[] crc16 = CRC16Calculator.Calculate(baos.ToByteArray());
            dos.Write(crc16);
            byte[] bData = baos.ToByteArray();
            baos.Dispose();
            return bData;
        }

        public override Boolean Decode(InverterEnum.InverterConnectType type, byte[] rawByteData)
        {
            lock (this)
            {
                Boolean ret;
                int[] sRawData = new int[rawByteData.Length];
                for (int i = 0; i < rawByteData.Length; i++)
                {
                    sRawData[i] = rawByteData[i] & 0xFF;
                }

                // Only an exact match succeeds; otherwise false is returned and mReadData is left
                // as it was.
                if (GetNumOfData(sRawData) == Constants.FullAtrributeOneOfDataSize)
                {
                    this.mReadData = new int[Constants.FullAtrributeOneOfDataSize];
                    for (int i = 0; i < Constants.FullAtrributeOneOfDataSize; i++)
                    {
                        this.mReadData[i] = GetTargetData(sRawData, i);
                    }
                    ret = true;
                }
                else
                {
                    ret = false;
                }

                return ret;
            }
        }

        protected internal override int GetTargetData(int[] rawData, int target)
        {
            lock (this)
            {
                // 特定フレーム応答時も、取得データ開始位置は一括読み込み時と同じ。
                return rawData[6 + target];
            }
        }

    }
}
