/*
 * Settings tab whose constructor loads its XAML and binds it to the shared
 * scripPropertiesViewModel held by NorenStores.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace SyvaDex
{
	/// <summary>
	/// Interaction logic for TabCompInfo.xaml
	/// </summary>
	[SuppressMessage("Performance", "CA1822:Mark members as static", Justification = "<Pending>")]
	[SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
	public sealed partial class TabCompInfo : TabItem
	{
		public TabCompInfo()
		{
            InitializeComponent();
			this.DataContext = NorenStores.scripPropertiesViewModel;
        }
	}
}
