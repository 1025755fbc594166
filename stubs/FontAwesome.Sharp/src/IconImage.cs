// Stand-in for FontAwesome.Sharp: IconImage, an Image that shows one IconChar, as the program's XAML places it.
using System.Windows;
using System.Windows.Controls;

namespace FontAwesome.Sharp
{
    public class IconImage : Image
    {
        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register(nameof(Icon), typeof(IconChar), typeof(IconImage), new PropertyMetadata(IconChar.None));

        public IconChar Icon
        {
            get => (IconChar)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }
    }
}
