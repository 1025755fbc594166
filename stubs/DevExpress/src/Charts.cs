// Stand-in for DevExpress: DevExpress.Xpf.Charts types (chart control, diagram, panes, axes, series, event arguments)
// as the program uses them, on WPF's Control and FrameworkContentElement.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace DevExpress.Xpf.Charts
{
    [ContentProperty(nameof(Diagram))]
    public class ChartControl : Control
    {
        public static readonly DependencyProperty DiagramProperty =
            DependencyProperty.Register(nameof(Diagram), typeof(Diagram), typeof(ChartControl));

        public Diagram Diagram { get => (Diagram)GetValue(DiagramProperty); set => SetValue(DiagramProperty, value); }

        public ObservableCollection<Legend> Legends { get; } = new ObservableCollection<Legend>();

        /// <summary>The chart's own commands (adding an indicator ...).</summary>
        public ChartCommands Commands { get; } = new ChartCommands();

        /// <summary>What lies at the given point of the chart, within the given radius.</summary>
        public ChartHitInfo CalcHitInfo(Point point) => CalcHitInfo(point, 0d);

        public ChartHitInfo CalcHitInfo(Point point, double radius) => new ChartHitInfo();

    }

    public class ChartCommands
    {
        public System.Windows.Input.ICommand AddIndicatorCommand { get; } = new System.Windows.Input.RoutedCommand("AddIndicator", typeof(ChartControl));
    }

    public abstract class Diagram : FrameworkContentElement
    {
    }

    public enum VerticalPosition
    {
        Top,
        TopOutside,
        Center,
        Bottom,
        BottomOutside
    }

    public class Legend : FrameworkContentElement
    {
        public VerticalPosition VerticalPosition { get; set; }
    }

    /// <summary>What lies under a point of a chart: a series point or an indicator.</summary>
    public class ChartHitInfo
    {
        public bool InSeriesPoint => SeriesPoint != null;
        public SeriesPoint SeriesPoint { get; set; }
        public bool InIndicator => Indicator != null;
        public object Indicator { get; set; }
    }

    /// <summary>One point of a series, with the caller's object in Tag.</summary>
    public class SeriesPoint : FrameworkContentElement
    {
    }

    public class CrosshairLegendElement
    {
        public CrosshairLegendElement(SeriesPoint seriesPoint)
        {
            SeriesPoint = seriesPoint;
        }

        public SeriesPoint SeriesPoint { get; }

        /// <summary>The brush the crosshair label of this point is drawn with.</summary>
        public System.Windows.Media.Brush Foreground { get; set; }
    }

    public class AxisX2D : FrameworkContentElement
    {
        /// <summary>The shown part of the axis.</summary>
        public Range VisualRange { get; set; } = new Range();

        public Range ActualVisualRange => VisualRange;
    }

    /// <summary>The part of an axis that is shown.</summary>
    public class Range
    {
        public bool Auto { get; private set; } = true;

        /// <summary>Lets the range follow the data again.</summary>
        public void SetAuto() => Auto = true;
    }

    [ContentProperty(nameof(Series))]
    public class XYDiagram2D : Diagram
    {
        public static readonly DependencyProperty DefaultPaneProperty =
            DependencyProperty.Register(nameof(DefaultPane), typeof(Pane), typeof(XYDiagram2D));

        public XYDiagram2D()
        {
            Panes = new ObservableCollection<Pane>();
            SecondaryAxesY = new ObservableCollection<SecondaryAxisY2D>();
            Series = new ObservableCollection<Series>();
        }

        public Pane DefaultPane { get => (Pane)GetValue(DefaultPaneProperty); set => SetValue(DefaultPaneProperty, value); }
        public static readonly DependencyProperty AxisXProperty =
            DependencyProperty.Register(nameof(AxisX), typeof(AxisX2D), typeof(XYDiagram2D));

        public AxisX2D AxisX { get => (AxisX2D)GetValue(AxisXProperty); set => SetValue(AxisXProperty, value); }
        public AxisX2D ActualAxisX => AxisX ?? defaultAxisX;
        private readonly AxisX2D defaultAxisX = new AxisX2D();
        public ObservableCollection<Pane> Panes { get; }
        public ObservableCollection<SecondaryAxisY2D> SecondaryAxesY { get; }
        public ObservableCollection<Series> Series { get; }
    }

    public class Pane : FrameworkContentElement
    {
        public Thickness Padding { get; set; }
    }

    public class SecondaryAxisY2D : FrameworkContentElement
    {
    }

    /// <summary>A diagram without axes, for pie series.</summary>
    [ContentProperty(nameof(Series))]
    public class SimpleDiagram2D : Diagram
    {
        public ObservableCollection<Series> Series { get; } = new ObservableCollection<Series>();
    }

    public abstract class Series : FrameworkContentElement
    {
        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register(nameof(DataSource), typeof(object), typeof(Series));
        public static readonly DependencyProperty ArgumentDataMemberProperty =
            DependencyProperty.Register(nameof(ArgumentDataMember), typeof(string), typeof(Series));

        /// <summary>The objects the series' points are made of.</summary>
        public object DataSource { get => GetValue(DataSourceProperty); set => SetValue(DataSourceProperty, value); }

        /// <summary>The property of those objects that gives a point's argument.</summary>
        public string ArgumentDataMember { get => (string)GetValue(ArgumentDataMemberProperty); set => SetValue(ArgumentDataMemberProperty, value); }
    }

    /// <summary>A series of open/high/low/close points, each value from a property of the data objects.</summary>
    public abstract class FinancialSeries2D : Series
    {
        public static readonly DependencyProperty OpenValueDataMemberProperty =
            DependencyProperty.Register(nameof(OpenValueDataMember), typeof(string), typeof(FinancialSeries2D));
        public static readonly DependencyProperty HighValueDataMemberProperty =
            DependencyProperty.Register(nameof(HighValueDataMember), typeof(string), typeof(FinancialSeries2D));
        public static readonly DependencyProperty LowValueDataMemberProperty =
            DependencyProperty.Register(nameof(LowValueDataMember), typeof(string), typeof(FinancialSeries2D));
        public static readonly DependencyProperty CloseValueDataMemberProperty =
            DependencyProperty.Register(nameof(CloseValueDataMember), typeof(string), typeof(FinancialSeries2D));

        public string OpenValueDataMember { get => (string)GetValue(OpenValueDataMemberProperty); set => SetValue(OpenValueDataMemberProperty, value); }
        public string HighValueDataMember { get => (string)GetValue(HighValueDataMemberProperty); set => SetValue(HighValueDataMemberProperty, value); }
        public string LowValueDataMember { get => (string)GetValue(LowValueDataMemberProperty); set => SetValue(LowValueDataMemberProperty, value); }
        public string CloseValueDataMember { get => (string)GetValue(CloseValueDataMemberProperty); set => SetValue(CloseValueDataMemberProperty, value); }
    }

    public class CandleStickSeries2D : FinancialSeries2D
    {
    }

    public class PieSeries2D : Series
    {
        public static readonly DependencyProperty TotalLabelProperty =
            DependencyProperty.Register(nameof(TotalLabel), typeof(PieTotalLabel), typeof(PieSeries2D));

        /// <summary>The label with the sum of the pie's values.</summary>
        public PieTotalLabel TotalLabel { get => (PieTotalLabel)GetValue(TotalLabelProperty); set => SetValue(TotalLabelProperty, value); }
    }

    public class PieTotalLabel : FrameworkContentElement
    {
    }

    /// <summary>The time unit of a date-time axis.</summary>
    public enum DateTimeMeasureUnit
    {
        Millisecond,
        Second,
        Minute,
        Hour,
        Day,
        Week,
        Month,
        Quarter,
        Year
    }

    /// <summary>One interval of a chart's interval list: its caption, unit and multiplier (3 minutes ...).</summary>
    public class ChartIntervalItem
    {
        public string Caption { get; set; }
        public DateTimeMeasureUnit MeasureUnit { get; set; }
        public int MeasureUnitMultiplier { get; set; }
    }

    public class CustomDrawCrosshairEventArgs : EventArgs
    {
        public CustomDrawCrosshairEventArgs(IEnumerable<CrosshairLegendElement> elements)
        {
            CrosshairLegendElements = elements.ToList();
        }

        public IList<CrosshairLegendElement> CrosshairLegendElements { get; }
    }
}
