namespace DriveWizard.Model.Basic
{

	/// <summary>
	/// 周束運転操作を読み込んだ処理結果とデータを保持するクラス
	/// </summary>
	public class ResultReadFreqRunOperationData
	{
		/// <summary>
		/// 処理結果を保持する
		/// </summary>
		public int result {get;set;}

		/// <summary>
		/// 周波数指令
		/// </summary>
		public int freqOperation {get;set;}
		/// <summary>
		/// 運転指令
		/// </summary>
		public int runOperation {get;set;}
	}
}
