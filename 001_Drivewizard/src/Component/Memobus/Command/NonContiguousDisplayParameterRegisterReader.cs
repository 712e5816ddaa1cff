/*
 * Builds the request for reading display parameter data that starts at one register, and parses
 * the reply into one value per two data bytes. The frame order is slave address, function code,
 * sub-function code, the register number, a count derived from startIndex and a fixed request
 * maximum of 120, followed by a CRC16 over the preceding bytes. Unlike the other readers here,
 * Decode does not compare the reply with the request; it accepts any non-zero data count.
 */
using System;
using static DriveWizard.Application.InverterEnum;
using DriveWizard.Component.Memobus.Command.Base;
using DriveWizard.Component.Memobus.Utils;

namespace DriveWizard.Component.Memobus.Command
{
	public class NonContiguousDisplayParameterRegisterReader : NewMemobusCommand
	{
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="subFunctionCode">読み出し対象タイプを示すサブファンクションコード</param>
        /// <param name="registerNo">読み出しを行う先頭の対象レジスタ番号</param>
        /// <param name="startIndex">全ての機種に共通な1インデックス目に対応したレジスタ番号</param>
        public NonContiguousDisplayParameterRegisterReader(int subFunctionCode, int registerNo, int startIndex)
        {
            mSubFuncCode = subFunctionCode;
            // The count sent is one more than startIndex: startIndex 0 sends 1, and startIndex 9
            // sends 10.
            mNumberOfRegister = startIndex + 1;
            mRegisterNumbers = new int[1];
            mRegisterNumbers[0] = registerNo;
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

			// Register No
			for (var i = 0; i < mRegisterNumbers.Length; i++)
			{
				dos.WriteShort(mRegisterNumbers[i]);
			}

			// Number of Register
			dos.WriteShort(mNumberOfRegister);

            // Request data Max
            dos.WriteShort(120);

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

			// Register No
			for (var i = 0; i < mRegisterNumbers.Length; i++)
			{
				dos.WriteShort(mRegisterNumbers[i]);
			}

			// Number of Register
			dos.WriteShort(mNumberOfRegister);

            // Request data Max
            dos.WriteShort(120);

			var crc16 = CRC16Calculator.Calculate(byteStream.ToByteArray());
			dos.Write(crc16);

			var renewalByteData = byteStream.ToByteArray();

			byteStream.Dispose();

			return renewalByteData;
		}

		public override bool Decode(InverterConnectType type, byte[] rawByteData)
		{
			// Convert to an unsigned value.
			var pureData = new int[rawByteData.Length];

			for (var i = 0; i < rawByteData.Length; i++)
			{
				pureData[i] = rawByteData[i] & 0xFF;
			}

            var numOfData = GetNumOfData(pureData);
            // A reply that reports no data returns false and leaves mReadData as it was.
            if (numOfData == 0) return false;

			// Request data number
			var dataCnt = numOfData/2;

			mReadData = new int[dataCnt];

			for (var count = 0; count < dataCnt; count++)
			{
				mReadData[count] = GetTargetData(pureData, count);
			}

			return true;
		}
	}
}
