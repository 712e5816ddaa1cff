/*
 * Renames three Constants.Result values as read-result codes; as const aliases they always equal
 * the source values.
 */
namespace DriveWizard.Component.Memobus.Data
{
    /// <summary>
    /// インバータ読み出し処理の結果(Constants.Resultの値)
    /// </summary>
    public static class InverterModbusReadResultCode
    {
        public const int RESULT_SUCCESS = Constants.Result.Success;
        /// <summary>キャンセルされた処理(エラー表示なしで終了する)。値は推定</summary>
        public const int RESULT_RETRY = Constants.Result.Cancel;
        public const int RESULT_MEMOBUS_ERROR = Constants.Result.NotSupported;
    }
}
