using System;
using System.Windows.Data;
using System.Globalization;

namespace TimeChartComponent.Converters
{
    /// <summary>
    /// 選択状態から線の太さコンバーター
    /// </summary>
    public class SelectedStrokeThicknessConverter : IValueConverter
        {
        #region 一般メソッド

        /// <summary>
        /// 選択状態を線の太さに変換する
        /// </summary>
        /// <param name="value">選択状態</param>
        /// <param name="type">アクセス用の型</param>
        /// <param name="parameter">アクセス用のパラメータ</param>
        /// <param name="culture">カルチャー</param>
        /// <returns>選択中は2.0、それ以外は1.0</returns>
        public object Convert ( object value, Type type, object parameter, CultureInfo culture )
            {
            return (bool)value ? 2.0 : 1.0;
            }

        /// <summary>
        /// 線の太さを選択状態に変換する
        /// </summary>
        /// <param name="value">線の太さ</param>
        /// <param name="type">アクセス用の型</param>
        /// <param name="parameter">アクセス用のパラメータ</param>
        /// <param name="culture">カルチャー</param>
        /// <returns>2.0なら選択中</returns>
        public object ConvertBack ( object value, Type type, object parameter, CultureInfo culture )
            {
            return (double)value == 2.0;
            }
        #endregion
        }
}
