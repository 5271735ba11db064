/*
 * Holds the vertical scroll state of a chart: a total grid count, how many grid lines are visible,
 * and the top and end positions of that visible window. Each setter clamps its value and announces
 * changes through NotifyPropertyChanged from TimeChartDataBase. The end position is always top
 * plus view count, and changing either count pulls the end back inside the total.
 */
using System;

namespace TimeChartComponent
{
    public class YAxisDataProperty : TimeChartDataBase
    {
        #region Public Properties

        const int YAXIS_MAX_TOTAL_GRID_COUNT = 100000;
        const int YAXIS_MIN_TOTAL_GRID_COUNT = 10;
        const int YAXIS_MAX_VIEW_GRID_COUNT = 500;
        const int YAXIS_MIN_VIEW_GRID_COUNT = 10;

        int yAxisTotalGridCount = 50;
        public int YAxisTotalGridCount
        {
            get
            {
                // The total never reads smaller than the view count: a stored 10 with a view of 50
                // reads as 50.
                return Math.Max(yAxisTotalGridCount, YAxisViewGridCount);
            }
            set
            {
                // Clamped to 10..100000, so setting 5 stores 10 and 200000 stores 100000.
                var newvalue = Math.Min(Math.Max(YAXIS_MIN_TOTAL_GRID_COUNT, value), YAXIS_MAX_TOTAL_GRID_COUNT);
                if (yAxisTotalGridCount != newvalue)
                {
                    yAxisTotalGridCount = newvalue;
                    NotifyPropertyChanged("YAxisTotalGridCount");

                    if (YAxisViewEndPosition > YAxisTotalGridCount)
                    {
                        YAxisViewEndPosition = YAxisTotalGridCount;
                    }
                }
            }
        }

        int yAxisViewGridCount = 50;
        public int YAxisViewGridCount
        {
            get
            {
                return yAxisViewGridCount;
            }
            set
            {
                var newvalue = Math.Min(Math.Max(YAXIS_MIN_VIEW_GRID_COUNT, value), YAXIS_MAX_VIEW_GRID_COUNT);
                if (yAxisViewGridCount != newvalue)
                {
                    yAxisViewGridCount = newvalue;
                    NotifyPropertyChanged("YAxisViewGridCount");
                    // The end position is derived from the view count, so it changes too.
                    NotifyPropertyChanged("YAxisViewEndPosition");

                    if (YAxisViewEndPosition > YAxisTotalGridCount)
                    {
                        YAxisViewEndPosition = YAxisTotalGridCount;
                    }
                }
            }
        }

        double yAxisViewTopPosition =0;

        public double YAxisViewTopPosition
        {
            get { return yAxisViewTopPosition; }
            set
            {
                if (yAxisViewTopPosition != value)
                {
                    // The top is held within 0 to total minus view; with total 100 and view 50,
                    // setting 80 stores 50. The equality check compares the unclamped value.
                    yAxisViewTopPosition = Math.Max(0, Math.Min((YAxisTotalGridCount - YAxisViewGridCount), value));
                    NotifyPropertyChanged("YAxisViewTopPosition");
                    NotifyPropertyChanged("YAxisViewEndPosition");
                }
            }
        }

        public double YAxisViewEndPosition
        {
            get
            {
                return YAxisViewTopPosition + YAxisViewGridCount;
            }
            set
            {
                if (YAxisViewEndPosition != value)
                {
                    // Writes the field directly: the end is capped at the total, then the view
                    // count is subtracted, floored at 0. With total 100 and view 50, setting 120
                    // gives top 50 and end 100.
                    yAxisViewTopPosition = Math.Max(0, Math.Min(YAxisTotalGridCount, value) - YAxisViewGridCount);
                    NotifyPropertyChanged("YAxisViewTopPosition");
                    NotifyPropertyChanged("YAxisViewEndPosition");
                }
            }
        }

        #endregion
    }
}
