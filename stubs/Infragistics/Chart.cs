// Stand-in for the Infragistics WPF chart (not served here; a renderer is not rebuilt): the chart
// keeps its axes and series and draws nothing. It starts with two axes, the value axis Axes[0] and
// the time axis Axes[1].
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace Infragistics.Windows.Chart
{
    public enum AxisType
    {
        Numeric,
        DateTime,
        PrimaryY
    }

    public class Axis
    {
        public AxisType AxisType { get; set; }
        public bool AutoRange { get; set; }
        public double Maximum { get; set; }
        public double Minimum { get; set; }
        public double Unit { get; set; }
    }

    public class Series
    {
        public object DataSource { get; set; }
    }

    public class XamChart : Control
    {
        private readonly ObservableCollection<Axis> _axes = new ObservableCollection<Axis> { new Axis(), new Axis() };
        private readonly ObservableCollection<Series> _series = new ObservableCollection<Series>();

        public ObservableCollection<Axis> Axes
        {
            get { return _axes; }
        }

        public ObservableCollection<Series> Series
        {
            get { return _series; }
        }

        public void Refresh()
        {
            InvalidateVisual();
        }

        public void DataSourceRefresh()
        {
            InvalidateVisual();
        }
    }
}
