using System.Collections.Generic;

namespace DriveWizard.Model.Basic
{
	/// <summary>
	/// 単位名を読み込んだ処理結果とデータを保持するクラス
	/// </summary>
	public class ResultReadUnitNameData
	{
		/// <summary>
		/// 処理結果を保持する。
		/// </summary>
		public int result { get; set; }

		/// <summary>
		/// 単位名と監視名を関連付けたMap(Key=キー値, Value=単位)
		/// </summary>
		public Dictionary<int, string> map { get; set; }
	}
}
