using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace TimeChartComponent.Controls
{
	/// <summary>
	/// データピッカー左のラベルを表示するコントロール
	/// </summary>
	public partial class ChartSeriesLabel : UserControl, INotifyPropertyChanged
	{
		#region 定数
		/// <summary>
		/// ラベル非表示時の横幅
		/// </summary>
		private const double LABEL_SIZE_HIDDEN = 10;
		/// <summary>
		/// ラベルが狭い時の横幅(最小値で使用)
		/// </summary>
		private const double LABEL_SIZE_NARROW = 40;
		/// <summary>
		/// ラベルサイズ変更時の時間を決定する値
		/// </summary>
		private const long DURATION_COEFFICIENT = 20000;
		/// <summary>
		/// ラベルが広い時の横幅(最小値で使用)
		/// </summary>
		private const double LABEL_SIZE_BROAD = 150;
		/// <summary>
		/// ラベルの角丸の高さ
		/// </summary>
		private const double LABEL_ROUND_SIZE = 18;
		#endregion 定数

		#region イベント
		/// <summary>
		/// プロパティが変更された際に発生するイベント
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		#endregion イベント

		#region プロパティ
		/// <summary>
		/// このラベルが表示する系列
		/// </summary>
		public SeriesDataProperty Series { get; private set; }
		/// <summary>
		/// ラベル部分のジオメトリ
		/// </summary>
		public PathGeometry LabelGeometry { get; private set; }
		/// <summary>
		/// ドラッグ開始時のマウスの縦位置
		/// </summary>
		private double MouseMoveStartPosition { get; set; }
		#endregion プロパティ

		#region コンストラクタ
		/// <summary>
		/// 初期化処理
		/// </summary>
		/// <param name="series">対象となるシリーズデータ</param>
		public ChartSeriesLabel(SeriesDataProperty series)
		{
			// コンポーネントを初期化
			InitializeComponent();

			// ラベルのジオメトリーを初期化
			InitializeGeometry();

			// 対象となるシリーズデータを保持
			this.Series = series;
			this.Series.PropertyChanged += this.Series_PropertyChanged;

			// コントロールのデータコンテキストをこのオブジェクトに指定
			this.LayoutRoot.DataContext = this;
			// The Path binds to LabelGeometry and Series, so its DataContext must be this control.
			this.LabelTitle.DataContext = this;
			this.LabelBoard.DataContext = this;

			// ラベルのタイトルを設定
			SetTitle();

			// ラベルのサイズを設定
			SetSize();
		}
		#endregion コンストラクタ

		#region メソッド
		/// <summary>
		/// プロパティ変更を通知
		/// </summary>
		/// <param name="name">プロパティ名</param>
		protected virtual void NotifyPropertyChanged(string name)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(name));
			}
		}
		/// <summary>
		/// ラベルを初期化
		/// </summary>
		private void InitializeGeometry()
		{
			// Contorlの高さが0の場合は初期化しない
			if (this.ActualHeight != 0)
			{
				// ラベル部分のジオメトリーを再計算
				PathFigure figure = new PathFigure();
				figure.StartPoint = new Point(0, 0);
				// The outline is 18 high whatever the control height is. It runs to 9 short of the
				// right edge, then an arc closes the right end.
				figure.Segments.Add(new LineSegment(new Point(ActualWidth - 9, 0), true));
				figure.Segments.Add(new ArcSegment(new Point(ActualWidth, LABEL_ROUND_SIZE), new Size(9, LABEL_ROUND_SIZE), 0, false, SweepDirection.Clockwise, true));
				figure.Segments.Add(new LineSegment(new Point(0, LABEL_ROUND_SIZE), true));
				figure.Segments.Add(new LineSegment(new Point(0, 0), true));

				// A new geometry object is built each time, and the notification below makes the
				// Path binding read it again.
				this.LabelGeometry = new PathGeometry();
				this.LabelGeometry.Figures.Add(figure);
				// ジオメトリーの更新を通知
				NotifyPropertyChanged("LabelGeometry");
			}
		}
		/// <summary>
		/// ラベルのタイトルを決定
		/// </summary>
		private void SetTitle()
		{
			switch (Series.LabelMode)
			{
				case TimeChartData.LabelModes.Hidden:
					this.LabelTitle.Text = string.Empty;
					break;
				case TimeChartData.LabelModes.Narrow:
					this.LabelTitle.Text = Series.Index.ToString();
					break;
				case TimeChartData.LabelModes.Broad:
					this.LabelTitle.Text = Series.SeriesName;
					break;
			}
		}
		/// <summary>
		/// ラベルのサイズを決定し、アニメーションを処理
		/// </summary>
		private void SetSize()
		{
			// The value stays 0 for any mode not listed below.
			double labelSize = 0;
			switch (Series.LabelMode)
			{
				case TimeChartData.LabelModes.Hidden:
					labelSize = LABEL_SIZE_HIDDEN;
					break;
				case TimeChartData.LabelModes.Narrow:
					// The width is the title width plus half the title height, but never below 40.
					// A title 30 wide and 16 high gives 38, so the width is 40.
					labelSize = Math.Max(LABEL_SIZE_NARROW, LabelTitle.ActualWidth + (LabelTitle.ActualHeight / 2));
					break;
				case TimeChartData.LabelModes.Broad:
					labelSize = Math.Max(LABEL_SIZE_BROAD, LabelTitle.ActualWidth + (LabelTitle.ActualHeight / 2));
					break;
			}
			// While the title is not yet measured its height is 0, so LabelTitle_Loaded sets the
			// height and size again once the text exists.
			this.Height = LabelTitle.ActualHeight;

			// ラベルのサイズを変更
			ResizeLabel(labelSize);
		}
		/// <summary>
		/// ラベルのサイズを指定サイズにアニメーションする処理
		/// </summary>
		/// <param name="width">ラベルの横幅</param>
		private void ResizeLabel(double width)
		{
			// Duration is 2 ms (20000 ticks) per unit of width change, so going from 10 to 150
			// takes 140 × 20000 ticks, or 280 ms. The difference is cast to long before
			// multiplying, so fractions of a unit are dropped.
			if (this.Width != width)
			{
				// アニメーションの所要時間
				var time = new TimeSpan((long)Math.Abs(this.Width - width) * DURATION_COEFFICIENT);
				// アニメーションの作成
				var anime = new DoubleAnimation(this.Width, width, time);
				// The animation starts from the current Width, so a new mode change picks up from
				// wherever the running animation has reached.
				Storyboard.SetTargetProperty(anime, new PropertyPath("Width"));
				Storyboard.SetTarget(anime, this);
				var story = new Storyboard { Children = { anime } };
				// アニメーションの開始
				story.Begin();
			}
		}
		#endregion メソッド

		#region イベントハンドラ
		/// <summary>
		/// シリーズのプロパティ変更を検出
		/// </summary>
		/// <param name="sender">イベント発生元</param>
		/// <param name="e">イベント引数</param>
		private void Series_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "Index":
				case "SeriesName":
					// ラベルのタイトルを更新
					SetTitle();
					break;
				// Only a mode change resizes the label. A new Index or SeriesName changes the text
				// but keeps the current width.
				case "LabelMode":
					// ラベルのタイトルを更新
					SetTitle();
					// The new title is measured first, so the size below uses its width, not the old one.
					this.LabelTitle.UpdateLayout();
					// ラベルのサイズを更新
					SetSize();
					break;
				case "Selected":
					// 最前面に表示する
					Panel.SetZIndex(this, Series.Selected ? 1 : 0);
					break;
			}
		}
		/// <summary>
		/// ラベルのサイズが変更された時
		/// </summary>
		/// <param name="sender">イベント発生元</param>
		/// <param name="e">イベント引数</param>
		private void ChartSeriesLabelControl_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			//ラベルを初期化
			InitializeGeometry();
		}
		/// <summary>
		/// ラベルをマウスでクリックした時
		/// </summary>
		/// <param name="sender">イベント発生元</param>
		/// <param name="e">イベント引数</param>
		private void LabelBoard_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			//マウスをキャプチャ
			LabelBoard.CaptureMouse();
			//移動開始位置を記録
			this.MouseMoveStartPosition = e.GetPosition(this).Y;
			//当該シリーズを選択状態にする
			this.Series.Selected = true;
			// イベントはハンドリング
			e.Handled = true;

			// The first click of a double click has already selected the series and captured the
			// mouse. The cycle goes Broad, then Narrow, then Hidden, then Broad.
			if (e.ClickCount == 2)
			{
				// ラベルの表示状態を切り替える
				switch (Series.LabelMode)
				{
					case TimeChartData.LabelModes.Hidden:
						Series.LabelMode = TimeChartData.LabelModes.Broad;
						break;
					case TimeChartData.LabelModes.Narrow:
						Series.LabelMode = TimeChartData.LabelModes.Hidden;
						break;
					case TimeChartData.LabelModes.Broad:
						Series.LabelMode = TimeChartData.LabelModes.Narrow;
						break;
				}
			}
		}
		/// <summary>
		/// マウスボタンを離した時
		/// </summary>
		/// <param name="sender">イベント発生元</param>
		/// <param name="e">イベント引数</param>
		private void LabelBoard_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			//マウスをキャプチャ中であれば
			if (LabelBoard.IsMouseCaptured)
			{
				//マウスのキャプチャを解除
				LabelBoard.ReleaseMouseCapture();
			}
		}
		/// <summary>
		/// ラベルをマウスでドラッグした時
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void LabelBoard_MouseMove(object sender, MouseEventArgs e)
		{
			//マウスをキャプチャ中であれば
			if (LabelBoard.IsMouseCaptured)
			{
				// 移動距離(Grid位置数)を計算
				double gridDistance = (this.MouseMoveStartPosition - e.GetPosition(this).Y) / (Series.AreaHeight / Series.ScaleGridCount);
				// 小数点以下切り上げ or 切り捨て
				int distance = gridDistance < 0 ? (int)Math.Ceiling(gridDistance) : (int)Math.Floor(gridDistance);
				// スケール（Grid位置）移動を依頼
				Series.MoveGrid(distance);
			}
		}
		/// <summary>
		/// ラベルのテキスト部分の読み込み時
		/// </summary>
		/// <param name="sender">イベント発生元</param>
		/// <param name="e">イベント引数</param>
		private void LabelTitle_Loaded(object sender, RoutedEventArgs e)
		{
			// This handler is wired only to LabelTitle, so the sender is always that TextBlock.
			TextBlock text = (TextBlock)sender;
			// ラベルの高さはテキスト（文字列の高さ）を指定
			this.Height = text.ActualHeight;
			// ラベルのサイズを設定
			this.SetSize();
		}
		#endregion イベントハンドラ
    }
}
