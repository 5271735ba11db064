/*
 * Serves as a base UserControl for the time chart. It holds a TimeChartData through the ChartData
 * dependency property and forwards change notifications from that data's ChartView, XAxis, YAxis
 * and Cursors objects to overridable hooks, passing only the changed property name. When ChartData
 * is replaced, the handlers move from the old data to the new, so derived controls react only to
 * the current data. It also reads the keyboard's modifier keys into a flag set.
 */
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.ComponentModel;

namespace TimeChartComponent.Controls
{
  public class ChartControl : UserControl, INotifyPropertyChanged
  {
    #region Events
    #region INotifyPropertyChanged
    public event PropertyChangedEventHandler PropertyChanged;
    #endregion
    #endregion

    #region Const Components
    /// <summary>
    /// Mouse wheel events in WPF report a Delta of 120 per notch, so dividing a Delta by this gives
    /// the number of notches turned.
    /// </summary>
    public const int WHEEL_SPAN = 120;
    /// <summary>
    /// The values are bit flags so they can be combined with OR: pressing Ctrl and Shift gives 1 |
    /// 2 = 3, which equals CtrlShift.
    /// </summary>
    public enum ModifierKey { Nothing = 0, Contorol = 1, Shift = 2, Alternate = 4, CtrlShift = Contorol | Shift, CtrlAlt = Contorol | Alternate, ShiftAlt = Shift | Alternate, CtrlShiftAlt = Contorol | Shift | Alternate }
    #endregion

    #region Dependency Property ChartData
    public static readonly DependencyProperty ChartDataProperty = DependencyProperty.Register("ChartData", typeof(TimeChartData), typeof(ChartControl), new PropertyMetadata(null, new PropertyChangedCallback(OnChartDataChanged)));
    public TimeChartData ChartData { get { return (TimeChartData)GetValue(ChartDataProperty); } set { SetValue(ChartDataProperty, value); } }
    #endregion

    #region Binding Base
    protected virtual void NotifyPropertyChanged(string name)
    {
      if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(name));
    }
    #endregion

    #region Modifier Keyboard Input
    /// <summary>
    /// Builds the flag set from the live keyboard state and treats the left and right key of each
    /// pair alike, so holding Ctrl and Alt returns CtrlAlt (5), and holding no modifier returns
    /// Nothing.
    /// </summary>
    protected ModifierKey GetModifierKey()
    {
      var ret = ModifierKey.Nothing;
      // KeyStates may also carry the Toggled bit, so only the Down bit is tested instead of
      // comparing the whole value.
      if ((Keyboard.GetKeyStates(Key.LeftCtrl) & KeyStates.Down) == KeyStates.Down || (Keyboard.GetKeyStates(Key.RightCtrl) & KeyStates.Down) == KeyStates.Down) ret |= ModifierKey.Contorol;
      if ((Keyboard.GetKeyStates(Key.LeftShift) & KeyStates.Down) == KeyStates.Down || (Keyboard.GetKeyStates(Key.RightShift) & KeyStates.Down) == KeyStates.Down) ret |= ModifierKey.Shift;
      if ((Keyboard.GetKeyStates(Key.LeftAlt) & KeyStates.Down) == KeyStates.Down || (Keyboard.GetKeyStates(Key.RightAlt) & KeyStates.Down) == KeyStates.Down) ret |= ModifierKey.Alternate;
      return ret;
    }
    #endregion

    #region ChartData Changed
    /// <summary>
    /// Handlers are removed from the old value before they are added to the new one, so a replaced
    /// TimeChartData no longer drives this control.
    /// </summary>
    protected virtual void OnChartDataChanged(DependencyPropertyChangedEventArgs e)
    {
      // OldValue is null on the first assignment, and NewValue is null when ChartData is cleared;
      // that side is skipped in either case. Removing with a fresh delegate works because
      // delegates compare equal by target and method.
      if (e.OldValue != null)
      {
        ((TimeChartData)e.OldValue).ChartView.PropertyChanged -= new PropertyChangedEventHandler(ChartView_PropertyChanged);
        ((TimeChartData)e.OldValue).XAxis.PropertyChanged -= new PropertyChangedEventHandler(XAxis_PropertyChanged);
        ((TimeChartData)e.OldValue).YAxis.PropertyChanged -= new PropertyChangedEventHandler(YAxis_PropertyChanged);
        ((TimeChartData)e.OldValue).Cursors.PropertyChanged -= new PropertyChangedEventHandler(Cursors_PropertyChanged);
      }
      if (e.NewValue != null)
      {
        ((TimeChartData)e.NewValue).ChartView.PropertyChanged += new PropertyChangedEventHandler(ChartView_PropertyChanged);
        ((TimeChartData)e.NewValue).XAxis.PropertyChanged += new PropertyChangedEventHandler(XAxis_PropertyChanged);
        ((TimeChartData)e.NewValue).YAxis.PropertyChanged += new PropertyChangedEventHandler(YAxis_PropertyChanged);
        ((TimeChartData)e.NewValue).Cursors.PropertyChanged += new PropertyChangedEventHandler(Cursors_PropertyChanged);
      }
    }
    /// <summary>
    /// These hooks are empty by default for derived controls to override. Each one receives the
    /// property name reported by its matching object.
    /// </summary>
    protected virtual void OnChartViewPropertyChanged(string name)
    {
    }
    protected virtual void OnXAxisPropertyChanged(string name)
    {
    }
    protected virtual void OnYAxisPropertyChanged(string name)
    {
    }
    protected virtual void OnCursorsPropertyChanged(string name)
    {
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// The registration callback must be static, so it passes the change to the instance's virtual
    /// overload, where subclasses can handle it.
    /// </summary>
    private static void OnChartDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var t = d as ChartControl;
      t.OnChartDataChanged(e);
    }
    private void ChartView_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      OnChartViewPropertyChanged(e.PropertyName);
    }
    private void XAxis_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      OnXAxisPropertyChanged(e.PropertyName);
    }
    private void YAxis_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      OnYAxisPropertyChanged(e.PropertyName);
    }
    private void Cursors_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      OnCursorsPropertyChanged(e.PropertyName);
    }
    #endregion
  }
}
