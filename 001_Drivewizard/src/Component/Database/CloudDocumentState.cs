namespace DriveWizard.Component.Database
{
    /// <summary>
    /// 取り込む文書の登録状態 (GetDocumentReferenceState の件数)
    /// </summary>
    public enum CloudDocumentState
    {
        /// <summary>
        /// 未登録 (0件)
        /// </summary>
        NEW = 0,
    }

    /// <summary>
    /// 取り込む文書の版の状態 (GetDocumentReferenceVersionState の件数)
    /// </summary>
    public enum CloudDocumentVersionState
    {
        /// <summary>
        /// 版の変更なし (0件)
        /// </summary>
        NEW = 0,
    }
}
