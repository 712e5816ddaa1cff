namespace DriveWizard.Component.IO.WebControl.WebControlData
{
    /// <summary>
    /// 機種リスト結果
    /// </summary>
    class ModelListData
    {
        /// <summary>
        /// 結果
        /// 4:通信で異常が発生。ハンドリング不要
        /// 3:対象商品なし(仕様変更しない)
        /// 2:新しいファームウェアが登録済み。全アップデートを要求
        /// 1:メジャーアップデート。更新アップデートを要求
        /// 0:最新のファームウェアが登録済み。
        /// </summary>
        public int result;
        /// <summary>
        /// SigmaXXXX/SigmaXXXXXXXXX/,SigmaXXXX/SigmaXXXXXXXXX/
        /// /区切りの機種/コードの組
        /// </summary>
        public string modelList;

        /// <summary>
        /// 修理機型情報(dwdoc)取り込みの結果コード
        /// </summary>
        public enum ResponseCode
        {
            /// <summary>
            /// 成功
            /// </summary>
            RESREGT000 = 0,

            /// <summary>
            /// 通信エラー
            /// </summary>
            RESREGT100 = 100,

            /// <summary>
            /// タイムアウト
            /// </summary>
            RESREGT101 = 101,

            /// <summary>
            /// httpエラー
            /// </summary>
            RESREGT200 = 200,

            /// <summary>
            /// 旧版
            /// </summary>
            RESREGT902 = 902,

            /// <summary>
            /// 最新
            /// </summary>
            RESREGT903 = 903,

            /// <summary>
            /// 修理機型情報取得失敗
            /// </summary>
            RESREGT911 = 911,

            /// <summary>
            /// リージョン不一致
            /// </summary>
            RESREGT912 = 912,

            /// <summary>
            /// 登録失敗
            /// </summary>
            RESREGT921 = 921,
        }
    }
}
