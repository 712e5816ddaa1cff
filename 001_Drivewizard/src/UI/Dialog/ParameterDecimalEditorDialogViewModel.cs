/*
 * Implements the decimal keypad editor for a drive parameter on top of the shared parameter editor
 * dialog. Each tap arrives as a key label and is matched to its index in mKeyIdList, which are the
 * positions named by Key10Id. The matched key edits the displayed text SetValue, and the result is
 * then trimmed or reverted against the maximum digit count, decimal places and maximum value that
 * the base class computed. OK is enabled only while the text is at least the minimum and does not
 * end in a point; on OK the text becomes a signed integer parameter value returned through
 * CloseDialog. The first-input flag, set on opening and after MIN, MAX or DEFAULT, makes the next
 * digit replace the whole value.
 */
using System;
using System.Collections.Generic;
using DriveWizard.Component.Memobus.Utils;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Dialog
{
    /// <summary>
    /// Keypad editor whose PositiveAction stores the signed integer, where the base version stores
    /// the magnitude and keeps the sign only as a separate flag.
    /// </summary>
    public class ParameterDecimalEditorDialogViewModel : ParameterEditorDialogViewModel
    {
        /// <summary>
        /// Each member's value equals the index of its key label in the list built by
        /// MakeInputKeyInfo, so InputAction compares the loop index against these values;
        /// reordering either side breaks the mapping.
        /// </summary>
        public enum Key10Id
        {
            /// <summary>　0　</summary>
            Key0 = 00,

            /// <summary>　１　</summary>
            Key1 = 01,

            /// <summary>　２　</summary>
            Key2 = 02,

            /// <summary>　３　</summary>
            Key3 = 03,

            /// <summary>　４　</summary>
            Key4 = 04,

            /// <summary>　５　</summary>
            Key5 = 05,

            /// <summary>　６　</summary>
            Key6 = 06,

            /// <summary>　７　</summary>
            Key7 = 07,

            /// <summary>　８　</summary>
            Key8 = 08,

            /// <summary>　９　</summary>
            Key9 = 09,

            /// <summary>　小数点　</summary>
            KeyTen = 10,

            /// <summary>　マイナス　</summary>
            KeyMinus = 11,

            /// <summary>　削除　</summary>
            KeyDel = 12,

            /// <summary>　下限設定　</summary>
            KeyMin = 13,

            /// <summary>　初期値設定　</summary>
            KeyInit = 14,

            /// <summary>　上限設定　</summary>
            KeyMax = 15,
        }

        public ParameterDecimalEditorDialogViewModel() : base()
        {
            // Fills mKeyIdList, which InputAction searches; the base constructor has already bound
            // InputButtonCommand to InputAction.
            MakeInputKeyInfo();

        }

        /// <summary>
        /// テンキーボタンタップ時の処理
        /// </summary>
        /// <param name="inputValue">tap時、key入力ID</param>
        protected override void InputAction(string inputValue)
        {
            // Works on a copy of the displayed text and assigns SetValue only at the end, so the
            // checks after the loop can fall back to the previous text by assigning SetValue to
            // value.
            string value = SetValue;
            int StringMinLength = 0;
            for (int keyId = 0; keyId < mKeyIdList.Length; keyId++)
            {
                // A label not in the list matches no index, so value stays unchanged and only the
                // checks after the loop run.
                if (inputValue.Equals(mKeyIdList[keyId]))
                {
                    if (keyId == (int)Key10Id.KeyDel)
                    {
                        // Deleting the last character shows 0 instead of an empty string, and
                        // deleting down to a lone minus also resets to 0: "-5" becomes "0", while
                        // "12.3" becomes "12.".
                        if (value.Length == 1)
                        {
                            value = 0.ToString();
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(value))
                            {
                                value = value.Substring(0, value.Length - 1);
                                if (value.Equals("-"))
                                {
                                    value = 0.ToString();
                                }
                            }
                           
                        }

                        this.SetFirstInput(false);
                        break;
                    }
                    else if (keyId == (int)Key10Id.KeyMinus)
                    {
                        // Toggles a leading minus, e.g. "12" to "-12" and back; only a sign at
                        // position 0 is removed.
                        if (value.IndexOf("-") == 0)
                        {
                            value = value.Substring(1);
                        }
                        else
                        {
                            value = "-" + value;

                        }

                        // Both paths leave the first-input flag cleared, so a digit typed after a
                        // sign change is appended instead of replacing the signed text.
                        if (!this.GetFirstInput())
                        {
                            break;
                        }

                        this.SetFirstInput(false);
                        break;
                    }
                    else if (keyId == (int)Key10Id.KeyMin)
                    {
                        this.SetFirstInput(true);
                        // Loads the bound through MemobusUtils.CorrectDigitValue with the
                        // parameter's decimal point and returns early, skipping the length and
                        // range checks below; the first-input flag makes the next digit start a
                        // fresh value.
                        value = MemobusUtils.CorrectDigitValue(this.mData.GetValueMin().ToString(), this.mData.GetDecimalPoint());
                        SetValue = value;
                        IsEnabledDecimalPointButton = value.IndexOf(".") <= 0;
                        IsEnabledPositiveButton = true;
                        return;
                    }
                    else if (keyId == (int)Key10Id.KeyMax)
                    {
                        this.SetFirstInput(true);
                        value = MemobusUtils.CorrectDigitValue(this.mData.GetValueMax().ToString(), this.mData.GetDecimalPoint());
                        SetValue = value;
                        // Unlike MIN and DEFAULT, MAX always disables the decimal-point key.
                        IsEnabledDecimalPointButton = false;
                        IsEnabledPositiveButton = true;
                        return;
                    }
                    else if (keyId == (int)Key10Id.KeyInit)
                    {
                        this.SetFirstInput(true);
                        value = MemobusUtils.CorrectDigitValue(this.mData.GetValueInit().ToString(), this.mData.GetDecimalPoint());
                        SetValue = value;
                        IsEnabledDecimalPointButton = value.IndexOf(".") <= 0;
                        IsEnabledPositiveButton = true;
                        return;
                    }
                    else if (keyId == (int)Key10Id.KeyTen)
                    {
                        // StringMinLength is 0, so this compares against -1 and holds for every
                        // string; a point is appended only when the text has none, and empty text
                        // becomes "0.".
                        if (value.Length != StringMinLength - 1)
                        {
                            if (!string.IsNullOrEmpty(SetValue))
                            {
                                if (SetValue.IndexOf('.') < 0)
                                {
                                    value = value + ".";
                                }
                            }
                            else
                            {
                                value = "0.";
                            }
                        }

                        this.SetFirstInput(false);
                        break;
                    }
                    else if (keyId >= (int)Key10Id.Key0)
                    { 
                        // Leading zeros are replaced: "0" plus 5 gives "5", "-0" plus 5 gives
                        // "-5", and otherwise the digit is appended, e.g. "12" plus 5 gives "125".
                        var flag = SetValue.Equals("0");
                        if (flag)
                        {
                            value = keyId.ToString();
                        }
                        else if (SetValue.Equals("-0"))
                        {
                            value = "-" + keyId.ToString();
                        }
                        else
                        {
                            value = value + keyId;
                        }

                        // On the first digit after opening or after MIN, MAX or DEFAULT, the whole
                        // text, sign included, is replaced by the digit alone: "-12" then 3 gives
                        // "3".
                        if (!this.GetFirstInput())
                        {
                            break;
                        }

                        value = keyId.ToString();
                        this.SetFirstInput(false);
                        break;
                    }
                    else
                    {
                        break;
                    }
                }
            }

            // IndexOf gives -1 when there is no point, so the point key stays enabled only while
            // the text has none, or has one at position 0.
            IsEnabledDecimalPointButton = value.IndexOf(".") <= 0;

            if (!string.IsNullOrEmpty(value)
                && Array.IndexOf(mKeyIdList, inputValue) != (int)Key10Id.KeyMin
                && Array.IndexOf(mKeyIdList, inputValue) != (int)Key10Id.KeyInit
                && Array.IndexOf(mKeyIdList, inputValue) != (int)Key10Id.KeyMax)
            {
                // GetPrecision counts the point, so length equals the digit count for text with a
                // point and one less for integers. With a maximum of 655.35 (mMaxDigit 6, two
                // places), "655.351" gives length 6 and scale 3, so the first branch cuts it back
                // to "655.35".
                var length = this.GetPrecision(value) - 1;
                var numOfDecimalPlaces = this.GetScale(value);
                if (this.mMaxDigit <= length && mNumOfDecimalPlaces < numOfDecimalPlaces)
                {
                    value = value.Substring(0, value.Length - 1);
                }
                else if (this.mMaxDigit <= length && this.mNumOfDecimalPlaces == 0)
                {
                    // With a maximum of 100 and no decimal places (mMaxDigit 3), "1000" has length
                    // 3 and is cut to "100"; "200" has length 2, passes here and is reverted by
                    // the maximum check below.
                    value = value.Substring(0, value.Length - 1);
                }
                else if (length == 1 && mNumOfDecimalPlaces < numOfDecimalPlaces)
                {
                    value = value.Substring(0, value.Length - 1);
                }
                else if ("00".Equals(value))
                {
                    value = value.Substring(0, value.Length - 1);
                }
                else if(value.Length == StringMinLength && Array.IndexOf(mKeyIdList, inputValue) == (int)Key10Id.KeyTen)
                {
                    value = value.Substring(0, value.Length - 1);
                }
                else if (mNumOfDecimalPlaces < this.GetScale(value))
                {
                    value = SetValue;
                }
                else if (mMaxValue.CompareTo(ConvertStringToDecimal(value)) == -1)
                {
                    value = SetValue;
                }

            }

            // ConvertStringToDecimal saturates to decimal.MinValue or MaxValue on unparseable
            // text. Text below the minimum or ending in a point keeps OK disabled, but it is still
            // shown so the user can keep typing.
            if (mMinValue.CompareTo(ConvertStringToDecimal(value)) > 0)
            {
                IsEnabledPositiveButton = false;
            }
            else if(value.EndsWith("."))
            {
                IsEnabledPositiveButton = false;
            }
            else
            {
                IsEnabledPositiveButton = true;
            }

            SetValue = value;
        }

        protected override void PositiveAction()
        {
            var newSetValue = SetValue;
            // Converts from the display format, then passes through
            // MemobusUtils.BackCollectDigitValue with the parameter's decimal point to get the
            // integer text that is compared with the stored value.
            newSetValue = ConvertValueToDecimal(newSetValue);
            newSetValue = MemobusUtils.BackCollectDigitValue(newSetValue, this.mData.GetDecimalPoint());
            int parameterInputValue = Convert.ToInt32(newSetValue);
            // Password parameters and dialogs opened with ShoildValueChange false skip this check;
            // otherwise an unchanged value shows a toast and leaves the dialog open.
            if (!isPassword && ShoildValueChange && parameterInputValue == this.mData.GetParameterValue())
            {
                DriveWizard.Utils.ToastUtil.ShowToast(DriveWizard.Application.ResourceDefine.Strings.toast_error_parameter_not_chenged);
                return;
            }

            var dic = new Dictionary<string, object>();

            // Stores the signed integer itself, unlike the base PositiveAction, which stores the
            // magnitude; the minus flag below is still taken from the displayed text.
            var number = int.Parse(newSetValue);

            mData.SetParameterValue(number);

            var isMinusSign = false;
            if (0 <= SetValue.IndexOf('-'))
            {
                isMinusSign = true;
            }

            mData.SetIsMinusSign(isMinusSign);
            // In favourite mode the edited fields are first copied back into the saved favourite
            // object; mData is returned under KeyRetParameterData in both cases.
            if (mSaveFavoriteData != null)
            {
                this.ConvertFavoriteParameterData(mData);
                dic.Add(KeyRetParameterData, mData);
            }
            else
            {
                dic.Add(KeyRetParameterData, mData);
            }

            this.CloseDialog(dic);
        }

        /// <summary>
        /// テンキーのID定義リスト作成
        /// </summary>
        private void MakeInputKeyInfo()
        {
            // InputAction matches its argument against these labels, and each label's position is
            // its Key10Id value.
            var keyList = new List<string>
            {
                "0", "1", "2", "3", "4", "5", "6", "7", "8", "9",
                ".", "-/+", "X", "MIN", "DEFAULT", "MAX",
            };
            mKeyIdList = keyList.ToArray();
        }

    }
}
