/*
 * Event data that names which X-axis property changed, as a TimeChartData.XAxisPropertyIndex set
 * once at construction.
 */
using System;

namespace TimeChartComponent
{
    public class XAxisPropertyChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Index of modified property
        /// </summary>
        public TimeChartData.XAxisPropertyIndex PropertyIndex { get; private set; }

        public XAxisPropertyChangedEventArgs(TimeChartData.XAxisPropertyIndex index)
        {
            PropertyIndex = index;
        }
    }
}
