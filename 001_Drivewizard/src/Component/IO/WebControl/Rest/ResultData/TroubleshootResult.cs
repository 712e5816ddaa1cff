/*
 * Troubleshoot response; unlike the other results here, result is an int.
 */
namespace DriveWizard.Component.IO.WebControl.Rest.ResultData
{
    class TroubleshootResult
    {
        public int result { set; get; }

        public string troubleshoot { set; get; }
    }
}
