using DriveWizard.Component.Define;

namespace DriveWizard.Component.IO.WebControl.Rest.ResultData
{
    /// <summary>
    /// バックアップAPIの結果コード (result)
    /// </summary>
    /// <remarks>
    /// 0～5 はサーバーの値、それ以外はアプリ側で付ける値 (WebControlError、ConstWeb)。
    /// </remarks>
    public enum CloudServerResult
    {
        /// <summary>
        /// 成功
        /// </summary>
        Success = 0,

        /// <summary>
        /// 成功 (データなし)
        /// </summary>
        Success_NoData = 1,

        /// <summary>
        /// リクエスト不正
        /// </summary>
        Fail_Request = 2,

        /// <summary>
        /// アクセス権なし
        /// </summary>
        Fail_AccessViolation = 3,

        /// <summary>
        /// サーバーエラー
        /// </summary>
        Fail_Server = 4,

        /// <summary>
        /// バージョン不一致
        /// </summary>
        Fail_Version = 5,

        /// <summary>
        /// 通信エラー、タイムアウト
        /// </summary>
        Fail_Timeover = (int)WebControlError.ErrNetWork,

        /// <summary>
        /// 失敗 (セッション無効)
        /// </summary>
        Fail = ConstWeb.RESULT_CODE_ERROR_SESSION,
    }
}
