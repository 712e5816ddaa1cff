/*
 * Writes a block of values to consecutive registers on older drives using the contiguous write
 * function code. The constructor copies the values and derives the register count and a data byte
 * count of twice that. Encode sends the slave address, function code, the start register
 * translated for the connection type, the register count, the byte count and then each value,
 * closed by a CRC16 over the preceding bytes. Decode accepts any reply without looking at it.
 */
using System;
using static DriveWizard.Application.InverterEnum;
using DriveWizard.Component.Memobus.Command.Base;
using DriveWizard.Component.Memobus.Utils;

namespace DriveWizard.Component.Memobus.Command
{	
    /// <summary>
    /// 旧タイプ　連続Registerに対するWrite command
    /// </summary>
    public class OldContiguousRegisterWriter : NewMemobusCommand
	{
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="startRegisterNo">書き込みを行う先頭のレジスタ番号</param>
        /// <param name="writeData">書き込みを行うデータ</param>
		public OldContiguousRegisterWriter(int startRegisterNo, int[] writeData)
		{
			mFuncCode           = Constants.FunctionCode.ContiguousWriteRegister;
		    mSubFuncCode        = 0xFF;
			mRegisterNumbers    = new int[1];
			mRegisterNumbers[0] = startRegisterNo;
			mNumberOfRegister   = writeData.Length;
			// Three values give a register count of 3 and a data count of 6.
			mNumberOfData	 	= 2 * mNumberOfRegister;
			mWriteData			= new int[writeData.Length];

			// The values are copied, so the caller may reuse its array after construction.
			Array.Copy(writeData, 0, mWriteData, 0, writeData.Length);
		}

        /// <summary>
        /// send frame encode
        /// </summary>
        public override byte[] Encode(InverterConnectType type, int slaveAddress)
		{
			var byteStream = new ByteArrayOutputStream();
			var dos = new DataOutputStream(byteStream);

			// Slave Address
			dos.Write(slaveAddress);

			// Fuction Code
			dos.Write(mFuncCode);

            // Register No
            dos.WriteShort(GetTargetRegisterNo(type, mRegisterNumbers[0]));

			// Number of Register
			dos.WriteShort(mNumberOfRegister);

            // Number Of Data
            dos.Write(mNumberOfData);

			// The values follow the byte count. That count goes out through Write, like the
			// address and function code, rather than WriteShort like the register count.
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
        /// send frame encode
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
            
            // Number of Register
			dos.WriteShort(mNumberOfRegister);

            // Number Of Data
            dos.Write(mNumberOfData);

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
        /// receive frame decode
        /// </summary>
        public override bool Decode(InverterConnectType type, byte[] rawByteData)
		{
            // The reply is neither checked nor stored, so a write reports success whatever the
            // drive answers.
            return true;
		}
	}
}
