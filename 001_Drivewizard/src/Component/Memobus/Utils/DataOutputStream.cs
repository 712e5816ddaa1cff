/*
 * Appends bytes to the MemoryStream of a ByteArrayOutputStream: Write(int) adds only the low byte,
 * and WriteShort adds two bytes high first via MemobusUtils.ToBytes, e.g. 0x1234 gives 0x12, 0x34.
 */
namespace DriveWizard.Component.Memobus.Utils
{
    class DataOutputStream
    {
        private ByteArrayOutputStream byteArrayOutputStream;

        public DataOutputStream(ByteArrayOutputStream buf)
        {
            byteArrayOutputStream = buf;
        }

        public void Write(int target)
        {
            byte[] writedate = new byte[1] { (byte)target };
            byteArrayOutputStream.ms.Write(writedate, 0, 1);
        }

        public void WriteShort(int target)
        {
            byte[] writedate = new byte[2];
            writedate[0] = MemobusUtils.ToBytes(target)[0];
            writedate[1] = MemobusUtils.ToBytes(target)[1];
            byteArrayOutputStream.ms.Write(writedate, 0, 2);
        }

        public void Write(byte[] target)
        {

            // Only the first two elements are written, so the array must hold at least two or
            // MemoryStream.Write throws.
            byteArrayOutputStream.ms.Write(target, 0, 2);

        }


    }
}
