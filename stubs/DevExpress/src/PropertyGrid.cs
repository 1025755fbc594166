// Stand-in for DevExpress: DevExpress.Xpf.PropertyGrid types (property grid, its validation event arguments)
// as the program uses them, on WPF's Control.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.PropertyGrid
{
    public class PropertyGridControl : Control
    {
        public static readonly DependencyProperty SelectedObjectProperty =
            DependencyProperty.Register(nameof(SelectedObject), typeof(object), typeof(PropertyGridControl));

        public object SelectedObject { get => GetValue(SelectedObjectProperty); set => SetValue(SelectedObjectProperty, value); }

        /// <summary>
        /// Never raised in this stub, whereas DevExpress's PropertyGridControl raises it when an
        /// edited cell value is validated.
        /// </summary>
        public event ValidateCellEventHandler ValidateCell;
        public event InvalidCellExceptionEventHandler InvalidCellException;
    }

    public delegate void ValidateCellEventHandler(object sender, ValidateCellEventArgs e);
    public delegate void InvalidCellExceptionEventHandler(object sender, InvalidCellExceptionEventArgs e);

    public class ValidateCellEventArgs : EventArgs
    {
        public bool IsValid { get; set; } = true;
    }

    public class InvalidCellExceptionEventArgs : EventArgs
    {
    }

    public class PropertyDescriptionPresenterControl : ContentControl
    {
    }
}
