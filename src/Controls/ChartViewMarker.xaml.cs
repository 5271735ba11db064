/*
 * A user control that marks a time point on the chart with a label and a colour, and blinks while
 * it is selected. Four dependency properties hold the selection, label, colour and blink value.
 * The constructor gives the named XAML elements this control as their DataContext. Setting
 * Selected to true starts a storyboard that animates MarkerEffect from 1.0 down to 0 and back,
 * repeating. Setting it to false stops the storyboard. Right-click context menus are suppressed.
 */
#region Using Directives
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

#endregion
namespace TimeChartComponent.Controls {
    /// <summary>
    /// 表示する時刻の軸点を表現するマーカーを定義します。
    /// </summary>
    public partial class ChartViewMarker : UserControl {

        #region Dependency Properties

        /// <summary>
        /// 選択状態かどうかに関する<c>DepencyProperty</c>です。
        /// </summary>
        public static readonly DependencyProperty SelectedProperty =
            DependencyProperty.Register(
                "Selected",
                typeof(bool),
                typeof(ChartViewMarker),
                new PropertyMetadata(false, new PropertyChangedCallback(OnSelectedChanged))
            );
        /// <summary>
        /// マーカーラベルに関する<c>DepencyProperty</c>です。
        /// </summary>
        public static readonly DependencyProperty MarkerLabelProperty =
            DependencyProperty.Register(
                "MarkerLabel",
                typeof(string),
                typeof(ChartViewMarker),
                new PropertyMetadata(string.Empty, new PropertyChangedCallback(OnMarkerLabelChanged))
            );
        /// <summary>
        /// マーカー色に関する<c>DepencyProperty</c>です。
        /// </summary>
        public static readonly DependencyProperty MarkerColorProperty =
            DependencyProperty.Register(
                "MarkerColor",
                typeof(Color),
                typeof(ChartViewMarker),
                new PropertyMetadata(Colors.Black, new PropertyChangedCallback(OnMarkerColorChanged))
            );
        /// <summary>
        /// マーカーの点滅状態に関する<c>DepencyProperty</c>です。
        /// </summary>
        public static readonly DependencyProperty MarkerEffectProperty =
            DependencyProperty.Register(
                "MarkerEffect",
                typeof(double),
                typeof(ChartViewMarker),
                new PropertyMetadata(1.0, new PropertyChangedCallback(OnMarkerEffectChanged))
            );

        #endregion
        #region Contract Properties

        /// <summary>
        /// 選択状態かどうかを定義します。
        /// </summary>
        public bool Selected {
            get { return (bool)GetValue(SelectedProperty); }
            // Setting the same value again does not call OnSelectedChanged, because dependency
            // property callbacks run only when the effective value actually changes.
            set { SetValue(SelectedProperty, value); }
        }
        /// <summary>
        /// マーカーラベルを定義します。
        /// </summary>
        public string MarkerLabel {
            get { return (string)GetValue(MarkerLabelProperty); }
            set { SetValue(MarkerLabelProperty, value); }
        }
        /// <summary>
        /// マーカー色を定義します。
        /// </summary>
        public Color MarkerColor {
            get { return (Color)GetValue(MarkerColorProperty); }
            set { SetValue(MarkerColorProperty, value); }
        }
        /// <summary>
        /// マーカーの点滅状態を定義します。
        /// </summary>
        public double MarkerEffect {
            get { return (double)GetValue(MarkerEffectProperty); }
            // The storyboard also drives this value. While the blink runs, the animated value
            // takes precedence over a value set through this setter.
            set { SetValue(MarkerEffectProperty, value); }
        }
        /// <summary>
        /// マーカーアニメーションのストーリーボードを定義します。
        /// </summary>
        private Storyboard Story { get; set; }

        /// <summary>
        /// マーカーアニメーションを定義します。
        /// </summary>
        private DoubleAnimation Animation { get; set; }

        #endregion
        #region Contructor
        /// <summary>
        /// 時刻の軸点を表現するマーカーを初期化します。
        /// </summary>
        public ChartViewMarker() {
            // This call must come first because it creates LayoutRoot, MarkerBoard and
            // MarkerTitle. Touching those fields before it would throw a null reference.
            InitializeComponent();

            //プロパティを初期化します
            Story = new Storyboard();

            //データバインディングソースを初期化します
            LayoutRoot.DataContext = this;
            // Each of these elements gets the control itself as its source, so bindings inside
            // them resolve against these properties.
            MarkerBoard.DataContext = this;
            MarkerTitle.DataContext = this;

            //点滅アニメーションの作成および追加を行います
            Animation = new DoubleAnimation(1.0, 0, new TimeSpan(0, 0, 1));
            // The animation targets this control's own MarkerEffect property by name. The path
            // string must match the registered name "MarkerEffect", or the storyboard cannot
            // resolve its target when it begins.
            Storyboard.SetTargetProperty(Animation, new PropertyPath("MarkerEffect"));
            Storyboard.SetTarget(Animation, this);
            Story.Children.Add(Animation);
            // AutoReverse with the one-second animation gives a two-second cycle: 1.0 falls to 0
            // in one second and rises back to 1.0 in the next. RepeatBehavior.Forever keeps this
            // going until the storyboard is stopped.
            Story.AutoReverse = true;
            Story.RepeatBehavior = RepeatBehavior.Forever;
        }
        #endregion

        #region Property Changed Event Functions

        /// <summary>
        /// 選択状態が変わった時実行します。
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            // Selected already holds the new value when this callback runs, so reading the
            // property gives the same result as e.NewValue.
            ChartViewMarker Caller = d as ChartViewMarker;

            //選択状態を判定、アニメーション反映処理を実行します
            Caller.MarkerAnimation(Caller.Selected);
            return;
        }

        /// <summary>
        /// マーカーラベルが変わった時実行します。
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnMarkerLabelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
        }

        /// <summary>
        /// マーカー色が変わった場合実行します。
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnMarkerColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
        }

        /// <summary>
        /// マーカー点滅状態が変わった場合実行します。
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnMarkerEffectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
        }

        #endregion

        #region Animation
        /// <summary>
        /// マーカーアニメーションを制御します。
        /// </summary>
        /// <param name="enabled"></param>
        private void MarkerAnimation(bool enabled) {
            // Begin starts the storyboard from its beginning, so each time Selected becomes true
            // the blink restarts at 1.0.
            if (enabled) Story.Begin();     //有効化であれば再生
            else Story.Stop();              //それ以外であれば終了

            return;
        }
        #endregion

        #region UI LIB - Feature Cancel Function
        /// <summary>
        /// ユーザーコントロールを右クリックした時実行します。
        /// </summary>
        /// <param name="sender">起動オブジェクトを渡されます。</param>
        /// <param name="e">イベント引数が渡されます。</param>
        private void ChartViewMarkerControl_ContextMenuOpening(object sender, ContextMenuEventArgs e) {
            e.Handled = true;   //コンテキストメニューを表示させた扱いにすることで右クリックメニューを無効化します
            return;    //何もせず終了
        }
        #endregion
    }
}
