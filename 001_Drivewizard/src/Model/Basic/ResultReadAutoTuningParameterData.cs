namespace DriveWizard.Model.Basic
{
	using InverterModel = DriveWizard.Model.Basic.InverterModel;

	/// <summary>
	/// Holds the result of reading the output current and output frequency during auto-tuning. Both
	/// values are kept as display strings, not numbers.
	/// </summary>
	public class ResultReadAutoTuningParameterData
	{
		/// <summary>
		/// 結果
		/// </summary>
		private int Result;
		/// <summary>
		/// 出力電流
		/// </summary>
		private string mOutCurrentValue;
		/// <summary>
		/// 出力周波数値
		/// </summary>
		private string mFreqValue;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ResultReadAutoTuningParameterData()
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
		/// 出力電流をセットする
		/// </summary>
		/// <param name="value"> 出力電流 </param>
		public virtual void SetOutCurrentValue(string value)
		{
			mOutCurrentValue = value;
		}

		/// <summary>
		/// 出力電流を返す
		/// </summary>
		/// <returns> 出力電流 </returns>
		public virtual string GetOutCurrentValue()
		{
			return mOutCurrentValue;
		}

		/// <summary>
		/// 出力周波数値をセットする
		/// </summary>
		/// <param name="value"> 出力周波数値 </param>
		public virtual void SetFreqValue(string value)
		{
			mFreqValue = value;
		}

		/// <summary>
		/// 出力周波数値を返す
		/// </summary>
		/// <returns> 出力周波数値 </returns>
		public virtual string GetFreqValue()
		{
			return mFreqValue;
		}
	}

}
