/*
 * Draws the X axis scale as a short tick line and a text label per grid column across the visible
 * width, and rebuilds it from scratch on any X axis change or resize. DrawScale clears the canvas
 * and steps across it one grid width at a time. At each step it calls CreateScale with a label
 * from GetScaleLabelText for the matching sample index. A label is positioned in
 * ScaleLabel_Loaded, once its width is known, and is dropped there if it would overlap the label
 * to its left. Wheel input with Ctrl, Shift or both writes zoom and unit settings into the X axis
 * data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using TimeChartComponent.Converters;

namespace TimeChartComponent.Controls
{
    /// <summary>
    /// ChartXAxisScale.xaml の相互作用ロジック
    /// </summary>
    public partial class ChartXAxisScale : ChartControl
    {
        /// <summary>
        /// ラベルの表示位置のマージンを表わす
        /// </summary>
        private readonly double LABEL_TOP_MARGIN = 10;

        /// <summary>
        /// ChartXAxisScaleクラスのインスタンスを初期化する
        /// </summary>
        public ChartXAxisScale()
        {
            InitializeComponent();
            // Setting the DataContext here makes bindings declared on the base line resolve
            // against this control itself.
            ScaleBaseLine.DataContext = this;
        }

        /// <summary>
        /// X軸でプロパティ変更が起こった時に呼ばれる
        /// </summary>
        protected override void OnXAxisPropertyChanged(string name)
        {
            this.DrawScale();
        }

        /// <summary>
        /// 表示領域の目盛りを描画する
        /// </summary>
        private void DrawScale()
        {
            // Ticks and labels are never updated in place; each redraw discards all children and
            // creates them again.
            this.ScaleCanvas.Children.Clear();

            // Before layout the canvas width is zero, so nothing is drawn.
            if (this.ScaleCanvas.ActualWidth > 0)
            {
                // The first tick is the next whole grid at or after the view's left edge, and its
                // sample index is that grid number times the samples per grid. Example: left edge
                // 2.3 with 10 samples per grid gives grid 3 and index 30.
                int index = (int)(Math.Ceiling(this.ChartData.XAxis.XAxisViewTopPosition) * this.ChartData.XAxis.XAxisGridDataCount);
                double sub = Math.Ceiling(this.ChartData.XAxis.XAxisViewTopPosition) - this.ChartData.XAxis.XAxisViewTopPosition;
                double gridWidth = this.ScaleCanvas.ActualWidth / this.ChartData.XAxis.XAxisViewGridCount;
                // The gap to that grid, in pixels, is the first tick's x. With a 500 px canvas
                // showing 5 grids, the grid width is 100 and the gap 0.7, so ticks fall at 70,
                // 170, 270, 370 and 470 with indices 30 to 70; the bound is inclusive, so a tick
                // exactly on the right edge is drawn.
                double position = sub * gridWidth;
                while (position <= this.ScaleCanvas.ActualWidth)
                {
                    this.CreateScale(this.GetScaleLabelText(index), position);
                    index += this.ChartData.XAxis.XAxisGridDataCount;
                    position += gridWidth;
                }
            }
        }

        /// <summary>
        /// 目盛り情報をCanvasに作成する
        /// </summary>
        /// <param name="value">ラベルテキスト</param>
        /// <param name="position">表示位置</param>
        private void CreateScale(string value, double position)
        {
            // 目盛り線
            Line line = new Line();
            line.DataContext = this.ChartData;
            // The colour is bound through ChartData, not copied; Y1 keeps its default 0, so the
            // tick runs from the top down to the label margin.
            line.SetBinding(Line.StrokeProperty, new Binding("ChartView.ScaleLineColor") { Converter = this.Resources["BrushConverter"] as ColorToBrushConverter });
            line.StrokeThickness = 1;
            line.X1 = position;
            line.X2 = position;
            line.Y2 = this.LABEL_TOP_MARGIN;
            this.ScaleCanvas.Children.Add(line);

            TextBlock label = new TextBlock();
            label.DataContext = this.ChartData;
            label.SetBinding(TextBlock.ForegroundProperty, new Binding("ChartView.ScaleLineColor") { Converter = this.Resources["BrushConverter"] as ColorToBrushConverter });
            label.Text = value;
            // The x is kept in Tag because centring needs the label's ActualWidth, which is only
            // known after layout.
            label.Tag = position;
            label.Loaded += new RoutedEventHandler(ScaleLabel_Loaded);
            this.ScaleCanvas.Children.Add(label);
        }

        /// <summary>
        /// 目盛りのラベルテキストを返す
        /// </summary>
        private string GetScaleLabelText(int index)
        {
            // Indices past the data count give an empty label, so ticks beyond the last sample are
            // drawn unlabelled.
            if (this.ChartData.XAxis.XAxisChartDataCount <= index)
            {
                return string.Empty;
            }

            ScaleTimeProperty time = this.ChartData.XAxis.SamplingTable[index];
            switch (this.ChartData.XAxis.XAxisUnitType)
            {
                case TimeChartData.XAxisUnitTypes.SamplingNumber:
                    return time.Index.ToString();
                case TimeChartData.XAxisUnitTypes.ElapsedTime_MS:
                    return time.Time.ToString(@"h\:mm\:ss\.fff");
                case TimeChartData.XAxisUnitTypes.ElapsedTime_S:
                    return time.Time.ToString(@"h\:mm\:ss");
                case TimeChartData.XAxisUnitTypes.ElapsedTime_M:
                    return time.Time.ToString(@"h\:mm");
                case TimeChartData.XAxisUnitTypes.ElapsedTime_H:
                    // A lone custom specifier needs the % prefix; this prints only the hours
                    // component of the TimeSpan.
                    return time.Time.ToString(@"%h");
            }

            return time.Index.ToString();
        }

        /// <summary>
        /// ChartXAxisScaleControlのサイズ変更されたときに呼ばれる
        /// </summary>
        private void ChartXAxisScaleControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.DrawScale();
        }

        /// <summary>
        /// ScaleCanvasでマウスホイールされたときに呼ばれる
        /// </summary>
        private void ScaleCanvas_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            switch (this.GetModifierKey())
            {
                case ModifierKey.Contorol:
                    // Integer division by WHEEL_SPAN turns the delta into whole steps, so a
                    // smaller delta changes nothing. Handled is set only when a listed modifier
                    // matched.
                    this.ChartData.XAxis.XAxisViewGridCount -= e.Delta / WHEEL_SPAN;
                    e.Handled = true;
                    break;
                case ModifierKey.Shift:
                    this.ChartData.XAxis.XAxisGridDataCount += e.Delta / WHEEL_SPAN;
                    e.Handled = true;
                    break;
                case ModifierKey.CtrlShift:
                    this.ChartData.XAxis.XAxisUnitValue += e.Delta / WHEEL_SPAN;
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// 目盛りにテキストオブジェクトが追加された時に呼ばれる
        /// </summary>
        private void ScaleLabel_Loaded(object sender, RoutedEventArgs e)
        {
            TextBlock label = (TextBlock)sender;
            Canvas.SetTop(label, LABEL_TOP_MARGIN);
            // Centres the label on its tick: a 40 px label for a tick at 170 gets left 150.
            Canvas.SetLeft(label, (double)label.Tag - (label.ActualWidth / 2));

            List<TextBlock> list = this.ScaleCanvas.Children.OfType<TextBlock>().ToList();
            int index = list.FindIndex(d => object.ReferenceEquals(d, label));
            if (0 < index)
            {
                // The label is removed, while its tick stays, if the previous label's right edge
                // reaches its left edge. Example: a neighbour at 150 that is 40 wide ends at 190,
                // so a label starting at 185 is dropped.
                if (Canvas.GetLeft(list[index - 1]) + list[index - 1].ActualWidth >= Canvas.GetLeft(label))
                {
                    this.ScaleCanvas.Children.Remove(label);
                }
            }
        }
    }
}
