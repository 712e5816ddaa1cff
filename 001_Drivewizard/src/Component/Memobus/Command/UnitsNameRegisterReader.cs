using System;
using DriveWizard.Component.Memobus.Utils;
using DriveWizard.Component.Memobus.Command.Base;
using DriveWizard.Application;

namespace DriveWizard.Component.Memobus.Command
{
	/// <summary>
	/// 単位名称一覧の読み出し(0x67 / 0x6A)。
	/// 
	/// <pre> 送信データフォーマット
	///   SLAVE FUNC(0x67) SUB_FUNC(2byte) START(2byte) MAX(2byte) CKI(2byte)
	/// 受信データフォーマット
	///   SLAVE FUNC(0x67) SUB_FUNC(2byte) NUMBER_OF_DATA(2byte) DATA(NUMBER_OF_DATA byte) CKI(2byte)
	/// </pre>
	/// START is the byte offset into the name list, MAX the most bytes one reply carries (120);
	/// the caller asks again from START + bytes read while a reply comes back full. Each data word
	/// is one character, and the word 0x09 separates names.
	/// </summary>
	public class UnitsNameRegisterReader : NewMemobusCommand
	{
		/// <summary>1回の応答で返る最大バイト数</summary>
		private const int RequestDataMax = 120;

		public UnitsNameRegisterReader(int subFunctionCode, int startId)
		{
			this.mSubFuncCode = subFunctionCode;
			this.mRegisterNumbers = new int[] { startId };
			this.mNumberOfRegister = 1;
		}

		public override byte[] Encode(InverterEnum.InverterConnectType type, int slaveAddress)
		{
			ByteArrayOutputStream baos = new ByteArrayOutputStream();
			DataOutputStream dos = new DataOutputStream(baos);
			dos.Write(slaveAddress);
			dos.Write(this.mFuncCode);
			dos.WriteShort(this.mSubFuncCode);
			dos.WriteShort(this.mRegisterNumbers[0]);
			dos.WriteShort(RequestDataMax);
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
		/// Any whole number of words is accepted, none included (the list ended at START).
		/// </summary>
		public override Boolean Decode(InverterEnum.InverterConnectType type, byte[] rawByteData)
		{
			int[] sRawData = new int[rawByteData.Length];
			for (int i = 0; i < rawByteData.Length; i++)
			{
				sRawData[i] = rawByteData[i] & 0xFF;
			}
			if (sRawData.Length < 8)
			{
				return false;
			}
			int numOfData = GetNumOfData(sRawData);
			if (sRawData.Length < 6 + numOfData + 2)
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
