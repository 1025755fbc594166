/*
 * Maps an integer state to a brush: 0 to confgrey, 1 to confyello, 2 to Brush_Green and -1 to
 * Brush_Red. Null and any other number also give confgrey.
 */
using System;
using System.Windows.Data;


namespace SyvaDex
{
    public sealed class BoolToColorNorenLink : IValueConverter
    {
        public object Convert(object norstate, Type targetType, object reverse, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed int, or the cast throws. The parameter is ignored.
            if (norstate != null)
            {
                if ((int)norstate == 0) return UFTConstants.confgrey;
                if ((int)norstate == 1) return UFTConstants.confyello;
                if ((int)norstate == 2) return UFTConstants.Brush_Green;
                if ((int)norstate == -1) return UFTConstants.Brush_Red;
                return UFTConstants.confgrey;
            }
            else
                return UFTConstants.confgrey;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
