using System.Windows.Data;
namespace SyvaDex
{
    public sealed partial class StrikePriceFormatter : IMultiValueConverter
    {
        /// <summary>
        /// One-way converter; binding back to the source throws.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
