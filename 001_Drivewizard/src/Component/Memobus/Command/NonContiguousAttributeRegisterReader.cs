/*
 * Builds a request frame asking the drive for attribute data of registers that need not be
 * consecutive, and parses the reply into a flat array of values. The frame has, in the same field
 * order as NonContiguousRegisterReader, the slave address, function code, sub-function code,
 * register count and each register number, then a CRC16 over everything before it. The
 * parameterless Encode fixes the slave address at 1. Decode accepts the reply only when it reports
 * exactly one attribute block per requested register, and then copies those values into mReadData.
 */
using System;
using static DriveWizard.Application.InverterEnum;
using DriveWizard.Component.Memobus.Command.Base;
using DriveWizard.Component.Memobus.Utils;

namespace DriveWizard.Component.Memobus.Command
{
	public class NonContiguousAttributeRegisterReader : NewMemobusCommand
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="subFunctionCode">読み出し対象タイプを示すサブファンクションコード</param>
		/// <param name="registerNo">読み出し要求時に使用するレジスタ番号
		/// Memobusレジスタマップにおける2項目の数値をthis※えばよい。
		/// たとえば、F1-01の場合、(0×0500 + 0x01 = 0x0501)</param>
		public NonContiguousAttributeRegisterReader(int subFunctionCode, int[] registerNo)
		{
				mSubFuncCode = subFunctionCode;

				mNumberOfRegister = registerNo.Length;
				mRegisterNumbers = new int[registerNo.Length];
				// The register numbers are copied, so later changes to the caller's array do not
				// alter the frame.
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

			// Register No
			for (var i = 0; i < mNumberOfRegister; i++)
			{
				dos.WriteShort(mRegisterNumbers[i]);
			}

			// The CRC is taken over a snapshot of the bytes written so far. It must therefore come
			// after the last register number and before the CRC itself is appended.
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
			dos.Write(1);

			// Fuction Code
			dos.Write(mFuncCode);

			// Sub Fuction Code
			dos.WriteShort(mSubFuncCode);

			// Number of Register
			dos.WriteShort(mNumberOfRegister);

			// Register No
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
			var isSuccess = false;

			var pureData = new int[rawByteData.Length];

			for (var i = 0; i < rawByteData.Length; i++)
			{
				pureData[i] = rawByteData[i] & 0xFF;
			}

			// A reply whose data count differs from block size × register count returns false and
			// leaves mReadData as it was.
			if (GetNumOfData(pureData) == Constants.SimpleAttributeOneOfDataSize * mNumberOfRegister)
			{
				mReadData = new int[Constants.SimpleAttributeOneOfDataSize*mNumberOfRegister];

				for (var i = 0; i < mNumberOfRegister; i++)
				{
					for(var j=0; j<Constants.SimpleAttributeOneOfDataSize;j++)
					{
                        mReadData[i* Constants.SimpleAttributeOneOfDataSize + j] = GetTargetData(pureData, i, j);
                    }
				}
				isSuccess = true;
			}

			return isSuccess;
		}

		protected internal virtual int GetTargetData(int[] rawData, int dataCount, int target)
		{
			lock (this)
			{
				// Values start at offset 6 of the reply and each one is a single byte; with a
				// block size of 4, register 1 value 2 is read from index 6 + 4 + 2 = 12.
				return rawData[6 + dataCount*Constants.SimpleAttributeOneOfDataSize + target];
			}
		}
	}
}
