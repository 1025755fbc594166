using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using SyreVex;

namespace MutualFundPlugin
{
    public class AddMandateIdWindow : WindowBase, IComponentConnector
    {
        private AddMandateIdViewModel viewMandate;

        internal UTFP_EditBox Amttxt;

        internal ComboBox comboaccounts;

        internal RadioButton sbradio;

        internal RadioButton cbradio;

        internal RadioButton neradio;

        internal RadioButton noradio;

        internal DatePicker CtrlStartDate;

        internal DatePicker CtrlendDate;

        private bool _contentLoaded;

        public AddMandateIdWindow()
        {
            // Loading the XAML fills the named control fields through Connect, so they can be used
            // once this call returns.
            this.InitializeComponent();
            // The view model is created only on the first opening and kept in MutualFundStores
            // from then on.
            bool flag = MutualFundStores._viewMandateId == null;
            if (flag)
            {
                MutualFundStores._viewMandateId = new AddMandateIdViewModel();
            }
            // Every window opened shares this one view model, so values entered in an earlier
            // opening stay in place when the dialog opens again.
            this.viewMandate = MutualFundStores._viewMandateId;
            base.DataContext = this.viewMandate;
            // The current window is handed over after DataContext is set, so the shared model
            // always points at the most recently opened window.
            this.viewMandate.SetTargetWin(this);
        }

        [System.Diagnostics.DebuggerNonUserCode, System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            bool contentLoaded = this._contentLoaded;
            if (!contentLoaded)
            {
                this._contentLoaded = true;
                Uri resourceLocator = new Uri("/MutualFundPlugin;component/view/addmandateidwindow.xaml", UriKind.Relative);
                Application.LoadComponent(this, resourceLocator);
            }
        }

        [System.Diagnostics.DebuggerNonUserCode, System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        internal Delegate _CreateDelegate(Type delegateType, string handler)
        {
            return Delegate.CreateDelegate(delegateType, this, handler);
        }

        [System.Diagnostics.DebuggerNonUserCode, System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0"), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            // Each id matches one named element in the XAML, so the ids must stay in step with the
            // markup.
            switch (connectionId)
            {
                case 1:
                    this.Amttxt = (UTFP_EditBox)target;
                    return;
                case 2:
                    this.comboaccounts = (ComboBox)target;
                    return;
                case 3:
                    this.sbradio = (RadioButton)target;
                    return;
                case 4:
                    this.cbradio = (RadioButton)target;
                    return;
                case 5:
                    this.neradio = (RadioButton)target;
                    return;
                case 6:
                    this.noradio = (RadioButton)target;
                    return;
                case 7:
                    this.CtrlStartDate = (DatePicker)target;
                    return;
                case 8:
                    this.CtrlendDate = (DatePicker)target;
                    return;
                default:
                    // An unknown connection id marks the content as loaded without assigning any
                    // field.
                    this._contentLoaded = true;
                    return;
            }
        }
    }
}
