/*
 * Fills the status sub list for one tapped status list entry and opens the status detail page when
 * a sub item is tapped. Each row is loaded through DocumentModel using the entry's document type,
 * the inverter key and the entry's Option. The keys copied into each row are the same keys that
 * the list page passes to AddReferenceDocumentHistory.
 */
using System.Collections.Generic;
using DriveWizard.Constants;
using DriveWizard.Extension;
using DriveWizard.Model.Basic;
using DriveWizard.Model.Document;
using DriveWizard.UI.Fragment.Document.Base;
using DriveWizard.Utils;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.Document
{
    /// <summary>
    /// View model of reference document sub list type list view.
    /// </summary>
    /// <seealso cref="DriveWizard.UI.Fragment.Document.Base.ReferenceDocumentSubListIndexViewModelBase" />
    public class StatusSubListIndexViewModel : ReferenceDocumentSubListIndexViewModelBase
    {
        /// <summary>
        /// Gets the reference document sub list.
        /// </summary>
        /// <param name="docListIndexData">The document list index data.</param>
        /// <param name="inverterItem">The inverter item.</param>
        protected override void GetReferenceDocumentSubList(DocumentListIndexData docListIndexData, InverterItem inverterItem)
        {
            using (var model = new DocumentModel())
            {
                // The lookup is keyed by document type, the inverter's SrgKey and the parent
                // entry's Option.
                var refenceDocData = model.GetReferenceDocumentSubList(
                    docListIndexData.DocumentType,
                    inverterItem.SrgKey,
                    docListIndexData.Option);

                // The list is cleared first so that a repeated load replaces the rows instead of
                // adding duplicates.
                DocumentDetails.Clear();
                foreach (var item in refenceDocData.ItemSubList)
                {
                    // Keeping the parent's DocumentType lets the sub list template selector choose
                    // StatusTemplate for States rows. Option and DocSubListManagerSrgKey both hold
                    // the row's own SrgKey. The parent's Option and SubOption become the list key
                    // and the version key.
                    var docubmentData = new DocumentSubListIndexData()
                    {
                        DocumentType = docListIndexData.DocumentType,
                        Text = item.ListName,
                        HtmlText = item.ListName.MakeHtmlText(),
                        AlarmNote = item.AlarmNote,
                        Option = item.SrgKey,
                        StringOption = item.ParameterNo,
                        InverterManagerSrgKey = inverterItem.SrgKey,
                        DocVersionManagerSrgKey = docListIndexData.SubOption,
                        DocListManagerSrgKey = docListIndexData.Option,
                        DocSubListManagerSrgKey = item.SrgKey
                    };
                    DocumentDetails.Add(docubmentData);
                }
            }
        }

        /// <summary>
        /// Reference document sub list item tapped action.
        /// </summary>
        /// <param name="data">Selected data.</param>
        protected override void ItemTappedAction(DocumentSubListIndexData data)
        {
            // The detail base reads these three keys. Text becomes the second header line, and the
            // row's Option drives its lookup. It returns early if the row or the inverter is
            // missing.
            using (var model = new DocumentModel())
            {
                // Proceed to next page(Status Detail).
                GoNext("G3403", new Dictionary<string, object>{
                    { BasicArgumentKeys.SubTitle, DocListIndexData.Text },
                    { DocumentArgumentKeys.DocumentSubListIndexData, data},
                    { BasicArgumentKeys.InverterItem, InverterItem } });
            }
        }
    }
}
