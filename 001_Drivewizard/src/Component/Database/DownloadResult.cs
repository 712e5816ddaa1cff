using DriveWizard.Component.Define;
using DriveWizard.Component.IO.WebControl;

namespace DriveWizard.Component.Database
{
    /// <summary>
    /// トラブルシューティング情報ダウンロード (WebControlInterface.GetTroubleshootAsync) の結果
    /// </summary>
    public static class DownloadResult
    {
        /// <summary>
        /// 成功
        /// </summary>
        public const int RESULT_SUCCSESS = ConstWeb.RESULT_CODE_SUCCEED;

        /// <summary>
        /// 通信エラー、タイムアウト
        /// </summary>
        public const int RESULT_TIME_OUT = (int)WebControlError.ErrNetWork;

        /// <summary>
        /// クラウドに文書が無い
        /// </summary>
        public const int RESULT_QR_ERROR = (int)WebControlError.ErrDataNoneCloud;

        /// <summary>
        /// 参照文書の無い機種
        /// </summary>
        public const int RESULT_NOT_USED_MODEL = ConstWeb.RESULT_CODE_NOT_TROUBLESHOOT;

        /// <summary>
        /// 未ログイン (セッション無効)
        /// </summary>
        public const int RESULT_UNREGISTERED = ConstWeb.RESULT_CODE_ERROR_SESSION;

        /// <summary>
        /// 文書の解析、登録失敗 (WebControl の 25)
        /// </summary>
        public const int RESULT_PARAM_ERROR = 25;

        /// <summary>
        /// 中断 (キャンセル)
        /// </summary>
        public const int RESULT_INTERRUPTION = ConstWeb.RESULT_CODE_CANCELED;
    }
}
