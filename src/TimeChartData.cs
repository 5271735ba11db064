/*
 * Holds a time chart's state: view colors, X and Y axis settings, cursors A, B and T, and a
 * collection of series. It turns the plain PropertyChanged notifications from those parts into
 * typed events that name the changed property by enum. Each handler first calls
 * NotifyPropertyChanged with the part's name, then raises the matching typed event with the part
 * object as sender. The navigation methods map sample numbers to grid positions through
 * XAxis.SamplingTable and XAxisGridDataCount, and step cursors along that table.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace TimeChartComponent
{
    public class TimeChartData : TimeChartDataBase
    {
        #region Property

        public ChartDataProperty ChartView { get; private set; }

        public XAxisDataProperty XAxis { get; private set; }

        public YAxisDataProperty YAxis { get; private set; }

        public CursorDataProperty Cursors { get; private set; }

        /// <summary>
        /// Adding or removing items renumbers each series' Index to its position and wires its
        /// property changes; see Series_CollectionChanged.
        /// </summary>
        public ObservableCollection<SeriesData> Series { get; private set; }

        /// <summary>
        /// The only part this class does not subscribe to, so its changes raise no events from
        /// here.
        /// </summary>
        public StringDataTable StringTable { get; private set; }

        /// <summary>
        /// Time of the last MoveCursorPosition call that was not ignored. It starts at
        /// construction, so a move within 100 ms of creating the object is dropped.
        /// </summary>
        private DateTime LastTime { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Every part is created and subscribed here, and the handlers are never removed, so the
        /// parts stay wired to this object for its whole life.
        /// </summary>
        public TimeChartData()
        {
            ChartView = new ChartDataProperty();
            ChartView.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(ChartView_PropertyChanged);

            XAxis = new XAxisDataProperty();
            XAxis.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(XAxis_PropertyChanged);

            YAxis = new YAxisDataProperty();
            YAxis.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(YAxis_PropertyChanged);

            Cursors = new CursorDataProperty();
            Cursors.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Cursors_PropertyChanged);

            Series = new ObservableCollection<SeriesData>();
            Series.CollectionChanged += new NotifyCollectionChangedEventHandler(Series_CollectionChanged);

            StringTable = new StringDataTable();

            LastTime = DateTime.Now;
        }

        #endregion

        #region Property

        /// <summary>
        /// Returns the first series whose Series.Selected is true, or null when none is; if several
        /// are selected, collection order decides.
        /// </summary>
        public SeriesData GetSelectedSeries()
        {
            if (0 < Series.Where(s => s.Series.Selected).Count())
                return Series.Where(s => s.Series.Selected).First();
            else
                return null;
        }

        #endregion
        #region Event

        /// <summary>
        /// Relays each Series collection change with this object as sender, while the typed events
        /// below pass the changed part object as sender.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public event ChartPropertyChangedEventHandler ChartPropertyChanged;
        public event XAxisPropertyChangedEventHandler XAxisPropertyChanged;
        public event YAxisPropertyChangedEventHandler YAxisPropertyChanged;
        public event CursorPropertyChangedEventHandler CursorPropertyChanged;
        public event SeriesPropertyChangedEventHandler SeriesPropertyChanged;


        #endregion

        #region Method

        /// <summary>
        /// Top and End ignore position. The cursor cases feed the cursor's sample number into the
        /// int overload and, for A and B only, mark that cursor selected so MoveCursorPosition will
        /// step it.
        /// </summary>
        public void SetViewPosition(ViewTargets target, ViewPositions position)
        {
            switch (target)
            {
                case ViewTargets.Top:
                    XAxis.XAxisViewTopPosition = 0;
                    break;
                case ViewTargets.End:
                    XAxis.XAxisViewEndPosition = XAxis.XAxisTotalGridCount;
                    break;
                case ViewTargets.CursorA:
                    SetViewPosition(Cursors.CursorDataA, position);
                    Cursors.CursorSelectedA = true;
                    break;
                case ViewTargets.CursorB:
                    SetViewPosition(Cursors.CursorDataB, position);
                    Cursors.CursorSelectedB = true;
                    break;
                case ViewTargets.CursorT:
                    SetViewPosition(Cursors.CursorDataT, position);
                    break;
            }
        }

        /// <summary>
        /// Default is handled the same as Center by the int overload.
        /// </summary>
        public void SetViewPosition(ViewTargets target)
        {
            SetViewPosition(target, ViewPositions.Default);
        }

        public void SetViewPosition(int target)
        {
            SetViewPosition(target, ViewPositions.Default);
        }

        /// <summary>
        /// Converts a sample number to a position in SamplingTable, then to grid units by dividing
        /// by XAxisGridDataCount. Example with table indices 0, 10, 20, 30: target 15 maps to
        /// position 2 (the first index not below it), target 35 clamps to 3, and an empty table
        /// gives 0.
        /// </summary>
        public void SetViewPosition(int target, ViewPositions position)
        {
            int SetIndex;

            if (0 == XAxis.SamplingTable.Count)
                SetIndex = 0;
            else if (target <= XAxis.SamplingTable[XAxis.SamplingTable.Count - 1].Index)
                SetIndex = XAxis.SamplingTable.FindIndex(d => target <= d.Index);
            else
                SetIndex = XAxis.SamplingTable.Count - 1;

            if (-1 != SetIndex)
            {
                // With XAxisGridDataCount 10, position 25 gives 2.5 grids. Left puts that at the
                // view start, Right at the view end, and Center or Default starts the view half a
                // view width before it.
                switch (position)
                {
                    case ViewPositions.Left:
                        XAxis.XAxisViewTopPosition = (double)SetIndex / XAxis.XAxisGridDataCount;
                        break;
                    case ViewPositions.Default:
                    case ViewPositions.Center:
                        XAxis.XAxisViewTopPosition = (double)SetIndex / XAxis.XAxisGridDataCount - (XAxis.XAxisViewGridCount / 2);
                        break;
                    case ViewPositions.Right:
                        XAxis.XAxisViewEndPosition = (double)SetIndex / XAxis.XAxisGridDataCount;
                        break;
                }
            }
        }

        /// <summary>
        /// Stores number as the cursor's sample number exactly as given, without snapping it to
        /// SamplingTable. With centering, the view is scrolled to center the cursor and the cursor
        /// becomes selected.
        /// </summary>
        public void SetCursorPosition(TargetCursors target, int number, bool centering)
        {
            switch (target)
            {
                case TargetCursors.CursorA:
                    Cursors.CursorDataA = number;
                    if (centering) SetViewPosition(ViewTargets.CursorA);
                    break;
                case TargetCursors.CursorB:
                    Cursors.CursorDataB = number;
                    if (centering) SetViewPosition(ViewTargets.CursorB);
                    break;
            }
        }

        public void SetCursorPosition(TargetCursors target, int number)
        {
            SetCursorPosition(target, number, false);
        }

        /// <summary>
        /// Steps the selected cursors by move entries of SamplingTable, not by raw sample numbers,
        /// and scrolls the view if a moved cursor leaves it.
        /// </summary>
        public void MoveCursorPosition(int move)
        {
            // マウスの慣性ホイール対策
            if (100 > (DateTime.Now - LastTime).TotalMilliseconds) return;
            // Only accepted calls refresh the timestamp, so a burst of calls arriving faster than
            // 100 ms apart still lets one through about every 100 ms.
            LastTime = DateTime.Now;

            var SamplingTable = XAxis.SamplingTable;
            // With no samples there is nothing to snap to, and the cursors are left unchanged.
            if (0 == SamplingTable.Count) return;

            bool operationA = true;
            bool operationB = true;
            // In simultaneous mode only one cursor moves: the one with the smaller sample number
            // for a negative move, the larger for a zero or positive move. With equal values, B
            // moves for a negative move and A otherwise.
            if (Cursors.SimultaneousSelection)
            {
                if (0 > move)
                {
                    operationA = (Cursors.CursorDataA < Cursors.CursorDataB);
                    operationB = !(Cursors.CursorDataA < Cursors.CursorDataB);
                }
                else
                {
                    operationA = !(Cursors.CursorDataA < Cursors.CursorDataB);
                    operationB = (Cursors.CursorDataA < Cursors.CursorDataB);
                }
            }

            // A cursor must also be selected to move, in both modes.
            if (operationA && Cursors.CursorSelectedA)
            {
                // Finds the first entry at or after the cursor. A cursor past the last entry
                // counts as one beyond the end, and a cursor between entries moving forward starts
                // from the entry before it, so one step lands on the next entry. Example with
                // indices 0, 10, 20, 30: cursor 15 with move +1 gives 20 and with move -1 gives
                // 10; cursor 40 with move -1 gives 30.
                int FindResultA = SamplingTable.FindIndex(t => Cursors.CursorDataA <= t.Index);
                if (-1 == FindResultA)
                    FindResultA = SamplingTable.Count;
                else if ((SamplingTable[FindResultA].Index != Cursors.CursorDataA) && (0 < move))
                    FindResultA = Math.Max(0, FindResultA - 1);
                // Clamping keeps large moves at the first or last entry instead of leaving the
                // table.
                int NewIndexA = Math.Max(0, Math.Min(FindResultA + move, SamplingTable.Count - 1));
                Cursors.CursorDataA = SamplingTable[NewIndexA].Index;

                // Cursor position in grid units compared with the visible range. Left of the view
                // it is brought to the left edge, right of it to the right edge, and inside it the
                // view stays put.
                var CurPosA = (double)NewIndexA / XAxis.XAxisGridDataCount;
                if (XAxis.XAxisViewTopPosition > CurPosA)
                {
                    SetViewPosition(ViewTargets.CursorA, ViewPositions.Left);
                }
                else if (XAxis.XAxisViewEndPosition < CurPosA)
                {
                    SetViewPosition(ViewTargets.CursorA, ViewPositions.Right);
                }
            }

            if (operationB && Cursors.CursorSelectedB)
            {
                // Same stepping, clamping and scrolling as cursor A above.
                int FindResultB = SamplingTable.FindIndex(t => Cursors.CursorDataB <= t.Index);
                if (-1 == FindResultB)
                    FindResultB = SamplingTable.Count;
                else if ((SamplingTable[FindResultB].Index != Cursors.CursorDataB) && (0 < move))
                    FindResultB = Math.Max(0, FindResultB - 1);
                int NewIndexB = Math.Max(0, Math.Min(FindResultB + move, SamplingTable.Count - 1));
                Cursors.CursorDataB = SamplingTable[NewIndexB].Index;

                var CurPosB = (double)NewIndexB / XAxis.XAxisGridDataCount;
                if (XAxis.XAxisViewTopPosition > CurPosB)
                {
                    SetViewPosition(ViewTargets.CursorB, ViewPositions.Left);
                }
                else if (XAxis.XAxisViewEndPosition < CurPosB)
                {
                    SetViewPosition(ViewTargets.CursorB, ViewPositions.Right);
                }
            }
        }

        #endregion

        #region EventMethod

        /// <summary>
        /// Each typed event is raised only through these virtual methods, so a derived class can
        /// override them to intercept or extend notification.
        /// </summary>
        protected virtual void NotifyCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (null != CollectionChanged)
                CollectionChanged(this, e);
        }
        protected virtual void NotifyChartPropertyChanged(ChartDataProperty property, ChartPropertyChangedEventArgs e)
        {
            if (null != ChartPropertyChanged)
                ChartPropertyChanged(property, e);
        }
        protected virtual void NotifyXAxisPropertyChanged(XAxisDataProperty property, XAxisPropertyChangedEventArgs e)
        {
            if (null != XAxisPropertyChanged)
                XAxisPropertyChanged(property, e);
        }
        protected virtual void NotifyYAxisPropertyChanged(YAxisDataProperty property, YAxisPropertyChangedEventArgs e)
        {
            if (null != YAxisPropertyChanged)
                YAxisPropertyChanged(property, e);
        }
        protected virtual void NotifyCursorPropertyChanged(CursorDataProperty property, CursorPropertyChangedEventArgs e)
        {
            if (null != CursorPropertyChanged)
                CursorPropertyChanged(property, e);
        }
        protected virtual void NotifySeriesPropertyChanged(SeriesDataProperty property, SeriesPropertyChangedEventArgs e)
        {
            if (null != SeriesPropertyChanged)
                SeriesPropertyChanged(property, e);
        }

        #endregion

        #region Event

        /// <summary>
        /// Raises the ChartView notification for every property, and the typed event only for the
        /// listed names; other names get just the first.
        /// </summary>
        private void ChartView_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            NotifyPropertyChanged("ChartView");
            switch (e.PropertyName)
            {
                case "BackgroundColor":
                    NotifyChartPropertyChanged(sender as ChartDataProperty, new ChartPropertyChangedEventArgs(ChartViewPropertyIndex.IndexOfBackgroundColor));
                    break;
                case "ChartPanelColor":
                    NotifyChartPropertyChanged(sender as ChartDataProperty, new ChartPropertyChangedEventArgs(ChartViewPropertyIndex.IndexOfChartPanelColor));
                    break;
                case "GridLineColor":
                    NotifyChartPropertyChanged(sender as ChartDataProperty, new ChartPropertyChangedEventArgs(ChartViewPropertyIndex.IndexOfGridLineColor));
                    break;
                case "ScaleLineColor":
                    NotifyChartPropertyChanged(sender as ChartDataProperty, new ChartPropertyChangedEventArgs(ChartViewPropertyIndex.IndexOfScaleLineColor));
                    break;
                case "MessageColor":
                    NotifyChartPropertyChanged(sender as ChartDataProperty, new ChartPropertyChangedEventArgs(ChartViewPropertyIndex.IndexOfMessageColor));
                    break;
                case "GraphEdgeMode":
                    NotifyChartPropertyChanged(sender as ChartDataProperty, new ChartPropertyChangedEventArgs(ChartViewPropertyIndex.IndexOfGraphEdgeMode));

                    // The new GraphEdgeMode is copied into every existing series so they all
                    // follow the chart-wide setting.
                    foreach (var series in Series)
                    {
                        series.Series.GraphEdgeMode = ChartView.GraphEdgeMode;
                    }
                    break;
            }
        }

        private void XAxis_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            NotifyPropertyChanged("XAxis");
            switch (e.PropertyName)
            {
                case "XAxisGridDataCount":
                    NotifyXAxisPropertyChanged(sender as XAxisDataProperty, new XAxisPropertyChangedEventArgs(XAxisPropertyIndex.IndexOfXAxisGridDataCount));
                    break;

                case "XAxisViewGridCount":
                    NotifyXAxisPropertyChanged(sender as XAxisDataProperty, new XAxisPropertyChangedEventArgs(XAxisPropertyIndex.IndexOfXAxisViewGridCount));
                    break;

                case "XAxisUnitType":
                    NotifyXAxisPropertyChanged(sender as XAxisDataProperty, new XAxisPropertyChangedEventArgs(XAxisPropertyIndex.IndexOfXAxisUnitType));
                    break;

                case "XAxisUnitValue":
                    NotifyXAxisPropertyChanged(sender as XAxisDataProperty, new XAxisPropertyChangedEventArgs(XAxisPropertyIndex.IndexOfXAxisUnitValue));
                    break;
            }
        }

        private void YAxis_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            NotifyPropertyChanged("YAxis");
            switch (e.PropertyName)
            {
                case "YAxisTotalGridCount":
                    // A YAxisTotalGridCount change is reported with the IndexOfYAxisMaxGridCount
                    // value.
                    NotifyYAxisPropertyChanged(sender as YAxisDataProperty, new YAxisPropertyChangedEventArgs(YAxisPropertyIndex.IndexOfYAxisMaxGridCount));
                    break;

                case "YAxisViewGridCount":
                    NotifyYAxisPropertyChanged(sender as YAxisDataProperty, new YAxisPropertyChangedEventArgs(YAxisPropertyIndex.IndexOfYAxisViewGridCount));
                    break;
            }
        }

        private void Cursors_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Selection and simultaneous-mode flags are forwarded like the data values, so
            // listeners also see the CursorSelectedA/B changes made by SetViewPosition.
            NotifyPropertyChanged("Cursors");
            switch (e.PropertyName)
            {
                case "CursorDataA":
                    NotifyCursorPropertyChanged(sender as CursorDataProperty, new CursorPropertyChangedEventArgs(CursorPropertyIndex.IndexOfCursorDataA));
                    break;
                case "CursorDataB":
                    NotifyCursorPropertyChanged(sender as CursorDataProperty, new CursorPropertyChangedEventArgs(CursorPropertyIndex.IndexOfCursorDataB));
                    break;
                case "CursorDataT":
                    NotifyCursorPropertyChanged(sender as CursorDataProperty, new CursorPropertyChangedEventArgs(CursorPropertyIndex.IndexOfCursorDataT));
                    break;
                case "CursorColorA":
                    NotifyCursorPropertyChanged(sender as CursorDataProperty, new CursorPropertyChangedEventArgs(CursorPropertyIndex.IndexOfCursorColorA));
                    break;
                case "CursorColorB":
                    NotifyCursorPropertyChanged(sender as CursorDataProperty, new CursorPropertyChangedEventArgs(CursorPropertyIndex.IndexOfCursorColorB));
                    break;
                case "CursorColorT":
                    NotifyCursorPropertyChanged(sender as CursorDataProperty, new CursorPropertyChangedEventArgs(CursorPropertyIndex.IndexOfCursorColorT));
                    break;
                case "CursorVisibledA":
                    NotifyCursorPropertyChanged(sender as CursorDataProperty, new CursorPropertyChangedEventArgs(CursorPropertyIndex.IndexOfCursorVisibledA));
                    break;
                case "CursorVisibledB":
                    NotifyCursorPropertyChanged(sender as CursorDataProperty, new CursorPropertyChangedEventArgs(CursorPropertyIndex.IndexOfCursorVisibledB));
                    break;
                case "CursorVisibledT":
                    NotifyCursorPropertyChanged(sender as CursorDataProperty, new CursorPropertyChangedEventArgs(CursorPropertyIndex.IndexOfCursorVisibledT));
                    break;
                case "CursorSelectedA":
                    NotifyCursorPropertyChanged(sender as CursorDataProperty, new CursorPropertyChangedEventArgs(CursorPropertyIndex.IndexOfCursorSelectedA));
                    break;
                case "CursorSelectedB":
                    NotifyCursorPropertyChanged(sender as CursorDataProperty, new CursorPropertyChangedEventArgs(CursorPropertyIndex.IndexOfCursorSelectedB));
                    break;
                case "SimultaneousSelection":
                    NotifyCursorPropertyChanged(sender as CursorDataProperty, new CursorPropertyChangedEventArgs(CursorPropertyIndex.IndexOfSimultaneousSelection));
                    break;
            }
        }

        /// <summary>
        /// Series added later are given the current GraphEdgeMode here.
        /// </summary>
        private void Series_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Counter for renumbering the series once the change is applied.
            int SeriesIndex = 0;

            NotifyPropertyChanged("Series");

            // Listeners hear of the change before new series are wired, given GraphEdgeMode and
            // renumbered.
            NotifyCollectionChanged(e);

            if (null != e.NewItems)
            {
                foreach (SeriesData data in e.NewItems)
                {
                    data.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(SeriesData_PropertyChanged);
                    data.Series.GraphEdgeMode = ChartView.GraphEdgeMode;
                }
            }
            if (null != e.OldItems)
            {
                foreach (SeriesData data in e.OldItems)
                {
                    // Removing a freshly created delegate works because delegates compare equal by
                    // target and method.
                    data.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(SeriesData_PropertyChanged);
                }
            }

            // Renumbers every series to its place in the collection, so Index runs from 0 to
            // Count-1 after adds, removes and moves; removing the first of three series gives the
            // other two 0 and 1.
            foreach (var data in Series)
            {
                data.Series.Index = SeriesIndex;
                SeriesIndex++;
            }
        }

        /// <summary>
        /// Forwards a SeriesData property change as the typed series event, with the inner Series
        /// object as sender.
        /// </summary>
        private void SeriesData_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            NotifyPropertyChanged("Series");
            SeriesData sd = sender as SeriesData;

            switch (e.PropertyName)
            {
                case "PrimaryKey":
                    NotifySeriesPropertyChanged(sd.Series, new SeriesPropertyChangedEventArgs(SeriesPropertyIndex.IndexOfPrimaryKey));
                    break;
                case "Index":
                    NotifySeriesPropertyChanged(sd.Series, new SeriesPropertyChangedEventArgs(SeriesPropertyIndex.IndexOfSeriesIndex));
                    break;
                case "SeriesName":
                    NotifySeriesPropertyChanged(sd.Series, new SeriesPropertyChangedEventArgs(SeriesPropertyIndex.IndexOfSeriesName));
                    break;
                case "SeriesColor":
                    NotifySeriesPropertyChanged(sd.Series, new SeriesPropertyChangedEventArgs(SeriesPropertyIndex.IndexOfSeriesColor));
                    break;
                case "ScaleMinValue":
                    NotifySeriesPropertyChanged(sd.Series, new SeriesPropertyChangedEventArgs(SeriesPropertyIndex.IndexOfScaleMinValue));
                    break;
                case "ScaleMaxValue":
                    NotifySeriesPropertyChanged(sd.Series, new SeriesPropertyChangedEventArgs(SeriesPropertyIndex.IndexOfScaleMaxValue));
                    break;
                case "ScaleMinGrid":
                    NotifySeriesPropertyChanged(sd.Series, new SeriesPropertyChangedEventArgs(SeriesPropertyIndex.IndexOfScaleMinGrid));
                    break;
                case "ScaleMaxGrid":
                    NotifySeriesPropertyChanged(sd.Series, new SeriesPropertyChangedEventArgs(SeriesPropertyIndex.IndexOfScaleMaxGrid));
                    break;
                case "ScaleInterval":
                    NotifySeriesPropertyChanged(sd.Series, new SeriesPropertyChangedEventArgs(SeriesPropertyIndex.IndexOfScaleInterval));
                    break;
                case "DataType":
                    NotifySeriesPropertyChanged(sd.Series, new SeriesPropertyChangedEventArgs(SeriesPropertyIndex.IndexOfDataType));
                    break;
                case "DecimalPlace":
                    NotifySeriesPropertyChanged(sd.Series, new SeriesPropertyChangedEventArgs(SeriesPropertyIndex.IndexOfDecimalPlace));
                    break;
                case "Visibled":
                    NotifySeriesPropertyChanged(sd.Series, new SeriesPropertyChangedEventArgs(SeriesPropertyIndex.IndexOfVisibled));
                    break;
                case "Selected":
                    // When a series becomes selected, every other selected series is cleared, so
                    // selecting one deselects the rest; deselecting only raises the event.
                    if (sd.Series.Selected)
                    {
                        foreach (var target in Series.Where(d => d.Series.Selected))
                        {
                            if (target != sd)
                            {
                                target.Series.Selected = false;
                            }
                        }
                    }
                    // The event for this series is raised after the other series have been
                    // cleared.
                    NotifySeriesPropertyChanged(sd.Series, new SeriesPropertyChangedEventArgs(SeriesPropertyIndex.IndexOfSelected));
                    break;
            }
        }

        #endregion

        #region Enum

        public enum LabelModes
        {
            Hidden,     // 非表示
            Narrow,     // 狭い
            Broad       // 広い
        }

        public enum DataTypes
        {
            Bit,        // Bitマスク
            Signed,     // 符号付き整数値
            Unsigned,   // 符号なし整数値
            Double,     // 64bit浮動小数点値
            Single,     // 32bit浮動小数点値
            Hex,        // 16進数値
            Binary,     // 2進数値
            Null,       // データなし
        }

        public enum DistanceUnitTypes
        {
            SamplingNumber,     // サンプリング番号
            ElapsedTime_MS,     // 経過時間(ミリ秒)
            ElapsedTime_S,      // 経過時間(秒)
            ElapsedTime_M,      // 経過時間(分)
            ElapsedTime_H,      // 経過時間(時間)
            Unknown,
        }

        /// <summary>
        /// Targets for SetViewPosition: Top and End scroll to the chart ends, and the cursor values
        /// scroll to that cursor's sample number.
        /// </summary>
        public enum ViewTargets
        {
            Top,
            End,
            CursorA,
            CursorB,
            CursorT,
        }

        /// <summary>
        /// Where SetViewPosition places the target in the view; Default behaves as Center.
        /// </summary>
        public enum ViewPositions
        {
            Default,
            Left,
            Center,
            Right,
        }

        public enum TargetCursors
        {
            CursorA,
            CursorB,
        }

        public enum XAxisUnitTypes
        {
            SamplingNumber,             // サンプリング番号
            ElapsedTime_MS,             // 経過時間(ミリ秒)
            ElapsedTime_S,              // 経過時間(秒)
            ElapsedTime_M,              // 経過時間(分)
            ElapsedTime_H,              // 経過時間(時間)
        }

        /// <summary>
        /// This value and those of the enums below are carried by the typed event args to say which
        /// property changed; the handlers map property names to them.
        /// </summary>
        public enum ChartViewPropertyIndex
        {
            IndexOfBackgroundColor,
            IndexOfChartPanelColor,
            IndexOfGridLineColor,
            IndexOfScaleLineColor,
            IndexOfMessageColor,
            IndexOfGraphEdgeMode,
        }

        public enum XAxisPropertyIndex
        {
            IndexOfXAxisGridDataCount,
            IndexOfXAxisViewGridCount,
            IndexOfXAxisUnitType,
            IndexOfXAxisUnitValue,
        }

        public enum YAxisPropertyIndex
        {
            IndexOfYAxisMaxGridCount,
            IndexOfYAxisViewGridCount,
        }

        public enum CursorPropertyIndex
        {
            IndexOfCursorDataA,
            IndexOfCursorDataB,
            IndexOfCursorDataT,
            IndexOfCursorColorA,
            IndexOfCursorColorB,
            IndexOfCursorColorT,
            IndexOfCursorVisibledA,
            IndexOfCursorVisibledB,
            IndexOfCursorVisibledT,
            IndexOfCursorSelectedA,
            IndexOfCursorSelectedB,
            IndexOfSimultaneousSelection,
        }

        public enum SeriesPropertyIndex
        {
            IndexOfPrimaryKey,
            IndexOfSeriesIndex,
            IndexOfSeriesName,
            IndexOfSeriesColor,
            IndexOfScaleMinValue,
            IndexOfScaleMaxValue,
            IndexOfScaleMinGrid,
            IndexOfScaleMaxGrid,
            IndexOfScaleInterval,
            IndexOfDataType,
            IndexOfDecimalPlace,
            IndexOfVisibled,
            IndexOfSelected,
        }

        #endregion
    }
}
