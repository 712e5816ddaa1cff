namespace DriveWizard.Model.Basic
{
	/// <summary>
	/// 自動調整の進捗率情報を取得
	/// </summary>
	public class ResultReadAutoTuningProgressRateData
	{
		/// <summary>
		/// 結果
		/// </summary>
		private int Result;
		/// <summary>
		/// 進捗率
		/// </summary>
		private int mRate;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ResultReadAutoTuningProgressRateData()
		{
		}

		/// <summary>
		/// 処理結果を返す
		/// </summary>
		/// <returns> 処理結果 </returns>
		public virtual int GetResult()
		{
			return Result;
		}

		/// <summary>
		/// 結果をセットする
		/// </summary>
		/// <param name="result"> 結果 </param>
		public virtual void SetResult(int result)
		{
			Result = result;

		}

		/// <summary>
		/// 進捗率を返す
		/// 
		/// </summary>
		/// <returns> 進捗率 </returns>
		public virtual int GetRate()
		{
			return mRate;
		}

		/// <summary>
		/// 進捗率をセットする
		/// </summary>
		/// <param name="rate"> 進捗率 </param>
		public virtual void SetRate(int rate)
		{
			mRate = rate;
		}

	}

}
