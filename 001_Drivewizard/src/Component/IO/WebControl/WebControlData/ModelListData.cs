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
    }
}
