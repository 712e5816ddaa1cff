namespace DriveWizard.Component.Define
{
    /// <summary>
    /// Web通信のアプリ側エラーコード
    /// </summary>
    /// <remarks>
    /// サーバーの結果コード(ConstWeb)と同じ値の空間で使う。0 が成功、21 以上がエラー
    /// (21:サービスURL未取得、25:登録失敗 は WebControl に数値で書かれている)。
    /// </remarks>
    public enum WebControlError
    {
        /// <summary>
        /// 成功
        /// </summary>
        SUCCESS = 0,

        /// <summary>
        /// 通信エラー (接続失敗、タイムアウト、HTTPエラー)
        /// </summary>
        ErrNetWork = 22,

        /// <summary>
        /// アカウントが存在しない、またはパスワード不一致
        /// </summary>
        ErrNotExistYssoAccount = 23,

        /// <summary>
        /// モデル一覧のリージョンが要求と異なる
        /// </summary>
        ErrFunctionModelAreaInvalid = 24,

        /// <summary>
        /// クラウドにデータが無い (HTTP 404)
        /// </summary>
        ErrDataNoneCloud = 26,

        /// <summary>
        /// 操作履歴ファイルが無い
        /// </summary>
        ErrHistoryIsNoFile = 27,
    }
}
