// Stand-in for FontAwesome.Sharp: the XAML schema URI that the program's .xaml files map.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.awesome.incremented/wpf/xaml/fontawesome.sharp", "FontAwesome.Sharp")]
