namespace DriveWizard.Model.Basic
{
	using InverterModel = DriveWizard.Model.Basic.InverterModel;

	/// <summary>
	/// 自動調整状態(開始、中止、終了)を取得
	/// </summary>
	public class ResultReadAutoTuningStatusData
	{
		/// <summary>
		/// 結果
		/// </summary>
		private int Result;
		/// <summary>
		/// 状態
		/// </summary>
		private int mStatus;
		/// <summary>
		/// エラー状態
		/// </summary>
		private int mErrorStatus;
		/// <summary>
		/// 終了状態
		/// </summary>
		private int mEndStatus;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ResultReadAutoTuningStatusData()
		{
			// All three states start at 0, so a result object that is never filled reads as status
			// 0 and not as one of the tuning states.
			mStatus = 0;
			mErrorStatus = 0;
			mEndStatus = 0;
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
		/// 状態を返す
		/// </summary>
		/// <returns> 状態 </returns>
		public virtual int GetStatus()
		{
			return mStatus;
		}

		/// <summary>
		/// 状態をセットする
		/// </summary>
		/// <param name="status"> 状態 </param>
		public virtual void SetStatus(int status)
		{
			mStatus = status;
		}

		/// <summary>
		/// エラー状態を返す
		/// </summary>
		/// <returns> エラー状態 </returns>
		public virtual int GetErrorStatus()
		{
			return mErrorStatus;
		}

		/// <summary>
		/// エラー状態をセットする
		/// </summary>
		/// <param name="errorStatus">エラー状態</param>
		public virtual void SetErrorStatus(int errorStatus)
		{
			mErrorStatus = errorStatus;
		}

		/// <summary>
		/// 終了状態を返す
		/// </summary>
		/// <returns> 終了状態 </returns>
		public virtual int GetEndStatus()
		{
			return mEndStatus;
		}

		/// <summary>
		/// 終了状態をセットする
		/// </summary>
		/// <param name="endStatus"> 終了状態 </param>
		public virtual void SetEndStatus(int endStatus)
		{
			mEndStatus = endStatus;
		}

	}
}
