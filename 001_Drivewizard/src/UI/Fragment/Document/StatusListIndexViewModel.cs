/*
 * Builds the status document list by reusing the general reference-document list view model for
 * documents of type States. Initialize checks the incoming arguments, then hands the base class
 * only the inverter and a category of that type, and finally sets the header title. A tapped entry
 * is written to the reference history before the app moves to the next page.
 */
using DriveWizard.Constants;
using DriveWizard.Model.Basic;
using DriveWizard.Model.Document;
using DriveWizard.UI.Control;
using DriveWizard.UI.Fragment.Basic;
using DriveWizard.UI.Fragment.Document.Base;
using DriveWizard.Utils;
using System.Collections.Generic;
using Xamarin.Forms;
using Ixbeza.Xamarin.Framework.Base;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.DependencyServices;
using Plugin.Connectivity;
using Prism.Commands;
using DriveWizard.UI.Fragment.Header;

namespace DriveWizard.UI.Fragment.Document
{
    /// <summary>
    /// View model of status type list view.
    /// </summary>
    /// <seealso cref="DriveWizard.UI.Fragment.Document.Base.ReferenceDocumentListIndexViewModelBase" />
    public class StatusListIndexViewModel : ReferenceDocumentListIndexViewModelBase
    {
        /// <summary>
        /// Initializes the specified arguments.
        /// </summary>
        /// <param name="param">The parameter.</param>
        public override void Initialize(Dictionary<string, object> param)
        {
            // Both the menu item and the inverter are required; if either is missing or of the
            // wrong type, nothing below runs.
            var menuItem = param.ContainsKey(BasicArgumentKeys.BasicIndexMenuItem) ? param[BasicArgumentKeys.BasicIndexMenuItem] as BasicIndexMenuItem : null;
            var inverterItem = param.ContainsKey(BasicArgumentKeys.InverterItem) ? param[BasicArgumentKeys.InverterItem] as InverterItem : null;
            if (menuItem == null || inverterItem == null)
            {
                return;
            }

            // The caller's dictionary is emptied and refilled, so the base receives only the
            // inverter and a category whose DocumentType is States. The menu item is left out
            // because it is used here only for the title.
            param.Clear();
            param.Add(BasicArgumentKeys.InverterItem, inverterItem);
            param.Add(DocumentArgumentKeys.DocumentCategoryData, new DocumentCategoryData() { DocumentType = DriveWizard.Application.ApplicationDefine.DocumentType.States });

            base.Initialize(param);

            // This runs after the base call, so this title replaces any title the base wrote.
            // Example: Title "T", Performance "P", menu text "M" gives "T(P)\nM". An empty
            // Performance still leaves "()".
            HeaderStyle.Title = string.Format(inverterItem.Title + "(" + inverterItem.Performance + ")" + "\n" + menuItem.Text);
        }

        /// <summary>
        /// Reference document list item tapped action.
        /// </summary>
        /// <param name="docListIndexData">The document list index data.</param>
        protected override void ItemTappedAction(DocumentListIndexData docListIndexData)
        {
            using (var model = new DocumentModel())
            {
                // The history entry is recorded with the entry's three keys and 0 as the last
                // argument, before navigation, so it is written even if the next page fails to
                // load.
                model.AddReferenceDocumentHistory(
                    docListIndexData.InverterManagerSrgKey, docListIndexData.DocVersionManagerSrgKey, docListIndexData.DocListManagerSrgKey, 0);

                // Proceed to next page(Status sub list).
                GoNext("G3402", new Dictionary<string, object>{
                    { BasicArgumentKeys.InverterItem, InverterItem },
                    { DocumentArgumentKeys.DocumentListIndexData, docListIndexData} });
            }
        }
    }
}
