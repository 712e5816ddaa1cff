using System.Collections.ObjectModel;
using System.Threading;
using DriveWizard.Model.Basic;
using DriveWizard.UI.Fragment.SmartOperator;

namespace DriveWizard.Model.SmartOperator
{
    /// <summary>
    /// TraceInfoDataサマリの説明です
    /// </summary>
    public class TraceInfoData
    {
        /// <summary>
        /// ステータスアドレス
        /// </summary>
        public int fixedIdTraceStatus { get; set; }
        /// <summary>
        /// ライトインデックスアドレス
        /// </summary>
        public int fixedIdTraceWriteIndex { get; set; }
        /// <summary>
        /// ライトリングカウントアドレス
        /// </summary>
        public int fixedIdTraceWriteRingCount { get; set; }
        /// <summary>
        /// トリガータイミングアドレス
        /// </summary>
        public int fixedIdTraceTriggerPosition { get; set; }
        /// <summary>
        /// 初期情報
        /// </summary>
        public ResultReadTraceInitInfo initInfo { get; set; }
        /// <summary>
        /// ステータス
        /// </summary>
        public int status { get; set; }
        /// <summary>
        /// 前回ステータス
        /// </summary>
        public int oldStatus { get; set; }
        /// <summary>
        /// バッファサイズ
        /// </summary>
        public int readBufferSize { get; set; }
        /// <summary>
        /// データ数
        /// </summary>
        public int dataNum { get; set; }
        /// <summary>
        /// チャンネル数
        /// </summary>
        public int chNum { get; set; }
        /// <summary>
        /// 前回インデックス
        /// </summary>
        public int prevIndex { get; set; }
        /// <summary>
        /// 前回リングカウント
        /// </summary>
        public int prevRingCount { get; set; }
        /// <summary>
        /// トリガーポイント
        /// </summary>
        public int priTriggerDataNum { get; set; }
        /// <summary>
        /// トリガの有無
        /// </summary>
        public bool isTrigger { get; set; }
        /// <summary>
        /// トリガ待ち中
        /// </summary>
        public bool isWaitTrigger { get; set; }
        /// <summary>
        /// シリアルトレース ： true、論理トレース ： false
        /// </summary>
        public bool isSerialTrace { get; set; }
        /// <summary>
        /// ビットトレース ： true
        /// </summary>
        public bool isBitTrace { get; set; }
        /// <summary>
        /// ビットトレースワード数
        /// </summary>
        public int bitTraceNum { get; set; }
        /// <summary>
        /// 最大読み込みデータ数
        /// </summary>
        public int maxReadDataNum { get; set; }
        /// <summary>
        /// サンプリング数（1ch当たり）
        /// </summary>
        public int samplingNumPerCh { get; set; }
        /// <summary>
        /// 画面用のコレクション
        /// </summary>
        public ObservableCollection<TraceData> dispCollection { get; set; }
        /// <summary>
        /// 機器情報値のコレクション
        /// </summary>
        public ObservableCollection<TraceData> inverterCollection { get; set; }
        /// <summary>
        /// エラー発生時、0以外を設定する
        /// </summary>
        public int result { get; set; }
        /// <summary>
        /// run()完了通知
        /// </summary>
        public CountdownEvent countDownEvent { get; set; }
    }
}
