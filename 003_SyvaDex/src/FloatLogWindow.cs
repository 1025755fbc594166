/*
 * A resizable floating window, opened at the center of the screen at 800 by 180, whose whole
 * content is one stretching Grid. The Grid is public so other code can place log content into it,
 * and the title and grid name are resource key names produced by nameof.
 */
using SyreVex;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace SyvaDex
{
    public sealed class FloatLogWindow : WindowBase
    {
        public Grid TabPageLogGrid;

        public FloatLogWindow()
        {
            Title = nameof(Res.strFloatingLog);
            WindowStyle = WindowStyle.SingleBorderWindow;
            ResizeMode = ResizeMode.CanResize;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Width = 800;
            Height = 180;
            Icon = NorenStores.GetAppIcon();

            TabPageLogGrid = new Grid();
            TabPageLogGrid.HorizontalAlignment = HorizontalAlignment.Stretch;
            TabPageLogGrid.VerticalAlignment = VerticalAlignment.Stretch;
            TabPageLogGrid.Name = nameof(Res.strTabPageLogGrid);
            Content = TabPageLogGrid;
        }
    }
}
