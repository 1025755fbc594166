/*
 * Creates the tab's TabOrderVModel, passing itself as owner, and makes it the tab's data context.
 */
using System.Windows.Controls;

namespace SyvaDex;

/// <summary>
/// Interaction logic for TabOrder.xaml
/// </summary>
public sealed partial class TabOrder : TabItem
{
	public TabOrderVModel ViewModel;

	public TabOrder()
	{
		InitializeComponent();
		this.ViewModel = new TabOrderVModel(this);
		base.DataContext = this.ViewModel;
	}
}
