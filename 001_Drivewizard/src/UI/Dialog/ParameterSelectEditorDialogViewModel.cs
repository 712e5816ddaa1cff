/*
 * Lets the user pick one option for a parameter from a list and returns the picked item when the
 * dialog closes. Initialize fills the list and records which item was selected at that moment. The
 * tap command selects the tapped item and deselects another one. OK may refuse to close when the
 * pick's value equals the recorded one, and Cancel closes with null.
 */
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Utils;
using Prism.Commands;
using Prism.Services;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Dialog
{
    public class ParameterSelectEditorDialogViewModel : DialogViewModelBase
    {
        /// <summary>
        /// Key in the Initialize dictionary whose bool turns the unchanged-value check on or off;
        /// if the key is absent, the check is on.
        /// </summary>
        public const string KeyShoildValueChange = "key_should_value_change";

        public string ParameterNo { get; set; }

        public string ParameterName { get; set; }

        public ObservableCollection<ParameterSelectData> ParameterSelectDatas { get; set; }

        /// <summary>
        /// Item selected when Initialize ran, or null; OK compares its value with the current pick.
        /// </summary>
        private ParameterSelectData mOldData;
        private bool isCheckCangeValue;

        public DelegateCommand<object> ItemTappedCommand { get; set; }

        public ParameterSelectEditorDialogViewModel()
        {
            PositiveButtonText = ResourceUtil.GetString(Strings.dialog_button_ok);
            NegativeButtonText = ResourceUtil.GetString(Strings.dialog_button_cancel);
            ParameterSelectDatas = new ObservableCollection<ParameterSelectData>();
            ItemTappedCommand = new DelegateCommand<object>((p) =>
            {
                // Taps whose argument or item is of another type give null and are ignored.
                var data = (p as ItemTappedEventArgs)?.Item as ParameterSelectData;
                // Tapping an item that is already selected does nothing, so a tap never leaves the
                // list with nothing selected.
                if (null != data && !data.IsSelected)
                {
                    data.IsSelected = !data.IsSelected;
                    //NOTE　選択した項目以外が選択されていたら解除することで常に選択したデータではなくなるようにする
                    var data2 = ParameterSelectDatas.FirstOrDefault((x) => x.ParameterData.GetValue() != data.ParameterData.GetValue()
                        && x.IsSelected);
                    if (null != data2)
                    {
                        data2.IsSelected = false;
                    }
                }
            });
            PositiveCommand = new DelegateCommand(() =>
            {
                var data = ParameterSelectDatas.FirstOrDefault((x) => x.IsSelected);
                if (isCheckCangeValue)
                {
                    // Values are compared, not selection flags. If value A was selected at open
                    // and the user picks B, the dialog closes with B's item. If nothing was
                    // selected at open and nothing is now, both sides are null and the toast
                    // shows.
                    if (mOldData?.ParameterData.GetValue() == data?.ParameterData.GetValue())
                    {
                        ToastUtil.ShowToast(Strings.toast_error_parameter_not_chenged);
                    }
                    else
                    {
                        CloseDialog(data);
                    }
                }
                else
                {
                    // With the check off, OK closes with null when nothing is selected.
                    CloseDialog(data);
                }
            });
            NegativeCommand = new DelegateCommand(() =>
            {
                CloseDialog(null);
            });
        }

        public override void Initialize(Dictionary<string, object> param)
        {
            // If any of the three keys is missing, nothing loads and the check flag stays false.
            if (param.ContainsKey("ParameterNo") &&
                param.ContainsKey("ParameterTitle") &&
                param.ContainsKey("ParameterSelectDatas"))
            {
                ParameterNo = param["ParameterNo"].ToString();
                ParameterName = param["ParameterTitle"].ToString();
                // The value must be a List<ParameterSelectData>; otherwise the as-cast gives null
                // and the loop throws.
                foreach (var data in param["ParameterSelectDatas"] as List<ParameterSelectData>)
                {
                    ParameterSelectDatas.Add(data);
                }
                if(param.ContainsKey(KeyShoildValueChange))
                {
                    isCheckCangeValue = (bool)param[KeyShoildValueChange];
                }
                else
                {
                    isCheckCangeValue = true;
                }
                // This runs after the list is filled, so it reflects the IsSelected flags as
                // passed in.
                mOldData = ParameterSelectDatas.FirstOrDefault((x) => x.IsSelected);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                mOldData = null;
                ParameterSelectDatas.Clear();
                ParameterSelectDatas = null;
                ItemTappedCommand = null;
            }
            base.Dispose(disposing);
        }
    }
}
