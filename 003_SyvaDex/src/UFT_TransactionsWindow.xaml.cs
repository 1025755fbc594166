/*
 * Dock window that hosts the depth ladder. The constructor creates the view model, gives it this
 * view through SetView and makes it the data context. Before opening, the first argument must be a
 * market watch item, which goes to SetCurrentScrip. On close, the view model stops its timer and
 * ends the feed watch.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using SyreVex;

namespace SyvaDex
{
    public sealed partial class Transactions : UFT_DockWindow
    {
        public TransactionsViewModel vm = null;
        public Transactions()
        {
            InitializeComponent();
            this.vm = new TransactionsViewModel();
            vm.SetView(this);
            this.DataContext = vm;
        }

        public override bool BeforeInvokeDockWindow(object[] args)
        {
            // Missing arguments show a message and cancel the open, while an argument of the wrong
            // type cancels it silently.
            if (args == null || args.Length == 0 || args[0] == null)
            {
                UFT_Helper.ShowMessageBox(null, "Message", "Invalid instrument selected.", MilaBex.NorenConstants.IconType.Error);
                return false;
            }

            var marketWatchItem = args[0] as UFT_Stores.MarketWatchItem;
            if (marketWatchItem == null)
            {
                return false;
            }
            vm.SetCurrentScrip(marketWatchItem);
            return base.BeforeInvokeDockWindow(args);
        }

        public override void OnDockWindowClose()
        {
            base.OnDockWindowClose();
            vm.LocalRelease();
        }
    }
}
