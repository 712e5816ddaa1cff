using DriveWizard.Component.Define;
using DriveWizard.Component.IO.WebControl;

namespace DriveWizard.UI.Fragment.Settings
{
    /// <summary>
    /// 製品情報更新チェック(WebControl.GetProductVersion)の結果
    /// </summary>
    /// <remarks>
    /// 成功と通信エラーは WebControl が返すコードと同じ値。タイムアウト・応答・IO・HTTP・不明の
    /// 各エラーは Web 層にコードがないため、他と重ならない値を割り当てている。
    /// </remarks>
    public enum ResultStatus
    {
        /// <summary>
        /// 更新あり(取得成功)
        /// </summary>
        RESULT_SUCCESS_UPDATE = ConstWeb.RESULT_CODE_SUCCEED,
        /// <summary>
        /// 最新(全モデルがアップデート済み)
        /// </summary>
        RESULT_SUCCESS_LATEST = ConstWeb.RESULT_CODE_NOT_UPDATE_FILE,
        /// <summary>
        /// ネットワーク接続エラー
        /// </summary>
        RESULT_COM_ERROR = (int)WebControlError.ErrNetWork,
        RESULT_DEVICE_TIMEOUT = 100,
        RESULT_RESPONSE_ERROR,
        RESULT_IO_ERROR,
        RESULT_HTTP_ERROR,
        RESULT_UNKNOWN_ERROR,
    }
}
