/*
 * Wraps a MemoryStream that writers fill through ms; ToByteArray copies everything written so far
 * into retbuf and returns it, and Dispose releases the stream.
 */
using System.IO;

namespace DriveWizard.Component.Memobus.Utils
{
    class ByteArrayOutputStream
    {
        public byte[] retbuf;
        public MemoryStream ms;

        public ByteArrayOutputStream()
        {
            ms = new MemoryStream();
            retbuf = new byte[0];
        }

        public byte[] ToByteArray()
        {
            retbuf = ms.ToArray();
            return retbuf;
        }

        public void Dispose()
        {
            ms.Dispose();
        }
    }
}
