/*
 * Holds the settings of one series: identity, colour, value scale, the grid rows it spans, display
 * options and data type. Each setter calls NotifyPropertyChanged with its own name only when the
 * value changes. ScaleInterval is the one setter that adjusts its input. ScaleGridCount is derived
 * from the two grid bounds, and MoveGrid changes both bounds through their setters.
 * FixedPointString is a static helper that formats a scaled integer and uses no instance state.
 */
using System;
using System.Globalization;
using System.Windows.Media;

namespace TimeChartComponent
{
    /// <summary>
    /// Settings of one series: its name, colour, scale range, the grid rows it spans and how it is
    /// shown.
    /// </summary>
    public class SeriesDataProperty : TimeChartDataBase
    {
        #region Public Properties

        object primaryKey;
        public object PrimaryKey
        {
            get { return primaryKey; }
            set
            {
                // The static Equals handles null on either side and compares boxed values by
                // value, so assigning a new boxed 5 over a stored 5 raises nothing.
                if (!Equals(primaryKey, value))
                {
                    primaryKey = value;
                    NotifyPropertyChanged("PrimaryKey");
                }
            }
        }

        int index;
        public int Index
        {
            get { return index; }
            set
            {
                if (index != value)
                {
                    index = value;
                    NotifyPropertyChanged("Index");
                }
            }
        }

        string seriesName;
        public string SeriesName
        {
            get { return seriesName; }
            set
            {
                // String inequality compares contents, so an equal name in a new string instance
                // raises nothing.
                if (seriesName != value)
                {
                    seriesName = value;
                    NotifyPropertyChanged("SeriesName");
                }
            }
        }

        Color seriesColor = Colors.Black;
        public Color SeriesColor
        {
            get { return seriesColor; }
            set
            {
                if (seriesColor != value)
                {
                    seriesColor = value;
                    NotifyPropertyChanged("SeriesColor");
                }
            }
        }

        double scaleMinValue;
        public double ScaleMinValue
        {
            get { return scaleMinValue; }
            set
            {
                // Min and max are stored independently; nothing enforces min below max.
                if (scaleMinValue != value)
                {
                    scaleMinValue = value;
                    NotifyPropertyChanged("ScaleMinValue");
                }
            }
        }

        double scaleMaxValue;
        public double ScaleMaxValue
        {
            get { return scaleMaxValue; }
            set
            {
                if (scaleMaxValue != value)
                {
                    scaleMaxValue = value;
                    NotifyPropertyChanged("ScaleMaxValue");
                }
            }
        }

        /// <summary>
        /// Grid rows are stored as given, with no check that min is at or below max.
        /// </summary>
        int scaleMinGrid;
        public int ScaleMinGrid
        {
            get { return scaleMinGrid; }
            set
            {
                if (scaleMinGrid != value)
                {
                    scaleMinGrid = value;
                    NotifyPropertyChanged("ScaleMinGrid");
                }
            }
        }

        int scaleMaxGrid;
        public int ScaleMaxGrid
        {
            get { return scaleMaxGrid; }
            set
            {
                if (scaleMaxGrid != value)
                {
                    scaleMaxGrid = value;
                    NotifyPropertyChanged("ScaleMaxGrid");
                }
            }
        }

        /// <summary>
        /// Rows the series spans, both end rows included.
        /// </summary>
        public int ScaleGridCount
        {
            // For rows 30 to 45 this gives 16. The grid-bound setters notify only their own names,
            // not ScaleGridCount.
            get { return ScaleMaxGrid - ScaleMinGrid + 1; }
        }

        uint scaleInterval = 1;
        public uint ScaleInterval
        {
            get { return scaleInterval; }
            set
            {
                // At least one row between ticks, so the tick loops always advance.
                var newvalue = Math.Max(1u, value);
                // Assigning 0 stores 1, and if the interval is already 1 nothing is raised.
                if (scaleInterval != newvalue)
                {
                    scaleInterval = newvalue;
                    NotifyPropertyChanged("ScaleInterval");
                }
            }
        }

        TimeChartData.DataTypes dataType;
        public TimeChartData.DataTypes DataType
        {
            get { return dataType; }
            set
            {
                if (dataType != value)
                {
                    dataType = value;
                    NotifyPropertyChanged("DataType");
                }
            }
        }

        /// <summary>
        /// Digits after the point when the value is shown as fixed-point; see FixedPointString.
        /// </summary>
        int decimalPlace;
        public int DecimalPlace
        {
            get { return decimalPlace; }
            set
            {
                if (decimalPlace != value)
                {
                    decimalPlace = value;
                    NotifyPropertyChanged("DecimalPlace");
                }
            }
        }

        bool visibled = true;
        public bool Visibled
        {
            get { return visibled; }
            set
            {
                if (visibled != value)
                {
                    visibled = value;
                    NotifyPropertyChanged("Visibled");
                }
            }
        }

        bool selected;
        public bool Selected
        {
            get { return selected; }
            set
            {
                if (selected != value)
                {
                    selected = value;
                    NotifyPropertyChanged("Selected");
                }
            }
        }

        bool enabled = true;
        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if (enabled != value)
                {
                    enabled = value;
                    NotifyPropertyChanged("Enabled");
                }
            }
        }

        TimeChartData.LabelModes labelMode;
        public TimeChartData.LabelModes LabelMode
        {
            get { return labelMode; }
            set
            {
                if (labelMode != value)
                {
                    labelMode = value;
                    NotifyPropertyChanged("LabelMode");
                }
            }
        }

        double areaHeight;
        public double AreaHeight
        {
            get { return areaHeight; }
            set
            {
                if (areaHeight != value)
                {
                    areaHeight = value;
                    NotifyPropertyChanged("AreaHeight");
                }
            }
        }

        EdgeMode graphEdgeMode;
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

        #region Public Methods

        /// <summary>
        /// Shifts the rows the series spans by distance; a positive distance moves it up.
        /// </summary>
        public void MoveGrid(int distance)
        {
            // Max moves before min, and each setter notifies on its own. With rows 30 to 45 and a
            // distance of 2, observers first see 30 to 47 (18 rows) and then 32 to 47. The int
            // arithmetic is unchecked, so extreme distances wrap.
            ScaleMaxGrid += distance;
            ScaleMinGrid += distance;
        }

        /// <summary>
        /// An integer shown with decimalPlace digits after the point: 12345 with 2 gives "123.45".
        /// </summary>
        public static string FixedPointString(decimal value, int decimalPlace)
        {
            // Zero or a negative place count returns the value unscaled, so 12345 with -1 gives
            // "12345".
            if (decimalPlace <= 0)
            {
                return value.ToString(CultureInfo.InvariantCulture);
            }
            // The "F" format rounds to the given digits, so 12345.678 with 2 gives "123.46". The
            // invariant culture always writes the point as '.'.
            return (value / (decimal)Math.Pow(10, decimalPlace)).ToString("F" + decimalPlace, CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
