/*
 * Decides whether a holding's sell control for one exchange is visible. Without the Trade role it
 * always collapses, and a null value is shown. Otherwise the parameter NSE, BSE or MSE selects the
 * matching loaded flag on the HoldingsItem. Any other parameter, or none at all, collapses the
 * control.
 */
using System.Windows;
using System.Windows.Data;

namespace SyvaDex;

public sealed class SellVisibilityConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
    {
        if (!SyreVex.NorenControlsStore.UFT_Actions.IsRoleEnabled("Trade"))
        {
            return Visibility.Collapsed;
        }

        if (value == null)
            return Visibility.Visible;

        HoldingsItem _holdingItem = value as HoldingsItem;

        if (param != null)
        {
            string _param = param?.ToString();

            if (_param == "NSE")
                return _holdingItem.IsNSELoaded ? Visibility.Visible : Visibility.Collapsed;

            if (_param == "BSE")
                return _holdingItem.IsBSELoaded ? Visibility.Visible : Visibility.Collapsed;

            if (_param == "MSE")
                return _holdingItem.IsMSELoaded ? Visibility.Visible : Visibility.Collapsed;
        }

        return Visibility.Collapsed;
    }

    /// <summary>
    /// The converter supports one-way binding only; converting back always throws.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
