/*
 * Holds trace setup values read from the inverter, with two derived flags. isHeightModel is true
 * only when traceSamplingTime equals 500, and isInitTrace is true only when traceStatus is 0.
 * MsToUs converts milliseconds to microseconds for comparison with MinRequestIntervalUs; for
 * example, 2 ms × 1000 = 2000 µs, above the 500 µs minimum.
 */
using DriveWizard.Component;
using DriveWizard.Component.Memobus.Data;
using DriveWizard.Constants;
using Drivewizard.Application;

namespace DriveWizard.Model.Basic
{
    /// <summary>
    /// トレースの初期化情報を取得したレスポンスをラップするクラス
    /// </summary>
    public class ResultReadTraceInitInfo
    {
        // インバータの最小によるサンプリング時間(ms)
        private const int TraceSamplingTimeHightModel = 500;

        // インバータが許容する(トレース取得)最低インターバル時間
        public const int MinRequestIntervalUs = 500;
        // ms→μsを変換するための定数
        public const int MsToUs = 1000;

        /// <summary>
        /// Result code of the read, stored as given; the derived flags further down do not check
        /// it, so they reflect whatever values were set.
        /// </summary>
        public int result { get; set; }
        /// <summary>
        /// トレース状態
        /// </summary>
        public int traceStatus { get; set; }        
        /// <summary>
        /// トレースデータ有効領域開始アドレス
        /// </summary>
        public int traceDataAreaAddress { get; set; }        
        /// <summary>
        /// トレースデータ有効領域サイズ
        /// </summary>
        public int traceDataAreaSize { get; set; }
        /// <summary>
        /// サンプリング時間(ms)
        /// </summary>
        public int traceSamplingTime { get; set; }        
        /// <summary>
        /// サンプリングインターバル下位
        /// </summary>
        public int traceSamplingIntervalLower { get; set; }        
        /// <summary>
        /// サンプリングインターバル上位
        /// </summary>
        public int traceSamplingIntervalUpper { get; set; }

        /// <summary>
        /// インバータから最小サンプリング時間500の値を受け取ったかどうか
        /// </summary>
        public bool isHeightModel => traceSamplingTime == TraceSamplingTimeHightModel;
        /// <summary>
        /// トレースの初期化が必要かどうか
        /// </summary>
        public bool isInitTrace => traceStatus == 0;

    }
}
