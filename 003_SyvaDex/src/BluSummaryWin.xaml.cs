/*
 * Shows a window bound to the view model in the shared NorenStores.bluSummaryViewModel field,
 * which it creates only if none exists yet. When the client editor's value changes, it rebuilds
 * headers, grid source, grouping, tile, summary and format rules in that order, and on closing it
 * calls the model's cleanup.
 */
using SyreVex;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for BluSummaryWin.xaml
    /// </summary>
    public sealed partial class BluSummaryWin : WindowBase
    {
        public BluSummaryWin()
        {
            InitializeComponent();
            // An existing instance is kept and bound to this new window, so its state carries
            // over.
            if (NorenStores.bluSummaryViewModel == null)
                NorenStores.bluSummaryViewModel = new BluSummaryViewModel();
            NorenStores.bluSummaryViewModel.UpdOpenWinInst(this);
            NorenStores.bluSummaryViewModel.GenerateColumnList();
            DataContext = NorenStores.bluSummaryViewModel;
        }

        public override void OnShowWindow(object[] data)
        {
            base.OnShowWindow(data);
        }

        void ClientEditor_EditValueChanged(object? sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            NorenStores.bluSummaryViewModel.GenerateHeaders();
            NorenStores.bluSummaryViewModel.SetBluSummaryGridSource();
            NorenStores.bluSummaryViewModel.GroupRows();
            NorenStores.bluSummaryViewModel.BluSummaryTile();
            NorenStores.bluSummaryViewModel.InitializeBlueSummary();
            NorenStores.bluSummaryViewModel.FormatConditionRule();
            
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Cleanup runs before base.OnClosing, so it runs even if a Closing handler later
            // cancels the close.
            NorenStores.bluSummaryViewModel.SummaryDisposeClean();
            base.OnClosing(e);
        }
    }
}
