/*
 * Builds the flash-mode switch request for the flash function code and checks the inverter's echo.
 * The slave address is stored at construction. Both public Encode overloads funnel into the
 * private Encode, which ignores the connection type. Decode only compares the echoed value.
 */
using static DriveWizard.Application.InverterEnum;
using DriveWizard.Component.Memobus.Command.Base;
using DriveWizard.Component.Memobus.Utils;

namespace DriveWizard.Component.Memobus.Command
{
	/// <summary>
	/// フラッシュ書き込みモードへの切り替えコマンド(0x73)。
	/// 
	/// <pre> 送信データフォーマット
	///   SLAVE FUNC_CODE(0x73) SUB_FUNC(1byte) DATA(2byte) CKI(2byte)
	/// 
	/// 受信データフォーマット
	///   同じフォーマット
	/// </pre>
	/// </summary>
	public class WriteChangeFlashWriterMode : NewMemobusCommand
	{
		private int slaveAddrss;

		public WriteChangeFlashWriterMode(int slaveAddress, int subFunctionCode, int writeData)
		{
			slaveAddrss = slaveAddress;
			mFuncCode = Constants.FunctionCode.FlashCommand;
			mSubFuncCode = subFunctionCode;
			mNumberOfRegister = 1;
			mNumberOfData = 2 * mNumberOfRegister;
			// This is a one-element array holding zero, so GetRegisterNo returns 0 for this
			// command.
			mRegisterNumbers = new int[1];
			mWriteData = new int[1];
			mWriteData[0] = writeData;
		}

		public override byte[] Encode(InverterConnectType type, int slaveAddress)
		{
			return Encode(slaveAddress);
		}

		public override byte[] Encode()
		{
			return Encode(slaveAddrss);
		}

		private byte[] Encode(int slaveAddress)
		{
			var sendData = new ByteArrayOutputStream();
			var dos = new DataOutputStream(sendData);
			dos.Write(slaveAddress);
			dos.Write(mFuncCode);
			// The sub-function goes out in a single write, unlike the 2-byte field of 0x67 frames,
			// matching the 1-byte SUB_FUNC of this format.
			dos.Write(mSubFuncCode);
			dos.WriteShort(mWriteData[0]);

			var crc16 = CRC16Calculator.Calculate(sendData.ToByteArray());
			dos.Write(crc16);
			var result = sendData.ToByteArray();
			sendData.Dispose();

			return result;
		}

		/// <summary>
		/// Success when the 16-bit echo in bytes 3 and 4 equals the written value.
		/// </summary>
		public override bool Decode(InverterConnectType type, byte[] rawByteData)
		{
			if (rawByteData.Length < 5)
			{
				return false;
			}
			// Bytes 3 and 4 hold the echoed value big-endian, so 0x12 and 0x34 give 0x1234; the
			// CRC is not checked here.
			var set = ((rawByteData[3] & 0xff) << 8) + (rawByteData[4] & 0xff);

			return mWriteData[0] == set;
		}
	}
}
