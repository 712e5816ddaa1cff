/*
 * Holds one trace channel's OxyPlot chart: a right-hand value axis, a bottom time axis in seconds
 * and a single line series. InitializePlotModel must run before Plot, UpdateDisplayPlot or
 * UpdateXPlotNumForStop, because those reach the axes and series through GetXAxis, GetYAxis and
 * GetLineSeries, which look them up in the current PlotModel. Each Plot call appends samples to a
 * capped backup list and to the series, then UpdateXYAxis rescales both axes from the new batch.
 * mIsTraceRun switches UpdateDisplayPlot between running and stopped windowing, and mIsRestore
 * makes the first Plot after RestorePlotModel replay the backup list.
 */
namespace DriveWizard.UI.Fragment.SmartOperator
{
	using Component.Memobus.Utils;
	using Control;
	using DriveWizard.Application;
	using OxyPlot;
	using OxyPlot.Axes;
	using OxyPlot.Series;
	using OxyPlot.Xamarin.Forms;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;
	using Utils;
	using Xamarin.Forms;

	public class TraceData : TraceViewModel
	{
		private const double TitleAreaHeight = 35;
		private const double GraphAreaHeight = 160;
		/// <summary>
		/// Estimated label width per character; with YAxisMargin it gives a negative tick-to-label
		/// distance that pulls labels left into the plot.
		/// </summary>
		private const int StringWidth = 5;
		private const int YAxisMargin = 12;
		private const double MarkerLineMarginX = 1.0;
		/// <summary>
		/// Every plotted sample, trimmed in Plot to the newest 600000. It is replayed after a
		/// restore and read by GetPlotData, and is emptied only by InitializePlotModel without
		/// isRestore.
		/// </summary>
		private List<DataPoint> mBackupDataPoint = new List<DataPoint>();
		/// <summary>
		/// Number of samples the visible x window spans.
		/// </summary>
		private int mPlotNumber;
		/// <summary>
		/// Seconds the window covers while running; UpdateXYAxis starts scrolling once the newest
		/// time passes this.
		/// </summary>
		private double mXPlotDisplaySec;
		private bool mIsTraceRun;
		private bool mIsPercentFormat;
		private bool mIsRestore;
		private string traceAreaChangeImage;

		public int Index
		{
			get;
			set;
		}

		public bool IsEnabledTraceMarker
		{
			get;
			set;
		}

		public bool IsFullScreen
		{
			get;
			set;
		}
		public TracebackTargetData TracebackTargetData
		{
			get;
			set;
		}

		public List<double> PointData
		{
			get;
			set;
		}

		public string TraceAreaChangeImage
		{
			get
			{
				return traceAreaChangeImage;
			}
			set
			{
				SetProperty(ref traceAreaChangeImage, value);
			}
		}

		/// <summary>
		/// Height is 35 + 160 = 195. Both commands pass this instance to their callback, and a null
		/// callback is skipped.
		/// </summary>
		public TraceData(int index, Color color, Action<TraceData> traceSettingAction, Action<TraceData> traceAreaSizeChangeAction)
		{
			Index = index;
			GraphColor = color;

			TitleHeight = TitleAreaHeight;

			Height = GetTraceAreaSize();

			IsTrigger = false;
			IsEnableSetting = false;
			IsFullScreen = false;
			IsVisible = false;
			IsEnabledTraceMarker = false;

			TraceSettingCommand = new Prism.Commands.DelegateCommand(() =>
			{
				traceSettingAction?.Invoke(this);
			});
			TraceAreaSizeChangeCommand = new Prism.Commands.DelegateCommand(() =>
			{
				traceAreaSizeChangeAction?.Invoke(this);
			});

			TraceAreaChangeImage = "up_fwd.png";
		}

		/// <summary>
		/// Builds the title as number, colon and name; bit traces also get a colon and the bit
		/// name.
		/// </summary>
		public void UpdateTraceData(TracebackTargetData data)
		{
			TracebackTargetData = data;
			IsTrigger = false;
			IsEnableSetting = true;
			IsVisible = true;
			ParameterTitle = string.Format("{0}{1}{2}", data.ParameterNo, ResourceUtil.GetString(ResourceDefine.Strings.colon), data.ParameterName);
			if (data.IsBitTrace)
			{
				ParameterTitle = string.Format("{0}{1}{2}", ParameterTitle, ResourceUtil.GetString(ResourceDefine.Strings.colon), data.TraceGraphInfo.BitName);
			}
		}

