/*
 * Code-behind for the About window. It builds the view model with itself as the view and sets the
 * title from the login view model. On each show it refreshes the plugin list when live plugins
 * exist.
 */
using System;
using System.Windows;
using SyreVex;
using static MilaBex.NorenConstants;


namespace SyvaDex
{
	/// <summary>
	/// Interaction logic for UFT_AboutWin.xaml
	/// </summary>
	public sealed partial class AboutUFT : WindowBase
	{
		private AboutUFTViewModel vm;
		public AboutUFT()
		{
			InitializeComponent();
			vm= new AboutUFTViewModel(this);
			DataContext = vm;

			vm.appTitle = "Version: " + NorenStores.loginWindowViewModel.AppTitle;
			// Applies the attribution formatters from UFTConfig to the tbAttr text block.
			UFT_Helper.WapplyFormatters(UFTConfig.dictAttributions!,tbAttr);
        }

	    public override void OnShowWindow(Object[]? argss)
	    {
		    var nmlManager = NorenStores.pluginsLoader;

		    if (nmlManager?.LoadedPlugins != null && NorenStores.pluginsLoader is {} plmgr && 
		        plmgr.GetLiveLoadedPlugins().Count > 0)
		    {
			    // Hidden keeps the layout space while hiding the border and search box; both are
			    // visible only in TRIAL status, and nothing changes when no live plugins are
			    // loaded.
			    var visibBool = NorenStores.AppStatus == AppStatus.TRIAL ? Visibility.Visible : Visibility.Hidden;
			    brdPluginLog.Visibility = tbInfoSearch.Visibility = visibBool;
			    vm.srcPlugin = plmgr.GetLiveLoadedPlugins();
		    }
		    base.OnShowWindow(argss);
	    }


    }
}
