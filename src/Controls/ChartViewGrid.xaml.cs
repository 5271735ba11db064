/*
 * Hosts a time-chart's plotting area: it draws the grid lines, places each visible series graph
 * and label on the canvases, and maps cursor data numbers to and from horizontal pixels through
 * the X axis sampling table. Changes on ChartData's view, axis and cursor objects reach the
 * On…PropertyChanged overrides, which redraw the grid, re-place the series or re-raise the
 * CursorPosition properties. Mouse handlers pan the view by dragging, zoom or scroll with the
 * wheel, and drag cursors A and B; a dispatcher timer keeps the view scrolling while a dragged
 * cursor is held outside the grid. Context-menu items either raise FunctionRequest for a listener
 * to act on or move the view or cursors directly.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Shapes;
using TimeChartComponent.Converters;

namespace TimeChartComponent.Controls
{
    public partial class ChartViewGrid
    {
        /// <summary>
        /// Raised by the context-menu zoom and range handlers through NotifyFunctionRequest; this
        /// control does not carry those commands out itself.
        /// </summary>
        public event FunctionRequestEventHandler FunctionRequest;

        /// <summary>
        /// Counted in TimeSpan ticks of 100 nanoseconds, so 1*1000*1000 ticks gives a scroll step
        /// every 0.1 seconds.
        /// </summary>
        private readonly long
            SCROLL_TIMER_INTERVAL = 1*1000*1000;
        /// <summary>
        /// Runs only while a dragged cursor sits outside the grid; the cursor mouse-move handlers
        /// start it and the move and button-up handlers stop it.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer scrollTimer;

        #region 初期化
        public ChartViewGrid()
            : base()
        {
            InitializeComponent();

            // Setting DataContext to this control makes any bindings declared on these elements
            // resolve against its properties, such as CursorPositionA, B and T.
            this.BoardFrame.DataContext = this;

            this.CursorA.DataContext = this;
            this.CursorB.DataContext = this;
            this.CursorT.DataContext = this;

            this.MarkerA.DataContext = this;
            this.MarkerB.DataContext = this;
            this.MarkerT.DataContext = this;

            // A DispatcherTimer raises Tick on the dispatcher's thread, so ScrollTimer_Tick can
            // change ChartData and read mouse positions without marshalling.
            this.scrollTimer = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Normal);
            this.scrollTimer.Interval = new System.TimeSpan(this.SCROLL_TIMER_INTERVAL);
            this.scrollTimer.Tick += new System.EventHandler(this.ScrollTimer_Tick);
            
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// Computed on every read rather than stored, so a bound view only refreshes when
        /// NotifyPropertyChanged names it, which OnCursorsPropertyChanged and DrawCursor do.
        /// </summary>
        public double CursorPositionA { get { return DataNumberToPoint(this.ChartData.Cursors.CursorDataA); } }
        public double CursorPositionB { get { return DataNumberToPoint(this.ChartData.Cursors.CursorDataB); } }
        public double CursorPositionT { get { return DataNumberToPoint(this.ChartData.Cursors.CursorDataT); } }
        #endregion

        #region サイズ変更
        /// <summary>
        /// Pixel width of one grid cell, e.g. 800 px over 10 cells gives 80; used to turn a mouse
        /// drag in pixels into a view position in cells. Division is in doubles, so a zero cell
        /// count gives infinity rather than an exception.
        /// </summary>
        private double GridWidth
        {
            get { return GridBoard.ActualWidth / ChartData.XAxis.XAxisViewGridCount; }
        }

        /// <summary>
        /// Pixel height of one grid cell, used by SetPosition, SetSize and vertical drag; e.g. 400
        /// px over 8 cells gives 50.
        /// </summary>
        private double GridHeight
        {
            get { return GridBoard.ActualHeight / ChartData.YAxis.YAxisViewGridCount; }
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// Snapshot taken at left-button down; ChartBoard_MouseMove measures each move from this
        /// point and these starting positions rather than step by step, so rounding does not build
        /// up over a long drag.
        /// </summary>
        private System.Windows.Point MouseActionPoint { get; set; }
        private double MouseActionXAxisPosition { get; set; }
        private double MouseActionYAxisPosition { get; set; }
        #endregion

        #region シリーズ描画
        /// <summary>
        /// Only a visible series is put on the boards, but the change handlers are hooked for every
        /// series so that a later Visibled change can add or remove it through
        /// SeriesData_PropertyChanged.
        /// </summary>
        public void AddItem(SeriesData data)
        {
            // シリーズグラフ
            if (data.Series.Visibled == true)
            {
                ChartBoard.Children.Add(data.SeriesGraph);
                LabelBoard.Children.Add(data.SeriesLabel);

                SetPosition(data.SeriesLabel, data.Series.ScaleMaxGrid);
                SetPosition(data.SeriesGraph, data.Series.ScaleMaxGrid);
                SetSize(data.SeriesGraph);
            }

            // 変更イベントの追加
            data.PropertyChanged += SeriesData_PropertyChanged;
            data.CollectionChanged += SeriesValue_CollectionChanged;
        }

        /// <summary>
        /// Mirrors AddItem: elements are taken off the boards only when visible, since only then
        /// were they added, and the handlers are always detached.
        /// </summary>
        public void RemoveItem(SeriesData data)
        {
            // シリーズグラフ
            if (data.Series.Visibled == true)
            {
                ChartBoard.Children.Remove(data.SeriesGraph);
                LabelBoard.Children.Remove(data.SeriesLabel);
            }

            // 変更通知の削除
            data.PropertyChanged -= SeriesData_PropertyChanged;
            data.CollectionChanged -= SeriesValue_CollectionChanged;
        }

        /// <summary>
        /// Empties both boards without detaching any SeriesData handlers; RemoveItem is the path
        /// that detaches them.
        /// </summary>
        public void ClearItem()
        {
            ChartBoard.Children.Clear();
            LabelBoard.Children.Clear();
        }

        #endregion

        #region プロパティの項目別の処理
        /// <summary>
        /// Both colour properties only require the grid to be rebuilt; other view property names
        /// are ignored here.
        /// </summary>
        protected override void OnChartViewPropertyChanged(string name)
        {
            switch (name)
            {
                case "GridLineColor":
                case "ChartPanelColor":
                    DrawGrid();
                    break;
            }
        }

        /// <summary>
        /// The view count and top position move grid lines and cursor pixels; a change to the
        /// per-grid data count or sampling table changes only how data numbers map to pixels, so
        /// only the cursors are re-raised.
        /// </summary>
        protected override void OnXAxisPropertyChanged(string name)
        {
            switch (name)
            {
                case "XAxisViewGridCount":
                    DrawGrid();
                    DrawCursor();
                    break;
                case "XAxisViewTopPosition":
                    DrawGrid();
                    DrawCursor();
                    SetPositions();
                    break;
                case "XAxisGridDataCount":
                case "SamplingTable":
                    DrawCursor();
                    break;
            }
        }

        /// <summary>
        /// Vertical grid count changes cell height, so series positions and sizes must be
        /// recomputed; a vertical scroll shifts grid lines and series tops but leaves cursor X
        /// positions unchanged.
        /// </summary>
        protected override void OnYAxisPropertyChanged(string name)
        {
            switch (name)
            {
                case "YAxisViewGridCount":
                    DrawGrid();
                    DrawCursor();
                    SetPositions();
                    break;
                case "YAxisViewTopPosition":
                    DrawGrid();
                    SetPositions();
                    break;
            }
        }

        /// <summary>
        /// Each cursor data change re-raises only its own pixel property, so just that cursor's
        /// bound elements refresh.
        /// </summary>
        protected override void OnCursorsPropertyChanged(string name)
        {
            switch (name)
            {
                case "CursorDataA":
                    NotifyPropertyChanged("CursorPositionA");
                    break;
                case "CursorDataB":
                    NotifyPropertyChanged("CursorPositionB");
                    break;
                case "CursorDataT":
                    NotifyPropertyChanged("CursorPositionT");
                    break;
            }
        }
        #endregion

        #region イベント発行
        /// <summary>
        /// With no subscribers FunctionRequest is null and the request is dropped silently.
        /// </summary>
        protected virtual void NotifyFunctionRequest(RequestCommands command)
        {
            if (FunctionRequest != null)
            {
                FunctionRequest(this, new FunctionRequestEventArgs(command));
            }
        }
        #endregion

        #region Gridの描画
        /// <summary>
        /// Gridの描画を行う
        /// </summary>
        private void DrawGrid()
        {
            // Before the first layout pass ActualWidth and ActualHeight are zero; the grid is
            // drawn later when GridBoard_SizeChanged fires.
            if (BaseBoard.ActualWidth <= 0d || BaseBoard.ActualHeight <= 0d)
            {
                return;
            }

            // The grid is rebuilt from scratch on every call, so stale lines from an old size or
            // position never remain.
            GridBoard.Children.Clear();

            // 縦罫線(X軸)
            var stepX = BaseBoard.ActualWidth / ChartData.XAxis.XAxisViewGridCount;
            // Shifts the first vertical line so lines sit on whole grid positions while scrolling:
            // with top position 2.25 the fraction is 0.25, countX becomes 0.75, and at stepX 80
            // the first line is drawn at 60 px.
            var countX = (ChartData.XAxis.XAxisViewTopPosition % 1) != 0 ? 1 - (ChartData.XAxis.XAxisViewTopPosition % 1) : 0;
            var beginX = countX * stepX;
            // The inclusive bound draws a line at the right edge when one lands exactly on it.
            for (var x = beginX; x <= BaseBoard.ActualWidth; x += stepX)
            {
                Line line = new Line();
                line.DataContext = this.ChartData;
                line.SetBinding(Shape.StrokeProperty, new Binding("ChartView.GridLineColor") { Converter = this.Resources["BrushConverter"] as ColorToBrushConverter });
                line.SnapsToDevicePixels = true;
                line.StrokeThickness = 0.2d;
                line.X1 = x;
                line.X2 = x;
                line.Y1 = 0;
                line.Y2 = BaseBoard.ActualHeight;
                GridBoard.Children.Add(line);
            }

            // 横罫線(Y軸)
            var stepY = BaseBoard.ActualHeight / ChartData.YAxis.YAxisViewGridCount;
            // Same alignment as the vertical lines, applied to the Y view position.
            var countY = (ChartData.YAxis.YAxisViewTopPosition % 1) != 0 ? 1 - (ChartData.YAxis.YAxisViewTopPosition % 1) : 0;
            var beginY = countY * stepY;
            for (var y = beginY; y <= BaseBoard.ActualHeight; y += stepY)
            {
                Line line = new Line();
                line.DataContext = this.ChartData;
                line.SetBinding(Shape.StrokeProperty, new Binding("ChartView.GridLineColor") { Converter = this.Resources["BrushConverter"] as ColorToBrushConverter });
                line.SnapsToDevicePixels = true;
                line.StrokeThickness = 0.2d;
                line.X1 = 0;
                line.X2 = BaseBoard.ActualWidth;
                // Y offsets are measured from the bottom, so the height is subtracted to get
                // canvas coordinates, whose Y grows downward.
                line.Y1 = BaseBoard.ActualHeight - y;
                line.Y2 = BaseBoard.ActualHeight - y;
                GridBoard.Children.Add(line);
            }
        }
        #endregion

        #region マーカーの描画
        private void DrawCursor()
        {
            // Skipped before layout because DataNumberToPoint scales by BaseBoard.ActualWidth and
            // would give zero pixels.
            if (BaseBoard.ActualWidth <= 0 || BaseBoard.ActualHeight <= 0)
            {
                return;
            }

            NotifyPropertyChanged("CursorPositionA");
            NotifyPropertyChanged("CursorPositionB");
            NotifyPropertyChanged("CursorPositionT");
        }
        #endregion

        #region Positionの再設定
        /// <summary>
        /// Both boards are walked with a typed foreach, so every child must be a ChartSeriesLabel
        /// or ChartSeriesGraph respectively or the cast throws.
        /// </summary>
        private void SetPositions()
        {
            if (BaseBoard.ActualWidth <= 0d || BaseBoard.ActualHeight <= 0)
            {
                return;
            }

            foreach (ChartSeriesLabel item in LabelBoard.Children)
            {
                SetPosition(item, item.Series.ScaleMaxGrid);
            }

            foreach (ChartSeriesGraph graph in ChartBoard.Children)
            {
                SetPosition(graph, graph.Series.ScaleMaxGrid);
                SetSize(graph);
            }
        }

        private void SetPosition(UIElement item, int grid)
        {
            // Places the element's top at the upper edge of grid row "grid", counting rows upward
            // from the view's top position: with height 400, GridHeight 50, grid 3 and top
            // position 0 the result is 400 - 4*50 = 200.
            var top = this.BaseBoard.ActualHeight - ((grid - ChartData.YAxis.YAxisViewTopPosition + 1) * GridHeight);
            Canvas.SetTop(item, top);
        }
        /// <summary>
        /// Height covers the rows from ScaleMinGrid to ScaleMaxGrid inclusive, e.g. min 0 and max 3
        /// give 4 rows, 200 px at 50 px per row, so it fills down from the top SetPosition gives
        /// it.
        /// </summary>
        private void SetSize(ChartSeriesGraph graph)
        {
            graph.Width = ChartBoard.ActualWidth;
            graph.Height = ((graph.Series.ScaleMaxGrid - graph.Series.ScaleMinGrid) + 1) * GridHeight;
        }
        #endregion

        #region 単位の変換
        /// <summary>
        /// Converts a horizontal pixel into a data number by finding the sampling-table slot under
        /// it and returning that entry's Index.
        /// </summary>
        private int PointToDataNumber(double point)
        {
            var table = ChartData.XAxis.SamplingTable;
            // The view spans XAxisViewGridCount*XAxisGridDataCount table slots and starts
            // XAxisViewTopPosition*XAxisGridDataCount slots in; with 10 cells of 100 slots and top
            // 2, that is 1000 slots starting at slot 200.
            var viewWidth = ChartData.XAxis.XAxisViewGridCount * ChartData.XAxis.XAxisGridDataCount;
            var viewPosition = ChartData.XAxis.XAxisViewTopPosition * ChartData.XAxis.XAxisGridDataCount;

            // Continuing the example, at width 800 the point 400 maps to 1000*400/800 + 200 = slot
            // 700.
            var pos = (int)Math.Round((viewWidth * point / BaseBoard.ActualWidth) + viewPosition);
            int data = 0;
            // Pixels left of the data or an empty table give data number 0; slots past the end
            // give the last entry's Index, so the result always refers to an existing sample.
            if (pos < 0 || table.Count == 0)
            {
                data = 0;
            }
            else if (pos < table.Count)
            {
                data = table[pos].Index;
            }
            else
            {
                data = table[table.Count - 1].Index;
            }
            return data;
        }


        /// <summary>
        /// Inverse of PointToDataNumber: finds where a data number falls among the table's sampled
        /// Index values, interpolates a fractional slot, then scales that slot into pixels for the
        /// current view.
        /// </summary>
        private double DataNumberToPoint(int number)
        {
            // Numbers beyond the data are clamped to the last data number before searching.
            var data = Math.Min(number, ChartData.XAxis.XAxisDataCount - 1);
            // Takes the first slot whose Index is at or past the number, so a number between two
            // samples resolves to the later one and is interpolated back below.
            var index = ChartData.XAxis.SamplingTable.FindIndex(d => d.Index >= data);
            if (index == -1)
            {
                // 直近に無い場合は、最終データにする。
                index = ChartData.XAxis.SamplingTable.Count - 1;
            }

            // 実際の値を取得する
            double table = 0;
            double interval = 0;
            if (index > 0)
            {
                // With entries [4]=40 and [5]=50 and data 47, index is 5, interval 10 and offset
                // 3, giving fractional slot 5 - 0.3 = 4.7. For index 0 the slot stays 0.
                interval = ChartData.XAxis.SamplingTable[index].Index - ChartData.XAxis.SamplingTable[index - 1].Index;
                var offset = ChartData.XAxis.SamplingTable[index].Index - data;
                table = index - (offset / interval);
            }

            // ViewPosition内のPointで割る
            double point = 0;
            if (index != -1)
            {
                var viewWidth = ChartData.XAxis.XAxisViewGridCount * ChartData.XAxis.XAxisGridDataCount;
                var viewPosition = ChartData.XAxis.XAxisViewTopPosition * ChartData.XAxis.XAxisGridDataCount;
                // Applies the view scaling of PointToDataNumber in reverse; with view start 200 of
                // 1000 slots and width 800, slot 700 maps back to 400 px. An empty table leaves
                // index at -1 and the result at 0.
                point = BaseBoard.ActualWidth * ((table - viewPosition) / viewWidth);
            }

            return point;
        }
        #endregion

        #region イベント処理
        /// <summary>
        /// GridBoardのサイズ変更と共に、グリッドを再描画する
        /// </summary>
        private void GridBoard_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Gridの再描画
            DrawGrid();

            // カーソルの再描画
            DrawCursor();

            // 各項目のサイズ再計算
            SetPositions();
        }

        /// <summary>
        /// Records where the drag began and the current view positions, then captures the mouse so
        /// the drag holds until the button is released.
        /// </summary>
        private void ChartBoard_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MouseActionPoint = e.GetPosition(ChartBoard);
            MouseActionXAxisPosition = ChartData.XAxis.XAxisViewTopPosition;
            MouseActionYAxisPosition = ChartData.YAxis.YAxisViewTopPosition;
            
            BaseBoard.CaptureMouse();
        }

        private void ChartBoard_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (BaseBoard.IsMouseCaptured == true)
            {
                BaseBoard.ReleaseMouseCapture();
            }
        }

        /// <summary>
        /// Moving right pulls the X view earlier, since the content follows the pointer; moving
        /// down raises the Y top position because screen Y grows downward.
        /// </summary>
        private void ChartBoard_MouseMove(object sender, MouseEventArgs e)
        {
            if (BaseBoard.IsMouseCaptured == true)
            {
                var diffX = e.GetPosition(ChartBoard).X - MouseActionPoint.X;
                var diffY = e.GetPosition(ChartBoard).Y - MouseActionPoint.Y;

                ChartData.XAxis.XAxisViewTopPosition = MouseActionXAxisPosition - (diffX / GridWidth);
                ChartData.YAxis.YAxisViewTopPosition = MouseActionYAxisPosition + (diffY / GridHeight);
            }
        }

        /// <summary>
        /// The wheel delta is scaled by WHEEL_SPAN; other modifier combinations leave the event
        /// unhandled so it can route on.
        /// </summary>
        private void ChartBoard_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            switch (this.GetModifierKey())
            {
                case ModifierKey.Contorol:
                    // Rolling away gives a positive delta and lowers both cell counts, so fewer
                    // and larger cells are shown; DrawGrid and SetPositions then follow through
                    // the axis property handlers.
                    ChartData.XAxis.XAxisViewGridCount -= e.Delta / WHEEL_SPAN;
                    ChartData.YAxis.YAxisViewGridCount -= e.Delta / WHEEL_SPAN;
                    e.Handled = true;
                    break;
                case ModifierKey.Nothing:
                    ChartData.YAxis.YAxisViewTopPosition += e.Delta / WHEEL_SPAN;
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Marking the event handled keeps ChartBoard's left-button handler from starting a view
        /// drag while a cursor is grabbed.
        /// </summary>
        private void CursorA_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ChartData.Cursors.CursorSelectedA = true;
            CursorA.CaptureMouse();
            e.Handled = true;
        }

        /// <summary>
        /// Right-click only clears the selection; capture and position are unchanged.
        /// </summary>
        private void CursorA_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            ChartData.Cursors.CursorSelectedA = false;
        }

        /// <summary>
        /// Stops any edge scrolling before releasing capture so no tick moves the cursor after the
        /// drag ends.
        /// </summary>
        private void CursorA_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (CursorA.IsMouseCaptured == true)
            {
                if (this.scrollTimer.IsEnabled == true)
                {
                    this.scrollTimer.Stop();
                }
                CursorA.ReleaseMouseCapture();
                e.Handled = true;
            }
        }

        private void CursorA_MouseMove(object sender, MouseEventArgs e)
        {
            if (CursorA.IsMouseCaptured == true)
            {
                // The cursor follows the pointer on every move; PointToDataNumber clamps positions
                // off either side to the first or last sample.
                ChartData.Cursors.CursorDataA = PointToDataNumber(e.GetPosition(GridBoard).X);

                // Back inside the grid, edge scrolling ends; outside it, the view is moved once to
                // put the cursor at that edge and the timer then keeps scrolling. The IsEnabled
                // check stops each further move from restarting it.
                if (0 <= e.GetPosition(GridBoard).X && e.GetPosition(GridBoard).X <= GridBoard.ActualWidth)
                {
                    if (this.scrollTimer.IsEnabled == true)
                    {
                        this.scrollTimer.Stop();
                    }
                }
                else if (!this.scrollTimer.IsEnabled)
                {
                    if (e.GetPosition(GridBoard).X < 0)
                    {
                        ChartData.SetViewPosition(TimeChartData.ViewTargets.CursorA, TimeChartData.ViewPositions.Left);
                    }
                    else
                    {
                        ChartData.SetViewPosition(TimeChartData.ViewTargets.CursorA, TimeChartData.ViewPositions.Right);
                    }
                    this.scrollTimer.Start();
                }
            }
        }

        private void CursorB_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ChartData.Cursors.CursorSelectedB = true;
            CursorB.CaptureMouse();
            e.Handled = true;
        }

        private void CursorB_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            ChartData.Cursors.CursorSelectedB = false;
        }

        private void CursorB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (CursorB.IsMouseCaptured == true)
            {
                if (this.scrollTimer.IsEnabled == true)
                {
                    this.scrollTimer.Stop();
                }
                CursorB.ReleaseMouseCapture();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Same flow as cursor A, except cursor B's data is updated only while the pointer is
        /// inside the grid; outside it, ScrollTimer_Tick alone moves it.
        /// </summary>
        private void CursorB_MouseMove(object sender, MouseEventArgs e)
        {
            if (CursorB.IsMouseCaptured == true)
            {
                if (0 <= e.GetPosition(GridBoard).X && e.GetPosition(GridBoard).X <= GridBoard.ActualWidth)
                {
                    if (this.scrollTimer.IsEnabled == true)
                    {
                        this.scrollTimer.Stop();
                    }
                    ChartData.Cursors.CursorDataB = PointToDataNumber(e.GetPosition(GridBoard).X);
                }
                else if (!this.scrollTimer.IsEnabled)
                {
                    if (e.GetPosition(GridBoard).X < 0)
                    {
                        ChartData.SetViewPosition(TimeChartData.ViewTargets.CursorB, TimeChartData.ViewPositions.Left);
                    }
                    else
                    {
                        ChartData.SetViewPosition(TimeChartData.ViewTargets.CursorB, TimeChartData.ViewPositions.Right);
                    }
                    this.scrollTimer.Start();
                }
            }
        }

        /// <summary>
        /// Each tick scrolls the view one grid cell toward the side the pointer is on and pins any
        /// captured cursor to the data at that edge of the view.
        /// </summary>
        private void ScrollTimer_Tick(object sender, EventArgs e)
        {
            // Reads the live pointer position rather than the last move event, so scrolling
            // continues while the mouse is held still outside the grid.
            var p = Mouse.GetPosition(BaseBoard);

            // Past the right edge the view start advances one cell and captured cursors take the
            // data at the rightmost pixel.
            if (p.X > BaseBoard.ActualWidth)
            {
                ChartData.XAxis.XAxisViewTopPosition += 1;
                if (CursorA.IsMouseCaptured == true)
                {
                    ChartData.Cursors.CursorDataA = PointToDataNumber(BaseBoard.ActualWidth);
                }
                if (CursorB.IsMouseCaptured == true)
                {
                    ChartData.Cursors.CursorDataB = PointToDataNumber(BaseBoard.ActualWidth);
                }
            }
            // Left of the grid the view end moves back one cell and captured cursors take the data
            // at pixel 0.
            if (p.X < 0)
            {
                ChartData.XAxis.XAxisViewEndPosition -= 1;
                if (CursorA.IsMouseCaptured == true)
                {
                    ChartData.Cursors.CursorDataA = PointToDataNumber(0);
                }
                if (CursorB.IsMouseCaptured == true)
                {
                    ChartData.Cursors.CursorDataB = PointToDataNumber(0);
                }
            }
        }

        /// <summary>
        /// Scale changes re-place and resize the series; a Visibled change adds or removes its
        /// graph and label, matching what AddItem and RemoveItem do.
        /// </summary>
        private void SeriesData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var data = (SeriesData)sender;
            switch (e.PropertyName)
            {
                case "ScaleMinGrid":
                case "ScaleMaxGrid":
                    this.SetPosition(data.SeriesLabel, data.Series.ScaleMaxGrid);
                    this.SetPosition(data.SeriesGraph, data.Series.ScaleMaxGrid);
                    this.SetSize(data.SeriesGraph);
                    break;
                case "Visibled":
                    if (data.Series.Visibled == true)
                    {
                        ChartBoard.Children.Add(data.SeriesGraph);
                        LabelBoard.Children.Add(data.SeriesLabel);
                        this.SetPosition(data.SeriesLabel, data.Series.ScaleMaxGrid);
                        this.SetPosition(data.SeriesGraph, data.Series.ScaleMaxGrid);
                        this.SetSize(data.SeriesGraph);
                    }
                    else
                    {
                        ChartBoard.Children.Remove(data.SeriesGraph);
                        LabelBoard.Children.Remove(data.SeriesLabel);
                    }
                    break;
            }
        }

        /// <summary>
        /// Any change to a series' values re-applies its position and size.
        /// </summary>
        private void SeriesValue_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            var data = (SeriesData)sender;
            this.SetPosition(data.SeriesGraph, data.Series.ScaleMaxGrid);
            this.SetSize(data.SeriesGraph);
        }

        /// <summary>
        /// Horizontal point where the context menu was opened, kept so the move-cursor items can
        /// place a cursor there.
        /// </summary>
        private double ContextPosition { get; set; }
        private void ChartViewGrid_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            this.ContextPosition = e.CursorLeft;
        }
        /// <summary>
        /// This handler and the other zoom and range items only raise a FunctionRequest with the
        /// matching command.
        /// </summary>
        private void XAxisExpand_Click(object sender, RoutedEventArgs e)
        {
            this.NotifyFunctionRequest(RequestCommands.GridZoomWide);
        }
        private void XAxisReduce_Click(object sender, RoutedEventArgs e)
        {
            this.NotifyFunctionRequest(RequestCommands.GridZoomNarrow);
        }

        private void YAxisExpand_Click(object sender, RoutedEventArgs e)
        {
            this.NotifyFunctionRequest(RequestCommands.GridZoomTall);
        }

        private void YAxisReduce_Click(object sender, RoutedEventArgs e)
        {
            this.NotifyFunctionRequest(RequestCommands.GridZoomShort);
        }
        private void WholeExpand_Click(object sender, RoutedEventArgs e)
        {
            this.NotifyFunctionRequest(RequestCommands.GridZoomIn);
        }

        private void WholeReduce_Click(object sender, RoutedEventArgs e)
        {
            this.NotifyFunctionRequest(RequestCommands.GridZoomOut);
        }

        private void ScaleExpand_Click(object sender, RoutedEventArgs e)
        {
            this.NotifyFunctionRequest(RequestCommands.RangeZoomIn);
        }

        private void ScaleReduce_Click(object sender, RoutedEventArgs e)
        {
            this.NotifyFunctionRequest(RequestCommands.RangeZoomOut);
        }

        private void ScaleRaise_Click(object sender, RoutedEventArgs e)
        {
            this.NotifyFunctionRequest(RequestCommands.RangeMoveUp);
        }

        private void ScaleLower_Click(object sender, RoutedEventArgs e)
        {
            this.NotifyFunctionRequest(RequestCommands.RangeMoveDown);
        }

        /// <summary>
        /// The navigation items move the view directly through ChartData.SetViewPosition instead of
        /// raising a request.
        /// </summary>
        private void MoveToCursorA_Click(object sender, RoutedEventArgs e)
        {
            this.ChartData.SetViewPosition(TimeChartData.ViewTargets.CursorA);
        }

        private void MoveToCursorB_Click(object sender, RoutedEventArgs e)
        {
            this.ChartData.SetViewPosition(TimeChartData.ViewTargets.CursorB);
        }

        private void MoveToCursorT_Click(object sender, RoutedEventArgs e)
        {
            this.ChartData.SetViewPosition(TimeChartData.ViewTargets.CursorT);
        }

        private void MoveToTop_Click(object sender, RoutedEventArgs e)
        {
            this.ChartData.SetViewPosition(TimeChartData.ViewTargets.Top);
        }

        private void MoveToEnd_Click(object sender, RoutedEventArgs e)
        {
            this.ChartData.SetViewPosition(TimeChartData.ViewTargets.End);
        }

        /// <summary>
        /// Converts the stored menu point to a data number, then selects the cursor as a
        /// left-button drag would.
        /// </summary>
        private void MoveCursorA_Click(object sender, RoutedEventArgs e)
        {
            this.ChartData.Cursors.CursorDataA = this.PointToDataNumber(this.ContextPosition);
            this.ChartData.Cursors.CursorSelectedA = true;
        }

        private void MoveCursorB_Click(object sender, RoutedEventArgs e)
        {
            this.ChartData.Cursors.CursorDataB = this.PointToDataNumber(this.ContextPosition);
            this.ChartData.Cursors.CursorSelectedB = true;
        }


        #endregion
    }
}
