/*
 * Checks that YAxisDataProperty keeps its view of YAxisViewGridCount grids between 0 and the
 * total, moving top and end together, and that shrinking the total pulls the view back and raises
 * notifications.
 */
using System.Collections.Generic;
using TimeChartComponent;
using Xunit;

namespace TimeChartComponent.Tests
{
    public class YAxisDataPropertyTests
    {
        [Fact]
        public void ViewTopAndEndStayInsideTheTotal()
        {
            var axis = new YAxisDataProperty { YAxisTotalGridCount = 50, YAxisViewGridCount = 20 };

            axis.YAxisViewTopPosition = 40;
            // With 50 grids and a 20-grid view, the top can be at most 30.
            Assert.Equal(30, axis.YAxisViewTopPosition);

            axis.YAxisViewTopPosition = -5;
            Assert.Equal(0, axis.YAxisViewTopPosition);

            axis.YAxisViewEndPosition = 60;
            // An end past the total is held at 50, and the top follows at end minus 20.
            Assert.Equal((30d, 50d), (axis.YAxisViewTopPosition, axis.YAxisViewEndPosition));
        }

        [Fact]
        public void ShrinkingTheTotalPullsTheViewBack()
        {
            var axis = new YAxisDataProperty { YAxisTotalGridCount = 100, YAxisViewGridCount = 20 };
            axis.YAxisViewTopPosition = 80;
            var names = new List<string>();
            axis.PropertyChanged += (s, e) => names.Add(e.PropertyName);

            axis.YAxisTotalGridCount = 30;

            Assert.Equal((10d, 30d), (axis.YAxisViewTopPosition, axis.YAxisViewEndPosition));
            // The new total is raised first, then the top moves from 80 to 10 and the end from 100
            // to 30.
            Assert.Equal(new[] { "YAxisTotalGridCount", "YAxisViewTopPosition", "YAxisViewEndPosition" }, names);

            // The total never reads below the view.
            axis.YAxisTotalGridCount = 10;
            Assert.Equal(20, axis.YAxisTotalGridCount);
        }
    }
}
