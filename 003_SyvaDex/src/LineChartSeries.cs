/*
 * A named chart line that carries a brush colour and an observable collection of LineChart points.
 * Values starts as null, so a collection must be assigned before points can be added.
 */
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace SyvaDex
{
    public sealed class LineChartSeries
    {
        private string _lineName;
        private ObservableCollection<LineChart> _values;
        private Brush _lineColor;
        public LineChartSeries() { }
        public string LineName
        {
            get { return _lineName; }
            set { _lineName = value; }
        }
        public ObservableCollection<LineChart> Values
        {
            get { return _values; }
            set { _values = value; }
        }
        public Brush LineColor
        {
            get { return _lineColor; }
            set { _lineColor = value; }
        }
    }
}