		/// <summary>
		/// taraget.TracebackTargetData must be non-null, since Clone is called on it. The plot
		/// model and samples are not copied.
		/// </summary>
		public void Apply(TraceData taraget)
		{
			TracebackTargetData = taraget.TracebackTargetData.Clone();
			IsTrigger = taraget.IsTrigger;
			IsEnableSetting = taraget.IsEnableSetting;
			IsVisible = taraget.IsVisible;
			ParameterTitle = taraget.ParameterTitle;
		}

		/// <summary>
		/// Example: traceIntervalUs 2000 and plotNumber 3000 give 0.002 s per sample and a 6 s
		/// window.
		/// </summary>
		public void InitializePlotModel(double traceIntervalUs, int plotNumber, Action<int, LinearAxis, AxisChangedEventArgs> xAxisChangeAction, bool isRestore = false)
		{
			var color = GraphColor.ToOxyColor();

			// 計測周期でx軸1周期経過する時間[s]を設定
			var xTimeOneCycle = traceIntervalUs / 1000 / 1000;
			mXPlotDisplaySec = xTimeOneCycle * plotNumber;
			mPlotNumber = plotNumber;
			PlotModel = new PlotModel()
			{
				PlotAreaBackground = OxyColors.Black,
				PlotAreaBorderColor = OxyColor.Parse("#054078"),
			};

			// On restore the backup is kept so the next Plot can replay it.
			if (!isRestore)
			{
				mBackupDataPoint.Clear();
			}
			// 復旧状態を設定（復旧状態でない場合は、 IsRestore プロパティに false を設定）
			mIsRestore = isRestore;

			// NaN marks that no value range has been seen, so UpdateXYAxis treats the next batch
			// as the first.
			MinY = double.NaN;
			MaxY = double.NaN;

			var decFormat = new StringBuilder();

			// Bit traces use an integer format. Other traces use CorrectDigitValue with the
			// decimal point count, then an optional x10 text, then the unit.
			if (TracebackTargetData.IsBitTrace)
			{
				decFormat.Append("0");
			}
			else
			{
				var decimalPoint = TracebackTargetData.TraceGraphInfo.GetDecimalPoint();
				var decValueStr = MemobusUtils.CorrectDigitValue("0", decimalPoint);
				var unit = TracebackTargetData.ParameterUnit;
				decFormat.Append(decValueStr);
				if (TracebackTargetData.TraceGraphInfo.IsTenHour())
				{
					string magnificationTenHour = ResourceUtil.GetString(ResourceDefine.Strings.magnification_10_traceback);
					var magnificationTenHourText = ResourceUtil.GetString(ResourceDefine.Strings.space) + magnificationTenHour;
					decFormat.Append(magnificationTenHourText);
				}
				decFormat.Append(unit);
			}

			var yAxis = new LinearAxis
			{
				Position = AxisPosition.Right,
				TickStyle = TickStyle.None,
				FontSize = 9,
				TextColor = OxyColors.Transparent,
				StringFormat = decFormat.ToString(),
				// 数値のステップを30.0で固定し、振幅が小さい値などを入力した場合でも数値の表示を制御する
				IntervalLength = 30.0,
				Layer = AxisLayer.AboveSeries,
				IsPanEnabled = false,
				IsZoomEnabled = false,
			};

			// パーセント表示のフォーマットかを確認
			mIsPercentFormat = yAxis.StringFormat.Contains("%");

			// ラベル表示文字列のマージン(文字数により、左寄せに設定)
			var testStr = 100.ToString(yAxis.StringFormat);
			// Example: if 100 formats to 5 characters, the distance is -25 + 12 = -13.
			yAxis.AxisTickToLabelDistance = (testStr.Length * StringWidth * -1) + YAxisMargin;
			PlotModel.Axes.Add(yAxis);

			var xAxis = new LinearAxis
			{
				Position = AxisPosition.Bottom,
				TickStyle = TickStyle.None,
				FontSize = 9,
				TextColor = OxyColors.Transparent,
				// トレース開始時刻から軸方向の始点の精度を影響しないようにするため
				// 最小値を "0" に指定
				Minimum = 0,
				AbsoluteMinimum = 0,
				MinimumRange = xTimeOneCycle * ApplicationDefine.Traceback.DisplayPlotMinimum,
				MaximumRange = xTimeOneCycle * ApplicationDefine.Traceback.DisplayPlotMaximum,
				LabelFormatter = (double val) =>
				{
					// Values at or above 10000 drop their whole multiples of 10000: 12345.6
					// becomes 2345.6 and shows "2345.6s", and 25000 becomes 5000. Below that,
					// 150.5 shows "150.50s" and 5 shows "5.000s".
					const double fixedDigitPos = 10000.0;

					if (fixedDigitPos <= val)
					{
						var num = Math.Floor(val / fixedDigitPos);
						val -= fixedDigitPos * (num < 1 ? 1 : num);
					}

					// 有効数字は 5 桁以下／整数部分で4桁台未満//
					// 0桁目位置で少数位置が収まるように可変長を制御
					if (999.99 < val)
					{
						return val.ToString("0.0s");
					}
					else if (99.999 < val)
					{
						return val.ToString("0.00s");
					}
					return val.ToString("0.000s");
				}
			};
			// Passes Index with each x-axis change so the owner can tell which trace moved.
			xAxis.AxisChanged += (s, e) => xAxisChangeAction?.Invoke(Index, s as LinearAxis, e);
			PlotModel.Axes.Add(xAxis);
			var lineSeries = new LineSeries()
			{
				Color = color,
				MarkerType = MarkerType.Circle,
				MarkerSize = 2,
				MarkerStroke = color,
				MarkerStrokeThickness = 1,
				MarkerFill = color
			};
			// Works only when markers are enabled and the touch is inside the plot area. The
			// marker is hidden first and is shown again only if the touch lies within 10 of the
			// nearest point on each axis.
			lineSeries.TouchStarted += (s, e) =>
			{
				if (IsEnabledTraceMarker == false)
				{
					return;
				}
				if (PlotModel.PlotArea.Contains(e.Position.X, e.Position.Y))
				{
					int MarkerSizeHeight = 10;
					var lineSerie = (PlotModel.GetSeriesFromPoint(e.Position, 100) as LineSeries);
					var nPoint = lineSerie?.GetNearestPoint(e.Position, false);
					if (nPoint != null)
					{
						// touch点を中心に上下左右 MarkerSizeHeight まで反応
						IsShowTraceMarker = false;
						var startX = nPoint.Position.X - MarkerSizeHeight;
						var endX = nPoint.Position.X + MarkerSizeHeight;
						var startY = nPoint.Position.Y - MarkerSizeHeight;
						var endY = nPoint.Position.Y + MarkerSizeHeight;

						if ((startX <= e.Position.X) && (e.Position.X <= endX) && (startY <= e.Position.Y) && (e.Position.Y <= endY))
						{
							TraceMarkerText = nPoint.DataPoint.Y.ToString(yAxis.StringFormat);
							// Centres the value box above the point and draws a vertical line the
							// full height of the plot area.
							TraceMarkerPosX = nPoint.Position.X - (TraceMarkerWidth / 2);
							TraceMarkerPosY = nPoint.Position.Y - TraceMarkerHeight;
							TraceMarkerLinePosX = nPoint.Position.X - MarkerLineMarginX;
							TraceMarkerLinePosY = PlotModel.PlotArea.Top;
							TraceMarkerLineHeight = PlotModel.PlotArea.Height;
							IsShowTraceMarker = true;
						}
					}
				}
			};
			PlotModel.Series.Add(lineSeries);

			mIsTraceRun = true;
		}

