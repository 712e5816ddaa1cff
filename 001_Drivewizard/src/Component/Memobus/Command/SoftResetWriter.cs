/*
 * Builds the flash-command frame that asks a drive for a software reset. The constructor stores
 * the slave address, sub-function code and one data word. Encode sends the slave address, function
 * code, sub-function code and the data word, followed by a CRC16 over the preceding bytes. Decode
 * does not look at the reply.
 */
using static DriveWizard.Application.InverterEnum;
using DriveWizard.Component.Memobus.Command.Base;
using DriveWizard.Component.Memobus.Utils;

namespace DriveWizard.Component.Memobus.Command
{
	public class SoftResetWriter : NewMemobusCommand
	{
		public SoftResetWriter(int slaveAddress, int subFunctionCode, int writeData)
		{
		    // Stored for the parameterless Encode; the other overload uses its own slaveAddress
		    // argument instead.
		    slaveAddrss = slaveAddress;
		    mFuncCode = Constants.FunctionCode.FlashCommand;
		    mSubFuncCode = subFunctionCode;

            mNumberOfRegister = 1;
			mNumberOfData = 2 * mNumberOfRegister;
			// mRegisterNumbers is sized but left at 0, and no register number goes into the frame.
			mRegisterNumbers = new int[1];
			mWriteData = new int[1];

			mWriteData[0] = writeData;
		}

		/// <summary>
		/// The sub-function code goes through Write here, not WriteShort as in the register readers
		/// and writers of this namespace, and the data word follows it directly.
		/// </summary>
		public override byte[] Encode(InverterConnectType type, int slaveAddress)
        {
            var byteStream = new ByteArrayOutputStream();
            var dos = new DataOutputStream(byteStream);

            // Slave Address
            dos.Write(slaveAddress);

            // Fuction Code
            dos.Write(mFuncCode);

            // Sub Fuction Code
            dos.Write(mSubFuncCode);

            // Data
            dos.WriteShort(mWriteData[0]);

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
            dos.Write(slaveAddrss);

			// Fuction Code
			dos.Write(mFuncCode);

            // Sub Fuction Code
            dos.Write(mSubFuncCode);

            // Data
            dos.WriteShort(mWriteData[0]);

            var crc16 = CRC16Calculator.Calculate(byteStream.ToByteArray());
            dos.Write(crc16);

            var renewalByteData = byteStream.ToByteArray();

            byteStream.Dispose();

            return renewalByteData;
        }

		public override bool Decode(InverterConnectType type, byte[] rawByteData)
		{
			// NOTE: 戻り値を取得する場合は、以下を参照すること
			//       標準DriveMemobusプロトコル仕様書3.3 HJ1201
			//       7.67 ソフトウェアリセット開始コマンド[フレーム構造].

			return true;
		}
	    /// <summary>
	    /// Slave address given to the constructor; only the parameterless Encode reads it.
	    /// </summary>
	    private int slaveAddrss;
	}
}
