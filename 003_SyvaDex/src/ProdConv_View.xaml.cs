namespace SyvaDex
{
    using SyreVex;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;

    public sealed class ProductConversionBook : UFT_DockWindow, System.Windows.Markup.IComponentConnector
    {
        private ProductConversionBookViewModel _myModel;
        internal ProductConversionBook oProdConvVW;
        internal DevExpress.Xpf.Editors.ToggleSwitch InvstEntityTypeTgl;
        internal ETypesViewer UI_EntityTypes;
        internal SyreVex.UFT_DataGrid ProdConvGrid;
        private bool _contentLoaded;
        public ProductConversionBook()
        {
            this.InitializeComponent();
            NorenStores.qyr = new ProductConversionBookViewModel();
            this._myModel = NorenStores.qyr;
            this.DataContext = _myModel;
            this._myModel.SetCurrentRef(this);
            this.UI_EntityTypes.SelectOfflineItem();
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
            if (NorenStores.qws.UserPrivilege > MilaBex.NorenConstants.UserPrev.CoUserAssignFundOnly)
            {
                UFT_Helper.acma(null, "Access Control", "Access to window denied.", MilaBex.NorenConstants.IconType.Information);
                return false;
            }
            return base.BeforeInvokeDockWindow(myForms);
        }
        protected override void OnIsActiveChangedCore()
        {
            base.OnIsActiveChangedCore();
            if (this.IsActive)
            {
                if (NorenStores.qyr == null)
                {
                    return;
                }
                if (NorenStores.qyr.bRefreshAll)
                {
                    return;
                }
                NorenStores.qyr.SearchByInvestorId();
            }
        }
        /// <summary>InitializeComponent</summary>
        [GeneratedCode("PresentationBuildTasks", "10.0.8.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (this._contentLoaded)
            {
                return;
            }
            this._contentLoaded = true;
            System.Uri resourceLocator = new System.Uri("/SyvaDex;component/uft_winmodules/productconversion/prodconv_view.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocator);
        }

        [GeneratedCode("PresentationBuildTasks", "10.0.8.0"), EditorBrowsable(EditorBrowsableState.Never), DebuggerNonUserCode]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1502:AvoidExcessiveComplexity", Justification = "Generated code.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code.")]
        internal System.Delegate _CreateDelegate(System.Type delegateType, string handler)
        {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }

        [GeneratedCode("PresentationBuildTasks", "10.0.8.0"), EditorBrowsable(EditorBrowsableState.Never), DebuggerNonUserCode]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "Unknown technique")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated code.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "Generated code.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Windows.Application.LoadComponent(System.Object,System.Uri)", Justification = "Generated code.")]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    this.oProdConvVW = (SyvaDex.ProductConversionBook)target;
                    break;
                case 2:
                    this.InvstEntityTypeTgl = ((DevExpress.Xpf.Editors.ToggleSwitch)(target));
                    break;
                case 3:
                    this.UI_EntityTypes = ((SyvaDex.ETypesViewer)(target));
                    break;
                case 4:
                    this.ProdConvGrid = ((SyreVex.UFT_DataGrid)(target));
                    break;
                default:
                    this._contentLoaded = true;
                    break;
            }
        }
    }
}
