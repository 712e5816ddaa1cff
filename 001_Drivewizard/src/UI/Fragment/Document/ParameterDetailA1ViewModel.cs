/*
 * Fills the detail rows for a parameter or a monitor entry in one fixed ten-slot order, and opens
 * a sub page when a tapped row has one. Both methods override hooks of the base view model.
 */
using System.Collections.Generic;
using DriveWizard.Extension;
using DriveWizard.Model.Document;
using DriveWizard.UI.Fragment.Document.Base;

namespace DriveWizard.UI.Fragment.Document
{
    public class ParameterDetailA1ViewModel : ParameterDetailViewModelBase
    {
        protected override void GetParameterDetailList(ParameterDetailData data)
        {
            // A null data returns before the clear, so the rows already shown stay in place.
            if (data == null)
            {
                return;
            }

            ParameterDetails.Clear();

            // IsParameter is tested first, so if both flags are set the parameter layout wins. If
            // neither is set, the list stays empty.
            if (IsParameter)
            {
                ParameterDetails.Add(CreateFunction(data));
                ParameterDetails.Add(CreateSettingRange(data));
                // Null holds slot three, where monitor mode puts units, so each kind of row keeps
                // the same index in both layouts.
                ParameterDetails.Add(null);
                ParameterDetails.Add(CreateDefaultValue(data));
                ParameterDetails.Add(CreateAddress(data));
                ParameterDetails.Add(CreateCategory(data));
                ParameterDetails.Add(CreateChangeOperation(data));
                ParameterDetails.Add(CreateControlMode(data));
                ParameterDetails.Add(CreateExpertMode(data));
                ParameterDetails.Add(CreateDivisionList(data));
                return;
            }

            if (IsMonitor)
            {
                ParameterDetails.Add(CreateFunction(data));
                ParameterDetails.Add(CreateSettingRange(data));
                ParameterDetails.Add(CreateUnits(data));
                ParameterDetails.Add(CreateDefaultValue(data));
                ParameterDetails.Add(CreateAddress(data));
                ParameterDetails.Add(CreateCategory(data));
                // Slots seven and eight hold change operation and control mode in parameter mode,
                // so they are left null here.
                ParameterDetails.Add(null);
                ParameterDetails.Add(null);
                ParameterDetails.Add(CreateExpertMode(data));
                ParameterDetails.Add(CreateDivisionList(data));
            }
        }

        protected override void ItemTappedAction(ParameterDetailSubData data)
        {
            // Tapping a row without a sub page does nothing.
            if (data.IsSubPage) 
            {
                GoNext("G3305", new Dictionary<string, object>
                {
                    {"InverterItem", InverterItem},
                    {"ParameterDetailSubData", data},
                });
            }
        }
    }
}
