namespace DriveWizard.Model.Basic
{
	/// <summary>
	/// インバータパラメータの読み込みから実行結果保持クラスを作成する。
	/// </summary>
	public class ResultWriteInverterParameterData
	{
		/// <summary>
		/// 結果
		/// </summary>
		private int mResult;
		/// <summary>
		/// パラメータNO
		/// </summary>
		private int mParamno;
		/// <summary>
		/// 値
		/// </summary>
		private int mValue;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ResultWriteInverterParameterData()
		{
		}

		/// <summary>
		/// 処理結果をセットする。
		/// </summary>
		/// <param name="result"> 処理結果 </param>
		public virtual void SetResult(int result)
		{
			mResult = result;
		}

		/// <summary>
		/// 実行結果を返す。
		/// </summary>
		/// <returns> 処理結果 </returns>
		public virtual int GetResult()
		{
			return mResult;
		}

		/// <summary>
		/// パラメータNOをセットする
		/// </summary>
		/// <param name="paramNo"> パラメータNO </param>
		public virtual void SetParamNo(int paramNo)
		{
			mParamno = paramNo;
		}

		/// <summary>
		/// パラメータNOを返す
		/// </summary>
		/// <returns> パラメータNO </returns>
		public virtual int GetParamNo()
		{
			return mParamno;
		}

		/// <summary>
		/// 値をセットする
		/// </summary>
		/// <param name="value"> 値 </param>
		public virtual void SetValue(int value)
		{
			mValue = value;
		}

		/// <summary>
		/// 値を返す
		/// </summary>
		/// <returns> 値 </returns>
		public virtual int GetValue()
		{
			return mValue;
		}
	}
}
