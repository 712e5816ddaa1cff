/*
 * Checks the Memobus command layer byte by byte. Each MemobusCommandCreator command is encoded,
 * framed as Frame does for MemobusControl.Send, and compared with a fixed frame. Its Decode then
 * gets a fixed reply, and read commands must return the reply's values from GetReadData.
 * MemobusControl's IsCRC and IsSuccess are tested on their own against good, corrupted and
 * exception replies. MemobusUtils' mapping between parameter numbers and register numbers is
 * checked in both directions.
 */
using DriveWizard.Component.Memobus;
using DriveWizard.Component.Memobus.Command.Base;
using DriveWizard.Component.Memobus.Control;
using DriveWizard.Component.Memobus.Utils;
using Xunit;
using static DriveWizard.Application.InverterEnum;

namespace DriveWizard.Tests
{
    /// <summary>
    /// Frames as notes/inverter.md gives them: what the command creators encode and what Decode
    /// reads from the reply (slave 1, CRC-16 low byte first; flash to 0xE0).
    /// </summary>
    public class MemobusTests
    {
        private static byte[] Frame(NewMemobusCommand command)
        {
            // MemobusControl.Send: 0x73 keeps its own slave address, the rest go to slave 1.
            return command.GetFuncCode() == 0x73 ? command.Encode() : command.Encode(InverterConnectType.BluetoothLE, 1);
        }

        [Fact]
        public void ReadHoldingRegisters03()
        {
            var command = MemobusCommandCreator.CreateRegReadCommandInfo(0x20, 1).GetCommand();
            // After slave 1 and function 0x03 come the start register 0x20 and the count 1, each
            // as two big-endian bytes, then the CRC.
            Assert.Equal(new byte[] { 0x01, 0x03, 0x00, 0x20, 0x00, 0x01, 0x85, 0xC0 }, Frame(command));

            // The reply carries a byte count of 2 and the value 0x002A, which is 42.
            Assert.True(command.Decode(InverterConnectType.BluetoothLE, new byte[] { 0x01, 0x03, 0x02, 0x00, 0x2A, 0x39, 0x9B }));
            Assert.Equal(new[] { 42 }, command.GetReadData());
        }

        [Fact]
        public void ReadListOfParameters0D()
        {
            var command = MemobusCommandCreator.CreateNewRegReadCommandInfo(new[] { "b1-01", "A1-02" }).GetCommand();
            // After function 0x67 and 0x000D come the count 2 and the registers 0x0835 and 0x044E,
            // which are 2101 and 1102. These are the numbers ParameterNumberToNewRegister expects
            // for b1-01 and A1-02.
            Assert.Equal(new byte[] { 0x01, 0x67, 0x00, 0x0D, 0x00, 0x02, 0x08, 0x35, 0x04, 0x4E, 0x9A, 0x6A }, Frame(command));

            Assert.True(command.Decode(InverterConnectType.BluetoothLE, new byte[] { 0x01, 0x67, 0x00, 0x0D, 0x00, 0x04, 0x00, 0x02, 0x00, 0x03, 0x63, 0x31 }));
            // GetReadData gives the two values of the reply, 2 and 3.
            Assert.Equal(new[] { 2, 3 }, command.GetReadData());
        }

        [Fact]
        public void WriteListOfParameters0E()
        {
            var command = MemobusCommandCreator.CreateNewRegWriteCommandInfo("b1-01", 2).GetCommand();
            // The register 0x0835 (2101, from b1-01) is followed by the value 2.
            Assert.Equal(new byte[] { 0x01, 0x67, 0x00, 0x0E, 0x00, 0x01, 0x00, 0x02, 0x08, 0x35, 0x00, 0x02, 0xCB, 0x7B }, Frame(command));

            Assert.True(command.Decode(InverterConnectType.BluetoothLE, new byte[] { 0x01, 0x67, 0x00, 0x0E, 0x00, 0x01, 0x94, 0x01 }));
        }

        [Fact]
        public void FlashWrite73()
        {
            var command = MemobusCommandCreator.CreateFlashWriteCommandInfo(0xE0, 0x00012345, new[] { 0xAA, 0xBB }).GetCommand();
            // The slave byte stays 0xE0 rather than 1, and the address 0x00012345 is written as
            // four big-endian bytes ahead of the count and the data.
            Assert.Equal(new byte[] { 0xE0, 0x73, 0x02, 0x00, 0x01, 0x23, 0x45, 0x00, 0x02, 0xAA, 0xBB, 0xFF, 0x2C }, Frame(command));

            Assert.True(command.Decode(InverterConnectType.BluetoothLE, new byte[] { 0xE0, 0x73, 0x02, 0x00, 0x01, 0x23, 0x45, 0x00, 0x02, 0x01, 0x95 }));
        }

        [Fact]
        public void ExceptionReplyIsAnError()
        {
            var control = new MemobusControl(1, null, new ResponseQueue());
            // 0x83 is function 0x03 with its high bit set, the Modbus exception form, and it
            // carries code 0x02.
            var reply = new byte[] { 0x01, 0x83, 0x02, 0xC0, 0xF1 };

            Assert.True(control.IsCRC(reply));
            // The CRC is valid, so the FAILURE comes from the reply's content and not from its
            // checksum.
            Assert.Equal(MemobusControl.MessageCheckResultEnum.FAILURE, control.IsSuccess(reply));
        }

        [Fact]
        public void ReplyWithBadCrcIsRefused()
        {
            var control = new MemobusControl(1, null, new ResponseQueue());

            Assert.True(control.IsCRC(new byte[] { 0x01, 0x03, 0x02, 0x00, 0x2A, 0x39, 0x9B }));
            // Only the last CRC byte differs from the accepted reply, and that one change is
            // enough to fail the check.
            Assert.False(control.IsCRC(new byte[] { 0x01, 0x03, 0x02, 0x00, 0x2A, 0x39, 0x9C }));
        }

        [Theory]
        [InlineData("b1-01", 2101)]
        [InlineData("A1-02", 1102)]
        [InlineData("U1-01", 21101)]
        [InlineData("bc-05", 32205)]
        public void ParameterNumberToNewRegister(string parameterNo, int registerNo)
        {
            Assert.Equal(registerNo, MemobusUtils.ConvertParamNo2NewRegisterNo(parameterNo));
        }

        [Fact]
        public void RegisterWithoutOldFormFunctionGivesNoParameterNumber()
        {
            Assert.Equal("bc-05", MemobusUtils.ConvertNewRegisterNo2ParamNo(32205));
            // 0x9001 has no parameter form, so the result is an empty string rather than an
            // exception.
            Assert.Equal(string.Empty, MemobusUtils.ConvertNewRegisterNo2ParamNo(0x9001));
        }
    }
}
