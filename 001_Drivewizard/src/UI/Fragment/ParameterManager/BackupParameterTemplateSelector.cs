/*
 * Picks the list row template from each BackupParameterData's DataType, so group headers, backup
 * rows and the spacer row added after the backups each get their own template.
 */
namespace DriveWizard.UI.Fragment.ParameterManager
{
    using Xamarin.Forms;

    /// <summary>
    /// 各列のアイテムをテンプレートで表示出し分けするためのクラス
    /// </summary>
    public class BackupParameterTemplateSelector : DataTemplateSelector
    {
        /// <summary>グルーピング時のヘッダー部分</summary>
        public DataTemplate GroupHeaderTemplate { get; set; }

        /// <summary>コンテンツ部分</summary>
        public DataTemplate BackupParameterTemplate { get; set; }

        /// <summary>
        /// 余白部分
        /// </summary>
        public DataTemplate SpaceDataTemplate { get; set; }

        /// <summary>
        /// アイテムが追加された際にテンプレートを選択する
        /// </summary>
        /// <param name="item">追加されたアイテム</param>
        /// <param name="container">アイテムを表示するコンテナー</param>
        /// <returns>選択されたテンプレート</returns>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Items that are not BackupParameterData get no template.
            var backup = item as BackupParameterData;
            if (backup == null)
            {
                return null;
            }

            // Each row type maps to one template property. An unknown row type returns null, as
            // does a property that was never set.
            switch (backup.DataType)
            {
                case BackupParameterData.RowDataType.HeaderRow:
                    return this.GroupHeaderTemplate;

                case BackupParameterData.RowDataType.BackupRarameterRow:
                    return this.BackupParameterTemplate;

                case BackupParameterData.RowDataType.SpaceRow:
                    return this.SpaceDataTemplate;

                default:
                    return null;
            }
        }
    }
}
