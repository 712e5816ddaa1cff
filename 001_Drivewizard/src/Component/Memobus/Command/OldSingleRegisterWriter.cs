/*
 * Writes one value to a single register on older drives. The constructor keeps only the first
 * element of the given array. Encode sends the slave address, function code, the register
 * translated by GetTargetRegisterNo for the connection type and that value, followed by a CRC16
 * over the preceding bytes. Decode reports success without looking at the reply.
 */
using System;
using static DriveWizard.Application.InverterEnum;
using DriveWizard.Component.Memobus.Command.Base;
using DriveWizard.Component.Memobus.Utils;

namespace DriveWizard.Component.Memobus.Command
{
	/// <summary>
	/// 
	/// 旧タイプの機種に対して、レジスタ指定書き込みを行う
	/// 
	/// <pre> 送信データフォーマット
	///   SLAVE(0x01) FUNC_CODE(0x06) REG_NO(2byte) DATA(2byte) CKI(2byte)
	/// 
	/// 受信データフォーマット
	///   同じフォーマット
	/// 
	/// エラー発生時
	///   ERR1：SLAVE(0x01) FUNC_CODE(0x86) ERR_CODE(1byte) CKI(2byte)
	///   ERR2：SLAVE(0x01) FUNC_CODE(0xAA) ERROR_NO1(1byte) ERROR_NO2(1byte) REG_NO(2byte) CKI(2byte)
	///        </pre>
	/// 
	/// </summary>
	public class OldSingleRegisterWriter : NewMemobusCommand
	{
		public OldSingleRegisterWriter(int registerNo, int[] writeData)
		{
			mFuncCode = Constants.FunctionCode.SingleWriteRegister;
		    mSubFuncCode = 0xFF;
			mRegisterNumbers = new int[1];
			mRegisterNumbers[0] = registerNo;
			mNumberOfRegister = 1;
			mNumberOfData = 2 * mNumberOfRegister;
			mWriteData = new int[1];

			// Only element 0 is copied. An empty array makes Array.Copy throw, and any further
			// elements are ignored.
			Array.Copy(writeData, 0, mWriteData, 0, 1);
		}

		public override byte[] Encode(InverterConnectType type, int slaveAddress)
		{
			var byteStream = new ByteArrayOutputStream();
			var dos = new DataOutputStream(byteStream);

			// Slave Address
				dos.Write(slaveAddress);

			// Fuction Code
			dos.Write(mFuncCode);

            // Register No
		    dos.WriteShort(GetTargetRegisterNo(type,mRegisterNumbers[0]));

            // No register or byte count goes into this frame; the single value follows the
            // register number directly.
            for (var i = 0; i < mNumberOfRegister; i++)
			{
				dos.WriteShort(mWriteData[i]);
			}

			var crc16 = CRC16Calculator.Calculate(byteStream.ToByteArray());
			dos.Write(crc16);

		    var renewalByteData = byteStream.ToByteArray();

            byteStream.Dispose();

            return renewalByteData;
		}

		/// <summary>
		/// Uses slave address 1 and the default connection type for the register translation.
		/// </summary>
		public override byte[] Encode()
		{
			var byteStream = new ByteArrayOutputStream();
			var dos = new DataOutputStream(byteStream);

			// Slave Address
				dos.Write(0x01);

			// Fuction Code
			dos.Write(mFuncCode);

            // Register No
		    dos.WriteShort(GetTargetRegisterNo(Constants.DefaultInverterConnectType,mRegisterNumbers[0]));

		    for (var i = 0; i < mNumberOfRegister; i++)
			{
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
			// The error reply formats listed in the class summary are not detected here; every
			// reply counts as success.
			var result = true;

			return result;
		}
	}
}
