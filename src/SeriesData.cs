/*
 * Bundles one series' properties, its value collection and the label, scale and graph controls
 * built over them. Changes from the properties and the values are re-raised with this object as
 * sender, so listeners receive the whole bundle rather than the inner part.
 */
using System.Collections.Specialized;
using TimeChartComponent.Controls;

namespace TimeChartComponent
{
    public class SeriesData : TimeChartDataBase
    {
        /// <summary>
        /// Series and Values must exist before the controls are created, because the controls take
        /// them in their constructors. The key becomes the series' PrimaryKey.
        /// </summary>
        public SeriesData(object key)
        {
            // For Binding, set to Property in constructor.
            Series = new SeriesDataProperty();
            Series.PrimaryKey = key;
            Series.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Series_PropertyChanged);

            // Data
            Values = new SeriesDataValues();
            Values.CollectionChanged += new NotifyCollectionChangedEventHandler(Values_CollectionChanged);

            // Controls
            SeriesLabel = new ChartSeriesLabel(Series);
            SeriesScale = new ChartSeriesScale(Series);
            SeriesGraph = new ChartSeriesGraph(Series, Values);
        }

        /// <summary>
        /// Raised for every change to Values, with this object as sender and the original
        /// arguments.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public SeriesDataProperty Series { get; private set; }
        public SeriesDataValues Values { get; private set; }

        public int DataCount
        {
            get { return Values.Count; }
        }

        public ChartSeriesLabel SeriesLabel { get; private set; }
        public ChartSeriesScale SeriesScale { get; private set; }
        public ChartSeriesGraph SeriesGraph { get; private set; }

        protected virtual void NotifyCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The null check skips raising when nobody has subscribed.
            if (CollectionChanged != null)
            {
                CollectionChanged(sender, e);
            }
        }

        private void Series_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Passing this as sender lets handlers such as ChartYAxisScale's cast the sender to
            // SeriesData. The property name stays the series' own.
            NotifyPropertyChanged(this, e);
        }

        private void Values_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            NotifyCollectionChanged(this, e);
        }
    }
}
