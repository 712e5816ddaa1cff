using DriveWizard.Component.Define;
using DriveWizard.Component.IO.WebControl;

namespace DriveWizard.Constants
{
    /// <summary>
    /// 共通定数
    /// </summary>
    public static class GeneralConst
    {
        #region 処理結果 (WebControlInterface)

        /// <summary>
        /// 成功
        /// </summary>
        public const int RET_OK = ConstWeb.RESULT_CODE_SUCCEED;

        /// <summary>
        /// ネットワーク未接続
        /// </summary>
        public const int RET_ERROR_NOT_NETWORK = (int)WebControlError.ErrNetWork;

        /// <summary>
        /// ID/パスワード不一致
        /// </summary>
        public const int RET_ERROR_NOT_ID_IPASS_MISMATCH = (int)WebControlError.ErrNotExistYssoAccount;

        /// <summary>
        /// ログイン失敗
        /// </summary>
        public const int RET_ERROR_LOGIN_FAILED = ConstWeb.RESULT_CODE_ERROR_DEFAULT;

        /// <summary>
        /// ログイン済み
        /// </summary>
        public const int RET_ERROR_LOGIN_ALREADY = 32;

        /// <summary>
        /// ログインしていない (チケット無し)
        /// </summary>
        public const int RET_ERROR_IO_USER = 33;

        #endregion

        #region 通信イベントID (EventID.WebControlEventTbl の添字)

        /// <summary>
        /// ログイン、セッション取得
        /// </summary>
        public const int TARGET_C_APLI = 1;

        /// <summary>
        /// モデル一覧取得(言語切替)
        /// </summary>
        public const int TARGET_UCBACKUP = 2;

        /// <summary>
        /// トラブルシューティング情報取得
        /// </summary>
        public const int TARGET_SOFTINFO = 3;

        /// <summary>
        /// 製品情報取得
        /// </summary>
        public const int TARGET_SCAN = 4;

        /// <summary>
        /// バックアップ詳細取得、削除
        /// </summary>
        public const int TARGET_BACKUP = 5;

        /// <summary>
        /// バックアップコメント編集
        /// </summary>
        public const int TARGET_BACKUP_COMUP = 6;

        /// <summary>
        /// バックアップ登録
        /// </summary>
        public const int TARGET_BACKUP_REG = 7;

        /// <summary>
        /// 操作履歴アップロード
        /// </summary>
        public const int TARGET_UPLOAD = 8;

        /// <summary>
        /// キャンセル
        /// </summary>
        public const int TARGET_CANCEL = 9;

        #endregion

        /// <summary>
        /// コマンド送信先 (SendCommand の第2引数、1:無限リトライ)
        /// </summary>
        public const int RETRY_NUM = 1;

        /// <summary>
        /// インバータ一覧の機種ごとの更新状態
        /// </summary>
        public enum INVERTERLIST_INVERTER_VERSION_KIND
        {
            /// <summary>
            /// 最新
            /// </summary>
            MATCH = 0,

            /// <summary>
            /// ファームウェアバージョン不一致
            /// </summary>
            UNMATCH_FIRMWARE_VERSION = 1,

            /// <summary>
            /// 参照文書の更新あり
            /// </summary>
            UPDATE_PCSOFTWARE = 2,
        }

        /// <summary>
        /// E2PROM読み出しコマンドのサイズ
        /// </summary>
        public enum E2PromCommandSize
        {
            /// <summary>
            /// 1コマンドの最大バイト数 (E2PROM READ Max 120Byte)
            /// </summary>
            MAX = 120,
        }

        /// <summary>
        /// パラメータ編集ダイアログ種別 (MemobusUtils.GetDialogType の戻り値)
        /// </summary>
        public enum DialogType
        {
            /// <summary>
            /// 個別設定
            /// </summary>
            TYPE_INDIVIDUAL_SETTING = 0,

            /// <summary>
            /// 一覧選択
            /// </summary>
            TYPE_LIST_SELECTION = 1,
        }
    }
}
