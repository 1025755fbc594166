/*
 * A chart point holding X_axis and Y_axis doubles in backing fields; both are 0 until set.
 */
using DevExpress.Xpf.Core;
using System.Windows.Forms;

namespace SyvaDex
{
    public sealed class LineChart
    {
        private double _xValue;
        private double _yValue;

        public LineChart() { }

        public double X_axis
        {
            get { return _xValue; }
            set { _xValue = value; }
        }
        public double Y_axis
        {
            get { return _yValue; }
            set { _yValue = value; }
        }
    }
}
