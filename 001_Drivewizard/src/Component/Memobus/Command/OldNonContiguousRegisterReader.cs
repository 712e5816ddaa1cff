/*
 * Reads registers that need not be consecutive from older drives, using the new Memobus function
 * code with the old non-contiguous read sub-function. The request carries the slave address,
 * function code, sub-function code, register count and each register number as given, followed by
 * a CRC16 over the preceding bytes. Decode fills mReadData with one value per register only when
 * the reply carries exactly two data bytes per register.
 */
using System;
using static DriveWizard.Application.InverterEnum;
using DriveWizard.Component.Memobus.Command.Base;
using DriveWizard.Component.Memobus.Utils;

namespace DriveWizard.Component.Memobus.Command
{
	internal class OldNonContiguousRegisterReader : NewMemobusCommand
	{
		public OldNonContiguousRegisterReader(int[] registerNo)
		{
			// ファンクション・コード (T800's=103 ,E5=3 J7's=53)
			mFuncCode = Constants.FunctionCode.NewMemobusCommand;
            mSubFuncCode = Constants.SubFunctionCode.OldNonContiguousReadRegister;
            mNumberOfRegister = registerNo.Length;
			mRegisterNumbers = new int[registerNo.Length];
			// The register numbers are copied, so the frame does not follow later changes to the
			// caller's array.
			Array.Copy(registerNo, 0, mRegisterNumbers, 0, registerNo.Length);
		}

		public override byte[] Encode(InverterConnectType type, int slaveAddress)
		{
			var byteStream = new ByteArrayOutputStream();
			var dos = new DataOutputStream(byteStream);

			// Slave Address
				dos.Write(slaveAddress);

			// Fuction Code
			dos.Write(mFuncCode);

            // Sub Fuction Code
            dos.WriteShort(mSubFuncCode);

            // Number of Register
            dos.WriteShort(mNumberOfRegister);

			// Register numbers go out as given; unlike in the old contiguous commands, they are
			// not passed through GetTargetRegisterNo.
			for(int i=0; i<mNumberOfRegister; i++)
			{
				dos.WriteShort(mRegisterNumbers[i]);
			}

			var crc16 = CRC16Calculator.Calculate(byteStream.ToByteArray());
			dos.Write(crc16);

		    var renewalByteData = byteStream.ToByteArray();

            byteStream.Dispose();

            return renewalByteData;
		}

		public override byte[] Encode()
		{
			var byteStream = new ByteArrayOutputStream();
			var dos = new DataOutputStream(byteStream);

			// Slave Address
				dos.Write(0x01);

			// Fuction Code
			dos.Write(mFuncCode);

            // Sub Fuction Code
            dos.WriteShort(mSubFuncCode);

            // Number of Register
            dos.WriteShort(mNumberOfRegister);

            for (var i = 0; i < mNumberOfRegister; i++)
			{
				dos.WriteShort(mRegisterNumbers[i]);
			}

			var crc16 = CRC16Calculator.Calculate(byteStream.ToByteArray());
			dos.Write(crc16);

            var renewalByteData = byteStream.ToByteArray();

            byteStream.Dispose();

            return renewalByteData;
		}

		public override bool Decode(InverterConnectType type, byte[] rawByteData)
		{
			var pureData = new int[rawByteData.Length];

			for (var i = 0; i < rawByteData.Length; i++)
			{
				pureData[i] = rawByteData[i] & 0xFF;
			}

			// Four registers need a data count of 8. Any other count returns false and leaves
			// mReadData unchanged.
			if(GetNumOfData(pureData) == mNumberOfRegister * 2)
			{
				mReadData = new int[mNumberOfRegister];

				for (var count = 0; count < mNumberOfRegister; count++)
				{
					// 取得データ取得
					mReadData[count] = GetTargetData(pureData, count);
				}
				return true;
			}
			return false;
			
		}
	}
}
