/*
 * Maps a ChangeState bound in WPF to the foreground brush from SkinsHelper, using one brush for a
 * rise, one for a fall and one for anything else.
 */
using System;
using System.Windows.Data;

namespace SyvaDex
{
    public sealed class SpotRateForeGroundColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The unboxing cast throws if the bound value is null or not a ChangeState.
            var changeState = (ChangeState)value;

            if (changeState == ChangeState.Up)
            {
                return SkinsHelper.GetChangeUpBrush();
            }
            else if (changeState == ChangeState.Down)
            {
                return SkinsHelper.GetChangeDownBrush();
            }
            else
            {
                // Any state other than Up or Down falls back to the schedule foreground brush.
                return SkinsHelper.GetScheduleForeGround();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A binding that writes a value back through this converter throws here.
            throw new NotSupportedException();
        }
    }
}
