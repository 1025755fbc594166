using System;
using System.Windows.Data;

namespace SyvaDex
{
    /// <summary>
    /// Maps a bool to the configured colours, false to red and true to green; any non-null
    /// parameter swaps them. A non-bool value throws.
    /// </summary>
    public sealed class BoolToColor : IValueConverter
    {
        public object Convert(object ptsell, Type targetType, object reverse, System.Globalization.CultureInfo culture)
        {
            if (reverse != null)
            {
                if ((bool)ptsell == false)
                    return UFTConstants.confgrn;
                else
                    return UFTConstants.confred;
            }
            if ((bool)ptsell == false)
                return UFTConstants.confred;
            else
                return UFTConstants.confgrn;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
