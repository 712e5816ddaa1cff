/*
 * Reads a run of consecutive registers from older drives with the contiguous read function code.
 * The request holds the slave address, function code, the start register translated by
 * GetTargetRegisterNo for the connection type and the register count, followed by a CRC16; no
 * sub-function code is sent. Decode reads the reply's byte count at offset 2. If that covers two
 * bytes per register, it fills mReadData with one value per register through GetOldTargetData.
 */
using static DriveWizard.Application.InverterEnum;
using DriveWizard.Component.Memobus.Command.Base;
using DriveWizard.Component.Memobus.Utils;

namespace DriveWizard.Component.Memobus.Command
{
	public class OldContiguousRegisterReader : NewMemobusCommand
	{

        /// <summary>
        /// 旧タイプMemobus通信コマンド
        /// </summary>
        /// <param name="startRegisterNo">読み出し要求を行う先頭のレジスタ番号</param>
        /// <param name="numOfRegister">読み出し要求を行うレジスタ数</param>
		public OldContiguousRegisterReader(int startRegisterNo, int numOfRegister)
		{
			mFuncCode           = Constants.FunctionCode.ContiguousReadRegister;
		    // Encode never writes this sub-function code into the frame.
		    mSubFuncCode        = 0xFF;
			mRegisterNumbers    = new int[1];
			mRegisterNumbers[0] = startRegisterNo;
			mNumberOfRegister   = numOfRegister;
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

            // Number of Register
            dos.WriteShort(mNumberOfRegister);

			var crc16 = CRC16Calculator.Calculate(byteStream.ToByteArray());
			dos.Write(crc16);
            
            var renewalByteData = byteStream.ToByteArray();

            byteStream.Dispose();

            return renewalByteData;
		}

		/// <summary>
		/// Without a connection type, the start register is translated for
		/// Constants.DefaultInverterConnectType and the slave address is fixed at 1.
		/// </summary>
		public override byte[] Encode()
		{
			var byteStream = new ByteArrayOutputStream();
			var dos = new DataOutputStream(byteStream);

            // Slave Address
			dos.Write(1);
            
			// Fuction Code
			dos.Write(mFuncCode);

            // Register No
            dos.WriteShort(GetTargetRegisterNo(Constants.DefaultInverterConnectType, mRegisterNumbers[0]));

            // Number of Register
            dos.WriteShort(mNumberOfRegister);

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

			// A response with fewer bytes than requested skips parsing and returns false,
			// leaving mReadData unchanged, or null if nothing was parsed yet.
			if (pureData[2] >= mNumberOfRegister*2)
			{
				// A reply that reports more bytes than needed is still accepted; for example, 10
				// bytes for four registers passes, and only the first four values are decoded.
				mReadData = new int[mNumberOfRegister];

				for (var count = 0; count < mNumberOfRegister; count++)
				{
					mReadData[count] = GetOldTargetData(pureData, count);
				}
			}
			else
			{
				return false;
			}

			return true;
		}

        /// <summary>
        /// 読み出し値を返す
        /// </summary>
        /// <returns>読み出し値</returns>
	    public override int[] GetReadData()
	    {
	        // Returns the array built by the last successful Decode, or null if none has succeeded
	        // yet.
	        return mReadData;
	    }
	}
}
