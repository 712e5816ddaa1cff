/*
 * Carries a result code together with current and previous lists of operation parameter setting
 * items.
 */
using DriveWizard.Component.Database;
using System.Collections.Generic;

namespace DriveWizard.Utils.DataItem
{

	public class ReadVerifyListData
	{
		private int mResult;
		private IList<DbOperationParameterSettingModel.Item> mParamList;
		private IList<DbOperationParameterSettingModel.Item> mOldParamList;

		public ReadVerifyListData()
		{
		}

		public virtual void SetResult(int result)
		{
			mResult = result;
		}

		public virtual int GetResult()
		{
			return mResult;
		}

		public virtual void SetParamList(IList<DbOperationParameterSettingModel.Item> paramList)
		{
			mParamList = paramList;
		}

		public virtual IList<DbOperationParameterSettingModel.Item> GetParamList()
		{
			return mParamList;
		}

		public virtual void SetOldParamList(IList<DbOperationParameterSettingModel.Item> paramList)
		{
			mOldParamList = paramList;
		}

		public virtual IList<DbOperationParameterSettingModel.Item> GetOldParamList()
		{
			// Creates an empty list on first read and keeps it, so callers never get null here and
			// items added to the returned list stay in this object.
			if (mOldParamList == null)
			{
				mOldParamList = new List<DbOperationParameterSettingModel.Item>();
			}
			return mOldParamList;
		}
	}
}
