/*
 * Code-behind for a XAML-defined control derived from ChartControl; the constructor only loads its
 * markup.
 */
using System.Windows.Controls;

namespace TimeChartComponent.Controls
{
    /// <summary>
    /// DistanceUnitSeleclor.xaml の相互作用ロジック
    /// </summary>
    public partial class DistanceUnitSeleclor : ChartControl
    {
        public DistanceUnitSeleclor()
        {
            InitializeComponent();
        }
    }
}
