/*
 * Settings window that gives its view model a reference to itself on construction. Closing is
 * cancelled and the window only hides, so the same instance can be shown again.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Data.Filtering;
using DevExpress.Xpf.Grid;
using SyreVex;

namespace SyvaDex;
public sealed partial class ChartSettingsWin : WindowBase
{

    /// <summary>
    /// Initializes a new instance of the <see cref="ChartSettingsWin" /> class.
    /// </summary>
    public ChartSettingsWin()
    {
        this.InitializeComponent();
        ViewModel.SetTargetWindow(this);
    }

    private void Window_Closing(object sender, CancelEventArgs e)
    {
        e.Cancel = true;
        Visibility = Visibility.Hidden;
    }
}
