/*
 * Shows one fixed image for true and none for false; the parameter is unused.
 */
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace SyvaDex
{
    public sealed class BoolToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object reverse, System.Globalization.CultureInfo culture)
        {
            // Builds a new BitmapImage from the relative path on each call; returning null leaves
            // the image empty.
            if ((bool)value)
                return new BitmapImage(new Uri("/Images/Common/qblconfirmBug.png", UriKind.Relative));

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
