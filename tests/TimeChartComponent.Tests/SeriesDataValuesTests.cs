/*
 * xUnit tests for SeriesDataValues. They check count-based sampling, time-based sampling with
 * their zero cases, and the collection-changed events raised by adds and clear. The Values helper
 * builds item i with value i × 10 at the given millisecond time.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using TimeChartComponent;
using Xunit;

namespace TimeChartComponent.Tests
{
    public class SeriesDataValuesTests
    {
        private static SeriesDataValues Values(params int[] milliseconds)
        {
            var values = new SeriesDataValues();
            for (int i = 0; i < milliseconds.Length; i++)
            {
                values.AddItem(i, i * 10, TimeSpan.FromMilliseconds(milliseconds[i]));
            }
            return values;
        }

        [Fact]
        public void GetItemsByCountKeepsMultiplesOfTheCount()
        {
            var values = Values(0, 1, 2, 3, 4, 5, 6, 7);

            // With eight items and a count of 3, indexes 0, 3 and 6 are kept. A count of 0 returns
            // all eight.
            Assert.Equal(new[] { 0, 3, 6 }, values.GetItems(3).Select(v => v.Index));
            Assert.Equal(8, values.GetItems(0).Count);
        }

        [Fact]
        public void GetItemsByTimeKeepsTheFirstItemAtOrAfterEachMultiple()
        {
            var values = Values(0, 40, 120, 130, 250);

            // With 100 ms, the multiple 0 takes index 0 at 0 ms, 100 takes index 2 at 120 ms, and
            // 200 takes index 4 at 250 ms. Index 3 at 130 ms is skipped because the 100 ms slot is
            // already filled.
            Assert.Equal(new[] { 0, 2, 4 }, values.GetItems(TimeSpan.FromMilliseconds(100)).Select(v => v.Index));
            Assert.Equal(5, values.GetItems(TimeSpan.Zero).Count);
        }

        [Fact]
        public void AddAndClearRaiseEventsWithTheStoredItems()
        {
            var values = new SeriesDataValues();
            var events = new List<NotifyCollectionChangedEventArgs>();
            values.CollectionChanged += (s, e) => events.Add(e);
            var given = new SeriesDataValue(0, 1.5, TimeSpan.FromSeconds(1));

            values.AddItem(given);
            values.AddItems(new[] { new SeriesDataValue(1, 2, TimeSpan.Zero), new SeriesDataValue(2, 3, TimeSpan.Zero) });
            values.AddItems(new SeriesDataValue[0]);
            values.AddItems(new List<SeriesDataValue>());
            values.Clear();

            // The stored item is a copy with equal fields, not the instance that was passed in.
            var stored = (SeriesDataValue)events[0].NewItems[0];
            Assert.NotSame(given, stored);
            Assert.Equal((given.Index, given.Value, given.Time), (stored.Index, stored.Value, stored.Time));
            Assert.Equal(1, events[1].NewStartingIndex);
            Assert.Equal(2, events[1].NewItems.Count);
            // Empty adds from an array or a list still raise an event, starting at index 3 with no
            // items.
            Assert.Equal((3, 0, 3, 0), (events[2].NewStartingIndex, events[2].NewItems.Count, events[3].NewStartingIndex, events[3].NewItems.Count));
            // Clear reports a Remove of all three items, and the first item in that event is the
            // very instance stored earlier.
            Assert.Equal(NotifyCollectionChangedAction.Remove, events[4].Action);
            Assert.Same(stored, events[4].OldItems[0]);
            Assert.Equal(3, events[4].OldItems.Count);
            Assert.Equal(0, values.Count);
        }
    }
}
