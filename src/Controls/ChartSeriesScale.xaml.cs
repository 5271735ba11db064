/*
 * Draws a vertical value scale for one chart series and keeps it in step with that series. Each
 * tick is a line and a text label on ScaleBoard, added as a pair. When the number of ticks
 * changes, the pairs are rebuilt; otherwise they are moved and relabelled in place. The control
 * then resizes itself to fit its widest label. Redraws come from the series' PropertyChanged
 * notifications and from the control's own SizeChanged, which also reports the height back to the
 * series, while double-clicks and grip drags are raised as events for a container to handle.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Shapes;
using System.ComponentModel;

namespace TimeChartComponent.Controls
{
    public partial class ChartSeriesScale : UserControl
    {
        /// <summary>
        /// Labels sit this far in from the right edge, which leaves room for the 8-unit tick line;
        /// the control width is set to the widest label plus this margin.
        /// </summary>
        private const double LABEL_RIGHT_MARGIN = 11;
        public event ScaleDoubleClickedEventHandler ScaleDoubleClicked;
        public event ScaleMaxGripDragedEventHandler ScaleMaxGripDraged;
        public event ScaleMinGripDragedEventHandler ScaleMinGripDraged;
        public SeriesDataProperty Series { get; private set; }

        /// <summary>
        /// The named elements take this control as DataContext so their bindings can use paths such
        /// as Series.SeriesColor, and the PropertyChanged subscription is what keeps the ticks
        /// current after construction.
        /// </summary>
        public ChartSeriesScale(SeriesDataProperty series)
        {
            InitializeComponent();
            Series = series;
            Series.PropertyChanged += new PropertyChangedEventHandler(Series_PropertyChanged);
            LayoutRoot.DataContext = this;
            ScaleRange.DataContext = this;
            ScaleMin.DataContext = this;
            ScaleMax.DataContext = this;
            ValueMin.DataContext = this;
            ValueMax.DataContext = this;
        }

        /// <summary>
        /// Tick count example: ScaleGridCount 10 and ScaleInterval 3 give ceil(3.33) - 1 = 3 ticks,
        /// at grid values 3, 6 and 9, which matches the loops below. Each tick adds two children,
        /// so any child count other than count * 2 forces a full rebuild.
        /// </summary>
        private void DrawScale()
        {
            // 为使网格两端紧靠坐标系两端,最外侧的刻度不绘制。
            int count = Math.Max(0, (int)Math.Ceiling((double)Series.ScaleGridCount / Series.ScaleInterval) - 1);
            // 生成或修改刻度
            if (ScaleBoard.Children.Count != count * 2)
                NewdrawScale();
            else
                RedrawScale();
            // With an empty board, for example a Null data type or a hidden control, only the min
            // and max value labels set the width, and it never drops below MinWidth.
            if (ScaleBoard.Children.Count == 0)
                this.Width = Math.Max(this.MinWidth, Math.Max(ValueMax.ActualWidth, ValueMin.ActualWidth) + LABEL_RIGHT_MARGIN);
        }

        /// <summary>
        /// Lines and labels are added alternately and in grid order, and ReviseScale depends on
        /// that order; nothing is added for a Null data type or a control that is not Visible.
        /// </summary>
        private void NewdrawScale()
        {
            // 清除旧刻度
            ScaleBoard.Children.Clear();
            // 生成新的刻度
            if (Series.DataType != TimeChartData.DataTypes.Null && Visibility == Visibility.Visible)
            {
                // Position example: ActualHeight 200, ScaleGridCount 10 and grid value 3 give 60
                // units above the bottom edge.
                for (uint value = Series.ScaleInterval; value < Series.ScaleGridCount; value += Series.ScaleInterval)
                {
                    // 所有计算都依赖此公式
                    double position = value * (ScaleBoard.ActualHeight / Series.ScaleGridCount);
                    string val = GridToDataValue(value);
                    CreateScale(position, val);
                }
            }
        }

        /// <summary>
        /// Runs when the tick count is unchanged: it walks the same grid values with a running
        /// index and moves the index-th existing pair instead of creating new elements. The width
        /// is then refitted, because the label text may have changed.
        /// </summary>
        private void RedrawScale()
        {
            // 修改已有的刻度
            if (Series.DataType != TimeChartData.DataTypes.Null && Visibility == Visibility.Visible)
            {
                uint value = Series.ScaleInterval;
                uint index = 0;
                while (value < Series.ScaleGridCount)
                {
                    // 所有计算都依赖此公式
                    double position = value * (ScaleBoard.ActualHeight / Series.ScaleGridCount);
                    string val = GridToDataValue(value);
                    ReviseScale(index, position, val);
                    value += Series.ScaleInterval;
                    index++;
                }
                // 调整宽度
                AdjustWidth();
            }
        }

        /// <summary>
        /// A label's final placement waits for its Loaded event, because its ActualHeight is needed
        /// to centre it on the tick.
        /// </summary>
        private void CreateScale(double position, string value)
        {
            // 刻度没必要响应鼠标事件
            // 绘制刻度
            Line line = new Line();
            // 让数据 Binding 能够在“桌面端”正常工作！
            line.DataContext = this;
            line.IsHitTestVisible = false;
            line.X1 = ScaleBoard.ActualWidth - 8;
            line.X2 = ScaleBoard.ActualWidth;
            // Canvas Y grows downward, so the distance from the bottom is subtracted from the
            // height: a height of 200 and a position of 60 draw the line at Y 140.
            line.Y1 = ScaleBoard.ActualHeight - position;
            line.Y2 = ScaleBoard.ActualHeight - position;
            // Colour and thickness are bound rather than set, so a change to Series.SeriesColor or
            // Series.Selected restyles existing ticks without a redraw.
            line.SetBinding(Line.StrokeProperty,
                new Binding("Series.SeriesColor")
                {
                    Converter = Resources["BrushConverter"] as Converters.ColorToBrushConverter
                });
            line.SetBinding(Line.StrokeThicknessProperty,
                new Binding("Series.Selected")
                {
                    Converter = Resources["ThicknessConverter"] as Converters.SelectedStrokeThicknessConverter
                });
            ScaleBoard.Children.Add(line);

            TextBlock label = new TextBlock();
            label.DataContext = this;
            label.IsHitTestVisible = false;
            label.Text = value;
            // The Tag carries the tick position to ScaleLabel_Loaded, which has no other way to
            // learn it.
            label.Tag = position;
            label.SetBinding(TextBlock.ForegroundProperty,
                new Binding("Series.SeriesColor")
                {
                    Converter = Resources["BrushConverter"] as Converters.ColorToBrushConverter
                });
            label.Loaded += new RoutedEventHandler(ScaleLabel_Loaded);
            label.SizeChanged += new SizeChangedEventHandler(Label_SizeChanged);
            ScaleBoard.Children.Add(label);
        }

        /// <summary>
        /// The index-th Line and the index-th TextBlock are fetched separately. They pair up only
        /// because NewdrawScale adds them together and the board holds nothing else. These labels
        /// are already laid out, so they can be placed at once.
        /// </summary>
        private void ReviseScale(uint index, double position, string value)
        {
            Line line = ScaleBoard.Children.OfType<Line>().ToArray()[index];
            line.X1 = ScaleBoard.ActualWidth - 8;
            line.X2 = ScaleBoard.ActualWidth;
            line.Y1 = ScaleBoard.ActualHeight - position;
            line.Y2 = ScaleBoard.ActualHeight - position;

            TextBlock label = ScaleBoard.Children.OfType<TextBlock>().ToArray()[index];
            label.Text = value;
            label.Tag = position;
            // 刻度与数据值绑定
            Canvas.SetBottom(label, position - label.ActualHeight / 2);
        }

        /// <summary>
        /// The width becomes the widest tick label or min/max value label plus LABEL_RIGHT_MARGIN.
        /// </summary>
        private void AdjustWidth()
        {
            // Max throws on an empty sequence, and this check keeps it from running when there are
            // no ticks.
            if (ScaleBoard.Children.Count != 0)
            {
                var elements = ScaleBoard.Children.OfType<FrameworkElement>();
                double maxWidth = elements
                    .Where(d => d.GetType() == typeof(TextBlock))
                    .Max(d => d.ActualWidth);
                maxWidth = Math.Max(maxWidth, ValueMin.ActualWidth); // 不可见时总是 0
                maxWidth = Math.Max(maxWidth, ValueMax.ActualWidth);

                // Comparing against ActualWidth skips assigning Width when the rendered width
                // already fits, which avoids another layout pass.
                if (ActualWidth != maxWidth + LABEL_RIGHT_MARGIN)
                    Width = maxWidth + LABEL_RIGHT_MARGIN;
            }
        }

        /// <summary>
        /// Maps a grid index linearly onto the scale range, where step = (ScaleMaxValue -
        /// ScaleMinValue) / ScaleGridCount and value = ScaleMinValue + grid * step. With a min of
        /// 0, a max of 1000 and 10 grids, grid 3 gives 300.
        /// </summary>
        private string GridToDataValue(uint grid)
        {
            switch (Series.DataType)
            {
                case TimeChartData.DataTypes.Unsigned:
                    double unsignedStep = (Series.ScaleMaxValue - Series.ScaleMinValue) / Series.ScaleGridCount;
                    // The cast drops the fractional part, so 299.9 becomes 299.
                    ulong u = (ulong)(Series.ScaleMinValue + grid * unsignedStep);
                    return SeriesDataProperty.FixedPointString(u, Series.DecimalPlace);
                case TimeChartData.DataTypes.Signed:
                    double signedStep = (Series.ScaleMaxValue - Series.ScaleMinValue) / Series.ScaleGridCount;
                    long s = (long)(Series.ScaleMinValue + grid * signedStep);
                    return SeriesDataProperty.FixedPointString(s, Series.DecimalPlace);
                case TimeChartData.DataTypes.Single:
                    double singleStep = (Series.ScaleMaxValue - Series.ScaleMinValue) / Series.ScaleGridCount;
                    double singleValue = Series.ScaleMinValue + grid * singleStep;
                    return singleValue.ToString("G7");
                case TimeChartData.DataTypes.Double:
                    // Both bounds are divided by ten before subtracting, which keeps the
                    // difference finite near the double limits. Without it, a max of
                    // double.MaxValue and a min of -double.MaxValue would give infinity. The
                    // result is multiplied back by ten afterwards.
                    double doubleStep = (Series.ScaleMaxValue / 10d - Series.ScaleMinValue / 10d) / Series.ScaleGridCount;
                    double doubleValue = Series.ScaleMinValue / 10d + grid * doubleStep;
                    doubleValue *= 10d;
                    return doubleValue.ToString("G16");
                case TimeChartData.DataTypes.Hex:
                    double hexStep = (Series.ScaleMaxValue - Series.ScaleMinValue) / Series.ScaleGridCount;
                    ulong h = (ulong)(Series.ScaleMinValue + grid * hexStep);
                    // "X" gives uppercase hexadecimal with no prefix, so 255 becomes FF.
                    return h.ToString("X");
                case TimeChartData.DataTypes.Binary:
                    double binaryStep = (Series.ScaleMaxValue - Series.ScaleMinValue) / Series.ScaleGridCount;
                    ulong b = (ulong)(Series.ScaleMinValue + grid * binaryStep);
                    // Gives a base-2 string, so 5 becomes 101.
                    return Convert.ToString((long)b, 2);
                // Null and any other type get an empty label.
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Only properties that change the tick count, positions or text cause a redraw; Selected
        /// changes only the stacking order.
        /// </summary>
        private void Series_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "ScaleMaxValue":
                case "ScaleMinValue":
                case "DataType":
                case "ScaleInterval":
                case "DecimalPlace":
                    DrawScale();
                    break;
                case "Selected":
                    // A ZIndex of 1 draws the selected series' scale above sibling scales left at
                    // 0 where they overlap in the same panel.
                    if (Series.Selected)
                        Panel.SetZIndex(this, 1);
                    else
                        Panel.SetZIndex(this, 0);
                    break;
            }
        }

        /// <summary>
        /// Tick positions depend on ActualHeight, so every resize redraws, and the new height is
        /// then passed to the series as AreaHeight.
        /// </summary>
        private void ChartSeriesScaleControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            DrawScale();
            Series.AreaHeight = ActualHeight;
        }

        private void ChartSeriesScaleControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Nothing happens without a subscriber or a pressed left button. The series is marked
            // Selected before the event is raised, so handlers already see it selected.
            if (ScaleDoubleClicked != null && e.LeftButton == MouseButtonState.Pressed)
            {
                Series.Selected = true;
                ScaleDoubleClicked(Series, new EventArgs());
            }
        }

        /// <summary>
        /// Handles resizes of the min and max value labels with the same width rule as AdjustWidth.
        /// With no ticks it falls back to those two labels with a MinWidth floor, as DrawScale
        /// does.
        /// </summary>
        private void ValueLabel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (ScaleBoard.Children.Count != 0)
            {
                var elements = ScaleBoard.Children.OfType<FrameworkElement>();
                double maxWidth = elements
                    .Where(d => d.GetType() == typeof(TextBlock))
                    .Max(d => d.ActualWidth);
                maxWidth = Math.Max(maxWidth, ValueMin.ActualWidth); // 不可见时总是 0
                maxWidth = Math.Max(maxWidth, ValueMax.ActualWidth);

                if (ActualWidth != maxWidth + LABEL_RIGHT_MARGIN)
                    Width = maxWidth + LABEL_RIGHT_MARGIN;

            }
            else
            {
                Width = Math.Max(this.MinWidth, Math.Max(ValueMax.ActualWidth, ValueMin.ActualWidth) + LABEL_RIGHT_MARGIN);
            }
        }

        /// <summary>
        /// By this point the label has an ActualHeight, so it can be right-aligned at the margin
        /// and its bottom offset from the Tag set to centre it on the tick. For example, position
        /// 60 and height 16 give a bottom of 52.
        /// </summary>
        private void ScaleLabel_Loaded(object sender, RoutedEventArgs e)
        {
            TextBlock textBlock = (TextBlock)sender;
            Canvas.SetRight(textBlock, LABEL_RIGHT_MARGIN);
            Canvas.SetBottom(textBlock, (double)textBlock.Tag - textBlock.ActualHeight / 2);
            AdjustWidth();
        }

        /// <summary>
        /// New text set in RedrawScale can resize a label, and refitting keeps the control wide
        /// enough for it.
        /// </summary>
        private void Label_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AdjustWidth();
        }

        /// <summary>
        /// The sender passed here is the series, not the control.
        /// </summary>
        public delegate void ScaleDoubleClickedEventHandler(SeriesDataProperty sender, EventArgs e);

        /// <summary>
        /// Capturing the mouse keeps MouseMove and button-up events going to the grip after the
        /// pointer leaves it, so a drag keeps working. Handled stops the press from reaching the
        /// control's other handlers.
        /// </summary>
        private void GripMax_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            GripMax.CaptureMouse();
            Series.Selected = true;
            e.Handled = true;
        }

        private void GripMax_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (GripMax.IsMouseCaptured)
                GripMax.ReleaseMouseCapture();
        }

        /// <summary>
        /// Moves are reported only while the capture from the press is held, and the raw
        /// MouseEventArgs are passed so handlers can read the pointer position themselves.
        /// </summary>
        private void GripMax_MouseMove(object sender, MouseEventArgs e)
        {
            if (GripMax.IsMouseCaptured && ScaleMaxGripDraged != null)
                ScaleMaxGripDraged(this, e);
        }

        /// <summary>
        /// The sender passed here is this control, unlike the double-click event.
        /// </summary>
        public delegate void ScaleMaxGripDragedEventHandler(object sender, MouseEventArgs e);

        /// <summary>
        /// Uses the same capture pattern as the upper grip.
        /// </summary>
        private void GripMin_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            GripMin.CaptureMouse();
            Series.Selected = true;
            e.Handled = true;
        }

        private void GripMin_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (GripMin.IsMouseCaptured)
                GripMin.ReleaseMouseCapture();
        }

        private void GripMin_MouseMove(object sender, MouseEventArgs e)
        {
            if (GripMin.IsMouseCaptured && ScaleMinGripDraged != null)
                ScaleMinGripDraged(this, e);
        }

        public delegate void ScaleMinGripDragedEventHandler(object sender, MouseEventArgs e);
    }
}
