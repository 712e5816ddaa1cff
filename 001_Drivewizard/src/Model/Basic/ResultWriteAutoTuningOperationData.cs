namespace DriveWizard.Model.Basic
{
	using InverterModel = DriveWizard.Model.Basic.InverterModel;

	/// <summary>
	/// Holds only the result code of writing an auto-tuning operation.
	/// </summary>
	public class ResultWriteAutoTuningOperationData
	{
		/// <summary>
		/// 結果
		/// </summary>
		private int Result;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ResultWriteAutoTuningOperationData()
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
	}
}
