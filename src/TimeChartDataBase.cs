/*
 * Base class for chart data objects that implements INotifyPropertyChanged. It gives derived
 * classes two overridable helpers. One raises PropertyChanged by name with this object as the
 * sender. The other forwards an event with any sender.
 */
#region Using Directives
using System.ComponentModel;
#endregion
namespace TimeChartComponent {
    /// <summary>
    /// 時間グラフデータに使われる基礎クラスを定義します。
    /// </summary>
    public class TimeChartDataBase : INotifyPropertyChanged {
        /// <summary>
        /// プロパティが変わった時発生するイベントです。
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// プロパティが変わった時発生します。
        /// </summary>
        /// <param name="name"></param>
        protected virtual void NotifyPropertyChanged(string name) {
            // The null check skips raising when nothing is subscribed, because invoking a null
            // delegate would throw.
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// プロパティが変わった時発生します。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void NotifyPropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (PropertyChanged != null) {
                // The sender and arguments pass through unchanged, so a notification from a nested
                // object can be relayed with its original source.
                PropertyChanged(sender, e);
            }
        }
    }
}
