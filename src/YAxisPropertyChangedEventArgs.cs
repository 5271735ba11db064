/*
 * Event data for YAxisPropertyChanged, carrying which Y-axis property changed as a
 * YAxisPropertyIndex fixed at construction.
 */
using System;

namespace TimeChartComponent
{
    public class YAxisPropertyChangedEventArgs : EventArgs
    {
        public YAxisPropertyChangedEventArgs(TimeChartData.YAxisPropertyIndex index)
        {
            PropertyIndex = index;
        }

        public TimeChartData.YAxisPropertyIndex PropertyIndex
        {
            get;
            private set;
        }
    }
}
