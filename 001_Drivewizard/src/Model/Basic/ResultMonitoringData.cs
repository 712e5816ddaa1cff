namespace DriveWizard.Model.Basic
{
	using MemobusUtils = DriveWizard.Component.Memobus.Utils.MemobusUtils;
	using InverterModel = DriveWizard.Model.Basic.InverterModel;
	using ParameterLineData = DriveWizard.Utils.DataItem.ParameterLineData;
	using System.Collections.Generic;

	/// <summary>
	/// モニター画面リスト更新したクラス
	/// </summary>
	public class ResultMonitoringData
	{
		/// <summary>
		/// 実行結果
		/// </summary>
		private int mResult;
		/// <summary>
		/// ページNO(表示しているパラメータリストのページ)
		/// </summary>
		private int mPageNo;
		/// <summary>
		/// パラメータ(コンボボックスで設定された値)
		/// </summary>
		private int mGroupPosition;
		/// <summary>
		/// データ表示ここにある表示可能行数の情報
		/// </summary>
		private bool isEmpty;
		/// <summary>
		/// 表示対象可否情報がローカルデータと異なるかどうか
		/// </summary>
		private bool isShowHideDataChanged;
		/// <summary>
		/// 書き込み/読み込み可否情報がローカルデータと異なるかどうか
		/// </summary>
		private bool isAttributeDataChanged;
		/// <summary>
		/// モニター値がローカルデータと異なるかどうか
		/// </summary>
		private bool isMonitorDataChanged;
		/// <summary>
		/// パラメータリストの最初取得に成功したフラグ
		/// </summary>
		private bool isFirst;
		/// <summary>
		/// モニタのデータ
		/// </summary>
		private System.Collections.Generic.List<ParameterLineData> mDataLists;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ResultMonitoringData()
		{
		}

		/// <summary>
		/// 処理結果をセットする
		/// 
		/// </summary>
		/// <param name="result"> 処理結果 </param>
		public virtual void SetResult(int result)
		{
			mResult = result;
		}

		/// <summary>
		/// 処理結果を返す
		/// </summary>
		/// <returns>処理結果</returns>
		public virtual int GetResult()
		{
			return mResult;
		}

		/// <summary>
		/// ページNUMをセットする
		/// 
		/// </summary>
		/// <param name="page"> ページNO </param>
		public virtual void SetPageNo(int page)
		{
			mPageNo = page;
		}

		/// <summary>
		/// 選択しているアイテムのPositionをセットする。
		/// </summary>
		/// <param name="group"> 選択しているアイテムのPosition </param>
		public virtual void SetGroupPosition(int group)
		{
			mGroupPosition = group;
		}

		/// <summary>
		/// 選択しているアイテムのPositionを返す。
		/// </summary>
		/// <returns> 選択しているアイテムのPosition </returns>
		public virtual int GetGroupPosition()
		{
			return mGroupPosition;
		}

		/// <summary>
		/// 空データが存在しているかどうかをセットする
		/// </summary>
		/// <param name="isEmpty"> 空データが存在しているかどうか </param>
		public virtual void SetIsEmpty(bool isEmpty)
		{
			// True when the monitor has no rows that can be displayed.
			this.isEmpty = isEmpty;
		}

		/// <summary>
		/// モニタ表示可能行数が０である
		/// </summary>
		public virtual bool IsEmpty()
		{
			return isEmpty;
		}

		/// <summary>
		/// 表示対象可否情報の更新フラグをセットする
		/// 
		/// </summary>
		/// <param name="changed">パラメータデータの変更情報</param>
		public virtual void SetIsShowHideDataChanged(bool changed)
		{
			isShowHideDataChanged = changed;
		}

		/// <summary>
		/// 表示対象可否情報の更新フラグをセットする。
		/// </summary>
		/// <returns> 表示対象可否情報の更新フラグ </returns>
		public virtual bool IsShowHideDataChanged()
		{
			return isShowHideDataChanged;
		}

		/// <summary>
		/// 書き込み/読み込み可否情報の更新フラグをセットする。
		/// </summary>
		/// <param name="changed">属性情報の変更情報</param>
		public virtual void SetIsAttributeDataChanged(bool changed)
		{
			isAttributeDataChanged = changed;
		}

		/// <summary>
		/// 書き込み/読み込み可否情報の更新フラグを返す。
		/// </summary>
		/// <returns> 書き込み/読み込み可否情報の更新フラグ </returns>
		public virtual bool IsAttributeDataChanged()
		{
			return isAttributeDataChanged;
		}

		/// <summary>
		/// モニター値の更新フラグをセットする
		/// </summary>
		/// <param name="changed">モニタの監視データ内容変更</param>
		public virtual void SetIsMonitorDataChanged(bool changed)
		{
			isMonitorDataChanged = changed;
		}

		/// <summary>
		/// モニター値の更新フラグを返す
		/// </summary>
		/// <returns> モニター値の更新フラグ </returns>
		public virtual bool IsMonitorDataChanged()
		{
			return isMonitorDataChanged;
		}

		/// <summary>
		/// モニタのデータをセットする
		/// </summary>
		/// <param name="data">モニタのデータ</param>
		public virtual void SetData(System.Collections.Generic.List<ParameterLineData> data)
		{
			// Keeps the caller's list reference; the list is not copied.
			mDataLists = data;
		}

		/// <summary>
		/// モニタのデータを返す
		/// </summary>
		/// <returns> モニタのデータ </returns>
		public virtual List<ParameterLineData> GetData()
		{
			return mDataLists;
		}

		/// <summary>
		/// パラメータリストの最初取得に成功したフラグをセットする
		/// </summary>
		/// <param name="isFirst"> パラメータリストの最初取得に成功したフラグ </param>
		public virtual void SetIsFirst(bool isFirst)
		{
			this.isFirst = isFirst;
		}

		/// <summary>
		/// パラメータリストの最初取得に成功したフラグを返す
		/// </summary>
		/// <returns> パラメータリストの最初取得に成功したフラグ </returns>
		public virtual bool IsFirst()
		{
			return isFirst;
		}

	}

}
