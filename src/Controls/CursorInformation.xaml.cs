/*
 * Shows six cursor distances over the X axis scale times: A to B, index 0 to A, 0 to B, 0 to T, A
 * to T and B to T. Each distance has its own unit, which the user cycles by double-clicking its
 * display. The units live in a six-slot array in that order, but a FixedUnitTypeValue other than
 * Unknown overrides every slot and stops the cycling. Cursor and X axis change hooks raise
 * notifications for just the distances that depend on what changed, and bindings re-read them
 * through GetDistance. Resize handlers split the free width across the six displays.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TimeChartComponent.Converters;

namespace TimeChartComponent.Controls
{
    /// <summary>
    /// CursorInformation.xaml の相互作用ロジック
    /// </summary>
    public partial class CursorInformation : ChartControl
    {
        #region DISTANCE_PROPERTY_CONTROL
        /// <summary>
        /// One unit per distance, indexed 0 AtoB, 1 0toA, 2 0toB, 3 0toT, 4 AtoT, 5 BtoT, with
        /// every slot starting at milliseconds. The getters read a slot only when no fixed unit is
        /// set, and the double-click handlers cycle the raw slot.
        /// </summary>
        private TimeChartData.DistanceUnitTypes[] distanceUnitTypes = new TimeChartData.DistanceUnitTypes[]
        {
            TimeChartData.DistanceUnitTypes.ElapsedTime_MS,
            TimeChartData.DistanceUnitTypes.ElapsedTime_MS,
            TimeChartData.DistanceUnitTypes.ElapsedTime_MS,
            TimeChartData.DistanceUnitTypes.ElapsedTime_MS,
            TimeChartData.DistanceUnitTypes.ElapsedTime_MS,
            TimeChartData.DistanceUnitTypes.ElapsedTime_MS,
        };
        /// <summary>
        /// ControlAdjust divides the free width by this, so it has to match the six Distance
        /// controls.
        /// </summary>
        private const int DISTANCE_COUNT = 6;

        /// <summary>
        /// カーソルAからカーソルBまで
        /// </summary>
        public double CursorDistanceAtoB
        {
            // GetDistance returns dynamic, holding a long, a double or an int depending on the
            // unit; it is converted to double here at run time.
            get
            {
                // The cursor values are passed as indices into the scale times.
                return GetDistance(ChartData.Cursors.CursorDataA, ChartData.Cursors.CursorDataB, DistanceUnitTypeAtoB);
            }
        }

        /// <summary>
        /// 先頭からカーソルAまで
        /// </summary>
        public double CursorDistance0toA
        {
            get
            {
                // Distances from the start use index 0 as their origin.
                return GetDistance(0, ChartData.Cursors.CursorDataA, DistanceUnitType0toA);
            }
        }

        /// <summary>
        /// 先頭からカーソルBまで
        /// </summary>
        public double CursorDistance0toB
        {
            get
            {
                return GetDistance(0, ChartData.Cursors.CursorDataB, DistanceUnitType0toB);
            }
        }

        /// <summary>
        /// 先頭からトリガーまで
        /// </summary>
        public double CursorDistance0toT
        {
            get
            {
                return GetDistance(0, ChartData.Cursors.CursorDataT, DistanceUnitType0toT);
            }
        }

        /// <summary>
        /// カーソルAからトリガーまで
        /// </summary>
        public double CursorDistanceAtoT
        {
            get
            {
                return GetDistance(ChartData.Cursors.CursorDataA, ChartData.Cursors.CursorDataT, DistanceUnitTypeAtoT);
            }
        }

        /// <summary>
        /// カーソルBからトリガーまで
        /// </summary>
        public double CursorDistanceBtoT
        {
            get
            {
                return GetDistance(ChartData.Cursors.CursorDataB, ChartData.Cursors.CursorDataT, DistanceUnitTypeBtoT);
            }
        }

        /// <summary>
        /// A-Bカーソルの単位
        /// </summary>
        public TimeChartData.DistanceUnitTypes DistanceUnitTypeAtoB
        {
            get
            {
                // A fixed unit other than Unknown takes precedence, so while it is set all six
                // distances use the same unit.
                if( ChartData.Cursors.FixedUnitTypeValue!= TimeChartData.DistanceUnitTypes.Unknown)
                {
                    return ChartData.Cursors.FixedUnitTypeValue;
                }
                return this.distanceUnitTypes[0];
            }
            set
            {
                // Only a real change notifies. The distance is raised too, since its value depends
                // on the unit. The slot is written even while a fixed unit is in force, and that
                // stored choice shows again once the fixed unit returns to Unknown.
                if (this.distanceUnitTypes[0] != value)
                {
                    this.distanceUnitTypes[0] = value;
                    this.NotifyPropertyChanged("CursorDistanceAtoB");
                    this.NotifyPropertyChanged("DistanceUnitTypeAtoB");
                }
            }
        }

        /// <summary>
        /// 先頭からカーソルAまでの単位
        /// </summary>
        public TimeChartData.DistanceUnitTypes DistanceUnitType0toA
        {
            get
            {
                if( ChartData.Cursors.FixedUnitTypeValue != TimeChartData.DistanceUnitTypes.Unknown)
                {
                    return ChartData.Cursors.FixedUnitTypeValue;
                }
                return this.distanceUnitTypes[1];
            }
            set
            {
                if (this.distanceUnitTypes[1] != value)
                {
                    this.distanceUnitTypes[1] = value;
                    this.NotifyPropertyChanged("CursorDistance0toA");
                    this.NotifyPropertyChanged("DistanceUnitType0toA");
                }
            }
        }

        /// <summary>
        /// 先頭からカーソルBまでの単位
        /// </summary>
        public TimeChartData.DistanceUnitTypes DistanceUnitType0toB
        {
            get
            {
                if( ChartData.Cursors.FixedUnitTypeValue != TimeChartData.DistanceUnitTypes.Unknown)
                {
                    return ChartData.Cursors.FixedUnitTypeValue;
                }
                return this.distanceUnitTypes[2];
            }
            set
            {
                if (this.distanceUnitTypes[2] != value)
                {
                    this.distanceUnitTypes[2] = value;
                    this.NotifyPropertyChanged("CursorDistance0toB");
                    this.NotifyPropertyChanged("DistanceUnitType0toB");
                }
            }
        }

        /// <summary>
        /// 先頭からトリガーまでの単位
        /// </summary>
        public TimeChartData.DistanceUnitTypes DistanceUnitType0toT
        {
            get
            {
                if( ChartData.Cursors.FixedUnitTypeValue != TimeChartData.DistanceUnitTypes.Unknown)
                {
                    return ChartData.Cursors.FixedUnitTypeValue;
                }
                return this.distanceUnitTypes[3];
            }
            set
            {
                if (this.distanceUnitTypes[3] != value)
                {
                    this.distanceUnitTypes[3] = value;
                    this.NotifyPropertyChanged("CursorDistance0toT");
                    this.NotifyPropertyChanged("DistanceUnitType0toT");
                }
            }
        }

        /// <summary>
        /// カーソルAからトリガーまでの単位
        /// </summary>
        public TimeChartData.DistanceUnitTypes DistanceUnitTypeAtoT
        {
            get
            {
                if( ChartData.Cursors.FixedUnitTypeValue != TimeChartData.DistanceUnitTypes.Unknown)
                {
                    return ChartData.Cursors.FixedUnitTypeValue;
                }
                return this.distanceUnitTypes[4];
            }
            set
            {
                if (this.distanceUnitTypes[4] != value)
                {
                    this.distanceUnitTypes[4] = value;
                    this.NotifyPropertyChanged("CursorDistanceAtoT");
                    this.NotifyPropertyChanged("DistanceUnitTypeAtoT");
                }
            }
        }

        /// <summary>
        /// カーソルBからトリガーまでの単位
        /// </summary>
        public TimeChartData.DistanceUnitTypes DistanceUnitTypeBtoT
        {
            get
            {
                if( ChartData.Cursors.FixedUnitTypeValue != TimeChartData.DistanceUnitTypes.Unknown)
                {
                    return ChartData.Cursors.FixedUnitTypeValue;
                }
                return this.distanceUnitTypes[5];
            }
            set
            {
                if (this.distanceUnitTypes[5] != value)
                {
                    this.distanceUnitTypes[5] = value;
                    this.NotifyPropertyChanged("CursorDistanceBtoT");
                    this.NotifyPropertyChanged("DistanceUnitTypeBtoT");
                }
            }
        }
        #endregion

        /// <summary>
        /// CursorInformationクラスのインスタンスを初期化する
        /// </summary>
        public CursorInformation()
        {
            // InitializeComponent creates Distance1 to Distance6, so it must run before their
            // DataContext is set.
            this.InitializeComponent();

            // コントロール内のバインディングはこのコントロールを内包するコントロールを参照
            this.Distance1.DataContext = this;
            this.Distance2.DataContext = this;
            this.Distance3.DataContext = this;
            this.Distance4.DataContext = this;
            this.Distance5.DataContext = this;
            this.Distance6.DataContext = this;
        }

        /// <summary>
        /// カーソルプロパティが変更された時に呼ばれる
        /// </summary>
        protected override void OnCursorsPropertyChanged(string name)
        {
            // A cursor change refreshes just the three distances that have that cursor as an
            // endpoint; other names are ignored.
            switch (name)
            {
                case "CursorDataA":
                    this.NotifyPropertyChanged("CursorDistance0toA");
                    this.NotifyPropertyChanged("CursorDistanceAtoB");
                    this.NotifyPropertyChanged("CursorDistanceAtoT");
                    break;
                case "CursorDataB":
                    this.NotifyPropertyChanged("CursorDistance0toB");
                    this.NotifyPropertyChanged("CursorDistanceAtoB");
                    this.NotifyPropertyChanged("CursorDistanceBtoT");
                    break;
                case "CursorDataT":
                    this.NotifyPropertyChanged("CursorDistance0toT");
                    this.NotifyPropertyChanged("CursorDistanceAtoT");
                    this.NotifyPropertyChanged("CursorDistanceBtoT");
                    break;
                // A change of fixed unit can alter every getter's result, so all six distances and
                // all six units are raised.
                case "FixedUnitTypeValue":
                    this.NotifyPropertyChanged("CursorDistanceAtoB");
                    this.NotifyPropertyChanged("CursorDistance0toA");
                    this.NotifyPropertyChanged("CursorDistance0toB");
                    this.NotifyPropertyChanged("CursorDistance0toT");
                    this.NotifyPropertyChanged("CursorDistanceAtoT");
                    this.NotifyPropertyChanged("CursorDistanceBtoT");

                    this.NotifyPropertyChanged("DistanceUnitTypeAtoB");
                    this.NotifyPropertyChanged("DistanceUnitType0toA");
                    this.NotifyPropertyChanged("DistanceUnitType0toB");
                    this.NotifyPropertyChanged("DistanceUnitType0toT");
                    this.NotifyPropertyChanged("DistanceUnitTypeAtoT");
                    this.NotifyPropertyChanged("DistanceUnitTypeBtoT");
                    break;
            }
        }

        /// <summary>
        /// X軸プロパティが変更された時に呼ばれる
        /// </summary>
        protected override void OnXAxisPropertyChanged(string name)
        {
            // Every distance is read from the scale times, so new times refresh all six.
            if (name == "XAxisScaleTimes")
            {
                this.NotifyPropertyChanged("CursorDistanceAtoB");
                this.NotifyPropertyChanged("CursorDistance0toA");
                this.NotifyPropertyChanged("CursorDistance0toB");
                this.NotifyPropertyChanged("CursorDistance0toT");
                this.NotifyPropertyChanged("CursorDistanceAtoT");
                this.NotifyPropertyChanged("CursorDistanceBtoT");
            }
        }

        /// <summary>
        /// 表示サイズを調整する
        /// </summary>
        private void ControlAdjust()
        {
            // Each display's width is the control width minus the unit display, split six ways,
            // less Criterion's horizontal margins. Example: 700 wide, a 100 wide unit display and
            // margins of 5 and 5 give 600 / 6 - 10 = 90.
            double width = (this.ActualWidth - this.XAxisUnit.ActualWidth) / DISTANCE_COUNT - (this.Criterion.Margin.Left + this.Criterion.Margin.Right);
            // Each width is clamped between 0 and Criterion's actual width, so a narrow control
            // never gives a negative width. With Criterion 80 wide, the 90 above becomes 80.
            Distance1.Width = Math.Max(0, Math.Min(Criterion.ActualWidth, width));
            Distance2.Width = Math.Max(0, Math.Min(Criterion.ActualWidth, width));
            Distance3.Width = Math.Max(0, Math.Min(Criterion.ActualWidth, width));
            Distance4.Width = Math.Max(0, Math.Min(Criterion.ActualWidth, width));
            Distance5.Width = Math.Max(0, Math.Min(Criterion.ActualWidth, width));
            Distance6.Width = Math.Max(0, Math.Min(Criterion.ActualWidth, width));
        }

        /// <summary>
        /// 距離を求める
        /// </summary>
        private dynamic GetDistance(int fromValue = 0, int toValue = 0, TimeChartData.DistanceUnitTypes type = TimeChartData.DistanceUnitTypes.SamplingNumber)
        {
            // With no scale times there is nothing to index, so the result is a long zero.
            if (ChartData.XAxis.XAxisScaleTimes.Count == 0)
            {
                return 0L;
            }

            // Indices at or past the end are clamped to the last scale time; with 100 entries, a
            // cursor at 150 is measured at 99.
            if (ChartData.XAxis.XAxisScaleTimes.Count <= fromValue)
            {
                fromValue = ChartData.XAxis.XAxisScaleTimes.Count - 1;
            }
            if (ChartData.XAxis.XAxisScaleTimes.Count <= toValue)
            {
                toValue = ChartData.XAxis.XAxisScaleTimes.Count - 1;
            }

            // An unlisted unit such as Unknown leaves this int zero as the result.
            object distance = 0;

            switch (type)
            {
                case TimeChartData.DistanceUnitTypes.SamplingNumber:
                    // In samples the result is the signed index difference, which is negative when
                    // the end index is before the start index.
                    distance = (long)(toValue - fromValue);
                    break;
                case TimeChartData.DistanceUnitTypes.ElapsedTime_MS:
                    // Time units subtract the two entries' times. Milliseconds keep the fraction
                    // as a double, while the long casts below truncate toward zero. Example: 90.5
                    // s apart gives 90500 ms, 90 s, 1 min and 0 h.
                    TimeSpan span = ChartData.XAxis.XAxisScaleTimes[toValue].Time - ChartData.XAxis.XAxisScaleTimes[fromValue].Time;
                    distance = span.TotalMilliseconds;
                    break;
                case TimeChartData.DistanceUnitTypes.ElapsedTime_S:
                    TimeSpan span2 = ChartData.XAxis.XAxisScaleTimes[toValue].Time - ChartData.XAxis.XAxisScaleTimes[fromValue].Time;
                    distance = (long)span2.TotalSeconds;
                    break;
                case TimeChartData.DistanceUnitTypes.ElapsedTime_M:
                    TimeSpan span3 = ChartData.XAxis.XAxisScaleTimes[toValue].Time - ChartData.XAxis.XAxisScaleTimes[fromValue].Time;
                    distance = (long)span3.TotalMinutes;
                    break;
                case TimeChartData.DistanceUnitTypes.ElapsedTime_H:
                    distance = (long)(ChartData.XAxis.XAxisScaleTimes[toValue].Time - ChartData.XAxis.XAxisScaleTimes[fromValue].Time).TotalHours;
                    break;
            }



            // The boxed type varies with the unit: long for samples, seconds, minutes and hours,
            // double for milliseconds, and int when no case matched.
            return distance;
        }

        /// <summary>
        /// 次の表示単位を求める
        /// </summary>
        private TimeChartData.DistanceUnitTypes NextUnitType(TimeChartData.DistanceUnitTypes type)
        {
            // While a fixed unit is set the type comes back unchanged, so the setter sees no
            // change and a double-click has no effect.
            if (ChartData.Cursors.FixedUnitTypeValue != TimeChartData.DistanceUnitTypes.Unknown)
            {
                return type;
            }

            // Units cycle from samples to ms, s, min and h, then back to samples; any other value,
            // Unknown included, restarts at samples.
            switch (type)
            {
                case TimeChartData.DistanceUnitTypes.SamplingNumber:
                    return TimeChartData.DistanceUnitTypes.ElapsedTime_MS;
                case TimeChartData.DistanceUnitTypes.ElapsedTime_MS:
                    return TimeChartData.DistanceUnitTypes.ElapsedTime_S;
                case TimeChartData.DistanceUnitTypes.ElapsedTime_S:
                    return TimeChartData.DistanceUnitTypes.ElapsedTime_M;
                case TimeChartData.DistanceUnitTypes.ElapsedTime_M:
                    return TimeChartData.DistanceUnitTypes.ElapsedTime_H;
                case TimeChartData.DistanceUnitTypes.ElapsedTime_H:
                    return TimeChartData.DistanceUnitTypes.SamplingNumber;
                default:
                    return TimeChartData.DistanceUnitTypes.SamplingNumber;
            }
        }

        /// <summary>
        /// サイズ変更されたときに呼ばれる
        /// </summary>
        private void CursorInformationControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The control's own resize and Criterion's resize both call ControlAdjust, so either
            // change recomputes the six widths.
            this.ControlAdjust();
        }

        /// <summary>
        /// 基準サイズコントロールがサイズ変更された時に呼ばれる
        /// </summary>
        private void Criterion_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.ControlAdjust();
        }

        /// <summary>
        /// ダブルクリックされたときに呼ばれる
        /// </summary>
        private void Distance1_DoubleClicked(object sender, EventArgs e)
        {
            // Cycles the stored choice for A to B; the other five handlers do the same for their
            // own slot.
            this.DistanceUnitTypeAtoB = NextUnitType(this.distanceUnitTypes[0]);
        }

        /// <summary>
        /// ダブルクリックされたときに呼ばれる
        /// </summary>
        private void Distance2_DoubleClicked(object sender, EventArgs e)
        {
            this.DistanceUnitType0toA = NextUnitType(this.distanceUnitTypes[1]);
        }

        /// <summary>
        /// ダブルクリックされたときに呼ばれる
        /// </summary>
        private void Distance3_DoubleClicked(object sender, EventArgs e)
        {
            this.DistanceUnitType0toB = NextUnitType(this.distanceUnitTypes[2]);
        }

        /// <summary>
        /// ダブルクリックされたときに呼ばれる
        /// </summary>
        private void Distance4_DoubleClicked(object sender, EventArgs e)
        {
            this.DistanceUnitType0toT = NextUnitType(this.distanceUnitTypes[3]);
        }

        /// <summary>
        /// ダブルクリックされたときに呼ばれる
        /// </summary>
        private void Distance5_DoubleClicked(object sender, EventArgs e)
        {
            this.DistanceUnitTypeAtoT = NextUnitType(this.distanceUnitTypes[4]);
        }

        /// <summary>
        /// ダブルクリックされたときに呼ばれる
        /// </summary>
        private void Distance6_DoubleClicked(object sender, EventArgs e)
        {
            this.DistanceUnitTypeBtoT = NextUnitType(this.distanceUnitTypes[5]);
        }

    }
}
