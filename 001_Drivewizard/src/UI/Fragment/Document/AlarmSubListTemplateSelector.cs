/*
 * Chooses the Xamarin.Forms row template for an alarm sub-list entry from its DataType. 0 is a
 * header, 1 an alarm row, 2 a countermeasure header and 3 a countermeasure row.
 */
namespace DriveWizard.UI.Fragment.Document
{
    using Xamarin.Forms;
    /// <summary>
    /// Alarmサブ一覧用テンプレートセレクタ
    /// </summary>
    public class AlarmSubListTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// ヘッダー用テンプレート
        /// </summary>
        public DataTemplate AlarmHeaderTemplate { get; set; }
        /// <summary>
        /// アラーム用テンプレート
        /// </summary>
        public DataTemplate AlarmTemplate { get; set; }
        /// <summary>
        /// アラーム対策ヘッダー用テンプレート
        /// </summary>
        public DataTemplate AlarmNoteHeaderTemplate { get; set; }
        /// <summary>
        /// アラーム対策用テンプレート
        /// </summary>
        public DataTemplate AlarmNoteTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            DataTemplate selectedTemplate;
            // The item must be a DocumentSubListIndexData. Any other type makes the as-cast yield
            // null, and reading DataType then throws.
            switch ((item as DocumentSubListIndexData).DataType)
            {
                case 0:
                    selectedTemplate = this.AlarmHeaderTemplate;
                    break;
                case 1:
                    selectedTemplate = this.AlarmTemplate;
                    break;
                case 2:
                    selectedTemplate = this.AlarmNoteHeaderTemplate;
                    break;
                case 3:
                    selectedTemplate = this.AlarmNoteTemplate;
                    break;
                // Any other DataType, e.g. 4, yields no template. A case also yields null if its
                // template property was never assigned.
                default:
                    selectedTemplate = null;
                    break;
            }
            return selectedTemplate;
        }
    }
}
