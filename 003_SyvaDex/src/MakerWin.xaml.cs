namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for MakerWin.xaml
    /// </summary>
    public sealed partial class MakerWin : WindowBase
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        private MakerWinViewModel _mvm;

        //--------------------------------------------------------------------------------------------------------------------------------
        public MakerWin()
        {
            InitializeComponent();
            // The new view model is published to the shared store before anything else uses it, so
            // later lookups through NorenStores.makerWinViewModel reach this window's instance.
            NorenStores.makerWinViewModel = new MakerWinViewModel();
            _mvm = NorenStores.makerWinViewModel;
            DataContext = _mvm;

            // Submit and reset reach the client box and cash field through this reference, so it
            // must be set before the Submit command can run.
            _mvm.wRef(this);

            _clientSearchBox.SetOkName(NorenStores.clientsDb);
        }
        //--------------------------------------------------------------------------------------------------------------------------------
    }
}
