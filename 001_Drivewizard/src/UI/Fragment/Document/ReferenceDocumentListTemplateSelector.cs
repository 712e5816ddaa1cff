/*
 * Picks the data template for each entry of a reference-document list from the entry's document
 * type, using three templates set on the selector.
 */
using Xamarin.Forms;

namespace DriveWizard.UI.Fragment.Document {
    public class ReferenceDocumentListTemplateSelector: DataTemplateSelector {
        public DataTemplate AlarmTemplate { get; set; }

        public DataTemplate ParameterTemplate { get; set; }

        public DataTemplate StatusTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container) {
            // Each item must be a DocumentListIndexData, and its DocumentType alone decides the
            // template.
            switch ((item as DocumentListIndexData).DocumentType) {
                case DriveWizard.Application.ApplicationDefine.DocumentType.Alarm:
                    return AlarmTemplate;
                case DriveWizard.Application.ApplicationDefine.DocumentType.Parameter:
                // Monitor entries fall through to share the parameter layout.
                case DriveWizard.Application.ApplicationDefine.DocumentType.Monitor:
                    return ParameterTemplate;
                case DriveWizard.Application.ApplicationDefine.DocumentType.States:
                    return StatusTemplate;
                // Any other document type gets no template.
                default:
                    return null;
            }
        }
    }
}
