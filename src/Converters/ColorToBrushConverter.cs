using System;
using System.Windows.Media;
using System.Windows.Data;
using System.Globalization;

namespace TimeChartComponent.Converters
{
    /// <summary>
    /// カラーからブラシコンバーター
    /// </summary>
    public class ColorToBrushConverter : IValueConverter
        {
        #region 一般メソッド

        /// <summary>
        /// カラーを単色ブラシに変換する
        /// </summary>
        /// <param name="value">カラー</param>
        /// <param name="type">アクセス用の型</param>
        /// <param name="parameter">アクセス用のパラメータ</param>
        /// <param name="culture">カルチャー</param>
        /// <returns>単色ブラシ</returns>
        public object Convert ( object value, Type type, object parameter, CultureInfo culture )
            {
            // Throws if value is not a Color, including when it is null, because unboxing is
            // strict.
            var color = (Color)value;

            // A new brush is made on each call, so nothing is shared between bound targets.
            return new SolidColorBrush ( color );
            }

        /// <summary>
        /// 単色ブラシをカラーに変換する
        /// </summary>
        /// <param name="value">単色ブラシ</param>
        /// <param name="type">アクセス用の型</param>
        /// <param name="parameter">アクセス用のパラメータ</param>
        /// <param name="culture">カルチャー</param>
        /// <returns>カラー</returns>
        public object ConvertBack ( object value, Type type, object parameter, CultureInfo culture )
            {
            // Only SolidColorBrush is accepted; any other brush type, or null, throws at this
            // cast.
            var brush = (SolidColorBrush)value;

            // Only the color is kept, so the brush's opacity and transforms do not carry over.
            return brush.Color;
            }
        #endregion
        }
}
