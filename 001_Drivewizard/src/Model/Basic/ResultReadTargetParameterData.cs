namespace DriveWizard.Model.Basic
{
	using MemobusCommandInfo = DriveWizard.Component.Memobus.MemobusCommandInfo;
	using InverterModel = DriveWizard.Model.Basic.InverterModel;

	/// <summary>
	/// 対象パラメータ
	/// </summary>
	public class ResultReadTargetParameterData
	{
		/// <summary>
		/// 結果
		/// </summary>
		private int Result;
		/// <summary>
		/// 書き込み可否
		/// </summary>
		public bool mIsWritable;
		/// <summary>
		/// 対象パラメータNo
		/// </summary>
		public string mTargetParameterNo;
		/// <summary>
		/// 通信データ
		/// </summary>
		public System.Collections.Generic.IList<MemobusCommandInfo> mDisplayParameterInfoList;
		/// <summary>
		/// 初期値
		/// </summary>
		public MemobusCommandInfo mDefaultParameterInfo;
		/// <summary>
		/// 現在値
		/// </summary>
		public MemobusCommandInfo mCurrentParameterInfo;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ResultReadTargetParameterData()
		{
		}

		/// <summary>
		/// 結果を返す
		/// </summary>
		/// <returns> 結果 </returns>
		public virtual int GetResult()
		{
			return Result;
		}

		/// <summary>
		/// 処理結果をセットする
		/// </summary>
		/// <param name="result"> 処理結果 </param>
		public virtual void SetResult(int result)
		{
			Result = result;
		}

		/// <summary>
		/// 書き込み可否を受け取る
		/// </summary>
		/// <param name="writable"> 書き込み可否 </param>
		public virtual void SetWritable(bool writable)
		{
			mIsWritable = writable;
		}

		/// <summary>
		/// 書き込み可否を返す
		/// </summary>
		/// <returns> 書き込み可否 </returns>
		public virtual bool GetWritable()
		{
			return mIsWritable;
		}

		/// <summary>
		/// 対象パラメータを受け取る
		/// </summary>
		/// <param name="parameterNo"> 対象パラメータ </param>
		public virtual void SetTargetParameterNo(string parameterNo)
		{
			mTargetParameterNo = parameterNo;
		}

		/// <summary>
		/// 対象パラメータを返す
		/// </summary>
		/// <returns> 対象パラメータ </returns>
		public virtual string GetTargetParameterNo()
		{
			return mTargetParameterNo;
		}

		/// <summary>
		/// 通信データをセットする
		/// </summary>
		/// <param name="infoList"> 通信データ </param>
		public virtual void SetDisplayParameterInfoList(System.Collections.Generic.IList<MemobusCommandInfo> infoList)
		{
			// Stores the list reference as given, so callers share the list with this object.
			mDisplayParameterInfoList = infoList;
		}

		/// <summary>
		/// 通信データを返す
		/// </summary>
		/// <returns> 通信データ </returns>
		public virtual System.Collections.Generic.IList<MemobusCommandInfo> GetDisplayParameterInfoList()
		{
			return mDisplayParameterInfoList;
		}

		/// <summary>
		/// 初期値をセットする
		/// </summary>
		/// <param name="info"> 初期値 </param>
		public virtual void SetDefaultParameterInfo(MemobusCommandInfo info)
		{
			mDefaultParameterInfo = info;
		}

		/// <summary>
		/// 初期値を返す
		/// </summary>
		/// <returns> 初期値 </returns>
		public virtual MemobusCommandInfo GetDefaultParameterInfo()
		{
			return mDefaultParameterInfo;
		}

		/// <summary>
		/// 現在値をセットする
		/// </summary>
		/// <param name="info"> 現在値 </param>
		public virtual void SetCurrentParameterInfo(MemobusCommandInfo info)
		{
			mCurrentParameterInfo = info;
		}

		/// <summary>
		/// 現在値を返す
		/// </summary>
		/// <returns> 現在値 </returns>
		public MemobusCommandInfo GetCurrentParameterInfo()
		{
			// Unlike the other accessors, this one is not virtual, so subclasses cannot override
			// it.
			return mCurrentParameterInfo;
		}
	}

}