		/// <summary>
		/// Rebuilds the chart but keeps the backup, so the next Plot redraws all stored samples.
		/// </summary>
		public void RestorePlotModel(double traceIntervalUs, int plotNumber, Action<int, LinearAxis, AxisChangedEventArgs> xAxisChangeAction)
		{
			InitializePlotModel(traceIntervalUs, plotNumber, xAxisChangeAction, true);
		}

		public bool IsTargetTrace()
		{
			return TracebackTargetData != null;
		}

		public bool IsYAxisPercentFormat()
		{
			return mIsPercentFormat;
		}

		public double GetTraceAreaSize()
		{
			return TitleAreaHeight + GraphAreaHeight;
		}

		/// <summary>
		/// dp must be non-empty, because Last, Min and Max throw on an empty array.
		/// </summary>
		public void UpdateXYAxis(DataPoint[] dp)
		{
			var xAxis = GetXAxis();
			var yAxis = GetYAxis();

			var maxTime = dp.Last().X;

			xAxis.TextColor = OxyColors.White;
			yAxis.TextColor = OxyColors.White;

			// 表示領域に対し、格納データサイズが大きい場合は、プロットの最大値と最小値を固定値に変更

			if (mXPlotDisplaySec < maxTime)
			{
				var lineSeries = GetLineSeries();
				// Scrolls to the last mPlotNumber points. Example: with 5000 points and
				// mPlotNumber 3000, the minimum is the X of Points[2000].
				if (mPlotNumber < lineSeries.Points.Count)
				{
					xAxis.Minimum = lineSeries.Points[lineSeries.Points.Count - mPlotNumber].X;
					xAxis.Maximum = dp.Last().X;
				}
			}
			else
			{
				xAxis.Maximum = dp.Last().X;
			}

			// Bit traces get a fixed 0 to 2 range with step 1 and skip autoscaling.
			if (TracebackTargetData.IsBitTrace)
			{
				yAxis.Minimum = 0;
				yAxis.Maximum = 2;
				yAxis.MajorStep = 1;

				// ラベル表示文字列のマージン(文字数により、左寄せに設定)
				yAxis.AxisTickToLabelDistance = CalsulateYAxisLabelDistance(yAxis);

				return;
			}

			// 自動スケールするか
			var isResetScale = false;

			var minValue = dp.Min(x => x.Y);
			var maxValue = dp.Max(x => x.Y);

			// When the first batch is flat, the step is 0.1 to the power of the decimal count. Two
			// decimals give 0.01, and a percent format divides that again to 0.0001. The range is
			// the value plus or minus one step.
			if (double.IsNaN(MinY) && double.IsNaN(MaxY) && minValue == maxValue)
			{
				MinY = minValue;
				MaxY = maxValue;

				TracebackTargetData.TraceGraphInfo.GetDecimalPoint();
				double majorStepValue = 1;
				if (TracebackTargetData.TraceGraphInfo.GetDecimalPoint() > 0)
				{
					majorStepValue = Math.Pow(0.1, TracebackTargetData.TraceGraphInfo.GetDecimalPoint());
				}

				// パーセント表示の場合は、さらに = (1.0 / 100.0) で調整する
				if (IsYAxisPercentFormat())
				{
					majorStepValue /= 100.0;
				}

				yAxis.MajorStep = majorStepValue;
				yAxis.Minimum = MinY - majorStepValue;
				yAxis.Maximum = MaxY + majorStepValue;
				yAxis.AbsoluteMinimum = MinY - majorStepValue;
				yAxis.AbsoluteMaximum = MaxY + majorStepValue;

				// ラベル表示文字列のマージン(文字数により、左寄せに設定)
				yAxis.AxisTickToLabelDistance = CalsulateYAxisLabelDistance(yAxis);

				return;
			}
			else
			{
				// The tracked range only widens, and the axis is rescaled only when it does.
				if (double.IsNaN(MinY) || minValue < MinY)
				{
					MinY = minValue;
					isResetScale = true;
				}
				if (double.IsNaN(MaxY) || MaxY < maxValue)
				{
					MaxY = maxValue;
					isResetScale = true;
				}
			}

			if (isResetScale)
			{
				// Parameters missing from the division info, or listed with 0, get 2% below and 4%
				// above. Example: MinY 0 and MaxY 100 give -2 to 104. Other parameters get plus or
				// minus 1.
				if (Drivewizard.Application.InverterInformation.GetInstance().GetInverterDbData().GetParameterDivisionInfo().ContainsKey(TracebackTargetData.ParameterNo.ToLower()) == false ||
					Drivewizard.Application.InverterInformation.GetInstance().GetInverterDbData().GetParameterDivisionInfo()[TracebackTargetData.ParameterNo.ToLower()] == 0)
				{
					yAxis.MajorStep = double.NaN;
					var marginY = (MaxY - MinY) * 0.02;      // 上下マージンを 2% 設ける
					yAxis.Minimum = MinY - marginY;
					yAxis.AbsoluteMinimum = MinY - marginY;
					yAxis.Maximum = MaxY + (marginY * 2.0);  // ラベル表示を左揃えとするため
					yAxis.AbsoluteMaximum = MaxY + (marginY * 2.0);   // ラベル表示を左揃えとするため
					// ラベル表示文字列のマージン(文字数により、左寄せに設定)
					yAxis.AxisTickToLabelDistance = CalsulateYAxisLabelDistance(yAxis);
				}
				else
				{
					yAxis.Minimum = MinY - 1;
					yAxis.Maximum = MaxY + 1;
					yAxis.AbsoluteMinimum = MinY - 1;
					yAxis.AbsoluteMaximum = MaxY + 1;
				}
			}
		}

