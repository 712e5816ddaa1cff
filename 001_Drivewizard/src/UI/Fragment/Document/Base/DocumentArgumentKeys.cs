namespace DriveWizard.Constants
{
    /// <summary>
    /// 参照文書画面間で受け渡すパラメータのキー。
    /// The values are the literal keys the document screens also write, e.g. { "DocumentType", ... }.
    /// </summary>
    public static class DocumentArgumentKeys
    {
        public const string DocumentType = "DocumentType";
        public const string DocumentCategoryData = "DocumentCategoryData";
        public const string DocumentListIndexData = "DocumentListIndexData";
        public const string DocumentSubListIndexData = "DocumentSubListIndexData";
        public const string ParameterDetailData = "ParameterDetailData";
        /// <summary>
        /// false hides the search icon of the parameter detail header (a detail opened from the
        /// smart operator); a missing key shows it.
        /// </summary>
        public const string IsSearchIcon = "IsSearchIcon";
    }
}
