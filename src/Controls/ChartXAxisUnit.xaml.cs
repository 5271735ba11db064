/*
 * Shows the X-axis sampling unit as a label plus a unit string built from a numeric value and a
 * type suffix. UnitValue and UnitType are dependency properties. Their change callbacks raise
 * PropertyChanged for the computed UnitString, which has no dependency property of its own, so
 * bindings to it refresh when either part changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace TimeChartComponent.Controls
{
  public partial class ChartXAxisUnit : UserControl, INotifyPropertyChanged
  {
    #region Events
    #region INotifyPropertyChanged
    public event PropertyChangedEventHandler PropertyChanged;
    #endregion
    #endregion

    #region Initialize
    public ChartXAxisUnit()
    {
      InitializeComponent();

      // Set DataContext Instance
      LabelName.DataContext = this;
      // Only the two named elements get this control as their DataContext. Their bindings resolve
      // against its properties, while the control's own DataContext, set from outside, is left
      // unchanged.
      XAxisUnit.DataContext = this;
    }
    #endregion

    #region Dependency Property UnitLabel
    /// <summary>
    /// A change to the label needs no extra notification, because bindings to a dependency property
    /// update on their own.
    /// </summary>
    public static readonly DependencyProperty UnitLabelProperty = DependencyProperty.Register("UnitLabel", typeof(string), typeof(ChartXAxisUnit), new PropertyMetadata("Sampling Interval", new PropertyChangedCallback(OnUnitLabelChanged)));
    public string UnitLabel { get { return (string)GetValue(UnitLabelProperty); } set { SetValue(UnitLabelProperty, value); } }

    // Change Event
    private static void OnUnitLabelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
    }
    #endregion

    #region Dependency Property UnitValue
    public static readonly DependencyProperty UnitValueProperty = DependencyProperty.Register("UnitValue", typeof(int), typeof(ChartXAxisUnit), new PropertyMetadata(1, new PropertyChangedCallback(OnUnitValueChanged)));
    public int UnitValue { get { return (int)GetValue(UnitValueProperty); } set { SetValue(UnitValueProperty, value); } }

    // Change Event
    private static void OnUnitValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var t = d as ChartXAxisUnit;
      // UnitString is computed, so without this notification a binding to it would keep showing
      // the old text.
      t.NotifyPropertyChanged("UnitString");
    }
    #endregion

    #region Dependency Property UnitType
    public static readonly DependencyProperty UnitTypeProperty = DependencyProperty.Register("UnitType", typeof(string), typeof(ChartXAxisUnit), new PropertyMetadata("SMPL", new PropertyChangedCallback(OnUnitTypeChanged)));
    public string UnitType { get { return (string)GetValue(UnitTypeProperty); } set { SetValue(UnitTypeProperty, value); } }

    // Change Event
    private static void OnUnitTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var t = d as ChartXAxisUnit;
      t.NotifyPropertyChanged("UnitString");
    }
    #endregion

    #region Property UnitString
    /// <summary>
    /// Joins the two parts with no separator, so the defaults 1 and "SMPL" give "1SMPL".
    /// </summary>
    public string UnitString { get { return UnitValue.ToString() + UnitType; } }
    #endregion
    
    #region Bindig Base
    protected virtual void NotifyPropertyChanged(string name)
    {
      if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(name));
    }
    #endregion
  }
}
