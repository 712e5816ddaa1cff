/*
 * Drives a hexadecimal keypad for editing a parameter value. The constructor builds the key-label
 * table, and each key press goes through InputAction. InputAction parses the shown hex SetValue
 * into a decimal string so it can be compared with mMinValue and mMaxValue, edits it, and writes
 * it back as uppercase hex. Digit keys append a hex digit and X drops the last one. MIN, DEFAULT
 * and MAX load the parameter's limits or initial value and set a first-input flag, so the next
 * digit replaces the value rather than extending it.
 */
using DriveWizard.Component.Memobus.Utils;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using static DriveWizard.UI.Dialog.ParameterHexadecimalEditorDialogViewModel;

namespace DriveWizard.UI.Dialog
{

    public class ParameterHexadecimalEditorDialogViewModel : ParameterEditorDialogViewModel
    {

        /// <summary>
        /// Each member's numeric value is the index of its label in mKeyIdList, so this order and
        /// the order in MakeInputKeyInfo must stay the same.
        /// </summary>
        public enum Key16Id
        {
            Key0, Key1, Key2, Key3, Key4,
            Key5, Key6, Key7, Key8, Key9,
            KeyA, KeyB, KeyC, KeyD, KeyE,
            KeyF, KeyDel, KeyMin, KeyInit, KeyMax,
        }

        public ParameterHexadecimalEditorDialogViewModel() : base()
        {
            MakeInputKeyInfo();
        }

        protected override void InputAction(string inputValue)
        {

            //  MAX値、MIN値の比較をおこなうため、変数値は10進数で扱う
            string value = Convert.ToInt32(SetValue, 16).ToString();

            for (int i = 0; i < mKeyIdList.Length; i++)
            {
                if (inputValue.Equals(mKeyIdList[i]))
                {
                    if (i == (int)Key16Id.KeyDel)
                    {
                        // The value goes back to hex so one hex digit can be dropped: for SetValue
                        // "1A", value is "26", becomes "1a", then "1", and finally decimal "1". A
                        // single digit leaves "0".
                        value = Convert.ToString(Convert.ToInt32(value), 16);
                        if (value.Length == 1)
                        {
                            value = "0";
                        }
                        else if (!string.IsNullOrEmpty(value))
                        {
                            value = value.Substring(0, value.Length - 1);
                            value = Convert.ToInt32(value, 16).ToString();
                        }

                        SetFirstInput(false);
                    }
                    else if (i == (int)Key16Id.KeyMin)
                    {
                        SetFirstInput(true);
                        // These preset keys return early, so the range check below never applies
                        // to them and the OK button is enabled.
                        value = MemobusUtils.CorrectDigitValue(mData.GetValueMin().ToString(), mData.GetDecimalPoint());
                        SetValue = Convert.ToString(Convert.ToInt32(value), 16).ToUpper();
                        IsEnabledPositiveButton = true;
                        return;
                    }
                    else if (i == (int)Key16Id.KeyMax)
                    {
                        SetFirstInput(true);
                        value = MemobusUtils.CorrectDigitValue(mData.GetValueMax().ToString(), mData.GetDecimalPoint());
                        SetValue = Convert.ToString(Convert.ToInt32(value), 16).ToUpper();
                        IsEnabledPositiveButton = true;
                        return;
                    }
                    else if (i == (int)Key16Id.KeyInit)
                    {
                        SetFirstInput(true);
                        value = MemobusUtils.CorrectDigitValue(mData.GetValueInit().ToString(), mData.GetDecimalPoint());
                        SetValue = Convert.ToString(Convert.ToInt32(value), 16).ToUpper();
                        IsEnabledPositiveButton = true;
                        return;
                    }
                    else if (i >= (int)Key16Id.KeyDel)
                    {
                        break;
                    }
                    else
                    {
                        if (SetValue.Equals("0"))
                        {
                            //  10進数のまま補正
                            value = i.ToString();
                        }
                        else
                        {
                            // The digit is appended in hex and the result converted back: SetValue
                            // "1A" with key B gives "1AB", which is stored as "427".
                            value = Convert.ToString(Convert.ToInt32(value), 16).ToUpper() + Convert.ToString(i, 16).ToUpper();
                            value = Convert.ToInt32(value, 16).ToString();
                        }

                        // After MIN, DEFAULT or MAX, the first digit replaces the loaded value
                        // instead of extending it.
                        if (GetFirstInput())
                        {
                            value = i.ToString();
                            SetFirstInput(false);
                        }
                    }
                    break;
                }
            }

            //  ON/OFFボタンの設定
            if (!string.IsNullOrEmpty(value)
                 && (Array.IndexOf(mKeyIdList, inputValue) != (int)Key16Id.KeyMin
                 && Array.IndexOf(mKeyIdList, inputValue) != (int)Key16Id.KeyInit
                 && Array.IndexOf(mKeyIdList, inputValue) != (int)Key16Id.KeyMax))
            {
                // A value above the maximum is dropped in favour of the previous one. A value
                // below the minimum is kept but disables the OK button, so further digits can
                // still raise it.
                if (mMaxValue.CompareTo(ConvertStringToDecimal(value)) == -1)
                {
                    //  リミット範囲外（大きすぎるとき）は直前の値に戻す
                    value = Convert.ToInt32(SetValue, 16).ToString();
                }

                if (mMinValue.CompareTo(ConvertStringToDecimal(value)) > 0)
                {
                    IsEnabledPositiveButton = false;
                }
                else
                {
                    IsEnabledPositiveButton = true;
                }
            }

            // This also runs when inputValue matches no key; in that case SetValue is only
            // re-formatted.
            SetValue = Convert.ToString(Convert.ToInt32(value), 16).ToUpper();
        }

        private void MakeInputKeyInfo()
        {
            // The order must match Key16Id, and "X" is the delete key.
            List<string> keyList = new List<string>();
            keyList.Add("0");
            keyList.Add("1");
            keyList.Add("2");
            keyList.Add("3");
            keyList.Add("4");
            keyList.Add("5");
            keyList.Add("6");
            keyList.Add("7");
            keyList.Add("8");
            keyList.Add("9");
            keyList.Add("A");
            keyList.Add("B");
            keyList.Add("C");
            keyList.Add("D");
            keyList.Add("E");
            keyList.Add("F");
            keyList.Add("X");
            keyList.Add("MIN");
            keyList.Add("DEFAULT");
            keyList.Add("MAX");

            mKeyIdList = keyList.ToArray();
        }

    }
}
