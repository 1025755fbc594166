/*
 * IsAccepted becomes true only through OK, so closing any other way leaves it false.
 */
using System.Windows;

namespace SyvaDex;

public sealed partial class ColorPicker
{
    public bool IsAccepted = false;
    public ColorPicker()
    {
        this.InitializeComponent();
    }

    private void OnOkClick(object sender, RoutedEventArgs e)
    {
        IsAccepted = true;
        Close();
    }
}
