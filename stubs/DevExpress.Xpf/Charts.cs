// Stand-in for DevExpress.Xpf.Charts (DevExpress WPF charts): the chart, diagram, series and axis members the screens use.
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace DevExpress.Xpf.Charts
{
    public class CustomAxisLabel : FrameworkContentElement
    {
        public object Value { get; set; }
        public object Content { get; set; }
        public CustomAxisLabel() { }
        public CustomAxisLabel(object value, object content) { Value = value; Content = content; }
    }

    public class AxisBase : FrameworkContentElement
    {
        public ObservableCollection<CustomAxisLabel> CustomLabels { get; } = new ObservableCollection<CustomAxisLabel>();
        public object Title { get; set; }
    }

    public class AxisX2D : AxisBase { }
    public class AxisY2D : AxisBase { }

    public class SeriesPoint : FrameworkContentElement
    {
        public SeriesPoint() { }
        public SeriesPoint(object argument, double value) { Argument = argument; Value = value; }
        public object Argument { get; set; }
        public double Value { get; set; }
    }

    public class Series : FrameworkContentElement
    {
        public IEnumerable DataSource { get; set; }
        public string ArgumentDataMember { get; set; }
        public string ValueDataMember { get; set; }
        public ObservableCollection<SeriesPoint> Points { get; } = new ObservableCollection<SeriesPoint>();
        public object DisplayName { get; set; }
    }

    public class XYSeries2D : Series { }
    public class PointSeries2D : XYSeries2D { }
    public class LineSeries2D : XYSeries2D { }
    public class RangeBarOverlappedSeries2D : XYSeries2D
    {
        public string Value2DataMember { get; set; }
    }

    [ContentProperty("Series")]
    public class Diagram : FrameworkContentElement
    {
        public ObservableCollection<Series> Series { get; } = new ObservableCollection<Series>();
    }

    public class XYDiagram2D : Diagram
    {
        public AxisX2D AxisX { get; set; } = new AxisX2D();
        public AxisY2D AxisY { get; set; } = new AxisY2D();
    }

    [ContentProperty("Diagram")]
    public class ChartControl : Control
    {
        public Diagram Diagram { get; set; }
    }
}