		/// <summary>
		/// Sizes the label distance from the longer of the formatted minimum and maximum.
		/// </summary>
		private double CalsulateYAxisLabelDistance(LinearAxis yAxis)
		{
			var minTestStr = yAxis.Minimum.ToString(yAxis.StringFormat);
			var maxTestStr = yAxis.Maximum.ToString(yAxis.StringFormat);
			var validTestStr = maxTestStr.Length < minTestStr.Length ? minTestStr : maxTestStr;

			return (validTestStr.Length * StringWidth * -1) + YAxisMargin;
		}

		/// <summary>
		/// Samples go into the backup before the null-series check, so they are kept even when no
		/// chart exists.
		/// </summary>
		public void Plot(DataPoint[] dp)
		{
			const int MaxBackupDataPoint = 600000;
			mBackupDataPoint.AddRange(dp);
			if (MaxBackupDataPoint < mBackupDataPoint.Count)
			{
				mBackupDataPoint.RemoveRange(0, mBackupDataPoint.Count - MaxBackupDataPoint);
			}

			var ls = GetLineSeries();
			if (ls == null)
			{
				return;
			}

			DataPoint[] data;
			if (mIsRestore)
			{
				// On restore the whole backup, which already includes dp, is replayed once, and
				// the axes are fitted to it.
				data = mBackupDataPoint.ToArray();
				mIsRestore = false;
			}
			else
			{
				data = dp;
			}

			ls.Points.AddRange(data);
			// 蓄積速度向上のため、10分観測データにおいて、約50fpsで保持データを100,000で制御
			// 表示速度を 3000 と仮定し、約30fps 時で、330Sec 分の20%マージンとし、300Secまで表示とする
			if (100000 < ls.Points.Count)
			{
				ls.Points.RemoveRange(0, ls.Points.Count - 100000);
			}
			UpdateXYAxis(data);
			PlotModel.InvalidatePlot(true);
		}

