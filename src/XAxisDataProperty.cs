/*
 * Keeps the X axis: one time entry per sample, a sampling table of the samples drawn at the
 * current unit, and a view window over grids of samples. Changing the times, unit type or unit
 * value rebuilds the sampling table. That table sets the total grid count together with samples
 * per grid and grids on screen. Each setter that can change the total records the total before it
 * assigns, then NotifyTotalChanged reports a changed total and pulls the view's end back inside
 * it. The view top is kept in 0 to total minus view.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TimeChartComponent
{
    /// <summary>
    /// Sample times of the X axis, the samples drawn at the current unit, and the grids and view
    /// over them.
    /// </summary>
    public class XAxisDataProperty : TimeChartDataBase
    {
        #region Public Properties

        const int XAXIS_MAX_VIEW_GRID_COUNT = 500;
        const int XAXIS_MIN_VIEW_GRID_COUNT = 1;
        const int XAXIS_MIN_GRID_DATA_COUNT = 1;
        const int XAXIS_MIN_UNIT_VALUE = 1;

        List<ScaleTimeProperty> xAxisScaleTimes = new List<ScaleTimeProperty>();
        /// <summary>
        /// One entry per sample; entry i has Index i.
        /// </summary>
        public List<ScaleTimeProperty> XAxisScaleTimes
        {
            get { return xAxisScaleTimes; }
            set
            {
                // The check is by reference: assigning the same list instance again, even after
                // its contents changed, does nothing and does not rebuild the table.
                if (xAxisScaleTimes != value)
                {
                    // Read before the table is rebuilt, because the total is computed from the
                    // current sampling table.
                    var total = XAxisTotalGridCount;
                    // Null becomes an empty list, so Count and Select never see null.
                    xAxisScaleTimes = value ?? new List<ScaleTimeProperty>();
                    UpdateSamplingTable();
                    NotifyPropertyChanged("XAxisScaleTimes");
                    NotifyPropertyChanged("XAxisDataCount");
                    NotifySamplingChanged(total);
                }
            }
        }

        public int XAxisDataCount
        {
            get { return XAxisScaleTimes.Count; }
        }

        List<ScaleTimeProperty> samplingTable = new List<ScaleTimeProperty>();
        /// <summary>
        /// The samples the graphs draw at the current unit, by the rule of SeriesDataValues.GetItems,
        /// so entry i is the graph's i-th point.
        /// </summary>
        public List<ScaleTimeProperty> SamplingTable
        {
            get { return samplingTable; }
        }

        public int XAxisChartDataCount
        {
            get { return SamplingTable.Count; }
        }

        TimeChartData.XAxisUnitTypes xAxisUnitType = TimeChartData.XAxisUnitTypes.SamplingNumber;
        public TimeChartData.XAxisUnitTypes XAxisUnitType
        {
            get { return xAxisUnitType; }
            set
            {
                if (xAxisUnitType != value)
                {
                    var total = XAxisTotalGridCount;
                    xAxisUnitType = value;
                    UpdateSamplingTable();
                    NotifyPropertyChanged("XAxisUnitType");
                    NotifySamplingChanged(total);
                }
            }
        }

        int xAxisUnitValue = 1;
        public int XAxisUnitValue
        {
            get { return xAxisUnitValue; }
            set
            {
                // Values below 1, including 0 and negatives, become 1.
                var newvalue = Math.Max(XAXIS_MIN_UNIT_VALUE, value);
                if (xAxisUnitValue != newvalue)
                {
                    var total = XAxisTotalGridCount;
                    xAxisUnitValue = newvalue;
                    UpdateSamplingTable();
                    NotifyPropertyChanged("XAxisUnitValue");
                    NotifySamplingChanged(total);
                }
            }
        }

        int xAxisGridDataCount = 10;
        /// <summary>
        /// Samples per grid
        /// </summary>
        public int XAxisGridDataCount
        {
            get { return xAxisGridDataCount; }
            set
            {
                // Kept at 1 or more so the total grid count never divides by zero.
                var newvalue = Math.Max(XAXIS_MIN_GRID_DATA_COUNT, value);
                if (xAxisGridDataCount != newvalue)
                {
                    var total = XAxisTotalGridCount;
                    xAxisGridDataCount = newvalue;
                    NotifyPropertyChanged("XAxisGridDataCount");
                    NotifyTotalChanged(total);
                }
            }
        }

        int xAxisViewGridCount = 10;
        /// <summary>
        /// Grids on screen
        /// </summary>
        public int XAxisViewGridCount
        {
            get { return xAxisViewGridCount; }
            set
            {
                // Clamped to 1..500: 0 becomes 1 and 800 becomes 500.
                var newvalue = Math.Min(Math.Max(XAXIS_MIN_VIEW_GRID_COUNT, value), XAXIS_MAX_VIEW_GRID_COUNT);
                if (xAxisViewGridCount != newvalue)
                {
                    var total = XAxisTotalGridCount;
                    xAxisViewGridCount = newvalue;
                    NotifyPropertyChanged("XAxisViewGridCount");
                    NotifyPropertyChanged("XAxisViewEndPosition");
                    NotifyTotalChanged(total);
                }
            }
        }

        /// <summary>
        /// Grids the samples fill, never fewer than the grids on screen.
        /// </summary>
        public int XAxisTotalGridCount
        {
            get
            {
                // With 5000 samples at 500 per grid this is 10. With 5001 samples it rounds up to
                // 11. With no samples it falls back to the grids on screen.
                return Math.Max((int)Math.Ceiling((double)XAxisChartDataCount / XAxisGridDataCount), XAxisViewGridCount);
            }
        }

        double xAxisViewTopPosition = 0;

        public double XAxisViewTopPosition
        {
            get { return xAxisViewTopPosition; }
            set
            {
                // The raw value is compared before clamping, so a value that clamps to the current
                // top still raises both notifications.
                if (xAxisViewTopPosition != value)
                {
                    // Top stays in [0, total - view].
                    xAxisViewTopPosition = Math.Max(0, Math.Min((XAxisTotalGridCount - XAxisViewGridCount), value));
                    NotifyPropertyChanged("XAxisViewTopPosition");
                    NotifyPropertyChanged("XAxisViewEndPosition");
                }
            }
        }

        public double XAxisViewEndPosition
        {
            get
            {
                return XAxisViewTopPosition + XAxisViewGridCount;
            }
            set
            {
                if (XAxisViewEndPosition != value)
                {
                    // The end is capped at the total and the top is derived from it.
                    xAxisViewTopPosition = Math.Max(0, Math.Min(XAxisTotalGridCount, value) - XAxisViewGridCount);
                    NotifyPropertyChanged("XAxisViewTopPosition");
                    NotifyPropertyChanged("XAxisViewEndPosition");
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Samples by count keep the entries whose Index is a multiple of the unit value; samples by
        /// time keep the first entry at or after each multiple of the unit.
        /// </summary>
        private void UpdateSamplingTable()
        {
            // The values are zero placeholders, so GetItems applies the same index-and-time rule
            // the series use; only Index and Time are kept.
            var values = new SeriesDataValues(XAxisScaleTimes.Select(t => new SeriesDataValue(t.Index, 0, t.Time)).ToList());
            List<SeriesDataValue> items;
            switch (XAxisUnitType)
            {
                case TimeChartData.XAxisUnitTypes.ElapsedTime_MS:
                    items = values.GetItems(TimeSpan.FromMilliseconds(XAxisUnitValue));
                    break;
                case TimeChartData.XAxisUnitTypes.ElapsedTime_S:
                    items = values.GetItems(TimeSpan.FromSeconds(XAxisUnitValue));
                    break;
                case TimeChartData.XAxisUnitTypes.ElapsedTime_M:
                    items = values.GetItems(TimeSpan.FromMinutes(XAxisUnitValue));
                    break;
                case TimeChartData.XAxisUnitTypes.ElapsedTime_H:
                    items = values.GetItems(TimeSpan.FromHours(XAxisUnitValue));
                    break;
                // Covers SamplingNumber and every unit type not listed above, so each of these
                // samples by count.
                default:
                    items = values.GetItems(XAxisUnitValue);
                    break;
            }
            // A new list replaces the old one, so a caller holding the previous SamplingTable
            // reference keeps the stale list.
            samplingTable = items.Select(v => new ScaleTimeProperty(v.Index, v.Time)).ToList();
        }

        private void NotifySamplingChanged(int previousTotal)
        {
            NotifyPropertyChanged("SamplingTable");
            NotifyTotalChanged(previousTotal);
        }

        private void NotifyTotalChanged(int previousTotal)
        {
            // Compares with the total captured before the change.
            if (previousTotal != XAxisTotalGridCount)
            {
                NotifyPropertyChanged("XAxisTotalGridCount");
            }
            // Only a shrinking total moves the view. The end setter derives the new top, and a
            // growing total leaves the position as it is.
            if (XAxisViewEndPosition > XAxisTotalGridCount)
            {
                XAxisViewEndPosition = XAxisTotalGridCount;
            }
        }

        #endregion
    }
}
