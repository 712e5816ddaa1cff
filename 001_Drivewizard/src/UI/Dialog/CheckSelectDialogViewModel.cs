/*
 * The constructor fixes the button texts and both commands. Initialize then builds a new
 * RadioButtonGroup from the parameter dictionary. OkCommand, IsConnectionEnable and the four
 * visibility flags all read that group, and Dispose releases it. A null dictionary or missing keys
 * give empty text and no choices, not an exception.
 */
using DriveWizard.UI.Control;
using DriveWizard.Utils;
using Prism.Commands;
using System;
using System.Collections.Generic;
using Ixbeza.Xamarin.Framework.Base;
using static DriveWizard.Application.ResourceDefine;

namespace DriveWizard.UI.Dialog
{
    /// <summary>
    /// 選択ポップアップダイアログModelクラス
    /// Shows "Title", "Message" and up to four choices from "SelectItem" (text -> id, in order);
    /// OK closes with the chosen id, cancel with null.
    /// </summary>
    public class CheckSelectDialogViewModel : DialogViewModelBase
    {
        public string Message { get; set; }

        public string OkButtonText { get; set; }

        public RadioButtonGroup RadioButtonGroup { get; set; }

        public DelegateCommand OkCommand { get; set; }

        /// <summary>
        /// OKは選択項目がある場合のみ押下可
        /// </summary>
        public bool IsConnectionEnable
        {
            // False before Initialize has run or after Dispose, when the group is null, and false
            // when the group has no selected item.
            get { return RadioButtonGroup?.GetSelectedItem() != null; }
        }

        private bool check1Visible;
        public bool Check1Visible
        {
            get { return this.check1Visible; }
            set { this.SetProperty(ref this.check1Visible, value); }
        }

        private bool check2Visible;
        public bool Check2Visible
        {
            get { return this.check2Visible; }
            set { this.SetProperty(ref this.check2Visible, value); }
        }

        private bool check3Visible;
        public bool Check3Visible
        {
            get { return this.check3Visible; }
            set { this.SetProperty(ref this.check3Visible, value); }
        }

        private bool check4Visible;
        public bool Check4Visible
        {
            get { return this.check4Visible; }
            set { this.SetProperty(ref this.check4Visible, value); }
        }

        public CheckSelectDialogViewModel() : base()
        {
            OkButtonText = ResourceUtil.GetString(Strings.dialog_button_ok);
            NegativeButtonText = ResourceUtil.GetString(Strings.dialog_button_cancel);

            OkCommand = new DelegateCommand(() =>
            {
                // The selection is read when the button is pressed. With nothing selected, the
                // press does nothing and the dialog stays open.
                var item = RadioButtonGroup?.GetSelectedItem();
                if (item != null)
                {
                    CloseDialog(item.Id);
                }
            });

            NegativeCommand = new DelegateCommand(() =>
            {
                CloseDialog(null);
            });
        }

        public override void Initialize(Dictionary<string, object> param)
        {
            // A missing key or a null dictionary gives string.Empty; a key present with a null
            // value gives null through ?.ToString().
            Title = param != null && param.ContainsKey("Title") ? param["Title"]?.ToString() : string.Empty;
            Message = param != null && param.ContainsKey("Message") ? param["Message"]?.ToString() : string.Empty;

            // 選択項目は表示順に並べ、先頭を選択状態とする
            RadioButtonGroup = new RadioButtonGroup();
            // The value must be exactly a Dictionary<String, Int32>. Any other type, such as
            // Dictionary<string, long>, fails the as-cast and leaves the group empty.
            var selectItem = param != null && param.ContainsKey("SelectItem") ? param["SelectItem"] as Dictionary<String, Int32> : null;
            if (selectItem != null)
            {
                foreach (var item in selectItem)
                {
                    // The value (the id) and the key (the display text) are passed in that order.
                    // The last argument is true only while nothing is selected yet, so only the
                    // first entry starts selected; for {"A":3,"B":5}, id 3 is selected.
                    RadioButtonGroup.Add(item.Value, item.Key, RadioButtonGroup.GetSelectedItem() == null);
                }
            }

            // Only positions 0 to 3 are checked, so a fifth or later choice gets no visibility
            // flag of its own.
            Check1Visible = RadioButtonGroup[0] != null;
            Check2Visible = RadioButtonGroup[1] != null;
            Check3Visible = RadioButtonGroup[2] != null;
            Check4Visible = RadioButtonGroup[3] != null;
        }

        protected override void Dispose(bool disposing)
        {
            // リソースの破棄
            if (disposing)
            {
                // The reference is cleared after disposing, so IsConnectionEnable then returns
                // false and OkCommand cannot reach the old group.
                RadioButtonGroup?.Dispose();
                RadioButtonGroup = null;

                OkCommand = null;
            }
            base.Dispose(disposing);
        }
    }
}
