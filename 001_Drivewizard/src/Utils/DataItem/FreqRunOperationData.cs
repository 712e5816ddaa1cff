/*
 * Groups a serial number with two integer operation settings that both start at zero.
 */
namespace DriveWizard.Utils.DataItem
{
    public class FreqRunOperationData
    {
        public string serialNo { get; set; }
        public int freqOperation { get; set; } = 0;
        public int runOperation { get; set; } = 0;
    }

}
