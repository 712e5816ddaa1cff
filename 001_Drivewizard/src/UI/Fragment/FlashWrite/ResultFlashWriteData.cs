/*
 * Holds a flash write outcome: an integer result plus a FlashWriteError code.
 */
namespace DriveWizard.UI.Fragment.FlashWrite
{
    using static DriveWizard.Application.ApplicationEnum;
    public class ResultFlashWriteData
    {
        public int Result { get; set; }
        public FlashWriteError ErrorCode { get; set; }
    }
}
