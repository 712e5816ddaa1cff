using Xamarin.Forms;

namespace DriveWizard.UI.Fragment.Document
{
    /// <summary>
    /// Template selection class of reference document type list.
    /// </summary>
    /// <seealso cref="Xamarin.Forms.DataTemplateSelector" />
    public class ReferenceDocumentSubListTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Gets or sets the parameter template.
        /// </summary>
        /// <value>
        /// The parameter template.
        /// </value>
        public DataTemplate ParameterTemplate { get; set; }

        /// <summary>
        /// Gets or sets the status template.
        /// </summary>
        /// <value>
        /// The status template.
        /// </value>
        public DataTemplate StatusTemplate { get; set; }

        /// <summary>
        /// Select dataTemplate.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="container">The container.</param>
        /// <returns>DataTemplate.</returns>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Uses "as", so a non-DocumentSubListIndexData item becomes null and the switch below
            // then throws a NullReferenceException; bind only DocumentSubListIndexData items to
            // this selector.
            var docSubListData = item as DocumentSubListIndexData;

            // Parameter and monitor rows share one template; any other document type gets no
            // template.
            switch (docSubListData.DocumentType)
            {
                case DriveWizard.Application.ApplicationDefine.DocumentType.Parameter:
                case DriveWizard.Application.ApplicationDefine.DocumentType.Monitor:
                    return ParameterTemplate;
                case DriveWizard.Application.ApplicationDefine.DocumentType.States:
                    return StatusTemplate;
                default:
                    return null;
            }
        }
    }
}
