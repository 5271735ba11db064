/*
 * Hosts a chart whose data lives in the "ChartData" resource, and keeps the Y-axis scale, the
 * chart board and a message board in step with it. The constructor fills the key table, loads the
 * XAML and subscribes to ChartData and ChartBoard, so later changes flow through the private
 * handlers into protected virtual Notify methods and out to the host through the public events.
 * Series added, removed or reset in ChartData are mirrored into YAxisScale and ChartBoard. Each
 * key press on ChartViewBoard is looked up with the current Ctrl and Shift state: a mapped command
 * goes to the host as a FunctionRequest, a Nothing entry is handled here by changing ChartData's
 * cursors or view positions, and an unmapped key is ignored.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using TimeChartComponent.Controls;

namespace TimeChartComponent
{
    /// <summary>
    /// TimeChartView
    /// </summary>
    public partial class TimeChartView : UserControl
    {
        /// <summary>
        /// Maps a key plus Ctrl and Shift state to a command; a Nothing entry means the view acts
        /// on the key itself rather than asking the host. The KeyDown handler finds entries with
        /// CommandKey's == operator and then reads them with the dictionary indexer, so both kinds
        /// of equality must agree, or the indexer throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<CommandKey, RequestCommands> COMMAND_KEYS;

        /// <summary>
        /// These five events re-raise ChartData's change events with the same property object and
        /// arguments, so the host does not have to subscribe to ChartData directly.
        /// </summary>
        public event ChartPropertyChangedEventHandler ChartPropertyChanged;
        public event XAxisPropertyChangedEventHandler XAxisPropertyChanged;
        public event YAxisPropertyChangedEventHandler YAxisPropertyChanged;
        public event CursorPropertyChangedEventHandler CursorPropertyChanged;
        public event SeriesPropertyChangedEventHandler SeriesPropertyChanged;
        /// <summary>
        /// Raised when a series' scale is double-clicked, and carries that series' index and name.
        /// </summary>
        public event SeriesPropertyChangeRequestEventHandler SeriesPropertyChangeRequest;
        /// <summary>
        /// Raised for keys that WPF reports as Key.System, such as keys pressed with Alt, and
        /// carries the real key taken from SystemKey.
        /// </summary>
        public event SystemKeyPressedEventHandler SystemKeyPressed;
        /// <summary>
        /// Raised both for commands chosen on the chart board and for mapped keyboard shortcuts.
        /// </summary>
        public event FunctionRequestEventHandler FunctionRequest;

        public TimeChartView()
        {
            // The collection initializer calls Add, so listing the same key and modifier
            // combination twice throws ArgumentException when the view is built.
            COMMAND_KEYS = new Dictionary<CommandKey, RequestCommands>
            {
                // Ctrl
                { new CommandKey(Key.Up, true, false), RequestCommands.GridZoomTall },
                { new CommandKey(Key.Down, true, false), RequestCommands.GridZoomShort },
                { new CommandKey(Key.Left, true, false), RequestCommands.GridZoomNarrow },
                { new CommandKey(Key.Right, true, false), RequestCommands.GridZoomWide },
                { new CommandKey(Key.Add, true, false), RequestCommands.GridZoomIn },
                { new CommandKey(Key.Subtract, true, false), RequestCommands.GridZoomOut },
                { new CommandKey(Key.A, true, false), RequestCommands.Nothing },
                { new CommandKey(Key.B, true, false), RequestCommands.Nothing },
                { new CommandKey(Key.T, true, false), RequestCommands.Nothing },
                { new CommandKey(Key.F, true, false), RequestCommands.Find },
                { new CommandKey(Key.J, true, false), RequestCommands.Jump },
                { new CommandKey(Key.O, true, false), RequestCommands.Open },
                { new CommandKey(Key.S, true, false), RequestCommands.Save },
                // Shift
                { new CommandKey(Key.Up, false, true), RequestCommands.RangeZoomIn },
                { new CommandKey(Key.Down, false, true), RequestCommands.RangeZoomOut },
                { new CommandKey(Key.Left, false, true), RequestCommands.DataPerGridIncrease },
                { new CommandKey(Key.Right, false, true), RequestCommands.DataPerGridDecrease },
                { new CommandKey(Key.A, false, true), RequestCommands.Nothing },
                { new CommandKey(Key.B, false, true), RequestCommands.Nothing },
                { new CommandKey(Key.C, false, true), RequestCommands.Nothing },
                { new CommandKey(Key.F3, false, true), RequestCommands.FindPrev },
                // Ctrl + Shift
                { new CommandKey(Key.Up, true, true), RequestCommands.RangeMoveUp },
                { new CommandKey(Key.Down, true, true), RequestCommands.RangeMoveDown },
                { new CommandKey(Key.Left, true, true), RequestCommands.TScaleZoomOut },
                { new CommandKey(Key.Right, true, true), RequestCommands.TScaleZoomIn },
                { new CommandKey(Key.A, true, true), RequestCommands.Nothing },
                { new CommandKey(Key.B, true, true), RequestCommands.Nothing },
                { new CommandKey(Key.T, true, true), RequestCommands.Nothing },
                // No modifier
                { new CommandKey(Key.Up, false, false), RequestCommands.Nothing },
                { new CommandKey(Key.Down, false, false), RequestCommands.Nothing },
                { new CommandKey(Key.Left, false, false), RequestCommands.Nothing },
                { new CommandKey(Key.Right, false, false), RequestCommands.Nothing },
                { new CommandKey(Key.F3, false, false), RequestCommands.FindNext },
                { new CommandKey(Key.Home, false, false), RequestCommands.Nothing },
                { new CommandKey(Key.End, false, false), RequestCommands.Nothing },
                { new CommandKey(Key.Prior, false, false), RequestCommands.Nothing },
                { new CommandKey(Key.Next, false, false), RequestCommands.Nothing },
            };
            // ChartData and ChartBoard come from the XAML loaded here, so the subscriptions below
            // have to follow this call.
            InitializeComponent();

            // The view relays ChartData's changes and the board's menu requests to its host.
            ChartData.CollectionChanged += ChartData_CollectionChanged;
            ChartData.ChartPropertyChanged += ChartData_ChartPropertyChanged;
            ChartData.XAxisPropertyChanged += ChartData_XAxisPropertyChanged;
            ChartData.YAxisPropertyChanged += ChartData_YAxisPropertyChanged;
            ChartData.CursorPropertyChanged += ChartData_CursorPropertyChanged;
            ChartData.SeriesPropertyChanged += ChartData_SeriesPropertyChanged;
            ChartBoard.FunctionRequest += ChartBoard_FunctionRequest;
        }

        public TimeChartData ChartData
        {
            // Looks the resource up on every read instead of caching it, so it returns the same
            // object that the XAML bindings use.
            get { return (TimeChartData)Resources["ChartData"]; }
        }

        public bool IsChartMessage
        {
            get { return MessageBoard.MessageEnabled; }
        }

        private bool IsPressControl
        {
            get
            {
                // Reads the live keyboard state when it is called, not the state carried by the
                // event; either Ctrl key counts. KeyStates is a flags value, so it is masked to
                // ignore Toggled.
                return (Keyboard.GetKeyStates(Key.LeftCtrl) & KeyStates.Down) == KeyStates.Down
                    || (Keyboard.GetKeyStates(Key.RightCtrl) & KeyStates.Down) == KeyStates.Down;
            }
        }

        private bool IsPressShift
        {
            get
            {
                // Works the same way as IsPressControl, for the left and right Shift keys.
                return (Keyboard.GetKeyStates(Key.LeftShift) & KeyStates.Down) == KeyStates.Down
                    || (Keyboard.GetKeyStates(Key.RightShift) & KeyStates.Down) == KeyStates.Down;
            }
        }

        public ChartViewGrid GetChartViewGrid()
        {
            // Gives the host the named board element, typed as ChartViewGrid.
            return ChartBoard;
        }

        /// <summary>
        /// Shows the given text on the message board; the overload without an argument clears it.
        /// </summary>
        public void ChartMessage(string content)
        {
            MessageBoard.SetMessage(content);
        }

        public void ChartMessage()
        {
            MessageBoard.ClearMessage();
        }

        /// <summary>
        /// Each Notify method does nothing when there are no subscribers, and the virtual methods
        /// let a subclass intercept an event before it is raised. In these property events the
        /// sender argument is the property object, not the view.
        /// </summary>
        protected virtual void NotifyChartPropertyChanged(ChartDataProperty property, ChartPropertyChangedEventArgs e)
        {
            if (ChartPropertyChanged != null)
            {
                ChartPropertyChanged(property, e);
            }
        }

        protected virtual void NotifyXAxisPropertyChanged(XAxisDataProperty property, XAxisPropertyChangedEventArgs e)
        {
            if (XAxisPropertyChanged != null)
            {
                XAxisPropertyChanged(property, e);
            }
        }

        protected virtual void NotifyYAxisPropertyChanged(YAxisDataProperty property, YAxisPropertyChangedEventArgs e)
        {
            if (YAxisPropertyChanged != null)
            {
                YAxisPropertyChanged(property, e);
            }
        }

        protected virtual void NotifyCursorPropertyChanged(CursorDataProperty property, CursorPropertyChangedEventArgs e)
        {
            if (CursorPropertyChanged != null)
            {
                CursorPropertyChanged(property, e);
            }
        }

        protected virtual void NotifySeriesPropertyChanged(SeriesDataProperty property, SeriesPropertyChangedEventArgs e)
        {
            if (SeriesPropertyChanged != null)
            {
                SeriesPropertyChanged(property, e);
            }
        }

        /// <summary>
        /// Builds the request arguments from the series index and name, and sends the property
        /// object as the sender.
        /// </summary>
        protected virtual void NotifySeriesPropertyChangeRequest(SeriesDataProperty property, int index, string name)
        {
            if (SeriesPropertyChangeRequest != null)
            {
                SeriesPropertyChangeRequest(property, new SeriesPropertyChangeRequestEventArgs(index, name));
            }
        }

        /// <summary>
        /// Unlike the property events, this event and FunctionRequest use the view itself as the
        /// sender.
        /// </summary>
        protected virtual void NotifySystemKeyPressed(Key key)
        {
            if (SystemKeyPressed != null)
            {
                SystemKeyPressed(this, new SystemKeyPressedEventArgs(key));
            }
        }

        protected virtual void NotifyFunctionRequest(RequestCommands command)
        {
            if (FunctionRequest != null)
            {
                FunctionRequest(this, new FunctionRequestEventArgs(command));
            }
        }

        private void ChartData_ChartPropertyChanged(ChartDataProperty property, ChartPropertyChangedEventArgs e)
        {
            NotifyChartPropertyChanged(property, e);
        }

        private void ChartData_XAxisPropertyChanged(XAxisDataProperty property, XAxisPropertyChangedEventArgs e)
        {
            NotifyXAxisPropertyChanged(property, e);
        }

        private void ChartData_YAxisPropertyChanged(YAxisDataProperty property, YAxisPropertyChangedEventArgs e)
        {
            NotifyYAxisPropertyChanged(property, e);
        }

        private void ChartData_CursorPropertyChanged(CursorDataProperty property, CursorPropertyChangedEventArgs e)
        {
            NotifyCursorPropertyChanged(property, e);
        }

        private void ChartData_SeriesPropertyChanged(SeriesDataProperty property, SeriesPropertyChangedEventArgs e)
        {
            NotifySeriesPropertyChanged(property, e);
        }

        /// <summary>
        /// Keeps the item lists of YAxisScale and ChartBoard matching ChartData's series. Add and
        /// Remove update only the series listed in the event, while Reset clears both lists and
        /// rebuilds them from ChartData.Series in order. Other actions, such as Replace and Move,
        /// fall outside the switch and change nothing here.
        /// </summary>
        private void ChartData_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // NewItems can be null, so it is checked before the loop.
                    if (e.NewItems != null)
                    {
                        foreach (SeriesData series in e.NewItems)
                        {
                            // Points the series' graph at this view's data before the series is
                            // placed on the board.
                            series.SeriesGraph.ChartData = ChartData;
                            // Subscribes so that a double-click on this series' scale becomes a
                            // SeriesPropertyChangeRequest.
                            series.SeriesScale.ScaleDoubleClicked += SeriesScale_ScaleDoubleClicked;
                            YAxisScale.AddItem(series);
                            ChartBoard.AddItem(series);
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    if (e.OldItems != null)
                    {
                        foreach (SeriesData series in e.OldItems)
                        {
                            // Unsubscribes first, so the scale of a removed series no longer calls
                            // back into this view.
                            series.SeriesScale.ScaleDoubleClicked -= SeriesScale_ScaleDoubleClicked;
                            YAxisScale.RemoveItem(series);
                            ChartBoard.RemoveItem(series);
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    YAxisScale.ClearItem();
                    ChartBoard.ClearItem();
                    foreach (SeriesData series in ChartData.Series)
                    {
                        YAxisScale.AddItem(series);
                        ChartBoard.AddItem(series);
                    }
                    break;
            }
        }

        private void ChartBoard_FunctionRequest(object sender, FunctionRequestEventArgs e)
        {
            NotifyFunctionRequest(e.Command);
        }

        private void SeriesScale_ScaleDoubleClicked(SeriesDataProperty property, EventArgs e)
        {
            // The double-clicked property object supplies both the index and the name sent in the
            // request.
            NotifySeriesPropertyChangeRequest(property, property.Index, property.SeriesName);
        }

        private void ChartViewBoard_PreviewMouseButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Gives the board keyboard focus on any mouse press, so the key presses that follow
            // reach ChartViewBoard_KeyDown.
            ChartViewBoard.Focus();
        }

        private void ChartViewBoard_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Escape is marked handled during the tunnelling preview, so the KeyDown handler here,
            // and ordinary KeyDown handlers on elements higher up, never receive it.
            if (e.Key == Key.Escape)
            {
                e.Handled = true;
            }
        }

        private void ChartViewBoard_KeyDown(object sender, KeyEventArgs e)
        {
            // Alt combinations arrive as Key.System with the pressed key in SystemKey; they skip
            // the table and go straight to the host.
            if (e.Key == Key.System)
            {
                NotifySystemKeyPressed(e.SystemKey);
                return;
            }

            // Example: Ctrl+Up gives CommandKey(Up, true, false), which maps to GridZoomTall and
            // is sent as a FunctionRequest. Shift+F3 maps to FindPrev.
            CommandKey command = new CommandKey(e.Key, IsPressControl, IsPressShift);
            // Combinations missing from the table, such as a plain Add key or Ctrl+C, end here
            // with no effect.
            if (COMMAND_KEYS.Where(pair => pair.Key == command).Count() == 0)
            {
                return;
            }

            RequestCommands request = COMMAND_KEYS[command];
            // A Nothing entry falls through to the branches below, which read the modifiers again
            // to pick the local action.
            if (request != RequestCommands.Nothing)
            {
                NotifyFunctionRequest(request);
            }
            else if (IsPressControl && !IsPressShift)
            {
                // Ctrl+A and Ctrl+B scroll the view to that cursor and select it; Ctrl+T only
                // scrolls to cursor T.
                switch (e.Key)
                {
                    case Key.A:
                        ChartData.SetViewPosition(TimeChartData.ViewTargets.CursorA);
                        ChartData.Cursors.CursorSelectedA = true;
                        break;
                    case Key.B:
                        ChartData.SetViewPosition(TimeChartData.ViewTargets.CursorB);
                        ChartData.Cursors.CursorSelectedB = true;
                        break;
                    case Key.T:
                        ChartData.SetViewPosition(TimeChartData.ViewTargets.CursorT);
                        break;
                }
            }
            else if (!IsPressControl && IsPressShift)
            {
                // Shift+A and Shift+B toggle whether a cursor is selected, and Shift+C toggles
                // simultaneous selection.
                switch (e.Key)
                {
                    case Key.A:
                        ChartData.Cursors.CursorSelectedA = !ChartData.Cursors.CursorSelectedA;
                        break;
                    case Key.B:
                        ChartData.Cursors.CursorSelectedB = !ChartData.Cursors.CursorSelectedB;
                        break;
                    case Key.C:
                        ChartData.Cursors.SimultaneousSelection = !ChartData.Cursors.SimultaneousSelection;
                        break;
                }
            }
            else if (IsPressControl && IsPressShift)
            {
                switch (e.Key)
                {
                    case Key.Left:
                        ChartData.XAxis.XAxisGridDataCount -= 1;
                        break;
                    case Key.Right:
                        ChartData.XAxis.XAxisGridDataCount += 1;
                        break;
                    // Ctrl+Shift+A, B or T toggle whether each cursor is shown.
                    case Key.A:
                        ChartData.Cursors.CursorVisibledA = !ChartData.Cursors.CursorVisibledA;
                        break;
                    case Key.B:
                        ChartData.Cursors.CursorVisibledB = !ChartData.Cursors.CursorVisibledB;
                        break;
                    case Key.T:
                        ChartData.Cursors.CursorVisibledT = !ChartData.Cursors.CursorVisibledT;
                        break;
                }
            }
            else if (!IsPressControl && !IsPressShift)
            {
                // With no modifier, Up and Down move the Y view top by one unit. Up adds 1, so a
                // top of 10 becomes 11.
                switch (e.Key)
                {
                    case Key.Up:
                        ChartData.YAxis.YAxisViewTopPosition += 1d;
                        break;
                    case Key.Down:
                        ChartData.YAxis.YAxisViewTopPosition -= 1d;
                        break;
                    case Key.Right:
                        // While cursor A or B is selected, the Right and Left keys move the cursor
                        // by one step instead of scrolling the X view.
                        if (ChartData.Cursors.CursorSelectedA || ChartData.Cursors.CursorSelectedB)
                        {
                            ChartData.MoveCursorPosition(1);
                        }
                        else
                        {
                            ChartData.XAxis.XAxisViewTopPosition += 1d;
                        }
                        break;
                    case Key.Left:
                        if (ChartData.Cursors.CursorSelectedA || ChartData.Cursors.CursorSelectedB)
                        {
                            ChartData.MoveCursorPosition(-1);
                        }
                        else
                        {
                            ChartData.XAxis.XAxisViewTopPosition -= 1d;
                        }
                        break;
                    // Home and End jump the view to the Top and End targets defined by
                    // TimeChartData.
                    case Key.Home:
                        ChartData.SetViewPosition(TimeChartData.ViewTargets.Top);
                        break;
                    case Key.End:
                        ChartData.SetViewPosition(TimeChartData.ViewTargets.End);
                        break;
                    case Key.Prior:
                        // Page Up raises the view end by one page of YAxisViewGridCount; the end
                        // setter moves the top with it, so the view scrolls and keeps its size.
                        // Page Down lowers the view top by the same amount.
                        ChartData.YAxis.YAxisViewEndPosition += ChartData.YAxis.YAxisViewGridCount;
                        break;
                    case Key.Next:
                        ChartData.YAxis.YAxisViewTopPosition -= ChartData.YAxis.YAxisViewGridCount;
                        break;
                }
            }
        }
    }
}