		public void UpdateDisplayPlot(double traceIntervalUs, int plotNumber)
		{
			// 計測周期でx軸1周期経過する時間[s]を設定
			var xTimeOneCycle = traceIntervalUs / 1000 / 1000;
			// A larger window while running pushes the display end past the current maximum by the
			// added samples times the cycle time.
			if (mPlotNumber < plotNumber)
			{
				if (mIsTraceRun)
				{
					// X軸方向の表示開始位置設定は常設とする
					var plusPlot = plotNumber - mPlotNumber;
					mXPlotDisplaySec = GetXAxis().Maximum + (xTimeOneCycle * plusPlot);
				}
				else
				{
					var newMinValue = GetXAxis().ActualMaximum - (xTimeOneCycle * plotNumber);
					// While stopped the window keeps its width but cannot start below 0. Example:
					// ActualMaximum 4 and width 6 give -2, so the axis shows 0 to 6.
					if (0 <= newMinValue)
					{
						// 表示領域を数え直すが、ユーザが左右にスライドで表示可能時間位置を変更することも可能。
						// 状態更新でこの処理が来た場合、強制的に左右別の見え方をあっちにする
						GetXAxis().Minimum = newMinValue;
						GetXAxis().Maximum = GetXAxis().ActualMaximum;
					}
					else
					{
						// 停止中、ユーザ操作で左スライドをすると、マイナスの座標を使っているため、表示がおかしくなるため、
						// 左端０として扱う
						GetXAxis().Minimum = 0;
						GetXAxis().Maximum = GetXAxis().ActualMaximum + Math.Abs(newMinValue);
					}
				}
			}
			else if (mIsTraceRun)
			{
				// A smaller or equal window while running pulls the display end back if it is
				// still ahead of the data. Otherwise the minimum becomes maximum minus width, held
				// at 0 or above.
				if (GetXAxis().Maximum < mXPlotDisplaySec)
				{
					var minusPlot = mPlotNumber - plotNumber;
					mXPlotDisplaySec -= (xTimeOneCycle * minusPlot);
				}
				else
				{
					var newMinValue = GetXAxis().Maximum - (xTimeOneCycle * plotNumber);
					GetXAxis().Minimum = 0 <= newMinValue ? newMinValue : 0;
				}
			}
			else
			{
				// When stopped and the window is not larger, the view is anchored to the current
				// actual maximum.
				var newMinValue = GetXAxis().ActualMaximum - (xTimeOneCycle * plotNumber);
				GetXAxis().Minimum = newMinValue;
				GetXAxis().Maximum = GetXAxis().ActualMaximum;
			}
			mPlotNumber = plotNumber;

			PlotModel.InvalidatePlot(true);
		}

