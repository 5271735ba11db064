/*
 * Stores a series of chart samples in a list and raises CollectionChanged after each add or clear
 * so observers can follow the data. Readers get copies of the list, either complete or thinned by
 * the Index value or by time interval. Every change goes through NotifyCollectionChanged, which
 * calls handlers synchronously before the changing method returns.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace TimeChartComponent
{
    public class SeriesDataValues : System.Collections.Specialized.INotifyCollectionChanged
    {
        /// <summary>
        /// All dat
        /// </summary>
        private List<SeriesDataValue> Items { get; set; }

        /// <summary>
        /// All datas count
        /// </summary>
        public int Count { get { return Items.Count(); } }

        public SeriesDataValues()
        {
            Items = new List<SeriesDataValue>();
        }

        public SeriesDataValues(List<SeriesDataValue> values)
        {
            // Keeps the caller's list itself rather than a copy, so later edits made directly to
            // that list do not raise CollectionChanged.
            Items = values;
        }

        /// <summary>
        /// Add single item
        /// </summary>
        public void AddItem(int index, double value, TimeSpan time)
        {
            var item = new SeriesDataValue(index, value, time);
            Items.Add(item);

            NotifyCollectionChangedEventArgs arg = new NotifyCollectionChangedEventArgs(
                NotifyCollectionChangedAction.Add,
                item,
                Items.IndexOf(item));

            NotifyCollectionChanged(arg);
        }

        /// <summary>
        /// Add single item
        /// </summary>
        public void AddItem(SeriesDataValue value)
        {
            // The object stored and reported in the event is the one returned by Clone, not the
            // argument.
            var item = value.Clone();
            Items.Add(item);

            NotifyCollectionChangedEventArgs arg = new NotifyCollectionChangedEventArgs(
                NotifyCollectionChangedAction.Add,
                item,
                Items.IndexOf(item));

            NotifyCollectionChanged(arg);
        }

        /// <summary>
        /// Add multi items
        /// </summary>
        /// <param name="values"></param>
        public void AddItems(SeriesDataValue[] values)
        {
            var items = new List<SeriesDataValue>(values);
            Items.AddRange(values);

            // The event reports the whole batch, with the position of its first element as the
            // start index; an empty batch starts at the end.
            NotifyCollectionChangedEventArgs arg = new NotifyCollectionChangedEventArgs(
                NotifyCollectionChangedAction.Add,
                items,
                Items.Count - items.Count);

            NotifyCollectionChanged(arg);
        }

        /// <summary>
        /// Add multi items
        /// </summary>
        /// <param name="values"></param>
        public void AddItems(List<SeriesDataValue> values)
        {
            var items = new List<SeriesDataValue>(values);
            Items.AddRange(values);

            // Example: with 5 items stored and 3 added, Count becomes 8 and the reported start
            // index is 8 - 3 = 5.
            NotifyCollectionChangedEventArgs arg = new NotifyCollectionChangedEventArgs(
                NotifyCollectionChangedAction.Add,
                items,
                Items.Count - items.Count);

            NotifyCollectionChanged(arg);
        }

        /// <summary>
        /// Clear data
        /// </summary>
        public void Clear()
        {
            // The snapshot is taken before clearing so the Remove event can still list every
            // removed item, all reported from index 0.
            var items = new List<SeriesDataValue>(Items.ToArray());
            Items.Clear();

            NotifyCollectionChangedEventArgs arg = new NotifyCollectionChangedEventArgs(
                NotifyCollectionChangedAction.Remove,
                items,
                0);

            NotifyCollectionChanged(arg);
        }

        /// <summary>
        /// Get all datas
        /// </summary>
        /// <returns></returns>
        public List<SeriesDataValue> GetItems()
        {
            // The list is new, so callers may add or remove entries freely, but the
            // SeriesDataValue objects are the same ones held here.
            return new List<SeriesDataValue>(Items);
        }

        /// <summary>
        /// Get sampled datas
        /// </summary>
        /// <param name="sampling">sampling count (0 or 1 -> AllData)</param>
        /// <returns></returns>
        public List<SeriesDataValue> GetItems(int sampling)
        {
            // Filtering uses each item's Index value, not its position in the list: sampling 3
            // keeps items whose Index is 0, 3, 6 and so on. Sampling 1 also keeps every item.
            if (sampling == 0)
            {
                return GetItems();
            }
            return new List<SeriesDataValue>(Items.Where(i => i.Index % sampling == 0));
        }

        /// <summary>
        /// Get sampled datas
        /// </summary>
        /// <param name="sampling">sampling interval (0 -> All Data)</param>
        /// <returns></returns>
        public List<SeriesDataValue> GetItems(TimeSpan sampling)
        {
            var interval = sampling.TotalMilliseconds;
            if (interval == 0)
            {
                return GetItems();
            }
            // Keeps the first item at or after each interval boundary. Example with 100 ms: items
            // at 0, 40, 120, 130, 250 ms keep 0 (next 100), skip 40, keep 120 (next 100 * (1 + 1)
            // = 200), skip 130, keep 250 (next 300).
            var nextTime = 0.0;
            var items = new List<SeriesDataValue>();
            foreach (var item in Items)
            {
                // An item whose time falls before the current boundary is skipped even when it
                // comes later in the list.
                if (nextTime <= item.Time.TotalMilliseconds)
                {
                    items.Add(item);

                    nextTime = sampling.TotalMilliseconds * (Math.Floor(item.Time.TotalMilliseconds / sampling.TotalMilliseconds) + 1);
                }
            }
            return items;
        }

        public event System.Collections.Specialized.NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        private void NotifyCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (CollectionChanged != null)
            {
                CollectionChanged(this, e);
            }
        }
    }
}
