/*
 * Code-behind for the conversion dialog. It creates its view model as DataContext, passes the
 * holding and conversion mode to PrepareToShow before the window opens, and preselects an option
 * once the window is shown.
 */
using SyreVex;
using System.Windows;
using System.Windows.Controls;
namespace SyvaDex
{
    public sealed partial class ConvertT0NrmlWindow : WindowBase
    {
        public ConvertT0NrmlViewModel viewModel;

        public static string RoleKey
        {
            get { return "34896"; }
        }

        public ConvertT0NrmlWindow() : base()
        {
            InitializeComponent();
            if (viewModel == null)
            {
                viewModel = new ConvertT0NrmlViewModel();
            }
            this.DataContext = viewModel;
        }

        public override bool BeforeInvokeWindow(params object[] param)
        {
            if (param == null || (param != null && param.Length == 0))
            {
                return false;
            }

            // Exactly two parameters are expected, a HoldingsItem and a bool; param[1] is unboxed
            // to bool, which throws for any other type. Other shapes skip preparation and go
            // straight to the base check.
            if (param[0] != null && param.Length == 2)
            {

                HoldingsItem hldItem = param[0] as HoldingsItem;
                if (hldItem != null)
                {
                    if (!viewModel.PrepareToShow(this, hldItem, (bool)param[1]))
                    {
                        return false;
                    }
                }
            }

            return base.BeforeInvokeWindow(param);

        }

        public override void OnShowWindow(params object[] param)
        {
            base.OnShowWindow(param);
            viewModel.PrepareCheckboxCaption();
        }
    }
}