		/// <summary>
		/// Stopping shows milliseconds on the x labels and limits panning to the data span, at
		/// least MinimumRange wide. It then sets mPlotNumber to the smaller of the point count and
		/// DisplayPlotMaximum. With an empty series, only the running flag is cleared.
		/// </summary>
		public void UpdateXPlotNumForStop()
		{
			var series = GetLineSeries();
			var count = series.Points.Count;
			if (0 < count)
			{
				GetXAxis().StringFormat = "0.000s"; // ログ表示時、トリガー周囲で値の確認のため、ミリ秒まで表示

				GetXAxis().AbsoluteMinimum = series.Points.First().X;

				if (series.Points.Last().X < GetXAxis().MinimumRange)
				{
					GetXAxis().AbsoluteMaximum = GetXAxis().MinimumRange;
				}
				else
				{
					GetXAxis().AbsoluteMaximum = series.Points.Last().X;
				}

				PlotModel.InvalidatePlot(true);

				// 最大表示位置にジャンプする場合、データ点数が100ポイントしか取れていないと
				// XPlotDisplaySec(observationTime 及び XPlotDisplaySec は [s] 単位) が更新
				// されず、300秒 固定と見分けの付かない状態で表示されてしまうため、プロット位置数を更新

				if (ApplicationDefine.Traceback.DisplayPlotMaximum < count)
				{
					mPlotNumber = ApplicationDefine.Traceback.DisplayPlotMaximum;
				}
				else
				{
					mPlotNumber = count;
				}
			}

			// トレース停止動作

			mIsTraceRun = false;
		}

		public void ResetScale()
		{
			// All axes return to their automatic ranges, and then InvalidatePlot(false) redraws
			// without rereading the data.
			PlotModel?.ResetAllAxes();
			PlotModel?.InvalidatePlot(false);
		}

		/// <summary>
		/// Returns null without a model; axes are told apart by their position.
		/// </summary>
		public LinearAxis GetYAxis()
		{
			if (PlotModel != null)
			{
				return PlotModel.Axes.FirstOrDefault(x => x.Position == AxisPosition.Right) as LinearAxis;
			}
			return null;
		}

		public LinearAxis GetXAxis()
		{
			if (PlotModel != null)
			{
				return PlotModel.Axes.FirstOrDefault(x => x.Position == AxisPosition.Bottom) as LinearAxis;
			}
			return null;
		}

		public LineSeries GetLineSeries()
		{
			if (PlotModel != null)
			{
				return PlotModel.Series.FirstOrDefault() as LineSeries;
			}
			return null;
		}

		/// <summary>
		/// Reads Y values from the backup, not from the series, so it can return up to 600000
		/// values.
		/// </summary>
		public List<double> GetPlotData()
		{
			var array = mBackupDataPoint.ToArray();
			var plots = new List<double>();
			foreach (var data in array)
			{
				plots.Add(data.Y);
			}
			return plots;
		}

		/// <summary>
		/// The backup list and running flag are left as they are. The target is cleared before its
		/// reference is dropped.
		/// </summary>
		public void Clear()
		{
			IsTrigger = false;
			IsEnableSetting = false;
			IsVisible = false;
			ParameterTitle = string.Empty;
			TracebackTargetData?.Clear();
			TracebackTargetData = null;
			PlotModel = null;
		}
	}
}
