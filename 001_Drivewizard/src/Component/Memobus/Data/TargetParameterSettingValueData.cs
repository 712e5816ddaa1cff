/*
 * Carries an int result, a writable flag, maximum, minimum and default values and a selection
 * list. The three limit values start at -1 and the flag at false. The list starts empty, so
 * GetSelectionList never returns null unless SetSelectionList is given null. The setter keeps the
 * passed list by reference, so later changes to it show through the getter.
 */
using System.Collections.Generic;

namespace DriveWizard.Component.Memobus.Data
{
    public class TargetParameterSettingValueData
    {
        private int Result;

        private bool Writable;

        private int MaxValue = -1;

        private int MinValue = -1;

        private int DefaultValue = -1;

        private List<int> SelectionList = new List<int>();

        public void SetResult(int result)
        {
            Result = result;
        }

        public int GetResult()
        {
            return Result;
        }

        public void SetWritable(bool writable)
        {
            Writable = writable;
        }

        public bool IsWritable()
        {
            return Writable;
        }

        public void SetMaxValue(int value)
        {
            MaxValue = value;
        }

        public int GetMaxValue()
        {
            return MaxValue;
        }

        public void SetMinValue(int value)
        {
            MinValue = value;
        }

        public int GetMinValue()
        {
            return MinValue;
        }

        public void SetDefaultValue(int value)
        {
            DefaultValue = value;
        }

        public int GetDefaultValue()
        {
            return DefaultValue;
        }

        public void SetSelectionList(List<int> list)
        {
            SelectionList = list;
        }

        public List<int> GetSelectionList()
        {
            return SelectionList;
        }

        public TargetParameterSettingValueData()
        {
        }
    }
}
