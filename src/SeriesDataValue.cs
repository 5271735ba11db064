using System;

namespace TimeChartComponent
{
    /// <summary>
    /// One sample of a series: its sample number, value and time.
    /// </summary>
    public class SeriesDataValue
    {
        public SeriesDataValue(int index, double value, TimeSpan time)
        {
            Index = index;
            Value = value;
            Time = time;
        }

        public int Index { get; private set; }
        public double Value { get; private set; }
        public TimeSpan Time { get; private set; }

        /// <summary>
        /// A new value equal to this one
        /// </summary>
        public SeriesDataValue Clone()
        {
            return new SeriesDataValue(Index, Value, Time);
        }
    }
}
