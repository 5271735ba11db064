/*
 * Holds the chart view's colours and the edge mode of its graph lines, each with a default. Every
 * setter stores the value and calls NotifyPropertyChanged with its own property name, but only
 * when the new value differs from the stored one, so assigning the same value again raises
 * nothing. The class keeps no other state and nothing here checks one property against another.
 */
using System.Windows.Media;

namespace TimeChartComponent
{
    /// <summary>
    /// Colours of the chart view and the edge mode of its graph lines.
    /// </summary>
    public class ChartDataProperty : TimeChartDataBase
    {
        #region Public Properties

        Color backgroundColor = Colors.WhiteSmoke;
        public Color BackgroundColor
        {
            get { return backgroundColor; }
            set
            {
                // Color compares by channel values, so assigning an equal colour built another way
                // raises nothing.
                if (backgroundColor != value)
                {
                    backgroundColor = value;
                    // The name passed is this property's own name; a mismatched string would
                    // report a change to a different property.
                    NotifyPropertyChanged("BackgroundColor");
                }
            }
        }

        Color chartPanelColor = Colors.White;
        public Color ChartPanelColor
        {
            get { return chartPanelColor; }
            set
            {
                if (chartPanelColor != value)
                {
                    chartPanelColor = value;
                    NotifyPropertyChanged("ChartPanelColor");
                }
            }
        }

        Color gridLineColor = Colors.Gray;
        public Color GridLineColor
        {
            get { return gridLineColor; }
            set
            {
                if (gridLineColor != value)
                {
                    gridLineColor = value;
                    NotifyPropertyChanged("GridLineColor");
                }
            }
        }

        Color scaleLineColor = Colors.Black;
        public Color ScaleLineColor
        {
            get { return scaleLineColor; }
            set
            {
                if (scaleLineColor != value)
                {
                    scaleLineColor = value;
                    NotifyPropertyChanged("ScaleLineColor");
                }
            }
        }

        Color messageColor = Colors.DarkGray;
        public Color MessageColor
        {
            get { return messageColor; }
            set
            {
                if (messageColor != value)
                {
                    messageColor = value;
                    NotifyPropertyChanged("MessageColor");
                }
            }
        }

        /// <summary>
        /// Unspecified is the WPF default edge mode; Aliased would draw the lines without
        /// anti-aliasing.
        /// </summary>
        EdgeMode graphEdgeMode = EdgeMode.Unspecified;
        public EdgeMode GraphEdgeMode
        {
            get { return graphEdgeMode; }
            set
            {
                if (graphEdgeMode != value)
                {
                    graphEdgeMode = value;
                    NotifyPropertyChanged("GraphEdgeMode");
                }
            }
        }

        #endregion
    }
}
