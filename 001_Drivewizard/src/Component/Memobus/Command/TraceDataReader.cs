/*
 * Builds a trace-data request for the new Memobus function code and parses its reply into 16-bit
 * words. The constructor copies the argument list. Encode writes the count, then each argument as
 * a 2-byte value, and appends the CRC. Decode fills mReadData, which GetReadData then returns.
 */
using System;
using DriveWizard.Component.Memobus.Utils;
using DriveWizard.Component.Memobus.Command.Base;
using DriveWizard.Application;

namespace DriveWizard.Component.Memobus.Command
{
	/// <summary>
	/// トレースデータの読み出し(0x67)。
	/// 
	/// <pre> 送信データフォーマット
	///   SLAVE FUNC(0x67) SUB_FUNC(2byte) NUMBER_OF_ARGUMENT(2byte) ARGUMENT(2byte × n) CKI(2byte)
	/// 受信データフォーマット
	///   SLAVE FUNC(0x67) SUB_FUNC(2byte) NUMBER_OF_DATA(2byte) DATA(NUMBER_OF_DATA byte) CKI(2byte)
	/// </pre>
	/// </summary>
	public class TraceDataReader : NewMemobusCommand
	{
		public TraceDataReader(int subFunctionCode, int[] arguments)
		{
			this.mSubFuncCode = subFunctionCode;
			this.mNumberOfRegister = arguments.Length;
			this.mRegisterNumbers = new int[arguments.Length];
			// Copied so that later changes to the caller's array do not alter the frame.
			Array.Copy(arguments, 0, this.mRegisterNumbers, 0, arguments.Length);
		}

		public override byte[] Encode(InverterEnum.InverterConnectType type, int slaveAddress)
		{
			ByteArrayOutputStream baos = new ByteArrayOutputStream();
			DataOutputStream dos = new DataOutputStream(baos);
			dos.Write(slaveAddress);
			dos.Write(this.mFuncCode);
			dos.WriteShort(this.mSubFuncCode);
			dos.WriteShort(this.mNumberOfRegister);
			for (int i = 0; i < this.mNumberOfRegister; i++)
			{
				dos.WriteShort(this.mRegisterNumbers[i]);
			}
			// The CRC covers every byte written so far and is appended last; two arguments give
			// 1+1+2+2+4 = 10 bytes before the CRC.
			byte[] crc16 = CRC16Calculator.Calculate(baos.ToByteArray());
			dos.Write(crc16);
			byte[] bData = baos.ToByteArray();
			baos.Dispose();
			return bData;
		}

		public override byte[] Encode()
		{
			return Encode(Constants.DefaultInverterConnectType, 1);
		}

		/// <summary>
		/// Takes every word the reply carries; a reply with no data fails.
		/// </summary>
		public override Boolean Decode(InverterEnum.InverterConnectType type, byte[] rawByteData)
		{
			int[] sRawData = new int[rawByteData.Length];
			for (int i = 0; i < rawByteData.Length; i++)
			{
				sRawData[i] = rawByteData[i] & 0xFF;
			}
			// Eight bytes is the smallest frame: six header bytes plus the 2-byte CRC.
			if (sRawData.Length < 8)
			{
				return false;
			}
			int numOfData = GetNumOfData(sRawData);
			// For example, a data count of 4 needs at least 12 bytes and yields two words from
			// bytes 6-7 and 8-9; an odd count drops the last byte.
			if (numOfData == 0 || sRawData.Length < 6 + numOfData + 2)
			{
				return false;
			}
			this.mReadData = new int[numOfData / 2];
			for (int i = 0; i < this.mReadData.Length; i++)
			{
				this.mReadData[i] = GetTargetData(sRawData, i);
			}
			return true;
		}
	}
}
