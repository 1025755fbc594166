/*
 * Hosts the bulk payout screen by creating a BulkPayoutVM, binding it as DataContext and passing
 * itself to the view model as the owner of its message boxes. RoleKey returns a fixed key string.
 */
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpf.Grid;
using MilaBex;
using SyreVex;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace SyvaDex
{
    public sealed partial class BulkPayoutWin : WindowBase
    {
        private BulkPayoutVM viewModel;

        public BulkPayoutWin()
        {
            this.InitializeComponent();
            this.viewModel = new BulkPayoutVM();
            this.DataContext =  this.viewModel ;
            this.viewModel.SetWindow(this);
        }

        public static string RoleKey
        {
            get { return "121"; }
        }
    }
}
