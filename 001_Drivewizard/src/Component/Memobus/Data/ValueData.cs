/*
 * Carries an int result, one value and an array of values. Value starts at -1 and Values at a
 * one-element array holding -1. SetValues stores the given array by reference, so it may also
 * replace it with null.
 */
using static DriveWizard.Component.IO.InverterControl.InverterEvent;
using DriveWizard.Component.Memobus.Command;

namespace DriveWizard.Component.Memobus.Data
{
    public class ValueData
    {

        private int Result;

        private int Value = -1;

        private int[] Values = new int[] { -1 };

        public void SetResult(int result)
        {
            Result = result;
        }

        public int GetResult()
        {
            return Result;
        }

        public void SetValue(int value)
        {
            Value = value;
        }

        public int GetValue()
        {
            return Value;
        }

        public void SetValues(int[] values)
        {
            Values = values;
        }

        public int[] GetValues()
        {
            return Values;
        }

        public ValueData()
        {
        }
    }
}
