using Xamarin.Forms;

namespace DriveWizard.UI.Fragment.SmartOperator
{
    /// <summary>
    /// Templateを選択するクラス
    /// </summary>
    public class TracebackTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// 通常モニタリング画面表示用のデータテンプレート
        /// </summary>
        /// <value>The default row template.</value>
        public DataTemplate DefaultRowTemplate { get; set; }

        /// <summary>
        /// パラメータワークの表示テンプレート
        /// </summary>
        /// <value>The trace row template.</value>
        public DataTemplate TraceRowTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Every item that is not TraceData gets no template, so DefaultRowTemplate is never
            // returned here.
            if (!(item is TraceData))
            {
                return null;
            }

            return TraceRowTemplate;
        }
    }
}
