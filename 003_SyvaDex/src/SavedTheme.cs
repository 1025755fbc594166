/*
 * WPF value converter that ignores its input and returns the theme key currently selected in the
 * settings store; converting back is not supported.
 */
using System.Windows.Data;
using System.Globalization;

namespace SyvaDex;

public sealed class SavedTheme :IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return NorenStores.settingsStore.GetSelectedThemeKey();
    }
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
