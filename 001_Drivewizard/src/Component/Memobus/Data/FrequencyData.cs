/*
 * Holds a result code, the current, maximum, minimum and default integer values and an attached
 * NewAttributeData, each set and read through its own accessor with no checks between them, such
 * as the minimum staying below the maximum.
 */
using DriveWizard.Component.IO.InverterControl.Data;

namespace DriveWizard.Component.Memobus.Data
{
    public class FrequencyData
    {
        /// <summary>
        /// Independent of the stored values; only SetResult changes it.
        /// </summary>
        private int Result;

		private int CurValue;

		private int MaxValue;

		private int MinValue;

		private int DefValue;

		private NewAttributeData newAttributeData;

		public FrequencyData()
		{
		}

		public virtual NewAttributeData GetNewAttributeData()
		{
			return newAttributeData;
		}

		public virtual void SetNewAttributeData(NewAttributeData newAttributeData)
		{
			this.newAttributeData = newAttributeData;
		}

		public virtual int GetCurValue()
		{
			return CurValue;
		}

		public virtual void SetCurValue(int curValue)
		{
			CurValue = curValue;
		}

		public virtual int GetMaxValue()
		{
			return MaxValue;
		}

		public virtual void SetMaxValue(int maxValue)
		{
			MaxValue = maxValue;
		}

		public virtual int GetMinValue()
		{
			return MinValue;
		}

		public virtual void SetMinValue(int minValue)
		{
			MinValue = minValue;
		}

		public virtual int GetDefValue()
		{
			return DefValue;
		}

		public virtual void SetDefValue(int defValue)
		{
			DefValue = defValue;
		}

		public void SetResult(int result)
		{
			Result = result;
		}

		public int GetResult()
		{
			return Result;
		}
    }
}
