/*
 * Mutable holder for the setting of one parameter: a result code, a writable flag, the parameter
 * number, a list index, the minimum, maximum and initial values, and an AttributeData. The setters
 * store values exactly as given, and nothing checks that the minimum is at most the maximum or
 * that the initial value lies between them.
 */
using DriveWizard.Component.Memobus.Data;

namespace DriveWizard.Component.IO.InverterControl.Data
{
	public class ParameterSettingAttributeData
	{
		private int mResult;
		private bool mIsWritable;
		private string mTargetParameterNo;
		private int mTargetListIndex;
		private int mMinValue;
		private int mMaxValue;
		private int mInitValue;
		/// <summary>
		/// Held by reference: GetAttrData returns the same object last passed to SetAttrData, or
		/// null if none was passed.
		/// </summary>
		private AttributeData mAttrData;


		public virtual void SetResult(int result)
		{
			mResult = result;
		}

		public virtual int GetResult()
		{
			return mResult;
		}

		public virtual void SetWritable(bool writable)
		{
			mIsWritable = writable;
		}

		public virtual bool GetWritable()
		{
			return mIsWritable;
		}

		public virtual void SetTargetParameterNo(string parameterNo)
		{
			mTargetParameterNo = parameterNo;
		}

		public virtual string GetTargetParameterNo()
		{
			return mTargetParameterNo;
		}

		public virtual void SetTargetListIndex(int listIndex)
		{
			mTargetListIndex = listIndex;
		}

		public virtual void SetMaxValue(int value)
		{
			mMaxValue = value;
		}

		public virtual int GetMaxValue()
		{
			return mMaxValue;
		}

		public virtual void SetMinValue(int value)
		{
			mMinValue = value;
		}

		public virtual int GetMinValue()
		{
			return mMinValue;
		}

		public virtual void SetInitValue(int value)
		{
			mInitValue = value;
		}

		public virtual int GetInitValue()
		{
			return mInitValue;
		}

		public virtual AttributeData GetAttrData()
		{
			return mAttrData;
		}

		public virtual void SetAttrData(AttributeData attrData)
		{
			mAttrData = attrData;
		}
	}

}
