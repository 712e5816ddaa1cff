/*
 * Mutable holder for one selectable parameter: a result code, a writable flag, the target
 * parameter number, a list of command infos to display and a default command info. Every member is
 * a plain virtual getter or setter with no checks, so null values pass through unchanged.
 */
using System.Collections.Generic;

using DriveWizard.Component.Memobus;

namespace DriveWizard.Component.IO.InverterControl.Data
{
	public class ParameterSelectableAttributeData
	{
		private int mResult;
		private bool mIsWritable;
		private string mTargetParameterNo;
		private IList<MemobusCommandInfo> mDisplayParameterInfoList;
		private MemobusCommandInfo mDefaultParameterInfo;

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

		/// <summary>
		/// Keeps the caller's list reference, so later changes to that list show through
		/// GetDisplayParameterInfoList.
		/// </summary>
		public virtual void SetDisplayParameterInfoList(IList<MemobusCommandInfo> infoList)
		{
			mDisplayParameterInfoList = infoList;
		}

		public virtual IList<MemobusCommandInfo> GetDisplayParameterInfoList()
		{
			return mDisplayParameterInfoList;
		}

		public virtual void SetDefaultParameterInfo(MemobusCommandInfo info)
		{
			mDefaultParameterInfo = info;
		}

		public virtual MemobusCommandInfo GetDefaultParameterInfo()
		{
			return mDefaultParameterInfo;
		}
	}

}
