/*
 * Reads a run of registers that starts at one register number. Encode writes the slave address,
 * function code, subfunction code, the start register mapped through GetTargetRegisterNo and the
 * register count, then a CRC-16 over those bytes. Decode turns the response into unsigned bytes,
 * may take the register count from the response itself, and fills mReadData with one value per
 * register through GetTargetData. The typed Encode and Decode hold the instance lock while they
 * run.
 */
using System;
using DriveWizard.Component.Memobus.Utils;
using DriveWizard.Utils;
using DriveWizard.Component.Memobus.Command.Base;
using DriveWizard.Application;

/// <summary>
/// モーバスコマンド作成クラス。
/// </summary>
namespace DriveWizard.Component.Memobus.Command
{
    public class ContiguousRegisterReader : NewMemobusCommand
    {
        public ContiguousRegisterReader(int subFunctionCode, int startRegisterNo, int numOfRegister)
        {
            this.mSubFuncCode = subFunctionCode;
            // Only the start register is stored; the count lives in mNumberOfRegister.
            this.mRegisterNumbers = new int[] { startRegisterNo };
            this.mNumberOfRegister = numOfRegister;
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
                dos.WriteShort(this.mNumberOfRegister);
                // The CRC covers everything written so far and is appended last, so no field may
                // be written after it.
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
            // The parameterless form fixes slave 1 and uses Constants.DefaultInverterConnectType
            // for the register mapping.
            dos.Write(1);
            dos.Write(this.mFuncCode);
            dos.WriteShort(this.mSubFuncCode);
            dos.WriteShort(GetTargetRegisterNo(Constants.DefaultInverterConnectType, this.mRegisterNumbers[0]));
            dos.WriteShort(this.mNumberOfRegister);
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
                    // Masking with 0xFF keeps each byte in the range 0 to 255 in the int array.
                    sRawData[i] = rawByteData[i] & 0xFF;
                }
                //特定弱あり？0x63
                if ((3 < sRawData.Length) && (sRawData[3] == 0x63))
                {
                    // The requested count is replaced by the big-endian value in bytes 4-5 halved,
                    // so 0x00 0x08 gives 4; this overwrites mNumberOfRegister, so a later Encode
                    // sends that count.
                    this.mNumberOfRegister = ((sRawData[4] << 8) + sRawData[5]) / 2;
                }
                int numOfData = GetNumOfData(sRawData);

                // Each register needs two data bytes, so 3 registers need a data count of at least
                // 6; a larger count still succeeds and the extra bytes are ignored, while on
                // failure mReadData keeps its earlier value.
                if (this.mNumberOfRegister * 2 <= numOfData)
                {
                    this.mReadData = new int[this.mNumberOfRegister];
                    for (int i = 0; i < this.mNumberOfRegister; i++)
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
    }
}
