/*
 * Draws one series of chart values as a polyline inside a WPF path geometry and lets the user drag
 * that line up or down to shift the series' grid. The constructor subscribes to the series'
 * property changes and the value collection's changes, and builds a PathGeometry, PathFigure and
 * single PolyLineSegment chain that is reused for every redraw. SetValues resamples the raw values
 * into ChartValues according to the X-axis unit. DrawGraph then takes the visible slice, maps each
 * value to pixels and announces GraphGeometry. Chart-data, X-axis, size and collection changes all
 * end in DrawGraph, calling SetValues first whenever the sampling may have changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TimeChartComponent.Controls
{
    #region "コンストラクタ"
    public partial class ChartSeriesGraph : ChartControl
    {
        #region "定数"

        // ミリ秒、秒、分、時間
        private static readonly long TIME_COEFFICIENT_MS = 1 * (1000 * 10);
        /// <summary>
        /// Coefficients are TimeSpan ticks of 100 ns, so one millisecond is 10,000 ticks and one
        /// second is 10,000,000 ticks.
        /// </summary>
        private static readonly long TIME_COEFFICIENT_S = 1 * (1000 * 1000 * 10);
        private static readonly long TIME_COEFFICIENT_M = 1 * (1000 * 1000 * 10) * 60;
        /// <summary>
        /// The 1L makes this product long; the hour value of 36,000,000,000 ticks is outside the
        /// int range, while the minute value of 600,000,000 still fits.
        /// </summary>
        private static readonly long TIME_COEFFICIENT_H = 1L * (1000 * 1000 * 10) * 60 * 60;

        #endregion

        #region "コンストラクタ"

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="series">対応する系列</param>
        /// <param name="values">対応する系列データ</param>
        public ChartSeriesGraph(SeriesDataProperty series, SeriesDataValues values)
        {
            // InitializeComponent must run first because LayoutRoot and GraphLine only exist after
            // it.
            this.InitializeComponent();
            // DataContext is set to this control so bindings on these elements resolve against its
            // properties, such as GraphGeometry.
            this.LayoutRoot.DataContext = this;
            this.GraphLine.DataContext = this;

            // 系列、系列データ
            this.Series = series;
            this.Series.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Series_PropertyChanged);
            this.Values = values;
            this.Values.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(Values_CollectionChanged);
            // The initial list is taken without an X-axis unit; SetValues replaces it when the
            // graph receives its ChartData and when the unit type or value changes.
            this.ChartValues = this.Values.GetItems();

            // グラフジオメトリ、グラフパス、グラフセグメント
            this.GraphGeometry = new System.Windows.Media.PathGeometry();
            // The chain is built once; DrawGraph only resets StartPoint and refills
            // GraphSegment.Points, so the geometry object never changes and a property
            // notification is needed to refresh it.
            this.GraphFigure = new System.Windows.Media.PathFigure();
            this.GraphSegments = new System.Windows.Media.PathSegmentCollection();
            this.GraphSegment = new System.Windows.Media.PolyLineSegment();
            this.GraphSegments.Add(this.GraphSegment);
            this.GraphFigure.Segments = this.GraphSegments;
            this.GraphGeometry.Figures.Add(this.GraphFigure);
        }
        #endregion
    }
    #endregion

    #region "プロパティ"
    public partial class ChartSeriesGraph : ChartControl
    {
        /// <summary>
        /// 系列
        /// </summary>
        public SeriesDataProperty Series { get; private set; }

        /// <summary>
        /// 系列データ
        /// </summary>
        public SeriesDataValues Values { get; private set; }

        /// <summary>
        /// グラフジオメトリ
        /// </summary>
        public System.Windows.Media.PathGeometry GraphGeometry { get; private set; }

        /// <summary>
        /// グラフパス
        /// </summary>
        private System.Windows.Media.PathFigure GraphFigure { get; set; }

        /// <summary>
        /// グラフセグメント保持用コレクション
        /// </summary>
        private System.Windows.Media.PathSegmentCollection GraphSegments { get; set; }

        /// <summary>
        /// グラフセグメント
        /// </summary>
        private System.Windows.Media.PolyLineSegment GraphSegment { get; set; }

        /// <summary>
        /// グラフに描画する系列データ
        /// </summary>
        private List<SeriesDataValue> ChartValues { get; set; }

        /// <summary>
        /// マウス移動開始位置（ライン移動時の差分算出用）
        /// </summary>
        private double MouseMoveStartPosition { get; set; }
    }
    #endregion

    #region "イベント通知処理"
    public partial class ChartSeriesGraph : ChartControl
    {
        /// <summary>
        /// チャートデータ変更時
        /// </summary>
        /// <param name="e">変更内容</param>
        protected override void OnChartDataChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnChartDataChanged(e);
            // Values filled before the series joined the chart are resampled with its X-axis unit.
            this.SetValues();
            this.DrawGraph();
        }

        /// <summary>
        /// X軸プロパティ変更時
        /// </summary>
        /// <param name="name">プロパティ名</param>
        protected override void OnXAxisPropertyChanged(string name)
        {
            // Count and scroll changes only move the visible window, so a redraw is enough; unit
            // changes alter the sampling, so ChartValues is rebuilt first.
            switch (name)
            {
                case "XAxisTotalGridCount":
                case "XAxisGridDataCount":
                case "XAxisViewGridCount":
                case "XAxisViewTopPosition":
                    this.DrawGraph();
                    break;
                case "XAxisUnitType":
                case "XAxisUnitValue":
                    this.SetValues();
                    this.DrawGraph();
                    break;
            }
        }
    }
    #endregion

    #region "ドメイン処理"
    public partial class ChartSeriesGraph : ChartControl
    {
        /// <summary>
        /// グラフ描画
        /// </summary>
        private void DrawGraph()
        {
            // 初期化
            this.GraphSegment.Points.Clear();
            // Points are cleared before this check, so a hidden or disabled series, or one without
            // chart data, shows an empty line rather than stale points.
            if ((this.Values == null) || (this.ChartData == null) || (!this.Series.Visibled) || (!this.Series.Enabled)) return;

            // 描画する系列データの抽出処理
            int skip = (int)Math.Floor(this.ChartData.XAxis.XAxisViewTopPosition * this.ChartData.XAxis.XAxisGridDataCount);
            // Example: top 1.25, end 3.25, 4 values per grid gives skip 5, end 13, take 10, so
            // indices 5 to 14 are drawn, one past the last visible index.
            int end = (int)Math.Ceiling(this.ChartData.XAxis.XAxisViewEndPosition * this.ChartData.XAxis.XAxisGridDataCount);
            int take = (end - skip) + 2;
            IEnumerable<SeriesDataValue> items = this.ChartValues.Skip(skip).Take(take);

            // 描画する系列データの線分を生成
            double beforeY = 0;
            int drawCount = 0;
            foreach (SeriesDataValue val in items)
            {
                // X steps evenly from 0: with width 401, 10 visible grids and 4 values per grid,
                // each value is 10 px apart.
                double X = drawCount * (this.ActualWidth - 1) / (this.ChartData.XAxis.XAxisViewGridCount * this.ChartData.XAxis.XAxisGridDataCount);
                double Y = 0;
                switch (this.Series.DataType)
                {
                    case TimeChartData.DataTypes.Single:
                        // float型のため、比率計算だと途中で誤差が発生する（小数点第6位以上周辺で発生する）ので、減算と除算に分けて処理を行う
                        double range1 = this.Series.ScaleMaxValue - this.Series.ScaleMinValue;
                        // Y is measured from the top, so ScaleMaxValue maps to 0 and ScaleMinValue
                        // to ActualHeight; with min 0, max 100, value 25 and height 200, Y is 200
                        // × 75 / 100 = 150. A zero range puts every point at the bottom.
                        double range2 = this.Series.ScaleMaxValue - val.Value;
                        Y = this.ActualHeight * ((range1 != 0) ? (range2 / range1) : 1);
                        break;
                    case TimeChartData.DataTypes.Double:
                        // オーバーフローを避けるため、10で割ってから減算を行う
                        double range3 = this.Series.ScaleMaxValue / 10 - this.Series.ScaleMinValue / 10;
                        double range4 = this.Series.ScaleMaxValue / 10 - val.Value / 10;
                        Y = this.ActualHeight * ((range3 != 0) ? (range4 / range3) : 1);
                        break;
                    case TimeChartData.DataTypes.Bit:
                        // Bit values use fixed rows: 1 px below the top for non-zero and 2 px
                        // above the bottom for zero.
                        Y = (val.Value != 0) ? 1 : (this.ActualHeight - 2);
                        break;
                    default:
                        // Decimal arithmetic is used here; Convert.ToDecimal throws
                        // OverflowException for doubles outside the decimal range.
                        decimal range5 = Convert.ToDecimal(this.Series.ScaleMaxValue) - Convert.ToDecimal(this.Series.ScaleMinValue);
                        decimal range6 = Convert.ToDecimal(this.Series.ScaleMaxValue) - Convert.ToDecimal(val.Value);
                        Y = (double)(Convert.ToDecimal(this.ActualHeight) * ((range5 != 0) ? (range6 / range5) : 1));
                        break;
                }
                // The first value only sets the figure's start point; every later value adds
                // points to the polyline.
                if (drawCount == 0)
                {
                    this.GraphFigure.StartPoint = new Point(0, Y);
                }
                else
                {
                    // For Bit data a point at the previous Y is added first, so a change from 1 to
                    // 0 at X 20 becomes (20, 1) then (20, 198) with height 200, a vertical step.
                    if (this.Series.DataType == TimeChartData.DataTypes.Bit)
                    {
                        this.GraphSegment.Points.Add(new Point(X, beforeY));
                    }
                    this.GraphSegment.Points.Add(new Point(X, Y));
                }
                beforeY = Y;
                drawCount++;
            }

            /// ジオメトリ変更の通知
            NotifyPropertyChanged("GraphGeometry");

            // グラフラインの位置を調整
            if (items.Count() != 0)
            {
                // preOffset is zero or negative: top 1.3 with 4 values per grid gives 5.2, skip 5
                // and preOffset -0.2, so the line moves left by a fifth of one value step to show
                // the fractional scroll.
                double preOffset = skip - (this.ChartData.XAxis.XAxisViewTopPosition * this.ChartData.XAxis.XAxisGridDataCount);
                Canvas.SetLeft(this.GraphLine, (this.ActualWidth / (this.ChartData.XAxis.XAxisViewGridCount * this.ChartData.XAxis.XAxisGridDataCount)) * preOffset);
            }
        }

        /// <summary>
        /// サイズ変更時のイベント
        /// </summary>
        private void ChartSeriesGraphControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Both X and Y depend on ActualWidth and ActualHeight, so every resize needs a full
            // redraw.
            this.DrawGraph();
        }

        /// <summary>
        /// 系列データ変更時のイベント
        /// </summary>
        private void Values_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // ChartValues is a separate list from GetItems, so it must be rebuilt before drawing
            // or new values would not appear.
            this.SetValues();
            this.DrawGraph();
        }

        /// <summary>
        /// グラフラインのマウス押下イベント
        /// </summary>
        private void GraphLine_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // If the series raises PropertyChanged for Selected, Series_PropertyChanged brings
            // this graph to the front.
            this.Series.Selected = true;
            // Capturing the mouse keeps move and release events coming to the line even after the
            // pointer leaves it.
            this.GraphLine.CaptureMouse();
            // The start Y is kept for the whole drag in this graph's own coordinates. The board
            // moves the graph with each grid shift, so each move measures only what is left.
            this.MouseMoveStartPosition = e.GetPosition(this).Y;
            // Marking the press handled stops parent elements from also reacting to it.
            e.Handled = true;
        }

        /// <summary>
        /// グラフラインのマウス離れた時のイベント
        /// </summary>
        private void GraphLine_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.GraphLine.IsMouseCaptured)
            {
                this.GraphLine.ReleaseMouseCapture();
            }
        }

        /// <summary>
        /// グラフラインのマウス移動イベント
        /// </summary>
        private void GraphLine_MouseMove(object sender, MouseEventArgs e)
        {
            // Movement counts only while the line holds the capture, that is between press and
            // release.
            if (this.GraphLine.IsMouseCaptured)
            {
                // グリッド１つ当たりのpx数
                double px_per_grid = this.ActualHeight / (this.Series.ScaleMaxGrid - this.Series.ScaleMinGrid + 1);

                // グリッド何個分（＋、－）ずれたか
                double grid_num = (this.MouseMoveStartPosition - e.GetPosition(this).Y) / px_per_grid;
                // Truncation toward zero moves only whole grids: with height 200 and grids 0 to 9
                // (20 px each), dragging up 45 px gives 2.25 and a shift of 2, and -2.7 gives -2.
                int grid_shift_num = ((grid_num < 0) ? (int)Math.Ceiling(grid_num) : (int)Math.Floor(grid_num));

                // グリッドをスライドさせる
                this.Series.MoveGrid(grid_shift_num);
            }
        }


        /// <summary>
        /// 系列のプロパティ変更イベント
        /// </summary>
        private void Series_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Scale, type and visibility changes affect point positions, so they redraw; edge mode
            // and selection only change the line's rendering or stacking.
            switch (e.PropertyName)
            {
                case "ScaleMaxValue":
                case "ScaleMinValue":
                case "ScaleMaxGrid":
                case "ScaleMinGrid":
                case "DataType":
                case "Visibled":
                    this.DrawGraph();
                    break;
                case "GraphEdgeMode":
                    // Edge mode controls whether the line is drawn with antialiasing or with
                    // aliased edges.
                    System.Windows.Media.RenderOptions.SetEdgeMode(this.GraphLine, this.Series.GraphEdgeMode);
                    break;
                case "Selected":
                    // A selected series gets Z-index 1 so its line is drawn above unselected
                    // graphs at 0.
                    System.Windows.Controls.Panel.SetZIndex(this, (this.Series.Selected) ? 1 : 0);
                    break;
            }
        }
    }
    #endregion

    #region "ドメイン処理"
    public partial class ChartSeriesGraph : ChartControl
    {
        /// <summary>
        /// 系列データセット処理
        /// </summary>
        private void SetValues()
        {
            // Without a chart there is no unit yet, so all values are kept as in the constructor.
            if (this.ChartData == null)
            {
                // Without chart data there is no unit yet, so all values are taken unsampled.
                this.ChartValues = this.Values.GetItems();
                return;
            }
            // Unit types not listed here leave ChartValues as it was.
            switch (this.ChartData.XAxis.XAxisUnitType)
            {
                case TimeChartData.XAxisUnitTypes.SamplingNumber:
                    // For SamplingNumber the unit value is passed on directly as the sampling
                    // interval.
                    this.ChartValues = this.Values.GetItems(this.ChartData.XAxis.XAxisUnitValue);
                    break;
                case TimeChartData.XAxisUnitTypes.ElapsedTime_H:
                    // The unit value is scaled to ticks: 5 seconds becomes 5 × 10,000,000 =
                    // 50,000,000 ticks.
                    this.ChartValues = this.Values.GetItems(new TimeSpan(this.ChartData.XAxis.XAxisUnitValue * TIME_COEFFICIENT_H));
                    break;
                case TimeChartData.XAxisUnitTypes.ElapsedTime_M:
                    this.ChartValues = this.Values.GetItems(new TimeSpan(this.ChartData.XAxis.XAxisUnitValue * TIME_COEFFICIENT_M));
                    break;
                case TimeChartData.XAxisUnitTypes.ElapsedTime_S:
                    this.ChartValues = this.Values.GetItems(new TimeSpan(this.ChartData.XAxis.XAxisUnitValue * TIME_COEFFICIENT_S));
                    break;
                case TimeChartData.XAxisUnitTypes.ElapsedTime_MS:
                    this.ChartValues = this.Values.GetItems(new TimeSpan(this.ChartData.XAxis.XAxisUnitValue * TIME_COEFFICIENT_MS));
                    break;
            }
        }
    }
    #endregion
}
