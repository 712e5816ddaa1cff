/*
 * Builds the nine-slot detail rows for a parameter or monitor entry, and defines a sub-row type
 * whose link icon depends on whether it has sub-page text. The base class supplies the
 * ParameterDetails collection and the IsParameter and IsMonitor flags that decide which slots are
 * filled.
 */
using System.Collections.Generic;
using DriveWizard.Model.Basic;
using DriveWizard.Model.Document;
using DriveWizard.UI.Fragment.Document.Base;
using Xamarin.Forms;

namespace DriveWizard.UI.Fragment.Document
{
    public class ParameterDetailBViewModel : ParameterDetailViewModelBase
    {
        #region ## Methods ##

        protected override void GetParameterDetailList(ParameterDetailData data)
        {
            // A null argument returns before the clear, so the rows from the previous call stay in
            // place.
            if (data == null)
            {
                return;
            }

            // If neither IsParameter nor IsMonitor is set, the list stays empty after this clear.
            ParameterDetails.Clear();

            if (IsParameter)
            {
                ParameterDetails.Add(CreateFunction(data));
                ParameterDetails.Add(CreateSettingRange(data));
                // Both branches add exactly nine entries. Null stands in for a slot that this kind
                // has no value for: a parameter has no units, which the monitor branch puts third.
                ParameterDetails.Add(null);
                ParameterDetails.Add(CreateDefaultValue(data));
                ParameterDetails.Add(CreateAddress(data));
                ParameterDetails.Add(CreateCategory(data));
                ParameterDetails.Add(CreateChangeOperation(data));
                ParameterDetails.Add(CreateControlMode(data));
                ParameterDetails.Add(CreateExpertMode(data));
            }
            else if (IsMonitor)
            {
                ParameterDetails.Add(CreateFunction(data));
                ParameterDetails.Add(CreateSettingRange(data));
                ParameterDetails.Add(CreateUnits(data));
                ParameterDetails.Add(CreateDefaultValue(data));
                ParameterDetails.Add(CreateAddress(data));
                ParameterDetails.Add(CreateCategory(data));
                // Monitors have no change-operation or control-mode slot, so these two nulls keep
                // expert mode ninth, as in the parameter branch.
                ParameterDetails.Add(null); // empty data
                ParameterDetails.Add(null); // empty data
                ParameterDetails.Add(CreateExpertMode(data));
            }
        }

        protected override void ItemTappedAction(ParameterDetailSubData data)
        {
        }

        #endregion
    }

    public class ParameterDetailSubData
    {
        #region ## Properties ##

        public string SubPageTitle { get; set; }

        public string SubPageInfo { get; set; }

        public bool IsSubPage
        {
            get
            {
                return !string.IsNullOrWhiteSpace(SubPageInfo);
            }
        }

        public string LinkImage
        {
            get
            {
                // A SubPageInfo of only spaces counts as blank, so IsSubPage is false and an empty
                // string is returned instead of the icon name.
                return !IsSubPage ? string.Empty : "ic_list_linkw.png";
            }
        }

        public List<ParameterDetailDivisionItem> DivisionList
        {
            get;
            set;
        } = new List<ParameterDetailDivisionItem>();

        #endregion
    }
}
