/*
 * Computes a 16-bit CRC over a byte array with the reflected polynomial 0xA001 and start value
 * 0xFFFF, the same steps as the Modbus RTU CRC-16, returning the low byte first.
 */
namespace DriveWizard.Component.Memobus.Utils
{
    public class CRC16Calculator
    {
        private const int InitialValueCrcCal = unchecked(0xFFFF);
        private const int DivValueCrcCal = unchecked(0xA001);

        public static byte[] Calculate(byte[] buff)
        {
            int reg = InitialValueCrcCal;

            foreach (var b in buff)
            {
                int tmp = b & 0xFF;
                reg ^= tmp;
                int i = 0;
                while (i < 8)
                {
                    // The bit about to be shifted out decides the step: if it is 1, the register
                    // is shifted and then XORed with 0xA001.
                    if ((reg & 0x0001) == 1)
                    {
                        reg >>= 1;
                        i++;
                        reg ^= DivValueCrcCal;
                    }
                    else
                    {
                        reg >>= 1;
                        i++;
                    }
                }
            }

            // The register never exceeds 16 bits, since it starts at 0xFFFF and only shifts right;
            // an empty array returns 0xFF, 0xFF.
            return new byte[] { (byte)(reg & 0xFF), (byte)(reg >> 8 & 0xFF) };             // Low:High
        }
    }
}
