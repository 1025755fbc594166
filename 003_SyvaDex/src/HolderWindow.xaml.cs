/*
 * Window titled with the strategy name passed to its constructor. It supports dragging, a maximize
 * toggle and close. Closing only hides it, so the same instance can be shown again. HideButton
 * keeps the button grid's layout space.
 */
using MilaBex;
using SyreVex;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SyvaDex;

/// <summary>
/// Interaction logic for HolderWindow.xaml
/// </summary>
public sealed partial class HolderWindow : WindowBase
{
    public HolderWindow(String SelectedStrategy)
    {
        InitializeComponent();
        this.TitleText.Text = SelectedStrategy;
    }
    public void HideButton()
    {
        this.GridforButton.Visibility = Visibility.Hidden;
    }

    void windowDragArea_MouseDown(object sender, MouseButtonEventArgs e)
    {
        if (e.RightButton != MouseButtonState.Pressed)
        {
            try
            {
                // DragMove throws when the left button is not down, e.g. on a middle click, and
                // the empty catch swallows that.
                this.DragMove();
            }
            catch { }
        }
    }

    private void CloseWindows_Click(object sender, RoutedEventArgs e)
    {
        this.Hide();
    }

    private void ExpandMinimizeWindows_Click(object sender, RoutedEventArgs e)
    {
        // XOR flips WindowState between Normal (0) and Maximized (2).
        this.WindowState ^= System.Windows.WindowState.Maximized;
    }
}
