using MilaBex;
using SyreVex;
using System.Windows;

namespace SyvaDex
{
    /// ------------------------------
    /// <summary>
    /// <para> Price ladder docwindow class </para>
    /// </summary>
    /// ------------------------------
    public sealed partial class PriceLadDocWin : UFT_DockWindow
    {
        public PriceLadderViewModel LadderViewModel;

        /// ------------------------------
        /// <summary>
        /// <para> Constructor </para>
        /// </summary>
        /// ------------------------------
        public PriceLadDocWin()
        {
            InitializeComponent();

            LadderViewModel = new PriceLadderViewModel();
            LadderViewModel.SetUftWinRef(this);

            DataContext = LadderViewModel;
        }

        /// ------------------------------
        /// <summary>
        /// <para> OnInvoke event handler </para>
        /// </summary>
        /// ------------------------------
        public override bool BeforeInvokeDockWindow(object[] ParamsArray)
        {
            // A null or empty array, or a null first entry, shows a failure message and refuses to
            // open.
            if (ParamsArray == null || ParamsArray.Length == 0 || ParamsArray[0] == null)
            {
                UFT_Helper.ShowMessageBox(null, Securitykeydecoder.b(110, '='), Securitykeydecoder.b(863, '-'), NorenConstants.IconType.Failure);
                return false;
            }

            var item = ParamsArray[0] as SyvaDex.UFT_Stores.MarketWatchItem;
            // A first entry that is not a MarketWatchItem refuses to open without any message.
            if (item == null)
                return false;

            // The same caption goes to both WinCaption and Caption.
            var caption = Securitykeydecoder.b(882, '-') + item.Exchange + Securitykeydecoder.b(115, '=') + item.Trading_Symbol;
            WinCaption = caption;
            Caption = caption;

            // The item is passed before base runs, so the view model already holds it even if base
            // returns false.
            LadderViewModel.SetCurrentSymbol(item);

            return base.BeforeInvokeDockWindow(ParamsArray);
        }

        /// ------------------------------
        /// <summary>
        /// <para> DockWindow close event handler </para>
        /// </summary>
        /// ------------------------------
        public override void OnDockWindowClose()
        {
            base.OnDockWindowClose();
            // Release runs after the base close, completing the SetUftWinRef and
            // SetCurrentSymbol calls made earlier.
            LadderViewModel.Release();
        }
    }
}
