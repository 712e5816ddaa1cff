/*
 * Applies keypad input to a parameter whose value is edited as a binary string. InputAction
 * converts the current SetValue from binary to decimal text, changes it by the pressed key,
 * range-checks the result against mMinValue and mMaxValue, and writes it back through BinaryValue.
 * The Key2Id values act as indices into the key strings that MakeInputKeyInfo builds, so both must
 * list the keys in the same order. The base class's first-input flag decides whether a digit
 * replaces the value or is appended to it.
 */
using System;
using System.Collections.Generic;
using DriveWizard.Component.Memobus.Utils;

namespace DriveWizard.UI.Dialog
{
    /// <summary>
    /// Dialog Class of Parameter binary type
    /// </summary>
    public class ParameterBinaryEditorDialogViewModel : ParameterEditorDialogViewModel
    {
        /// <summary>
        /// Key ID List (Numeric keypad)
        /// </summary>
        public enum Key2Id
        {
            /// <summary>
            /// Each value is the index of its key string in mKeyIdList, so reordering these entries
            /// means reordering MakeInputKeyInfo too.
            /// </summary>
            Key0,       //0
            Key1,       //1
            KeyDel,     //Del
            KeyMin,     //MIN
            KeyInit,    //Init
            KeyMax,     //MAX
        }

        /// <summary>
        /// Constructer
        /// </summary>
        public ParameterBinaryEditorDialogViewModel() : base()
        {
            // InputAction matches keys only against mKeyIdList, so the list must exist before any
            // input arrives.
            MakeInputKeyInfo();
        }

        protected override void InputAction(string inputValue)
        {
            // SetValue holds binary digits, and data holds the same number as decimal text, for
            // example "101" becomes "5".
            string data = Convert.ToInt32(SetValue, 2).ToString();
            for (int Num = 0; Num < mKeyIdList.Length; Num++)
            {
                // For the two digit keys, the index Num is also the bit that gets appended.
                if (inputValue.Equals(mKeyIdList[Num]))
                {
                    if (Num == (int)Key2Id.KeyDel)
                    {
                        // Deleting drops the last bit, for example "5" becomes "101", then "10",
                        // then "2". A one-digit value becomes "0".
                        data = Convert.ToString(Convert.ToInt32(data), 2);
                        if (data.Length == 1)
                        {
                            data = 0.ToString();
                        }
                        else if (!string.IsNullOrEmpty(data))
                        {
                            data = data.Substring(0, data.Length - 1);
                            data = Convert.ToInt32(data, 2).ToString();
                        }
                        // Clearing the flag makes the next digit append to the shortened value
                        // instead of replacing it.
                        SetFirstInput(false);
                        break;
                    }
                    if (Num == (int)Key2Id.KeyMin)
                    {
                        // Preset keys skip the range check and return early. Setting the flag
                        // makes the next digit start a new value.
                        SetFirstInput(true);
                        data = MemobusUtils.CorrectDigitValue(mData.GetValueMin().ToString(), mData.GetDecimalPoint());
                        SetValue = BinaryValue(data);
                        IsEnabledPositiveButton = true;
                        return;
                    }
                    if (Num == (int)Key2Id.KeyMax)
                    {
                        SetFirstInput(true);
                        data = MemobusUtils.CorrectDigitValue(mData.GetValueMax().ToString(), mData.GetDecimalPoint());
                        SetValue = BinaryValue(data);
                        IsEnabledPositiveButton = true;
                        return;
                    }
                    if (Num == (int)Key2Id.KeyInit)
                    {
                        SetFirstInput(true);
                        data = MemobusUtils.CorrectDigitValue(mData.GetValueInit().ToString(), mData.GetDecimalPoint());
                        SetValue = BinaryValue(data);
                        IsEnabledPositiveButton = true;
                        return;
                    }
                    if (Num >= (int)Key2Id.KeyDel)
                    {
                        break;
                    }
                    // A zero value is replaced by the digit, so no leading zero is kept.
                    if (SetValue.Equals("0"))
                    {
                        data = Num.ToString();
                    }
                    else
                    {
                        // For example, "5" becomes "101", then "1011" after pressing 1, then "11".
                        data = Convert.ToString(Convert.ToInt32(data), 2) + Num.ToString();
                        data = Convert.ToInt32(data, 2).ToString();
                    }
                    // The first digit after a preset, or after a delete-free start, replaces the
                    // whole value.
                    if (GetFirstInput())
                    {
                        data = Num.ToString();
                        SetFirstInput(false);
                    }
                    break;
                }
            }
            // inputValue is not DEL, MIN, DEFAULT or MAX
            if (!string.IsNullOrEmpty(data) && (Array.IndexOf(mKeyIdList, inputValue) != (int)Key2Id.KeyDel)
                && (Array.IndexOf(mKeyIdList, inputValue) != (int)Key2Id.KeyMin)
                && (Array.IndexOf(mKeyIdList, inputValue) != (int)Key2Id.KeyInit)
                && (Array.IndexOf(mKeyIdList, inputValue) != (int)Key2Id.KeyMax))
            {
                // A value above the maximum restores the previous value, so the keystroke is
                // dropped. A value below the minimum is kept but disables the OK button, which
                // lets the user keep typing toward a valid value.
                if (mMaxValue.CompareTo(ConvertStringToDecimal(data)) == -1)
                {
                    data = Convert.ToInt32(SetValue, 2).ToString();
                }
                if (mMinValue.CompareTo(ConvertStringToDecimal(data)) > 0)
                {
                    IsEnabledPositiveButton = false;
                }
                else
                {
                    IsEnabledPositiveButton = true;
                }
            }
            // Digit and delete paths both end here. Delete results are not range-checked.
            SetValue = BinaryValue(data);
        }

        /// <summary>
        /// Create input key information
        /// </summary>
        private void MakeInputKeyInfo()
        {
            // The order sets the index of each key. "X" is the delete key, and "DEFAULT" matches
            // KeyInit.
            var keyIdList = new List<string>();
            keyIdList.Add("0");
            keyIdList.Add("1");
            keyIdList.Add("X");
            keyIdList.Add("MIN");
            keyIdList.Add("DEFAULT");
            keyIdList.Add("MAX");
            mKeyIdList = keyIdList.ToArray();
        }
    }
}
