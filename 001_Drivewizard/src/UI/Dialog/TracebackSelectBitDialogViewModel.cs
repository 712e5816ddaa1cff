/*
 * A dialog view model that lets the user pick a single bit out of eight, positions 0 to 7, and
 * returns the chosen BitData when OK is pressed. Initialize fills BitDatas from the param
 * dictionary, tapping an item makes it the only selected one, and the positive command closes the
 * dialog with the selected item. BitDatas starts empty, so Initialize has to run before taps or OK
 * mean anything.
 */
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Utils;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Dialog
{
    public class TracebackSelectBitDialogViewModel : DialogViewModelBase
    {
        public string SubTitle { get; set; }
        public ObservableCollection<BitData> BitDatas { get; set; }
        public DelegateCommand<object> ItemTappedCommand { get; set; }

        public TracebackSelectBitDialogViewModel()
        {
            SubTitle = ResourceUtil.GetString(Strings.dialog_title_select_target_bit);
            PositiveButtonText = ResourceUtil.GetString(Strings.dialog_button_ok);
            NegativeButtonText = ResourceUtil.GetString(Strings.dialog_button_cancel);

            BitDatas = new ObservableCollection<BitData>();

            // Tapping an unselected item sets its flag and clears every other item's flag, leaving
            // exactly one selected. Tapping the already selected item, or passing something that
            // is not a BitData, changes nothing, so a selection cannot be cleared by tapping.
            ItemTappedCommand = new DelegateCommand<object>((p) =>
            {
                var bitData = p as BitData;
                if (bitData != null && !bitData.IsBitValue)
                {
                    foreach (var item in BitDatas)
                    {
                        item.IsBitValue = (item.BitPosition == bitData.BitPosition);
                    }
                }
            });

            PositiveCommand = new DelegateCommand(() =>
            {
                // If Initialize marked several bits true and no tap followed, the lowest position
                // wins. For example, IsBit2 and IsBit5 both true returns bit 2.
                var bitData = BitDatas.FirstOrDefault(x => x.IsBitValue);
                if (bitData == null)
                {
                    // With no bit selected, the toast is shown and the dialog stays open.
                    ToastUtil.ShowToast(Strings.no_select_bit);
                    return;
                }

                CloseDialog(bitData);
            });
        }

        public override void Initialize(Dictionary<string, object> param)
        {
            // "Title" must be present, or the dictionary indexer throws KeyNotFoundException.
            Title = param["Title"].ToString();

            // The presence of "IsBitN" decides the constructor. When it is present,
            // "BitDescriptionN" must also exist or the indexer throws; when it is absent, BitData
            // gets only its position. Bits are added in order 0 to 7, so each item's list index
            // equals its BitPosition.
            var bitDataBit0 = param.ContainsKey("IsBit0")
                ? new BitData(0, param["BitDescription0"].ToString(), Convert.ToBoolean(param["IsBit0"]))
                : new BitData(0);
            BitDatas.Add(bitDataBit0);

            var bitDataBit1 = param.ContainsKey("IsBit1")
                ? new BitData(1, param["BitDescription1"].ToString(), Convert.ToBoolean(param["IsBit1"]))
                : new BitData(1);
            BitDatas.Add(bitDataBit1);

            var bitDataBit2 = param.ContainsKey("IsBit2")
                ? new BitData(2, param["BitDescription2"].ToString(), Convert.ToBoolean(param["IsBit2"]))
                : new BitData(2);
            BitDatas.Add(bitDataBit2);

            var bitDataBit3 = param.ContainsKey("IsBit3")
                ? new BitData(3, param["BitDescription3"].ToString(), Convert.ToBoolean(param["IsBit3"]))
                : new BitData(3);
            BitDatas.Add(bitDataBit3);

            var bitDataBit4 = param.ContainsKey("IsBit4")
                ? new BitData(4, param["BitDescription4"].ToString(), Convert.ToBoolean(param["IsBit4"]))
                : new BitData(4);
            BitDatas.Add(bitDataBit4);

            var bitDataBit5 = param.ContainsKey("IsBit5")
                ? new BitData(5, param["BitDescription5"].ToString(), Convert.ToBoolean(param["IsBit5"]))
                : new BitData(5);
            BitDatas.Add(bitDataBit5);

            var bitDataBit6 = param.ContainsKey("IsBit6")
                ? new BitData(6, param["BitDescription6"].ToString(), Convert.ToBoolean(param["IsBit6"]))
                : new BitData(6);
            BitDatas.Add(bitDataBit6);

            var bitDataBit7 = param.ContainsKey("IsBit7")
                ? new BitData(7, param["BitDescription7"].ToString(), Convert.ToBoolean(param["IsBit7"]))
                : new BitData(7);
            BitDatas.Add(bitDataBit7);
        }
    }
}
