/*
 * Checks XAxisDataProperty through its public properties. The tests cover how the sampling table
 * is built from the samples under each unit type and value, how the total grid count follows that
 * table, how the view window is clamped to the axis, and which change names each setter raises and
 * in what order. Each test sets properties in sequence, so each assertion depends on the state
 * left by the steps before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TimeChartComponent;
using Xunit;

namespace TimeChartComponent.Tests
{
    public class XAxisDataPropertyTests
    {
        /// <summary>
        /// count samples, one every periodMs milliseconds
        /// </summary>
        private static List<ScaleTimeProperty> Times(int count, int periodMs)
        {
            // Sample i gets index i and time i × periodMs, so Times(100, 4) spans 0 to 396 ms.
            return Enumerable.Range(0, count).Select(i => new ScaleTimeProperty(i, TimeSpan.FromMilliseconds(i * periodMs))).ToList();
        }

        [Fact]
        public void SamplingTableFollowsTheUnit()
        {
            var axis = new XAxisDataProperty { XAxisScaleTimes = Times(100, 4) };
            Assert.Equal(100, axis.XAxisChartDataCount);

            axis.XAxisUnitValue = 3;
            // With the default unit type the table keeps every third index, 0, 3 … 99, which is 34
            // entries.
            Assert.Equal(Enumerable.Range(0, 34).Select(i => i * 3), axis.SamplingTable.Select(t => t.Index));

            // 10 ms: the first sample at or after 0, 10, 20 ... ms, sample 3 at 12 ms after 10.
            axis.XAxisUnitType = TimeChartData.XAxisUnitTypes.ElapsedTime_MS;
            axis.XAxisUnitValue = 10;
            Assert.Equal(new[] { 0, 3, 5, 8, 10 }, axis.SamplingTable.Take(5).Select(t => t.Index));
            Assert.Equal(TimeSpan.FromMilliseconds(12), axis.SamplingTable[1].Time);
            // Forty 10 ms marks (0 to 390) fit in the 396 ms span, so the chart count follows the
            // table while XAxisDataCount stays at the raw 100 samples.
            Assert.Equal(40, axis.XAxisChartDataCount);
            Assert.Equal(100, axis.XAxisDataCount);

            axis.XAxisUnitType = TimeChartData.XAxisUnitTypes.ElapsedTime_S;
            // The unit value is still 10, now read as 10 s, which is longer than the whole span,
            // so only the first sample remains.
            Assert.Single(axis.SamplingTable);

            axis.XAxisUnitValue = 0;
            Assert.Equal(1, axis.XAxisUnitValue);
        }

        [Fact]
        public void TotalGridsCoverTheTableAndNeverFallBelowTheView()
        {
            var axis = new XAxisDataProperty { XAxisGridDataCount = 10, XAxisViewGridCount = 4 };
            // With no samples the total falls back to the four view grids.
            Assert.Equal(4, axis.XAxisTotalGridCount);

            axis.XAxisScaleTimes = Times(101, 1);
            // 101 samples at 10 per grid need 11 grids, and the last grid is partly filled.
            Assert.Equal(11, axis.XAxisTotalGridCount);

            axis.XAxisGridDataCount = 0;
            // Zero samples per grid is read as 1, giving one grid per sample.
            Assert.Equal(1, axis.XAxisGridDataCount);
            Assert.Equal(101, axis.XAxisTotalGridCount);
        }

        [Fact]
        public void ViewStaysInsideTheAxis()
        {
            var axis = new XAxisDataProperty { XAxisScaleTimes = Times(100, 1), XAxisGridDataCount = 10, XAxisViewGridCount = 4 };

            axis.XAxisViewTopPosition = 8;
            // 100 samples at 10 per grid give 10 grids, so a four-grid view can start no later
            // than 6.
            Assert.Equal(6, axis.XAxisViewTopPosition);
            axis.XAxisViewEndPosition = 2;
            // Setting the end moves the top to end minus 4, and end 2 would give -2, which is
            // clamped to 0.
            Assert.Equal(0, axis.XAxisViewTopPosition);
            axis.XAxisViewEndPosition = 9.5;
            Assert.Equal(5.5, axis.XAxisViewTopPosition);

            // Fewer samples shrink the axis and pull the view back.
            axis.XAxisScaleTimes = Times(50, 1);
            // 50 samples give 5 grids, so the view keeps its width of 4 and ends at the new edge.
            Assert.Equal((1d, 5d), (axis.XAxisViewTopPosition, axis.XAxisViewEndPosition));

            axis.XAxisScaleTimes = null;
            // Null is read back as an empty list, and the view returns to the start.
            Assert.Empty(axis.XAxisScaleTimes);
            Assert.Equal(0, axis.XAxisViewTopPosition);
        }

        [Fact]
        public void ChangesRaiseTheNamesTheControlsListenFor()
        {
            var axis = new XAxisDataProperty { XAxisGridDataCount = 10, XAxisViewGridCount = 4 };
            var names = new List<string>();
            axis.PropertyChanged += (s, e) => names.Add(e.PropertyName);

            axis.XAxisScaleTimes = Times(100, 1);
            Assert.Equal(new[] { "XAxisScaleTimes", "XAxisDataCount", "SamplingTable", "XAxisTotalGridCount" }, names);

            axis.XAxisViewTopPosition = 6;
            names.Clear();
            axis.XAxisUnitValue = 2;
            // Unit 2 leaves 50 table entries, or 5 grids, so after the table and total are raised,
            // the view set at 6 is pulled back to 1–5.
            Assert.Equal(new[] { "XAxisUnitValue", "SamplingTable", "XAxisTotalGridCount", "XAxisViewTopPosition", "XAxisViewEndPosition" }, names);

            names.Clear();
            axis.XAxisViewGridCount = 6;
            // Widening the view to 6 past the 5-grid total moves the end, lifts the total to 6,
            // then re-clamps top and end, so the end is raised twice.
            Assert.Equal(new[] { "XAxisViewGridCount", "XAxisViewEndPosition", "XAxisTotalGridCount", "XAxisViewTopPosition", "XAxisViewEndPosition" }, names);

            names.Clear();
            axis.XAxisViewGridCount = 6;
            axis.XAxisUnitType = TimeChartData.XAxisUnitTypes.SamplingNumber;
            // Setting values equal to the current ones raises nothing.
            Assert.Empty(names);
        }
    }
}
