/*
 * Turns a double click on a chart into the indicator under the pointer, hit-tested with a radius
 * of 3 around the click. Single clicks, misses and senders that are not a ChartControl give null.
 */
using System;
using DevExpress.Mvvm.UI;
using System.Windows.Input;
using DevExpress.Xpf.Charts;

namespace SolriLia
{
    public class MouseDoubleClickArgsConverter : EventArgsConverterBase<MouseButtonEventArgs>
    {
        protected override object Convert(object sender, MouseButtonEventArgs args)
        {

            ChartControl chartControl = sender as ChartControl;
            if (args.ClickCount == 2 && chartControl != null && args != null)
            {
                ChartHitInfo hitInfo = chartControl.CalcHitInfo(args.GetPosition(chartControl), 3d);
                if (hitInfo.InIndicator)
                    return hitInfo.Indicator;
            }
            return null;
        }
    }
}
