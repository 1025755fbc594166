/*
 * Dock window for the product conversion report. It creates the shared
 * ProductConversionBookViewModel, publishes it in NorenStores and binds to it. It also refuses to
 * open for users above a privilege level and asks for a fresh report each time it becomes active.
 */
namespace SyvaDex
{
    using SyreVex;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;

    public sealed partial class ProductConversionBook : UFT_DockWindow, System.Windows.Markup.IComponentConnector
    {
        private ProductConversionBookViewModel _myModel;
        /// <summary>
        /// SetCurrentRef runs before SelectFirstEntity so that the model's selection and
        /// entity-type callbacks are registered before the first entity is picked.
        /// </summary>
        public ProductConversionBook()
        {
            this.InitializeComponent();
            NorenStores.productConversionBookViewModel = new ProductConversionBookViewModel();
            this._myModel = NorenStores.productConversionBookViewModel;
            this.DataContext = _myModel;
            this._myModel.SetCurrentRef(this);
            this.UI_EntityTypes.SelectFirstEntity();
        }
        public static string RoleKey
        {
            get
            {
                return "bk_Alloment";
            }
        }
        public override bool BeforeInvokeDockWindow(object[] myForms)
        {
            // Opening is refused for any privilege that compares greater than CoUserAssignFundOnly
            // in the enum's order.
            if (NorenStores.userData.UserPrivilege > MilaBex.NorenConstants.UserPrev.CoUserAssignFundOnly)
            {
                UFT_Helper.ShowMessageBox(null, "Access Control", "Access to window denied.", MilaBex.NorenConstants.IconType.Information);
                return false;
            }
            return base.BeforeInvokeDockWindow(myForms);
        }
        protected override void OnIsActiveChangedCore()
        {
            base.OnIsActiveChangedCore();
            // On activation nothing is requested in refresh-all mode; otherwise the current
            // entity's history is requested again.
            if (this.IsActive)
            {
                if (NorenStores.productConversionBookViewModel == null)
                {
                    return;
                }
                if (NorenStores.productConversionBookViewModel.bRefreshAll)
                {
                    return;
                }
                NorenStores.productConversionBookViewModel.SearchByInvestorId();
            }
        }
    }
}
