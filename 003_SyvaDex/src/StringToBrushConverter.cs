/*
 * Turns a bound value into a Brush by passing its string form to UFT_Helper.GetBrushFromID. The
 * result is null when there is nothing to look up or when the lookup throws.
 */
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
namespace SyvaDex
{
    public sealed class StringToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Brush ForeColor = null;
            // A null binding value falls back to the converter parameter, so the parameter can set
            // a default brush ID.
            object _value = value != null ? value : parameter;
            if (_value != null)
            {
                try
                {
                    ForeColor = UFT_Helper.GetBrushFromID(_value.ToString());
                }
                catch (Exception)
                {
                }
            }
            return ForeColor;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
