/*
 * Shows which slice of the Y axis grid is in view as a slider on a vertical rail, and lets the
 * user move that slice by clicking the rail, dragging the slider or turning the wheel. Positions
 * are in grid units, and the rail height divided by the total grid count converts them to pixels
 * measured up from the rail bottom. Input handlers write view positions into ChartData.YAxis
 * rather than moving the slider directly. Drag state is stored on mouse down and read on mouse
 * move while the slider holds capture.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TimeChartComponent.Controls
{
  /// <summary>
  /// ChartYAxisSlider.xaml の相互作用ロジック
  /// </summary>
  public partial class ChartYAxisSlider : ChartControl
  {
    #region Private Constants

    /// <summary>
    /// Pixels the grip extends past the slider at both top and bottom.
    /// </summary>
    private const int SLIDER_SIDE_MARGIN = 6;

    #endregion

    #region Private Properties

    /// <summary>
    /// View top position, in grid units, when the drag started.
    /// </summary>
    private double MoveStartPosition { get; set; }
    /// <summary>
    /// Raw mouse Y in rail coordinates (top-down) when the drag started.
    /// </summary>
    private double MoveStartPoint { get; set; }

    #endregion

    #region Public Constructors

    public ChartYAxisSlider()
    {
      InitializeComponent();
    }

    #endregion

    #region Public Methods

    protected override void OnYAxisPropertyChanged(string name)
    {
      DrawSlider();
    }

    #endregion

    #region Private Methods

    private void DrawSlider()
    {
      // Example: a 300 px rail with 30 total grids and 10 in view gives 10 * 10 = 100 px.
      Slider.Height = ChartData.YAxis.YAxisViewGridCount * (Rail.ActualHeight / ChartData.YAxis.YAxisTotalGridCount);
      Canvas.SetBottom(Slider, PositionToPoint(ChartData.YAxis.YAxisViewTopPosition));

      SliderGrip.Height = ChartData.YAxis.YAxisViewGridCount * (Rail.ActualHeight / ChartData.YAxis.YAxisTotalGridCount) + SLIDER_SIDE_MARGIN * 2;
      // Shifted down by the margin so the taller grip stays centred on the slider.
      Canvas.SetBottom(SliderGrip, PositionToPoint(ChartData.YAxis.YAxisViewTopPosition) - SLIDER_SIDE_MARGIN);
    }

    /// <summary>
    /// Rail 上の座標値をポジション値に変換する
    /// </summary>
    private double PointToPosition(double point)
    {
      return point / (Rail.ActualHeight / ChartData.YAxis.YAxisTotalGridCount);
    }

    /// <summary>
    /// ポジション値を Rail 上の座標値に変換する
    /// </summary>
    private double PositionToPoint(double position)
    {
      return position * (Rail.ActualHeight / ChartData.YAxis.YAxisTotalGridCount);
    }

    /// <summary>
    /// 通常の座標軸（ordinate）上の値を Rail上の座標値に変換する
    /// </summary>
    private double OrdinateToPoint(double ordinate)
    {
      // WPF Y grows downward, so this flip yields the distance from the rail bottom that
      // Canvas.SetBottom uses.
      return Rail.ActualHeight - ordinate;
    }

    /// <summary>
    /// Rail上の座標値を通常の座標軸(ordinate)上の値に変換する
    /// </summary>
    private double PointToOrdinate(double point)
    {
      return Rail.ActualHeight - point;
    }

    #endregion

    #region Event Handlers

    private void ChartYAxisSliderControl_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      DrawSlider();
    }

    private void Rail_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      double point = OrdinateToPoint(e.GetPosition(Rail).Y);

      if (point < PositionToPoint(ChartData.YAxis.YAxisViewTopPosition))
      {
        // スライダーの上部より上側をクリック
        ChartData.YAxis.YAxisViewTopPosition = PointToPosition(point);
      }
      else if (point > PositionToPoint(ChartData.YAxis.YAxisViewEndPosition))
      {
        // スライダーの下部より下側をクリック
        ChartData.YAxis.YAxisViewEndPosition = PointToPosition(point);
      }

      // Recorded after any jump so a following drag starts from the new position.
      MoveStartPosition = ChartData.YAxis.YAxisViewTopPosition;
      MoveStartPoint = e.GetPosition(Rail).Y;

      Slider.CaptureMouse(); // スライダーでマウスイベントを受信するためにキャプチャ
    }

    private void Rail_MouseWheel(object sender, MouseWheelEventArgs e)
    {
      // Skipped during a drag so the wheel does not fight the mouse.
      if (Slider.IsMouseCaptured == false)
      {
        ChartData.YAxis.YAxisViewTopPosition += e.Delta / WHEEL_SPAN;
        e.Handled = true;
      }
    }

    private void Slider_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      MoveStartPosition = ChartData.YAxis.YAxisViewTopPosition;
      MoveStartPoint = e.GetPosition(Rail).Y;

      Slider.CaptureMouse(); // スライダーでマウスイベントを受信するためにキャプチャ

      e.Handled = true; // イベント伝番抑止
    }

    private void Slider_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      if (Slider.IsMouseCaptured)
      {
        Slider.ReleaseMouseCapture();
      }
    }

    private void Slider_MouseMove(object sender, MouseEventArgs e)
    {
      if (Slider.IsMouseCaptured)
      {
        // Moving up lowers raw Y, so an upward drag of 25 px at 10 px per grid adds 2.5 grids.
        double onePointHeight = Rail.ActualHeight / ChartData.YAxis.YAxisTotalGridCount;

        // 移動した距離から移動したグリッド個数を算出
        double gridCount = (MoveStartPoint - e.GetPosition(Rail).Y) / onePointHeight;

        // 移動したグリッド個数からスライダーの位置を算出
        ChartData.YAxis.YAxisViewTopPosition = MoveStartPosition + gridCount;
        e.Handled = true;
      }
    }

    #endregion
  }
}
