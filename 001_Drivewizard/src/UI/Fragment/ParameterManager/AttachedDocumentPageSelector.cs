/*
 * Template selector that ignores the item and container and always returns the one Template it was
 * given.
 */
using Xamarin.Forms;

namespace DriveWizard.UI.Fragment.ParameterManager
{
    public class AttachedDocumentPageSelector : DataTemplateSelector
    {
        public DataTemplate Template { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            return Template;
        }
    }
}
