/*
 * Event data that names which cursor property changed, as a TimeChartData.CursorPropertyIndex set
 * once at construction.
 */
using System;

namespace TimeChartComponent
{
    public class CursorPropertyChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Index of modified property
        /// </summary>
        public TimeChartData.CursorPropertyIndex PropertyIndex { get; private set; }

        public CursorPropertyChangedEventArgs(TimeChartData.CursorPropertyIndex index)
        {
            PropertyIndex = index;
        }
    }
}
