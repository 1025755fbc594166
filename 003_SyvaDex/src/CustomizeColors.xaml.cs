/*
 * Code-behind for a colour customization window: it creates a CustomColorsViewModel that holds the
 * window, sets it as the data context, and keeps it in _model.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using SyreVex;

namespace SyvaDex
{
    /// <summary>
    ///     Interaction logic for CustomizeColors.xaml
    /// </summary>
    public sealed partial class CustomizeColors : WindowBase
    {
        public CustomColorsViewModel _model;

        public CustomizeColors()
        {
            InitializeComponent();
            DataContext = _model = new CustomColorsViewModel(this);
        }
    }
}
