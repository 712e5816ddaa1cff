/*
 * Sets up and confirms a numeric dialog for a traceback trigger level. Initialize takes the line
 * data from the parameters, derives its upper and lower bounds from the digit count, seeds the
 * value from the optional "TriggerLevel" entry and then hands off to the base class.
 * PositiveAction converts the entered text, rejects an unchanged value with a toast, writes the
 * value and its sign into mData and closes the dialog with it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DriveWizard.Utils;
using DriveWizard.Utils.DataItem;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Component.Memobus.Utils;

namespace DriveWizard.UI.Dialog
{
    public class TracebackTriggerLevelDialogViewModel : ParameterDecimalEditorDialogViewModel
    {
        /// <summary>
        /// 数値ダイアログ mData情報から設定値を生成し、baseメソッドを呼びます。
        /// </summary>
        /// <param name="param">パラメータ</param>
        public override void Initialize(Dictionary<string, object> param)
        {
            ParameterLineData data = (param != null && param.ContainsKey(KeyDataOrder)) ? param[KeyDataOrder] as ParameterLineData : null;
            if (data == null)
            {
                // Without line data the base Initialize is not called, so the base dialog stays
                // uninitialised.
                return;
            }

            // The bound is made by GetMaxValue and passed through BackCollectDigitValue with 0
            // before parsing.
            int maxValue = int.Parse(MemobusUtils.BackCollectDigitValue(GetMaxValue(data).ToString(), 0));
            data.SetValueMax(maxValue);
            int minValue = int.Parse(MemobusUtils.BackCollectDigitValue(GetMinValue(data).ToString(), 0));
            data.SetValueMin(minValue);

            // The value must be a boxed int, or the cast throws; a missing key seeds 0.
            int sendVoltage = param.ContainsKey("TriggerLevel") ? (int)param["TriggerLevel"] : 0;
            data.SetParameterValue(sendVoltage);

            base.Initialize(param);
        }

        /// <summary>
        /// 通信用DataItemにデータを積みます
        /// </summary>
        protected override void PositiveAction()
        {
            //「設定値」を一時保存
            string tempSetValue = SetValue;
            tempSetValue = ConvertValueToDecimal(tempSetValue);

            tempSetValue = MemobusUtils.BackCollectDigitValue(tempSetValue, mData.GetDecimalPoint());

            Int32 itemValue = Convert.ToInt32(tempSetValue);
            // 設定値が変更されていない
            if (!isPassword && ShoildValueChange && itemValue == mData.GetParameterValue())
            {
                ToastUtil.ShowToast(Strings.toast_error_parameter_not_chenged);
                return;
            }

            // ダイアログの戻り値
            Dictionary<string, object> valueSet = new Dictionary<string, object>();

            int valueInt = int.Parse(tempSetValue);

            mData.SetParameterValue(valueInt);

            bool isMinus = false;
            // The sign comes from the raw entered text, not from the converted value.
            if (0 <= SetValue.IndexOf('-'))
            {
                isMinus = true;
            }
            mData.SetIsMinusSign(isMinus);

            // パラメータのデータリストを設定
            valueSet.Add(KeyRetParameterData, mData);

            // ダイアログを閉じる
            CloseDialog(valueSet);
        }

        /// <summary>
        /// The maximum is a run of nines, one per digit: 4 digits give 9999, and 0 digits give 0.
        /// </summary>
        private int GetMaxValue(ParameterLineData data)
        {
            int maxValue = 0;
            int intLengthDigit = data.GetNumberOfDigits();
            StringBuilder sbSetValueMax = new StringBuilder();
            for (int i = 0; i < intLengthDigit; i++)
            {
                sbSetValueMax.Append("9");
            }

            if (0 < sbSetValueMax.Length)
            {
                maxValue = int.Parse(sbSetValueMax.ToString());
            }

            return maxValue;
        }

        /// <summary>
        /// The lower bound is the negated run of nines (4 digits give -9999) only when the data has
        /// a minus sign; otherwise it is 0.
        /// </summary>
        private int GetMinValue(ParameterLineData data)
        {
            int minValue = 0;
            int intLengthDigit = data.GetNumberOfDigits();
            if (data.IsMinusSign())
            {
                StringBuilder sbSetValueMax = new StringBuilder();
                for (int i = 0; i < intLengthDigit; i++)
                {
                    sbSetValueMax.Append("9");
                }

                if (0 < sbSetValueMax.Length)
                {
                    minValue = int.Parse(sbSetValueMax.ToString());
                    minValue *= -1;
                }
            }

            return minValue;
        }
    }
}
