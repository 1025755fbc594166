/*
 * Builds the other limits window with its own view model and OtherLimitsData. On show it loads the
 * RedParamItem passed as the first argument.
 */
using System.Windows;
using System.Windows.Controls;
using SyreVex;
using SyvaDex.UFT_Stores;
using static SyvaDex.UFTConstants;

namespace SyvaDex
{
    public partial class OtherLimitsWindow : WindowBase
    {
        public OtherLimitsViewModel OtherLimitsVM;
        public OtherLimitsWindow()
        {
            InitializeComponent();

            OtherLimitsVM = new OtherLimitsViewModel();
            OtherLimitsVM.SetOtherLimitsWin(this);
            // This must come before any RedParam assignment and before the property grid is bound
            // to it.
            OtherLimitsVM.otherLimitsdata = new OtherLimitsData();
			propgrid1.SetPropColumnChooser(true, OtherLimitsVM.otherLimitsdata);
			DataContext = OtherLimitsVM;
        }

        public override void OnShowWindow(object[] args)
        {
            base.OnShowWindow(args);
            // With no arguments, or a first argument that is not a RedParamItem, the previous
            // entity stays shown.
            if (args == null || args.Length == 0) 
				return;
			if (!(args[0] is RedParamItem item)) 
				return;
			OtherLimitsVM.EntityInfo = $"{item.Entitytype}|{item.Entity}";
            OtherLimitsVM.RedParam = item;
        }
    }
}
