using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// The history window of a basket, line or sub-line (BluHistoryViewModel's view), opened by the
    /// BLU book's history command with the selected row (keyword BrineLor.BluHistory).
    /// </summary>
    public sealed partial class BluHistoryWin : SyreVex.WindowBase
    {
        private readonly BluHistoryViewModel viewModel = new BluHistoryViewModel();

        public BluHistoryWin()
        {
            InitializeComponent();
            DataContext = viewModel;
        }

        /// <summary>
        /// A basket row or a line row is taken as the window's item and its history is asked for;
        /// any other argument leaves the window as it was.
        /// </summary>
        public override void OnShowWindow(object[] args)
        {
            base.OnShowWindow(args);
            if (args == null || args.Length == 0)
                return;
            if (args[0] is BluBookItem basket)
                viewModel.SetBluItem(basket);
            else if (args[0] is LineBookItem line)
                viewModel.SetLineItem(line);
            else
                return;
            viewModel.GetHistory();
        }
    }
}
