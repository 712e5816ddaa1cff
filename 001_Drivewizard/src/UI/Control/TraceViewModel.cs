/*
 * Bindable state for one trace chart template: size, graph colour, OxyPlot PlotModel, title,
 * visibility flags, trace marker text and line geometry, and commands for the settings dialog and
 * resizing. Properties with a private backing field go through Prism's SetProperty, which raises
 * PropertyChanged only when the value actually changes. TitleHeight, MinY, MaxY,
 * TraceMarkerHeight, TraceMarkerWidth and the two commands are auto-properties that raise no
 * notification, so a bound view will not see later changes to them. MinY and MaxY start as NaN,
 * not zero.
 */
using System;

using Xamarin.Forms;
using OxyPlot;

namespace DriveWizard.UI.Control
{
    /// <summary>
    /// Trace画面用のテンプレートビューモデル
    /// </summary>
    public class TraceViewModel : Prism.Mvvm.BindableBase
    {
        /// <summary>
        /// タイトル部分の縦サイズ
        /// </summary>
        public double TitleHeight { set; get; }

        /// <summary>
        /// Backing field for Height; write through the property so bindings are notified.
        /// </summary>
        private double height;

        /// <summary>
        /// テンプレートの縦サイズプロパティ
        /// </summary>
        public double Height { set { SetProperty(ref this.height, value); } get { return this.height; } }

        /// <summary>
        /// Backing field for GraphColor; only the property setter notifies the view.
        /// </summary>
        private Color graphColor;

        /// <summary>
        /// グラフ色のプロパティ
        /// </summary>
        public Color GraphColor { set { SetProperty(ref this.graphColor, value); } get { return this.graphColor; } }

        /// <summary>
        /// 最小値のプロパティ
        /// </summary>
        public double MinY { set; get; } = double.NaN;

        /// <summary>
        /// 最大値のプロパティ
        /// </summary>
        public double MaxY { set; get; } = double.NaN;

        /// <summary>
        /// Backing field for IsTrigger; only the property setter raises a change.
        /// </summary>
        private bool isTrigger;

        /// <summary>
        /// トリガ位置設定有効フラグ
        /// </summary>
        public bool IsTrigger { set { SetProperty(ref this.isTrigger, value); } get { return this.isTrigger; } }

        /// <summary>
        /// Backing field for ParameterTitle; a null title is stored as given.
        /// </summary>
        private String parameterTitle;

        /// <summary>
        /// パラメータタイトル
        /// </summary>
        public String ParameterTitle { set { SetProperty(ref this.parameterTitle, value); } get { return this.parameterTitle; } }

        private bool isEnableSetting;

        /// <summary>
        /// 設定ボタン表示有効フラグ
        /// </summary>
        public bool IsEnableSetting { set { SetProperty(ref this.isEnableSetting, value); } get { return this.isEnableSetting; } }

        /// <summary>
        /// Replacing the whole PlotModel raises a change; edits made inside the existing PlotModel
        /// do not go through this setter.
        /// </summary>
        private PlotModel plotModel;

        /// <summary>
        /// PlotModelのプロパティ
        /// </summary>
        public PlotModel PlotModel { set { SetProperty(ref this.plotModel, value); } get { return this.plotModel; } }

        /// <summary>
        /// Backing field for IsVisible, which shows or hides the whole trace view.
        /// </summary>
        private bool isVisible;

        /// <summary>
        /// Trace結果を表示するViewModel全体の表示プロパティ
        /// </summary>
        public bool IsVisible { set { SetProperty(ref this.isVisible, value); } get { return this.isVisible; } }

        /// <summary>
        /// Backing field for the marker label text.
        /// </summary>
        private String traceMarkerText;

        /// <summary>
        /// トレースマーカーテキストのプロパティ
        /// </summary>
        public String TraceMarkerText { set { SetProperty(ref this.traceMarkerText, value); } get { return this.traceMarkerText; } }

        /// <summary>
        /// Backing field for the marker's visibility.
        /// </summary>
        private bool isShowTraceMarker;

        /// <summary>
        /// トレースマーカーの表示プロパティ
        /// </summary>
        public bool IsShowTraceMarker { set { SetProperty(ref this.isShowTraceMarker, value); } get { return this.isShowTraceMarker; } }

        /// <summary>
        /// The marker text position is split into X and Y, and each raises its own change when set.
        /// </summary>
        private double traceMarkerPosX;

        /// <summary>
        /// トレースマーカーテキストのX座標
        /// </summary>
        public double TraceMarkerPosX
        {
            // SetProperty compares with the stored value, so assigning the same X again raises
            // nothing.
            set { SetProperty(ref this.traceMarkerPosX, value); }
            get { return this.traceMarkerPosX; }
        }

        /// <summary>
        /// Backing field for the marker text's Y position.
        /// </summary>
        private double traceMarkerPosY;
        /// <summary>
        /// トレースマーカーテキストのY座標
        /// </summary>
        public double TraceMarkerPosY
        {
            // Raises a change only when Y actually differs.
            set { SetProperty(ref this.traceMarkerPosY, value); }
            get { return this.traceMarkerPosY; }
        }

        /// <summary>
        /// トレースマーカーを表すLineのX座標
        /// </summary>
        private double traceMarkerLinePosX;

        /// <summary>
        /// トレースマーカーを表すLineのX座標
        /// </summary>
        public double TraceMarkerLinePosX
        {
            // The line's X is kept apart from the text's X, so the line and its label can sit at
            // different positions.
            set { SetProperty(ref this.traceMarkerLinePosX, value); }
            get { return this.traceMarkerLinePosX; }
        }

        /// <summary>
        /// トレースマーカーを表すLineのY座標
        /// </summary>
        private double traceMarkerLinePosY;

        /// <summary>
        /// トレースマーカーを表すLineのY座標
        /// </summary>
        public double TraceMarkerLinePosY {
            // Raises a change only when the line's Y actually differs.
            set { SetProperty(ref this.traceMarkerLinePosY, value); }
            get { return this.traceMarkerLinePosY; }
        }

        /// <summary>
        /// トレースマーカーを表すLineの高さ
        /// </summary>
        private double traceMarkerLineHeight;

        /// <summary>
        /// トレースマーカーを表すLineの高さ
        /// </summary>
        public double TraceMarkerLineHeight
        {
            // Height of the marker line; it notifies, unlike TraceMarkerHeight, which is the text
            // height and raises no change.
            set { SetProperty(ref this.traceMarkerLineHeight, value); }
            get { return this.traceMarkerLineHeight; }
        }

        /// <summary>
        /// トレースマーカーテキストの高さ
        /// </summary>
        public double TraceMarkerHeight { get; set; }

        /// <summary>
        /// トレースマーカーテキストの幅
        /// </summary>
        public double TraceMarkerWidth { get; set; }

        /// <summary>
        /// Traceの設定ダイアログを表示するコマンドのプロパティ
        /// </summary>
        public Prism.Commands.DelegateCommand TraceSettingCommand { set; get; }

        /// <summary>
        /// Traceエリアのサイズ変更時に実行するコマンドのプロパティ
        /// </summary>
        public Prism.Commands.DelegateCommand TraceAreaSizeChangeCommand { set; get; }
    }
}
