namespace DriveWizard.UI.Fragment.SmartOperator
{
    /// <summary>
    /// アラーム詳細一覧の行種別 (DocumentSubListIndexData.DataType)
    /// </summary>
    /// <remarks>
    /// The values are the cases of AlarmSubListTemplateSelector, which picks the row template.
    /// </remarks>
    public static class DataTypeDefine
    {
        /// <summary>
        /// 原因の見出し (AlarmHeaderTemplate)
        /// </summary>
        public const int Title = 0;

        /// <summary>
        /// 原因 (AlarmTemplate)
        /// </summary>
        public const int Detail = 1;

        /// <summary>
        /// 注意の見出し (AlarmNoteHeaderTemplate)
        /// </summary>
        public const int AttentionTitle = 2;

        /// <summary>
        /// 注意 (AlarmNoteTemplate)
        /// </summary>
        public const int AttentionDetail = 3;
    }
}
