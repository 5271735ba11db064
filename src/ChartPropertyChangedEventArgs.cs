using System;

namespace TimeChartComponent
{
    /// <summary>
    /// Carries only which chart view property changed, not its old or new value.
    /// </summary>
    public class ChartPropertyChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Index of modified property
        /// </summary>
        public TimeChartData.ChartViewPropertyIndex PropertyIndex { get; private set; }

        public ChartPropertyChangedEventArgs(TimeChartData.ChartViewPropertyIndex index)
        {
            PropertyIndex = index;
        }
    }
}
