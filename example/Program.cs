/*
 * Builds a WPF window around a TimeChartView and fills its ChartData with 5000 sample times 2 ms
 * apart and three series of double, signed and bit types. Each series gets one value per sample,
 * cursors A, B and T are placed at sample numbers, and three view requests are shown back as chart
 * messages. The sample times are set before the samples-per-grid line, which reads the view's grid
 * count, and all setup happens before app.Run starts the message loop.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using TimeChartComponent;

namespace TimeChartExample
{
    /// <summary>
    /// The host's part: a window with a TimeChartView, samples at a fixed period in three series of
    /// different types, cursors in the data, and the view's requests shown as chart messages.
    /// </summary>
    public static class Program
    {
        private const int SAMPLE_COUNT = 5000;
        private static readonly TimeSpan SAMPLE_PERIOD = TimeSpan.FromMilliseconds(2);

        [STAThread]
        public static void Main()
        {
            var app = new Application();
            var view = new TimeChartView();
            var chart = view.ChartData;

            // Entry i has Index i and time i × 2 ms; working in ticks keeps every time exact, for
            // example i = 3 gives 60000 ticks, which is 6 ms.
            var times = Enumerable.Range(0, SAMPLE_COUNT).Select(i => new ScaleTimeProperty(i, TimeSpan.FromTicks(SAMPLE_PERIOD.Ticks * i))).ToList();
            chart.XAxis.XAxisScaleTimes = times;
            // The view's grids together span all the samples, so the cursors below are on the board.
            chart.XAxis.XAxisGridDataCount = SAMPLE_COUNT / chart.XAxis.XAxisViewGridCount;

            // Each call passes the scale value range and the grid rows the series spans, both end
            // rows included: Wave uses rows 30 to 45, which is 16 rows.
            var wave = AddSeries(chart, "Wave", Colors.Blue, TimeChartData.DataTypes.Double, -1, 1, 30, 45);
            var count = AddSeries(chart, "Count", Colors.DarkGreen, TimeChartData.DataTypes.Signed, 0, 1000, 12, 27);
            var pulse = AddSeries(chart, "Pulse", Colors.Red, TimeChartData.DataTypes.Bit, 0, 1, 4, 6);
            // Each list has exactly one value per sample time. Count stays in 0..999 inside its
            // 0..1000 scale. Pulse is 0 for samples 0 to 249, then 1 for samples 250 to 499, and
            // so on.
            wave.Values.AddItems(times.Select(t => new SeriesDataValue(t.Index, Math.Sin(t.Index / 100.0), t.Time)).ToList());
            count.Values.AddItems(times.Select(t => new SeriesDataValue(t.Index, t.Index % 1000, t.Time)).ToList());
            pulse.Values.AddItems(times.Select(t => new SeriesDataValue(t.Index, (t.Index / 250) % 2, t.Time)).ToList());

            // Cursors are sample numbers, so cursor A at 1000 sits at 2 s and cursor B at 2500
            // sits at 5 s.
            chart.Cursors.CursorDataA = 1000;
            chart.Cursors.CursorDataB = 2500;
            chart.Cursors.CursorDataT = 2000;

            // These handlers only put up text and change no chart data.
            view.FunctionRequest += (sender, e) => view.ChartMessage("FunctionRequest: " + e.Command);
            view.SystemKeyPressed += (sender, e) => view.ChartMessage("SystemKeyPressed: Alt+" + e.SystemKey);
            view.SeriesPropertyChangeRequest += (sender, e) => view.ChartMessage("SeriesPropertyChangeRequest: " + e.Index + " " + e.Name);

            app.Run(new Window { Title = "TimeChartComponent example", Width = 1000, Height = 600, Content = view });
        }

        /// <summary>
        /// Returns the series after adding it to chart.Series, so the caller can fill its Values.
        /// </summary>
        private static SeriesData AddSeries(TimeChartData chart, string name, Color color, TimeChartData.DataTypes type, double min, double max, int minGrid, int maxGrid)
        {
            var series = new SeriesData(name);
            series.Series.SeriesName = name;
            series.Series.SeriesColor = color;
            series.Series.DataType = type;
            series.Series.LabelMode = TimeChartData.LabelModes.Broad;
            series.Series.ScaleMinValue = min;
            series.Series.ScaleMaxValue = max;
            series.Series.ScaleMinGrid = minGrid;
            series.Series.ScaleMaxGrid = maxGrid;
            chart.Series.Add(series);
            return series;
        }
    }
}
