using DriveWizard.Component.Define;

namespace DriveWizard.Component.IO.WebControl
{
    /// <summary>
    /// Web通信の結果コード
    /// </summary>
    /// <remarks>
    /// 0 が成功、2 はアップデート取得失敗(ログインとしては成功)、21 以上がエラー。
    /// 0～5 はモデル一覧APIの結果コード (ModelListData.result の説明: 0 最新、1 メジャーアップデート、
    /// 2 全アップデート要求、3 対象商品なし、4 通信異常)、21 以上はアプリ側で付ける値。
    /// </remarks>
    public static class ConstWeb
    {
        /// <summary>
        /// 成功
        /// </summary>
        public const int RESULT_CODE_SUCCEED = (int)WebControlError.SUCCESS;

        /// <summary>
        /// メンテナンス用モデル切替
        /// </summary>
        public const int RESULT_CODE_FORCED_UPDATE = 1;

        /// <summary>
        /// 1ファイルでもアップデート取得失敗
        /// </summary>
        public const int RESULT_CODE_ERROR_UPDATE = 2;

        /// <summary>
        /// 全モデルがアップデート済み
        /// </summary>
        public const int RESULT_CODE_NOT_UPDATE_FILE = 3;

        /// <summary>
        /// 全データ取得済み校正チェック不可
        /// </summary>
        public const int RESULT_CODE_SET_ERROR_GET_STOP = 4;

        /// <summary>
        /// 全データ取得済み校正チェック可能
        /// </summary>
        public const int RESULT_CODE_SET_FILE_GET_STOP = 5;

        /// <summary>
        /// セッション無効
        /// </summary>
        public const int RESULT_CODE_ERROR_SESSION = 28;

        /// <summary>
        /// キャンセル
        /// </summary>
        public const int RESULT_CODE_CANCELED = 29;

        /// <summary>
        /// トラブルシューティング情報(参照文書のパス)が無い
        /// </summary>
        public const int RESULT_CODE_NOT_TROUBLESHOOT = 30;

        /// <summary>
        /// エラー(初期値)
        /// </summary>
        public const int RESULT_CODE_ERROR_DEFAULT = 31;
    }
}
