// Plain stand-in for the LiveCharts.Wpf chart control, which no registry serves: a chart is a renderer,
// so it is not rebuilt; it holds only what Export calls, so that Export's code builds and runs.
using System.Windows.Controls;

namespace LiveCharts.Wpf.Charts.Base
{
    public abstract class Chart : UserControl
    {
        public void Update(bool restartView = false, bool force = false)
        {
            InvalidateVisual();
        }
    }
}

namespace LiveCharts.Wpf
{
    public class CartesianChart : Charts.Base.Chart
    {
    }
}
