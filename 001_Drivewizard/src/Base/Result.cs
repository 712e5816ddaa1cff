using DriveWizard.Component.Memobus;

namespace DriveWizard.Base
{
    /// <summary>
    /// MEMOBUS results as the inverter screens compare them: the same codes as Component.Memobus.Constants.Result.
    /// A resend-over is the cancelled result (0x9002), which the screens log as "Cancel" and do not
    /// report as an error.
    /// </summary>
    public static class Result
    {
        public const int RESULT_SUCCESS = Component.Memobus.Constants.Result.Success;
        public const int RESULT_ERROR = Component.Memobus.Constants.Result.Failure;
        public const int RESULT_RESEND_OVER = Component.Memobus.Constants.Result.Cancel;
    }
}
