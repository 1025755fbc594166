using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace SyvaDex;

public sealed class PercentageConverter : MarkupExtension, IValueConverter
{
    private static PercentageConverter Instance;

    public PercentageConverter() { }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Multiplies the bound value by ConverterParameter. For example, 400 with parameter 0.25
        // gives 100.
        return System.Convert.ToDouble(value) * System.Convert.ToDouble(parameter);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        // Every XAML use shares one instance.
        return Instance ?? (Instance = new PercentageConverter());
    }
}
