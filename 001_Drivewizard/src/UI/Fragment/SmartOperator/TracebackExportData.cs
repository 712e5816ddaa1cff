/*
 * Plain data holders for an exported trace record, with no logic of their own. TracebackExportData
 * groups one device information block, one trace settings block and a list of per-channel graph
 * entries, and the trace settings in turn hold the trigger settings. Every property is a settable
 * auto-property, so references and lists stay null until assigned.
 */
using System;
using System.Collections.Generic;

namespace DriveWizard.UI.Fragment.SmartOperator {
	/// <summary>
	/// トレース情報取得クラス
	/// インポートデータ用
	/// </summary>
	public class TracebackExportInformationData {
		/// <summary>
		/// Defaults to DateTime.MinValue when never assigned.
		/// </summary>
		public DateTime StartTime { get; set; }
		public string ProductSeries { get; set; }
		public string InverterId { get; set; }
		public string SerialNo { get; set; }
		public string ProductFormat { get; set; }
		public string ProductNickname { get; set; }
		public string ControlMode { get; set; }
		public string Capacity { get; set; }
		public string SoftVersion { get; set; }
	}

	/// <summary>
	/// トレースデータ情報取得クラス
	/// インポートデータ用
	/// </summary>
	public class TracebackExportTraceInformationData {
		/// <summary>
		/// 単位は[us]
		/// </summary>
		public int TraceIntervalUs { get; set; }
		public string TraceKind { get; set; }
		public TracebackExportTriggerData TriggerData { get; set; }
	}

	/// <summary>
	/// トレースデータ情報取得クラス
	/// インポートデータ用
	/// </summary>
	public class TracebackExportTriggerData {
		public int TaragetCh { get; set; }
		public string TriggerType { get; set; }
		public int TriggerLevel { get; set; }
		public int PreTrigger { get; set; }
	}

	/// <summary>
	/// トレースデータ情報取得クラス
	/// インポートデータ用
	/// </summary>
	public class TracebackExportGraphData {
		public string Ch { get; set; }
		public string ParamNo { get; set; }
		public string ParamName { get; set; }
		public string UnitName { get; set; }
		/// <summary>
		/// Holds the plotted values for this channel; the list is not created here, so readers
		/// should expect null.
		/// </summary>
		public List<double> PlotDataList { get; set; }
	}

	/// <summary>
	/// エキスポートデータ情報取得クラス
	/// インポートデータ用
	/// </summary>
	public class TracebackExportData {
		public TracebackExportInformationData InformationData { get; set; }
		public TracebackExportTraceInformationData TraceInformationData { get; set; }
		public List<TracebackExportGraphData> TraceGraphData { get; set; }
	}
}
