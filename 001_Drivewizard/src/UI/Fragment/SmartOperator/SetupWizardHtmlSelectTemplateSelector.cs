/*
 * Chooses the list-row template for setup-wizard entries. Html-type entries get
 * HtmlSelectTemplate, any other type gets EmptyDataTemplate, and objects that are not
 * SetupWizrdHtmlData get null.
 */
using static DriveWizard.Application.ResourceDefine;
using Xamarin.Forms;

namespace DriveWizard.UI.Fragment.SmartOperator
{
    public class SetupWizardHtmlSelectTemplateSelector : DataTemplateSelector
    {

        public DataTemplate HtmlSelectTemplate { get; set; }

        public DataTemplate EmptyDataTemplate { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if ((item is SetupWizrdHtmlData) == false) { return null; }
            SetupWizrdHtmlData data = (SetupWizrdHtmlData)item;

            // Only Html is matched here, so the Empty placeholder row that the view model adds
            // falls to EmptyDataTemplate.
            if (data.DataType == SetupWizrdHtmlData.HtmlDataType.Html)
            {
                return HtmlSelectTemplate;
            }
            else
            {
                return EmptyDataTemplate;
            }

        }

    }
}
