/*
 * Maps the chart's X axis onto a horizontal rail: a thumb (Slider) and its wider SliderGrip show
 * the visible range, and the control exposes pixel positions for cursor markers A, B and T. Values
 * from ChartData.XAxis and ChartData.Cursors become pixels through two conversion pairs: grid
 * position to point, scaled by Rail.ActualWidth / XAxisGridCount, and data number to point, scaled
 * through the sampling table. Axis and cursor change callbacks resize or move the thumb and raise
 * notifications for the position properties. Mouse handlers work the other way, turning rail
 * pixels into a view start or a cursor data number and writing it into ChartData. A drag needs
 * MoveStartPosition and MoveStartPoint set on button-down, before mouse capture lets
 * Slider_MouseMove act.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace TimeChartComponent.Controls
{
    /// <summary>
    /// タイムチャートＸ軸スライダーコントロールクラス
    /// </summary>
    public partial class ChartXAxisSlider : ChartControl
    {
        #region 定数

        /// <summary>
        /// スライダーサイドマージン
        /// </summary>
        private const int SLIDER_SIDE_MARGIN = 6;

        #endregion

        #region コンストラクタ・デストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ChartXAxisSlider()
            : base()
            {
            // InitializeComponent creates the named elements (CursorA, Slider, Rail and so on), so
            // it must run before the DataContext assignments below touch them.
            InitializeComponent();	// 画面描画

            // バインド用にカーソルコントロールにデータを持つ
            CursorA.DataContext = this;
            CursorB.DataContext = this;
            CursorT.DataContext = this;
            }

        #endregion

        #region プロパティ

        /// <summary>
        /// X軸グリッド数を取得する
        /// </summary>
        public int XAxisGridCount
            {
            // The rail always spans at least the visible grid count, so the thumb can never be
            // wider than the rail. Example: 250 samples at 100 per grid gives Ceiling(2.5) = 3;
            // with 5 visible grids the result is 5.
            get
                {
                // The (double) cast keeps the division fractional, so a partial last grid still
                // counts as a whole grid.
                int gridCountMin;

                // サンプリングテーブルに必要なグリッド数を求める
                gridCountMin = (int)Math.Ceiling ( (double)ChartData.XAxis.SamplingTable.Count / ChartData.XAxis.XAxisGridDataCount );

                // 表示グリッド数と比べて大きい方を返す
                return Math.Max ( gridCountMin, ChartData.XAxis.XAxisViewGridCount );
                }
            }

        /// <summary>
        /// A印の位置を返す
        /// </summary>
        public double CursorPositionA
            {
            // Reads the cursor's current data number each time, so the value is only refreshed
            // when a change notification for CursorPositionA is raised.
            get { return DataNumberToPoint ( ChartData.Cursors.CursorDataA ); }
            }

        /// <summary>
        /// B印の位置を返す
        /// </summary>
        public double CursorPositionB
            {
            get { return DataNumberToPoint ( ChartData.Cursors.CursorDataB ); }
            }

        /// <summary>
        /// T印の位置を返す
        /// </summary>
        public double CursorPositionT
            {
            get { return DataNumberToPoint ( ChartData.Cursors.CursorDataT ); }
            }

        /// <summary>
        /// スライダーを移動開始した位置
        /// </summary>
        private double MoveStartPosition { get; set; }

        /// <summary>
        /// スライダーを移動開始したポイント
        /// </summary>
        private double MoveStartPoint { get; set; }

        #endregion

        #region 一般メソッド

        /// <summary>
        /// ズーム時に呼び出される
        /// </summary>
        /// <param name="name">ズーム操作を行ったプロパティ名</param>
        protected override void OnXAxisPropertyChanged ( string name )
            {
            // Names not listed here are ignored; only changes that affect scale or the view start
            // redraw the slider.
            switch ( name )
                {
                // Each of these changes XAxisGridCount or the sampling table, so the thumb width,
                // its offset and every cursor pixel must be recomputed.
                case "XAxisDataCount":
                case "XAxisViewGridCount":
                case "XAxisGridDataCount":
                case "SamplingTable":

                    // スライダーのサイズを変更(描画はしない)
                    ResizeSlider();

                    // スライダー再描画
                    DrawSlider();

                    // カーソルを再描画
                    DrawCursor();

                    break;

                // Scrolling only moves the thumb; the thumb width and the cursor pixels do not
                // depend on the view start, so resizing and cursor notifications are skipped.
                case "XAxisViewTopPosition":

                    // スライダーを再描画
                    DrawSlider();

                    break;
                }
            }

        /// <summary>
        /// カーソル変更時に呼び出される
        /// </summary>
        /// <param name="name">カーソル操作を行ったプロパティ名</param>
        protected override void OnCursorsPropertyChanged ( string name )
            {
            // Translates a change in a cursor's data number into a change of the matching pixel
            // property, so anything bound to that property re-reads its getter. Other cursor
            // property names fall through unhandled.
            switch ( name )
                {
                case "CursorDataA":
                    NotifyPropertyChanged ( "CursorPositionA" );
                    break;

                case "CursorDataB":
                    NotifyPropertyChanged ( "CursorPositionB" );
                    break;

                case "CursorDataT":
                    NotifyPropertyChanged ( "CursorPositionT" );
                    break;
                }
            }

        /// <summary>
        /// スライダーを描画する
        /// </summary>
        private void DrawSlider()
            {
            // X軸ビューの開始位置をサムの位置に変換
            Canvas.SetLeft ( Slider, PositionToPoint ( ChartData.XAxis.XAxisViewTopPosition ) );

            // グリップはサムの位置からマージン分左にずらす
            Canvas.SetLeft ( SliderGrip, PositionToPoint ( ChartData.XAxis.XAxisViewTopPosition ) - SLIDER_SIDE_MARGIN );
            }

        /// <summary>
        /// スライダーをリサイズする
        /// </summary>
        private void ResizeSlider()
            {
            // スライダーのサムを表示グリッド数に従ってリサイズ
            Slider.Width = ChartData.XAxis.XAxisViewGridCount * ( Rail.ActualWidth / XAxisGridCount );

            // グリップはサムの幅に両側のマージンを加える
            SliderGrip.Width = ChartData.XAxis.XAxisViewGridCount * ( Rail.ActualWidth / XAxisGridCount ) + SLIDER_SIDE_MARGIN * 2;
            }

        /// <summary>
        /// カーソルを描画する
        /// </summary>
        private void DrawCursor()
            {
            // Raising all three notifications makes each bound marker re-run DataNumberToPoint
            // after the rail width or the sampling table changes, even when the cursor data itself
            // did not move.
            NotifyPropertyChanged ( "CursorPositionA" );
            NotifyPropertyChanged ( "CursorPositionB" );
            NotifyPropertyChanged ( "CursorPositionT" );
            }

        /// <summary>
        /// ポイントをポジションに変換する
        /// </summary>
        /// <param name="point">ポイント</param>
        /// <returns>ポジション</returns>
        private double PointToPosition ( double point )
            {
            // Ｘの位置をグリッド数に変換
            return ( point / ( Rail.ActualWidth / XAxisGridCount ) );
            }

        /// <summary>
        /// ポジションをポイントへ変換する
        /// </summary>
        /// <param name="position">ポジション</param>
        /// <returns>ポイント</returns>
        private double PositionToPoint ( double position )
            {
            // グリッド数をＸの位置へ変換
            return ( position * ( Rail.ActualWidth / XAxisGridCount ) );
            }

        /// <summary>
        /// ポイントをデータ番号へ変換する
        /// </summary>
        /// <param name="point">ポイント</param>
        /// <returns>データ番号</returns>
        private int PointToDataNumber ( double point )
            {
            // Stays 0 when the rail has no width yet, the sampling table is empty, or the point
            // lies left of the rail, so those cases select data number 0.
            int number = 0;
            int newIndex, maximumSamplingIndex;

            // Callers clamp the point to the rail width but not below zero; this check covers the
            // negative side.
            if ( Rail.ActualWidth != 0 && ChartData.XAxis.SamplingTable.Count > 0 && point >= 0 )
                {
                // サンプリング階層の最大点を求める(表示中のグラフに対してサンプリング階層が低い場合)
                maximumSamplingIndex = Math.Max ( ChartData.XAxis.XAxisChartDataCount,
                                                ChartData.XAxis.XAxisTotalGridCount * ChartData.XAxis.XAxisGridDataCount );

                // 比例計算するためにポイントの割合から近似のサンプリングインデックスを求める 
                newIndex = (int)Math.Round ( maximumSamplingIndex * point / Rail.ActualWidth );

                // サンプリングテーブルから元のインデックスを求める
                number = ChartData.XAxis.SamplingTable[Math.Min ( newIndex, ChartData.XAxis.SamplingTable.Count - 1 )].Index;

                // 元のインデックスを最大値内に丸める
                number = Math.Min ( number, ChartData.XAxis.XAxisDataCount - 1 );
                }

            // Example: a 500 px rail, a maximum of 1000 and a point of 250 give newIndex 500; with
            // 400 table entries this is clamped to entry 399, whose Index is then capped at
            // XAxisDataCount - 1.
            return number;
            }

        /// <summary>
        /// データ番号をポイントへ変換する
        /// </summary>
        /// <param name="number">データ番号</param>
        /// <returns>ポイント</returns>
        private double DataNumberToPoint ( int number )
            {
            // Stays 0 when there is no data, which puts every cursor at the left end of the rail.
            double point = 0;
            int index;
            double value1, value2;
            int resultsMaximum;

            // From here on the sampling table must be non-empty, because its last entry is read
            // directly.
            if ( ChartData.XAxis.XAxisDataCount != 0 )
                {
                // A data number past the last sampled index falls through to the last table entry;
                // the fractional position computed below then exceeds Count - 1 and is capped at
                // Count later.
                if ( ChartData.XAxis.SamplingTable[ChartData.XAxis.SamplingTable.Count - 1].Index >= number )
                    {
                    // 引数の値以上(大きな数)のインデックスに相当するサンプリング階層を見つける
                    index = ChartData.XAxis.SamplingTable.FindIndex ( d => d.Index >= number );
                    }
                else
                    {
                    // 一番大きなサンプリング階層にする
                    index = ChartData.XAxis.SamplingTable.Count - 1;
                    }

                // value1 becomes a fractional table position; an exact hit on entry 0, or any
                // number at or below its Index, maps to position 0.
                value1 = 0;
                if ( index > 0 )
                    {
                    // サンプリング階層の幅を計算(いくつのデータを間引いているか)
                    value1 = ChartData.XAxis.SamplingTable[index].Index - ChartData.XAxis.SamplingTable[index - 1].Index;

                    // 指定インデックスと直前のサンプリング階層の差を計算
                    value2 = ChartData.XAxis.SamplingTable[index].Index - number;

                    // Interpolates between the two neighbouring entries. Example: indices 0, 10,
                    // 20, 30 and number 25 give index 3, width 10 and difference 5, so the
                    // position is 3 - 5/10 = 2.5.
                    value1 = index - value2 / value1;
                    }

                // サンプリング階層の最大を求める
                resultsMaximum = Math.Max ( ChartData.XAxis.SamplingTable.Count, ChartData.XAxis.XAxisTotalGridCount * ChartData.XAxis.XAxisGridDataCount );

                // サンプリングインデックスの最大数に対するポイントの割合を計算
                point = Rail.ActualWidth * Math.Min ( value1, ChartData.XAxis.SamplingTable.Count ) / resultsMaximum;
                }

            // Example continued: a 400 px rail with 4 table entries and 2 total grids × 4 data per
            // grid = 8 gives 400 × 2.5 / 8 = 125 px.
            return point;
            }

        #endregion

        #region イベントメソッド

        /// <summary>
        /// コントロールリサイズ時に呼び出される
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベント情報</param>
        void ChartXAxisSliderControl_SizeChanged ( object sender, SizeChangedEventArgs e )
            {
            // スライダーのサイズを変更
            ResizeSlider();

            // スライダーを再表示
            DrawSlider();

            // カーソルを再表示
            DrawCursor();
            }

        /// <summary>
        /// レールを左クリックで押下時に呼び出される
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベント情報</param>
        private void Rail_MouseLeftButtonDown ( object sender, MouseButtonEventArgs e )
            {
            // Clicking outside the thumb first jumps the nearer edge of the view to the click,
            // then the same press continues as a drag from there. The start values are recorded
            // after that jump, so dragging begins from the moved view.
            double mousePoint;

            // クリックしたポイントを取得
            mousePoint = e.GetPosition ( Rail ).X;

            // スライダーの左端から左側にマウスがある場合
            if ( mousePoint < PositionToPoint ( ChartData.XAxis.XAxisViewTopPosition ) )
                {
                // マウスの位置まで開始位置を移動
                ChartData.XAxis.XAxisViewTopPosition = PointToPosition ( mousePoint );
                }

            // スライダーの右端から右側にマウスがある場合
            else if ( mousePoint >= PositionToPoint ( ChartData.XAxis.XAxisViewEndPosition ) )
                {
                // マウスの位置まで終了位置を移動
                ChartData.XAxis.XAxisViewEndPosition = PointToPosition ( mousePoint );
                }

            // スライダーの移動開始ポジションを退避
            MoveStartPosition = ChartData.XAxis.XAxisViewTopPosition;

            // スライダーの移動開始ポイントを退避
            MoveStartPoint = e.GetPosition ( Rail ).X;

            // スライダーのサムにキャプチャー
            Slider.CaptureMouse();
            }

        /// <summary>
        /// レール上でマウスホイールを回転したときに呼び出される
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベント情報</param>
        private void Rail_MouseWheel ( object sender, MouseWheelEventArgs e )
            {
            // スライダーがキャプチャーされてないなら移動する
            if ( !Slider.IsMouseCaptured )
                {
                // ホイールの回転量をグリッド数分だけ移動
                ChartData.XAxis.XAxisViewTopPosition += e.Delta / WHEEL_SPAN;

                // Marked handled only when the view moved; during a drag the wheel event is left
                // unhandled so it keeps routing to other elements.
                e.Handled = true;
                }
            }

        /// <summary>
        /// スライダーを左ボタンで押下時に呼び出される
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベント情報</param>
        private void Slider_MouseLeftButtonDown ( object sender, MouseButtonEventArgs e )
            {
            // スライダーの移動開始ポジションを退避
            MoveStartPosition = ChartData.XAxis.XAxisViewTopPosition;

            // スライダーの移動開始ポイントを退避
            MoveStartPoint = e.GetPosition ( Rail ).X;

            // スライダーにキャプチャー
            Slider.CaptureMouse();

            // イベントハンドル済み
            e.Handled = true;
            }

        /// <summary>
        /// スライダー上で左ボタンを離したときに呼び出される
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベント情報</param>
        private void Slider_MouseLeftButtonUp ( object sender, MouseButtonEventArgs e )
            {
            // スライダーにキャプチャされているなら
            if ( Slider.IsMouseCaptured )
                {
                // マウスのキャプチャを解除
                Slider.ReleaseMouseCapture();
                }
            }

        /// <summary>
        /// マウスが移動したときに呼び出される
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベント情報</param>
        private void Slider_MouseMove ( object sender, MouseEventArgs e )
            {
            // スライダーにキャプチャされているなら
            if ( Slider.IsMouseCaptured )
                {
                // 現在のポジションを取得
                double gridLength = Rail.ActualWidth / XAxisGridCount;
                // The pixel offset since button-down, in grid units. Example: a 600 px rail with 6
                // grids gives 100 px per grid, so dragging 150 px right adds 1.5 to the view start
                // that was recorded.
                double currentPosition = ( e.GetPosition ( Rail ).X - MoveStartPoint ) / gridLength;

                // マウスの移動量をグリッド数分だけ移動
                ChartData.XAxis.XAxisViewTopPosition = MoveStartPosition + currentPosition;

                // イベントハンドル済み
                e.Handled = true;
                }
            }

        /// <summary>
        /// カーソルＡを左クリックで押下時に呼び出される
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベント情報</param>
        private void CursorA_MouseLeftButtonDown ( object sender, MouseButtonEventArgs e )
            {
            // カーソルにキャプチャー
            CursorA.CaptureMouse();

            // カーソル選択状態を有効に
            ChartData.Cursors.CursorSelectedA = true;

            // イベントハンドル済み
            e.Handled = true;
            }

        /// <summary>
        /// カーソルＡ上で左ボタンを離したときに呼び出される
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベント情報</param>
        private void CursorA_MouseLeftButtonUp ( object sender, MouseButtonEventArgs e )
            {
            // カーソルにキャプチャされているなら
            if ( CursorA.IsMouseCaptured )
                {
                // マウスのキャプチャを解除
                CursorA.ReleaseMouseCapture();
                }
            }

        /// <summary>
        /// マウスが移動したときに呼び出される
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベント情報</param>
        private void CursorA_MouseMove ( object sender, MouseEventArgs e )
            {
            // Only the right edge is clamped here; a negative position left of the rail is turned
            // into data number 0 by PointToDataNumber.
            double maximum, mouse;

            // カーソルにキャプチャされているなら
            if ( CursorA.IsMouseCaptured )
                {
                // 最大サイズを取得
                maximum = Rail.ActualWidth;

                // 現在のカーソルの位置を取得
                mouse = e.GetPosition ( Rail ).X;

                // マウスをレールの幅内に補正
                mouse = Math.Min ( maximum, mouse );

                // マウスの位置からカーソルのデータ番号を設定
                ChartData.Cursors.CursorDataA = PointToDataNumber ( mouse );
                }
            }

        /// <summary>
        /// カーソルＢを左クリックで押下時に呼び出される
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベント情報</param>
        private void CursorB_MouseLeftButtonDown ( object sender, MouseButtonEventArgs e )
            {
            // カーソルにキャプチャー
            CursorB.CaptureMouse();

            // カーソル選択状態を有効に
            ChartData.Cursors.CursorSelectedB = true;

            // イベントハンドル済み
            e.Handled = true;
            }

        /// <summary>
        /// カーソルＢ上で左ボタンを離したときに呼び出される
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベント情報</param>
        private void CursorB_MouseLeftButtonUp ( object sender, MouseButtonEventArgs e )
            {
            // カーソルにキャプチャされているなら
            if ( CursorB.IsMouseCaptured )
                {
                // マウスのキャプチャを解除
                CursorB.ReleaseMouseCapture();
                }
            }

        /// <summary>
        /// マウスが移動したときに呼び出される
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベント情報</param>
        private void CursorB_MouseMove ( object sender, MouseEventArgs e )
            {
            // Same handling as cursor A, but it writes CursorDataB; the resulting change
            // notification comes back through OnCursorsPropertyChanged as CursorPositionB.
            double maximum, mouse;

            // カーソルにキャプチャされているなら
            if ( CursorB.IsMouseCaptured )
                {
                // 最大サイズを取得
                maximum = Rail.ActualWidth;

                // 現在のカーソルの位置を取得
                mouse = e.GetPosition ( Rail ).X;

                // マウスをレールの幅内に補正
                mouse = Math.Min ( maximum, mouse );

                // マウスの位置からカーソルのデータ番号を設定
                ChartData.Cursors.CursorDataB = PointToDataNumber ( mouse );
                }
            }

        #endregion
        }
}
