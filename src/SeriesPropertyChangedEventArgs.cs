using System;

namespace TimeChartComponent
{
    /// <summary>
    /// Carries only which series property changed, not its old or new value.
    /// </summary>
    public class SeriesPropertyChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Index of modified property
        /// </summary>
        public TimeChartData.SeriesPropertyIndex PropertyIndex { get; private set; }

        public SeriesPropertyChangedEventArgs(TimeChartData.SeriesPropertyIndex index)
        {
            PropertyIndex = index;
        }
    }
}
