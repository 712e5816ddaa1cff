using static DriveWizard.Application.InverterEnum;
using DriveWizard.Component.Memobus.Command.Base;
using DriveWizard.Component.Memobus.Utils;
using DriveWizard.Utils;

namespace DriveWizard.Component.Memobus.Command
{
	/// <summary>
	/// Keypad flash clear-sector command 0x7A (FunctionCode.KeypadFlashClearSectorCommand) with a
	/// 16-bit sector number and no sub-function byte.
	/// </summary>
	public class ClearSectorWriter : NewMemobusCommand
	{
	    public ClearSectorWriter(int sectorNo)
		{
            mFuncCode = Constants.FunctionCode.KeypadFlashClearSectorCommand;
            mNumberOfRegister = 1;
            mNumberOfData = 2 * mNumberOfRegister;
            mRegisterNumbers = new int[1];
            mWriteData = new int[1];
            mWriteData[0] = sectorNo;
        }

        /// <summary>
		/// Encodes a byte type data to send.
		/// </summary>
		public override byte[] Encode(InverterConnectType type, int slaveAddress)
		{
            var sendData = new ByteArrayOutputStream();
            var dos = new DataOutputStream(sendData);
			dos.Write(slaveAddress);
            dos.Write(mFuncCode);
            dos.WriteShort(mWriteData[0]);

            var crc16 = CRC16Calculator.Calculate(sendData.ToByteArray());
			dos.Write(crc16);
            var result = sendData.ToByteArray();
            sendData.Dispose();

            return result;
        }

        /// <summary>
        /// Encodes a byte type data to send.
        /// </summary>
        public override byte[] Encode()
        {
            var sendData = new ByteArrayOutputStream();
            var dos = new DataOutputStream(sendData);
            dos.Write(1);
            dos.Write(mFuncCode);
            dos.WriteShort(mWriteData[0]);

            var crc16 = CRC16Calculator.Calculate(sendData.ToByteArray());
            dos.Write(crc16);
            var result = sendData.ToByteArray();
            sendData.Dispose();

            return result;
        }

        /// <summary>
        /// Decodes a byte type data received.
        /// </summary>
        public override bool Decode(InverterConnectType type, byte[] rawByteData)
        {
            bool ret = true;

            return ret;
        }
    }
}
