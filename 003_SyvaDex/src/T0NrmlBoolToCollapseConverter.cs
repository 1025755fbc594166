/*
 * Gives a holdings row element its visibility from the row's T0 flag, and only when the user has
 * the matching role.
 */
using MilaBex;
using SyreVex;
using System.Windows;
using System.Windows.Data;

namespace SyvaDex
{
    public sealed class T0NrmlBoolToCollapseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // When the role is disabled every element collapses, whatever the value or parameter.
            if (!NorenControlsStore.UFT_Actions.IsRoleEnabled(UFTKeys.IsMisProductTOverwriteById))
            {
                return Visibility.Collapsed;
            }
            else
            {
                if (value is null)
                {
                    return Visibility.Collapsed;
                }

                else
                {
                    var _holding = value as HoldingsItem;

                    // Any non-null parameter shows the element only for non-T0 holdings, and a
                    // null parameter shows it only for T0 holdings. Two bindings that differ only
                    // in parameter therefore show complementary elements.
                    if (parameter != null) //==Normal
                    {
                        return (_holding.bIsT0Holdn) ? Visibility.Collapsed : Visibility.Visible;
                    }
                    else
                    {
                        return (_holding.bIsT0Holdn) ? Visibility.Visible : Visibility.Collapsed;
                    }
                }


            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
