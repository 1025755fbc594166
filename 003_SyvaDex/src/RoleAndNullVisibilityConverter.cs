/*
 * WPF value converters that turn role and menu permissions into UI state. One maps a bound value's
 * null state to Visibility, gated by the admin-reports role; the other two accept either a
 * command, asking whether it may run, or a menu path in the converter parameter, checked against
 * the user's enabled set. All are one-way: ConvertBack throws.
 */
using MilaBex;
using SyreVex;
using System;
using System.Windows;
using System.Windows.Data;

namespace SyvaDex
{

    /// <summary>
    /// check user role and bindvalue is null to display the visibility of buttons
    /// </summary>
	public sealed class RoleAndNullVisibilityConverter:IValueConverter
	{
        public RoleAndNullVisibilityConverter() { }
        /// <summary>
        /// With the role granted, a null parameter shows the element only when the value is null,
        /// and any non-null parameter inverts that to show it only when the value is non-null.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Without this role every element bound through this converter is collapsed, whatever
            // the value.
            if (NorenControlsStore.UFT_Actions.IsRoleEnabled("ph_menu_features_admin_reports"))
            {
                if (parameter == null)
                {
                    if (value == null)
                        return Visibility.Visible;
                    else
                        return Visibility.Collapsed;
                }
                else
                {
                    if (value == null)
                        return Visibility.Collapsed;
                    else
                        return Visibility.Visible;
                }
            }
            else
                return Visibility.Collapsed;
        }

        /// <summary>
        /// Bindings must be one-way; writing back through this converter throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Returns a bool, not a Visibility, so it suits bindings to properties such as IsEnabled.
    /// </summary>
    public sealed class RoleBasedVisibility : IValueConverter
    {
        public RoleBasedVisibility() { }
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return false; //visible false

            // A command value decides by whether it may execute now, and the parameter is ignored.
            if (value is RCommand<object> isEnabledCmd)
            {
                return isEnabledCmd.MayCommandExecute() ? true : false;
            }
            else
            {
                if (parameter != null)
                {
                    // A non-string parameter casts to null and yields false, just like an empty
                    // path.
                    string menuPath = parameter as string;
                    if (string.IsNullOrEmpty(menuPath))
                        return false;
                    return NorenStores.userData.EnabledSegSet.Contains(menuPath) ? true : false;
                }
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Same decision rules as RoleBasedVisibility, but maps the outcome to Visible or Collapsed.
    /// </summary>
    public sealed class RoleBasedVisibleCollpase : IValueConverter
    {
        public RoleBasedVisibleCollpase() { }
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return Visibility.Collapsed; //visible false

            if (value is RCommand<object> isEnabledCmd)
            {
                return isEnabledCmd.MayCommandExecute() ? Visibility.Visible : Visibility.Collapsed;
            }
            else
            {
                if (parameter != null)
                {
                    string menuPath = parameter as string;
                    if (string.IsNullOrEmpty(menuPath))
                        return false;
                    return NorenStores.userData.EnabledSegSet.Contains(menuPath) ? Visibility.Visible : Visibility.Collapsed;
                }
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
