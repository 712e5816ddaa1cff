/*
 * Holds one data line of an S-record file. The line's hex address text is turned into a number,
 * and its payload hex text is decoded into one integer per byte.
 */
namespace DriveWizard.UI.Fragment.FlashWrite
{
    using System;

    public class SrecLineData
    {
        public int BlockNo { get; set; }
        public string AddressStr { get; set; }
        public long Address { get; set; }
        public int DataSize { get; set; }
        public string LineDataStr { get; set; }
        public int[] LineData { get; set; }

        public SrecLineData()
        {
            // The parameterless constructor leaves BlockNo at -1 and every other property at its
            // default.
            this.BlockNo = -1;
        }

        public SrecLineData(int blockNo, string address, int dataSize, string lineData)
        {
            this.BlockNo = blockNo;
            this.AddressStr = address;
            // The address text is read as hexadecimal, e.g. "1A00" gives 6656. Text that is not
            // valid hex makes Convert throw.
            this.Address = Convert.ToInt64("0x" + address, 16);
            this.DataSize = dataSize;
            this.LineDataStr = lineData;

            this.LineData = new int[dataSize];
            // j moves two characters per byte. For example, "0AFF" with dataSize 2 gives {10,
            // 255}. lineData needs at least twice dataSize characters, or Substring throws.
            for(int i = 0, j = 0; i < dataSize; i++, j += 2)
            {
                this.LineData[i] = Convert.ToInt32("0x" + this.LineDataStr.Substring(j, 2), 16);
            }
        }
    }
}
