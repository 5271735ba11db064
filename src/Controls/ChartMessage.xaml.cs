/*
 * Shows one text message over the chart. SetMessage sets the text and makes the control visible,
 * ClearMessage empties it and collapses it, and MessageEnabled reads the visibility alone.
 * Visibility is therefore the only record of whether a message is showing.
 */
using System.Windows;

namespace TimeChartComponent.Controls
{
    /// <summary>
    /// ChartMessage.xaml の相互作用ロジック
    /// </summary>
    public partial class ChartMessage : ChartControl
    {
        #region 初期化
        public ChartMessage()
            : base()
        {
            // Must run before MessageText is used, because InitializeComponent creates that named
            // element.
            InitializeComponent();

            // The text binds ChartData.ChartView through this control.
            this.MessageText.DataContext = this;
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// メッセージ表示中かどうか
        /// </summary>
        public bool MessageEnabled
        {
            // A Hidden control also counts as not showing, not only a Collapsed one.
            get { return this.Visibility == Visibility.Visible; }
        }
        #endregion

        #region メッセージ
        /// <summary>
        /// メッセージを表示する
        /// </summary>
        public void SetMessage(string message)
        {
            this.MessageText.Text = message;
            this.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// メッセージを消す
        /// </summary>
        public void ClearMessage()
        {
            this.MessageText.Text = string.Empty;
            this.Visibility = Visibility.Collapsed;
        }
        #endregion
    }
}
