/*
 * Writes one value to each of one or more registers that need not be consecutive. Both
 * constructors record the register count and a data count of two bytes per register. Encode sends
 * the slave address, function code, sub-function code and those two counts, then a register number
 * and value pair for each register, closed by a CRC16 over the preceding bytes. Decode only checks
 * the count the drive reports back and never stores read data.
 */
using static DriveWizard.Application.InverterEnum;
using DriveWizard.Component.Memobus.Command.Base;
using DriveWizard.Component.Memobus.Utils;

namespace DriveWizard.Component.Memobus.Command
{	
	/// <summary>
	/// <pre>
	/// Driveに対して、非連続なレジスタ番号を指定してデータを書き込みます。
	/// 指定可能なレジスタ番号は0x500-0x0505です。
	/// さらに詳細な仕様は、
	///  標準DriveMemobusプロトコル仕様書3.3 HJ1201 項番 5.7.2
	/// を参照してください。
	/// 
	/// 送信データフォーマット
	///    SLAVE 0x01 FUNC 0x67 SUB_FUNC0x01-0x03 
	///  ×
    /// DATA1_HI DATADATA1_LO
	///  ×
    /// DATA2_HI DATADATA2_LO
	///  ×
    /// DATA16_HI DATADATA16_LO CKI
	/// 
	/// 受信データフォーマット
	///    SLAVE 0x01 FUNC 0x67 SUB_FUNC0x01-0x03 DATA CKI
	///        </pre>
	/// 
	/// </summary>
	public class NonContiguousRegisterWriter : NewMemobusCommand
	{
		public NonContiguousRegisterWriter(int subFunctionCode, int registerNo, int writeData)
		{
			mSubFuncCode = subFunctionCode;

			mNumberOfRegister   = 1;
			// The data count is two bytes for the one value, which gives 2 here.
			mNumberOfData       = mNumberOfRegister * 2;

			mRegisterNumbers    = new int[1];
			mWriteData          = new int[1];

			mRegisterNumbers[0] = registerNo;
			mWriteData[0] = writeData;
		}

		public NonContiguousRegisterWriter(int subFunctionCode, int[] registerNo, int[] writeData)
		{
			mSubFuncCode = subFunctionCode;

			// The register array sets the count. writeData is read at the same indexes, so it
			// needs at least as many entries, and any extra entries are ignored.
			mNumberOfRegister = registerNo.Length;
			mNumberOfData     = mNumberOfRegister * 2;

			mRegisterNumbers = new int[mNumberOfRegister];
			mWriteData = new int[mNumberOfRegister];

			for (var i = 0; i < mNumberOfRegister; i++)
			{
				mRegisterNumbers[i] = registerNo[i];
				mWriteData[i]       = writeData[i];
			}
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

			// Number of Data
			dos.WriteShort(mNumberOfData);

			// Register No
			for (var i = 0; i < mNumberOfRegister; i++)
			{
				// Each register number is followed at once by its value, rather than all numbers
				// being sent first and then all values.
				dos.WriteShort(mRegisterNumbers[i]);
				dos.WriteShort(mWriteData[i]);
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
			dos.Write(1);

			// Fuction Code
			dos.Write(mFuncCode);

			// Sub Fuction Code
			dos.WriteShort(mSubFuncCode);

			// Number of Register
			dos.WriteShort(mNumberOfRegister);

			// Number of Data
			dos.WriteShort(mNumberOfData);

			// Register No
			for (var i = 0; i < mNumberOfRegister; i++)
			{
				dos.WriteShort(mRegisterNumbers[i]);
				dos.WriteShort(mWriteData[i]);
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

			// The reply is accepted when its reported count equals the number of registers
			// written, for example 3 for three registers, not the doubled byte count that was
			// sent.
			if (GetNumOfData(pureData) != mNumberOfRegister)
			{
				return false;
			}

			return true;
		}
	}
}
