using DriveWizard.UI.Fragment.Document.Base;

namespace DriveWizard.UI.Fragment.Document
{
    /// <summary>
    /// View model of status detail view.
    /// </summary>
    /// <seealso cref="DriveWizard.UI.Fragment.Document.Base.ReferenceDocumentDetailViewModelBase" />
    public class StatusDetailViewModel : ReferenceDocumentDetailViewModelBase
    {
            /// <summary>
        /// Initializes a new instance of the <see cref="StatusDetailViewModel"/> class.
        /// </summary>
        public StatusDetailViewModel()
        {
        }
    }
}
