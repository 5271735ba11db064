/*
 * Lays out one vertical scale strip per visible series on a canvas, stacked by the grid rows of
 * the Y axis. AddItem and RemoveItem attach and detach a series' handlers and its strip. After
 * that, property changes on the series add, remove or reposition strips, and strip resizes make
 * the panel as wide as its widest strip. SetPosition maps a series' min and max grid rows to a
 * strip height and a bottom offset, and the two grip-drag handlers map a pointer position back to
 * a row.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TimeChartComponent.Controls
{
    public partial class ChartYAxisScale : ChartControl
    {
        public ChartYAxisScale()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only a visible series' strip joins the canvas, but the handlers are attached either way
        /// so that a later Visibled change can add it. The strip is anchored to the canvas's right
        /// edge.
        /// </summary>
        public void AddItem(SeriesData data)
        {
            if (data.Series.Visibled)
            {
                ScaleBoard.Children.Add(data.SeriesScale);
                Canvas.SetRight(data.SeriesScale, 0);
            }

            data.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(SeriesData_PropertyChanged);
            data.SeriesScale.ScaleMaxGripDraged += new ChartSeriesScale.ScaleMaxGripDragedEventHandler(SeriesScale_ScaleMaxGripDraged);
            data.SeriesScale.ScaleMinGripDraged += new ChartSeriesScale.ScaleMinGripDragedEventHandler(SeriesScale_ScaleMinGripDraged);
            data.SeriesScale.SizeChanged += new System.Windows.SizeChangedEventHandler(SeriesScale_SizeChanged);
            SetPosition(data.SeriesScale);
        }

        /// <summary>
        /// Removes the strip only when the series is visible, because only then was it on the
        /// canvas. Detaching with new delegates works because delegates over the same method and
        /// target compare equal.
        /// </summary>
        public void RemoveItem(SeriesData data)
        {
            if (data.Series.Visibled)
            {
                ScaleBoard.Children.Remove(data.SeriesScale);
            }

            data.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(SeriesData_PropertyChanged);
            data.SeriesScale.ScaleMaxGripDraged -= new ChartSeriesScale.ScaleMaxGripDragedEventHandler(SeriesScale_ScaleMaxGripDraged);
            data.SeriesScale.ScaleMinGripDraged -= new ChartSeriesScale.ScaleMinGripDragedEventHandler(SeriesScale_ScaleMinGripDraged);
            data.SeriesScale.SizeChanged -= new System.Windows.SizeChangedEventHandler(SeriesScale_SizeChanged);
        }
    
        public void ClearItem()
        {
            ScaleBoard.Children.Clear();
        }

        /// <summary>
        /// Any Y axis property change, such as the grid count or top position, moves every strip.
        /// </summary>
        protected override void OnYAxisPropertyChanged(string name)
        {
            // Update Scales
            DrawScale();
        }
    
        private void DrawScale()
        {
            // Before the first layout the canvas has no size, so there is nothing to place yet.
            if (ScaleBoard.ActualWidth <= 0 || ScaleBoard.ActualHeight <= 0)
            {
                return;
            }

            // Every child is cast to ChartSeriesScale, so the canvas must hold only strips.
            foreach (ChartSeriesScale scale in ScaleBoard.Children)
            {
                SetPosition(scale);
            }
        }

        private void SetPosition(ChartSeriesScale scale)
        {
            // Rows count upward from the canvas bottom, shifted by the view top position. With
            // height 400 and 10 rows, each row is 40 high; max row 5, min row 2 and position 0
            // give top 240 and bottom 80, so the strip is 160 high and sits 80 above the bottom.
            double gridHeight = this.ScaleBoard.ActualHeight / ChartData.YAxis.YAxisViewGridCount;
            double top = gridHeight * ((scale.Series.ScaleMaxGrid + 1) - ChartData.YAxis.YAxisViewTopPosition);
            double bottom = gridHeight * (scale.Series.ScaleMinGrid - ChartData.YAxis.YAxisViewTopPosition);
            // The Max keeps the height at least 1 when the max row is below the min row or the
            // canvas has no height.
            scale.Height = Math.Max(1, top - bottom);
            // A strip sets its width again from its own labels when it resizes, so AdjustWidth
            // still makes the panel follow the widest strip.
            scale.Width = Math.Max(1, this.ActualWidth);
            Canvas.SetBottom(scale, bottom);
        }

        private void AdjustWidth()
        {
            if (ScaleBoard.Children.Count == 0)
            {
                Width = MinWidth;
                return;
            }

            // ActualWidth is only known after each strip's own layout, which is why this runs from
            // the strips' SizeChanged.
            double maxWidth = ScaleBoard.Children.OfType<FrameworkElement>().Max(d => d.ActualWidth);

            // Skipping an equal width avoids starting another layout pass.
            if (Width != maxWidth)
            {
                Width = maxWidth;
            }
        }

        private void ChartYAxisScaleControl_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            // Keeps the canvas as wide as the control before the strips are placed again.
            this.ScaleBoard.Width = this.ActualWidth;

            DrawScale();
        }

        private void SeriesScale_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            AdjustWidth();
        }

        private void ScaleBoard_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            switch (GetModifierKey())
            {
                case ModifierKey.Contorol:
                    // Acts only with Control held. Rolling forward gives a positive Delta and so
                    // fewer, taller rows. Marking the event handled keeps parent controls from
                    // also acting on the wheel.
                    ChartData.YAxis.YAxisViewGridCount -= e.Delta / WHEEL_SPAN;
                    e.Handled = true;
                    break;
            }
        }

        private void SeriesData_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The sender is the SeriesData itself, because SeriesData re-raises its series'
            // changes with itself as sender.
            var seriesData = (SeriesData)sender;
            switch (e.PropertyName)
            {
                case "ScaleMaxLable":
                case "ScaleMinLabel":
                    // A label change repositions every visible strip, not just this series' strip.
                    DrawScale();
                    break;
    
                case "ScaleMaxGrid":
                case "ScaleMinGrid":
                    SetPosition(seriesData.SeriesScale);
                    break;

                // Showing adds, anchors and places the strip as AddItem does. Both branches then
                // refit the panel width, which falls back to MinWidth when no strip is left.
                case "Visibled":
                    if (seriesData.Series.Visibled)
                    {
                        ScaleBoard.Children.Add(seriesData.SeriesScale);
                        Canvas.SetRight(seriesData.SeriesScale, 0);
                        SetPosition(seriesData.SeriesScale);
                    }
                    else
                    {
                        ScaleBoard.Children.Remove(seriesData.SeriesScale);
                    }

                    AdjustWidth();
                    break;
            }
        }

        private void SeriesScale_ScaleMaxGripDraged(object sender, MouseEventArgs e)
        {
            var scale = (ChartSeriesScale)sender;

            double gridHeight = this.ScaleBoard.ActualHeight / ChartData.YAxis.YAxisViewGridCount;
            // Inverts SetPosition: the distance from the canvas bottom divided by the row height,
            // plus the view top position, floored to a row. With height 400, 10 rows and position
            // 0, a pointer at Y 150 gives 250/40 = 6.25, so row 6.
            double gridIndex = Math.Floor((ScaleBoard.ActualHeight - e.GetPosition(ScaleBoard).Y) / gridHeight + ChartData.YAxis.YAxisViewTopPosition);
            scale.Series.ScaleMaxGrid = (int)gridIndex;
        }

        private void SeriesScale_ScaleMinGripDraged(object sender, MouseEventArgs e)
        {
            var scale = (ChartSeriesScale)sender;

            double gridHeight = this.ScaleBoard.ActualHeight / ChartData.YAxis.YAxisViewGridCount;
            // Uses the same mapping as the max grip, so both edges snap to the row under the
            // pointer.
            double gridIndex = Math.Floor((ScaleBoard.ActualHeight - e.GetPosition(ScaleBoard).Y) / gridHeight + ChartData.YAxis.YAxisViewTopPosition);
            scale.Series.ScaleMinGrid = (int)gridIndex;
        }
    }
}
