using System;

namespace SyvaDex
{
    public sealed class BrokerLevelFunds : SyreVex.WindowBase, System.Windows.Markup.IComponentConnector
    {
        public SyvaDex.BrokerLevelViewModel viewModel;
        internal SyreVex.UFT_TextBox LimitSum;
        internal SyreVex.UFT_TextBox Deposit;
        internal SyreVex.UFT_Button Credit;
        internal SyreVex.UFT_Button Debit;
        internal DevExpress.Xpf.Editors.ToggleSwitch bcktest;
        internal new SyreVex.UFT_TextBox Margin;
        internal SyreVex.UFT_Button Lock;
        internal SyreVex.UFT_Button Unlock;
        internal SyreVex.UFT_Button Redeem;
        internal System.Windows.Controls.Grid RmsGrid;
        internal System.Windows.Controls.Button RMS;
        internal System.Windows.Controls.StackPanel RMSema;
        internal System.Windows.Controls.Border RmsPanel;
        internal UTF_EditBox edbRMSEQPUM;
        internal UTF_EditBox edbRMSOPPUM;
        internal UTF_EditBox edbRMSCOVERORDERUPUM;
        internal UTF_EditBox edbRMSBRACKETORDERUPUM;
        internal UTF_EditBox edbRMSAMLORDERUPUM;
        internal SyreVex.UFT_DataGrid tvRmsList;
        internal SyreVex.UFT_DgTableView RmstableView;
        private bool _contentLoaded;

        public BrokerLevelFunds()
        {
            this.InitializeComponent();
            if (NorenStores.rbh == null)
                NorenStores.rbh = new BrokerLevelViewModel();
            viewModel = NorenStores.rbh;
            viewModel.SetWindow(this);
            this.DataContext = NorenStores.rbh;
        }

        public static string RoleKey
        {
            get
            {
                return "Funds";
            }
        }

        public override void OnShowWindow(Object[] pParams)
        {
            NorenStores.rbh.RefreshData();
            base.OnShowWindow(pParams);

        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.8.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/SyvaDex;component/windows/brokerlevelfunds.xaml", System.UriKind.Relative);

            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.8.0")]
        internal System.Delegate _CreateDelegate(System.Type delegateType, string handler)
        {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.8.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    this.LimitSum = ((SyreVex.UFT_TextBox)(target));
                    return;
                case 2:
                    this.Deposit = ((SyreVex.UFT_TextBox)(target));
                    return;
                case 3:
                    this.Credit = ((SyreVex.UFT_Button)(target));
                    return;
                case 4:
                    this.Debit = ((SyreVex.UFT_Button)(target));
                    return;
                case 5:
                    this.bcktest = ((DevExpress.Xpf.Editors.ToggleSwitch)(target));
                    return;
                case 6:
                    this.Margin = ((SyreVex.UFT_TextBox)(target));
                    return;
                case 7:
                    this.Lock = ((SyreVex.UFT_Button)(target));
                    return;
                case 8:
                    this.Unlock = ((SyreVex.UFT_Button)(target));
                    return;
                case 9:
                    this.Redeem = ((SyreVex.UFT_Button)(target));
                    return;
                case 10:
                    this.RmsGrid = ((System.Windows.Controls.Grid)(target));
                    return;
                case 11:
                    this.RMS = ((System.Windows.Controls.Button)(target));
                    return;
                case 12:
                    this.RMSema = ((System.Windows.Controls.StackPanel)(target));
                    return;
                case 13:
                    this.RmsPanel = ((System.Windows.Controls.Border)(target));
                    return;
                case 14:
                    this.edbRMSEQPUM = ((UTF_EditBox)(target));
                    return;
                case 15:
                    this.edbRMSOPPUM = ((UTF_EditBox)(target));
                    return;
                case 16:
                    this.edbRMSCOVERORDERUPUM = ((UTF_EditBox)(target));
                    return;
                case 17:
                    this.edbRMSBRACKETORDERUPUM = ((UTF_EditBox)(target));
                    return;
                case 18:
                    this.edbRMSAMLORDERUPUM = ((UTF_EditBox)(target));
                    return;
                case 19:
                    this.tvRmsList = ((SyreVex.UFT_DataGrid)(target));
                    return;
                case 20:
                    this.RmstableView = ((SyreVex.UFT_DgTableView)(target));
                    return;
                default:
                    this._contentLoaded = true;
                    return;
            }
        }
    }
}
