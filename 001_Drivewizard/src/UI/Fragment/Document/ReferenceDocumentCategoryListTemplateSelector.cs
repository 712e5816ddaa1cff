/*
 * Chooses the list template for each document category item by its numeric document type,
 * returning one of the two templates set on its properties.
 */
using Xamarin.Forms;

namespace DriveWizard.UI.Fragment.Document
{
    public class ReferenceDocumentCategoryListTemplateSelector : DataTemplateSelector
    {
        public DataTemplate AlarmTemplate { get; set; }
        public DataTemplate ParameterTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            switch ((item as DocumentCategoryData).DocumentType)
            {
                // アラーム
                case 1:
                    return AlarmTemplate;
                // Types 2 and 4 share the parameter template.
                case 2:
                case 4:
                    return ParameterTemplate;
                default:
                    // Any other type gets no template.
                    return null;
            }
        }
    }
}
