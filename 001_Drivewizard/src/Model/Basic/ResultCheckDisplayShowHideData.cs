namespace DriveWizard.Model.Basic
{
	using AttributeData = DriveWizard.Component.Memobus.Data.AttributeData;
	using InverterModel = DriveWizard.Model.Basic.InverterModel;

	/// <summary>
	/// 読み込んだ<#CommandType>の内容を表示用に変換したクラス
	/// </summary>
	public class ResultCheckDisplayShowHideData
	{
		/// <summary>
		/// 結果
		/// </summary>
		private int Result;

		/// <summary>
		/// コマンド種別
		/// </summary>
		private int mCommandType;

		/// <summary>
		/// DriveWizard.Constants.GeneralConst.SEND_DATASIZE_8(走査対象レジスタ数)の容量の表示／非表示のリスト
		/// </summary>
		private bool[] isShow;

		/// <summary>
		/// DriveWizard.Constants.GeneralConst.SEND_DATASIZE_8(走査対象レジスタ数)の容量の編集可能／不可のリスト
		/// </summary>
		private bool[] isEdit;

		/// <summary>
		/// 対象パラメータNo
		/// </summary>
		private string mTargetParameterNo;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ResultCheckDisplayShowHideData()
		{
		}

		/// <summary>
		/// 結果を返す
		/// </summary>
		/// <returns>結果</returns>
		public virtual int GetResult()
		{
			return this.Result;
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
		/// コマンド種別を返す
		/// </summary>
		/// <returns>コマンド種別</returns>
		public virtual int GetCommandType()
		{
			return this.mCommandType;
		}

		/// <summary>
		/// 通信種別をセットする
		/// </summary>
		/// <param name="type"> 通信種別 </param>
		public virtual void SetCommandType(int type)
		{
			mCommandType = type;
		}

		/// <summary>
		/// 表示／非表示状態を受け取る
		/// </summary>
		/// <param name="isShow"> 表示／非表示状態 </param>
		public virtual void SetIsShow(bool[] isShow)
		{
			// Stores the caller's array as is, so later changes to it by the caller are seen here.
			this.isShow = isShow;
		}

		/// <summary>
		/// 表示／非表示状態を返す
		/// </summary>
		/// <returns> 表示／非表示状態 </returns>
		public virtual bool[] IsShow()
		{
			return isShow;
		}

		/// <summary>
		/// 編集可能状態を受け取る
		/// </summary>
		/// <param name="isEdit"> 編集可能状態 </param>
		public virtual void SetIsEdit(bool[] isEdit)
		{
			this.isEdit = isEdit;
		}

		/// <summary>
		/// 編集可能状態を返す
		/// </summary>
		/// <returns> 編集可能状態 </returns>
		public virtual bool[] IsEdit()
		{
			return isEdit;
		}

		/// <summary>
		///  対象パラメータを返す。
		///  
		/// </summary>
		/// <returns> 対象パラメータ </returns>
		public virtual string GetTargetParameterNo()
		{
			return mTargetParameterNo;
		}

		/// <summary>
		/// 対象パラメータをセットする
		/// </summary>
		/// <param name="mTargetParameterNo"> 対象パラメータ </param>
		public virtual void SetTargetParameterNo(string mTargetParameterNo)
		{
			this.mTargetParameterNo = mTargetParameterNo;
		}
	}
}
