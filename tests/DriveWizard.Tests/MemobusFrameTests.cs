/*
 * Checks that CRC16Calculator.Calculate returns the CRC of a fixed six-byte frame as two bytes in
 * the expected order.
 */
using DriveWizard.Component.Memobus.Utils;
using Xunit;

namespace DriveWizard.Tests
{
    public class MemobusFrameTests
    {
        [Fact]
        public void CrcOfReadFrameIsLowByteFirst()
        {
            var crc = CRC16Calculator.Calculate(new byte[] { 0x01, 0x03, 0x00, 0x20, 0x00, 0x01 });
            Assert.Equal(new byte[] { 0x85, 0xC0 }, crc);
        }
    }
}
