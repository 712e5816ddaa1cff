/*
 * Builds a read request for registers that need not be consecutive, filling a fixed-size byte
 * array instead of a stream, and decodes a reply of two bytes per register into mReadData. The
 * request holds the slave address, function code, a two-byte sub-function code, a two-byte
 * register count, two bytes per register number and a two-byte CRC16 over all preceding bytes. The
 * parameterless Encode is the same except that the slave address is fixed at 1.
 */
using System;
using static DriveWizard.Application.InverterEnum;
using DriveWizard.Component.Memobus.Command.Base;
using DriveWizard.Component.Memobus.Utils;

namespace DriveWizard.Component.Memobus.Command
{
	/// <summary>
	/// Driveのレジスタに対して、読み出し要求を送出する
	/// 
	/// NonContiguousRegisterREaderは、非連続であるレジスタマップ上の
	/// 数値の読み出し要求を行うことを可能とする。
	/// </summary>
	public class NonContiguousRegisterReader : NewMemobusCommand
	{
		public NonContiguousRegisterReader(int subFunctionCode, int[] registerNo)
		{
			mSubFuncCode = subFunctionCode;

			mNumberOfRegister = registerNo.Length;
			mRegisterNumbers = new int[registerNo.Length];
			Array.Copy(registerNo, 0, mRegisterNumbers, 0, registerNo.Length);
		}

		public override byte[] Encode(InverterConnectType type, int slaveAddress)
		{
			//sendData size = slave(1) + function code(1) + sub function code(2) + number of register(2) + register(2*register) + crc(2 byte)
			var sendData = new byte[6 + (2*mNumberOfRegister) + 2];
			// rawData is the frame without its CRC, so it can be checksummed on its own; three
			// registers give 6 + 6 = 12 bytes here and 14 in sendData.
			var rawData = new byte[6 + (2*mNumberOfRegister)];

			var id = 0;

			// slave address
			rawData[id++] = (byte) slaveAddress;

			// function code
			rawData[id++] = (byte) mFuncCode;

			// sub function code
			rawData[id++] = MemobusUtils.ToBytes(mSubFuncCode)[0];
			// Each two-byte field takes elements 0 and 1 of MemobusUtils.ToBytes, so the byte
			// order is whatever that helper produces.
			rawData[id++] = MemobusUtils.ToBytes(mSubFuncCode)[1];

			// 読み出しレジスタ数
			rawData[id++] = MemobusUtils.ToBytes(mNumberOfRegister)[0];
			rawData[id++] = MemobusUtils.ToBytes(mNumberOfRegister)[1];

			// 先頭レジスタのアドレス
			for (var count = 0; count < mNumberOfRegister; count++)
			{
				rawData[id++] = MemobusUtils.ToBytes(mRegisterNumbers[count])[0];
				rawData[id++] = MemobusUtils.ToBytes(mRegisterNumbers[count])[1];
			}

			// ブロック計算実行
			var crc16 = CRC16Calculator.Calculate(rawData);

			// コピーデータ作成して返す
			Array.Copy(rawData, 0, sendData, 0, rawData.Length);
			// Only the first two CRC bytes are copied, at offset rawData.Length, which fills the
			// last two slots of sendData.
			Array.Copy(crc16, 0, sendData, rawData.Length, 2);

			return sendData;
		}

		public override byte[] Encode()
		{
			//sendData size = slave(1) + function code(1) + sub function code(2) + number of register(2) + register(2*register) + crc(2 byte)
			var sendData = new byte[6 + (2*mNumberOfRegister) + 2];
			var rawData = new byte[6 + (2*mNumberOfRegister)];

			var id = 0;

			// slave address
			rawData[id++] = 0x01;

			// function code
			rawData[id++] = (byte) mFuncCode;

			// sub function code
			rawData[id++] = MemobusUtils.ToBytes(mSubFuncCode)[0];
			rawData[id++] = MemobusUtils.ToBytes(mSubFuncCode)[1];

			// 読み出しレジスタ数
			rawData[id++] = MemobusUtils.ToBytes(mNumberOfRegister)[0];
			rawData[id++] = MemobusUtils.ToBytes(mNumberOfRegister)[1];

			// 先頭レジスタのアドレス
			for (var count = 0; count < mNumberOfRegister; count++)
			{
				rawData[id++] = MemobusUtils.ToBytes(mRegisterNumbers[count])[0];
				rawData[id++] = MemobusUtils.ToBytes(mRegisterNumbers[count])[1];
			}

			// ブロック計算実行
			var crc16 = CRC16Calculator.Calculate(rawData);

			// コピーデータ作成して返す
			Array.Copy(rawData, 0, sendData, 0, rawData.Length);
			Array.Copy(crc16, 0, sendData, rawData.Length, 2);

			return sendData;
		}

		public override bool Decode(InverterConnectType type, byte[] rawByteData)
		{
			var pureData = new int[rawByteData.Length];

			for (var i = 0; i < rawByteData.Length; i++)
			{
				pureData[i] = rawByteData[i] & 0xFF;
			}

			// Each register must come back as two data bytes, so three registers need a data count
			// of 6. Any other count returns false and leaves mReadData unchanged.
			if (GetNumOfData(pureData) == mNumberOfRegister*2)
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
