/*
 * Defines the component's shared public types: ScaleTimeProperty pairs a sampling data number with
 * a time, RequestCommands lists commands sent to the host, and delegate types plus event-argument
 * classes carry property changes, series change requests, key presses and function requests. Each
 * class here has private setters that are assigned only in its constructor, so instances do not
 * change after creation.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

using TimeChartComponent.Controls;

namespace TimeChartComponent
    {
    #region Classes and Types

    /// <summary>
    /// サンプリングデータ番号と時刻を持つ
    /// </summary>
    public class ScaleTimeProperty
        {

        #region コンストラクタ・デストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="index">サンプリングデータ番号</param>
        /// <param name="time">時刻</param>
        public ScaleTimeProperty ( int index, TimeSpan time )
            {
            // No validation: any index and time are stored as given, including negative values.
            Index = index;
            Time = time;
            }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="index">サンプリングデータ番号</param>
        /// <param name="time">時刻</param>
        public ScaleTimeProperty ( int index, Int64 time )
            {
            Index = index;
            // TimeSpan ticks are 100 ns, so multiplying by 100 makes one input unit 10 µs; for
            // example, 5 becomes 500 ticks (50 µs). Inputs beyond long.MaxValue / 100 overflow the
            // multiplication.
            Time = new TimeSpan ( time * 100 );
            }

        #endregion

        #region プロパティ

        /// <summary>
        /// インデックス
        /// </summary>
        public int Index { get; private set; }

        /// <summary>
        /// 時間
        /// </summary>
        public TimeSpan Time { get; private set; }

        #endregion

        }

    #endregion

    #region Public Classes

    #region 列挙型

    /// <summary>
    /// ホストへのリクエストコマンド
    /// </summary>
    public enum RequestCommands
        {
        /// <summary>
        /// Nothing is declared first, so it has value 0 and is the default of an uninitialised
        /// RequestCommands. Values follow declaration order, so inserting a member renumbers every
        /// member after it.
        /// </summary>
        Nothing,
        GridZoomTall,
        GridZoomShort,
        GridZoomNarrow,
        GridZoomWide,
        GridZoomIn,
        GridZoomOut,
        RangeZoomIn,
        RangeZoomOut,
        RangeMoveUp,
        RangeMoveDown,
        DataPerGridIncrease,
        DataPerGridDecrease,
        TScaleZoomIn,
        TScaleZoomOut,
        Find,
        FindNext,
        FindPrev,
        Jump,
        Open,
        Save,
        }

    #endregion

    #region イベント用デリゲート

    /// <summary>
    /// The first six delegates type their sender as the matching data-property class; the key and
    /// function delegates take a plain object sender.
    /// </summary>
    public delegate void ChartPropertyChangedEventHandler ( ChartDataProperty sender, ChartPropertyChangedEventArgs e );
    public delegate void XAxisPropertyChangedEventHandler ( XAxisDataProperty sender, XAxisPropertyChangedEventArgs e );
    public delegate void YAxisPropertyChangedEventHandler ( YAxisDataProperty sender, YAxisPropertyChangedEventArgs e );
    public delegate void CursorPropertyChangedEventHandler ( CursorDataProperty sender, CursorPropertyChangedEventArgs e );
    public delegate void SeriesPropertyChangedEventHandler ( SeriesDataProperty sender, SeriesPropertyChangedEventArgs e );
    public delegate void SeriesPropertyChangeRequestEventHandler ( SeriesDataProperty sender, SeriesPropertyChangeRequestEventArgs e );
    public delegate void SystemKeyPressedEventHandler ( object sender, SystemKeyPressedEventArgs e );
    public delegate void FunctionRequestEventHandler ( object sender, FunctionRequestEventArgs e );

    #endregion

    #region イベント用クラス

    /// <summary>
    /// 系列プロパティ変更リクエストイベント引数クラス
    /// </summary>
    public class SeriesPropertyChangeRequestEventArgs : EventArgs
        {

        #region コンストラクタ・デストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="index">系列インデックス</param>
        /// <param name="name">系列名</param>
        public SeriesPropertyChangeRequestEventArgs ( int index, string name )
            {
            // The name is stored without any check, so null or an empty string passes through to
            // handlers.
            Index = index;
            Name = name;
            }

        #endregion

        #region プロパティ

        /// <summary>
        /// 系列インデックス
        /// </summary>
        public int Index { get; private set; }

        /// <summary>
        /// 系列名
        /// </summary>
        public string Name { get; private set; }

        #endregion

        }

    /// <summary>
    /// ファンクションリクエストイベント引数クラス
    /// </summary>
    public class FunctionRequestEventArgs : EventArgs
        {

        #region コンストラクタ・デストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="command">リクエストコマンド</param>
        public FunctionRequestEventArgs ( RequestCommands command )
            {
            // Any RequestCommands value is accepted, including Nothing.
            Command = command;
            }

        #endregion

        #region プロパティ

        /// <summary>
        /// コマンド
        /// </summary>
        public RequestCommands Command { get; private set; }

        #endregion

        }

    /// <summary>
    /// システムキーが押されたイベント引数クラス
    /// </summary>
    public class SystemKeyPressedEventArgs : EventArgs
        {

        #region コンストラクタ・デストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="key">キー</param>
        public SystemKeyPressedEventArgs ( Key key )
            {
            // Holds the key as received.
            SystemKey = key;
            }

        #endregion

        #region プロパティ

        /// <summary>
        /// システムキー
        /// </summary>
        public Key SystemKey { get; private set; }

        #endregion

        }

    #endregion

    #endregion
    }
