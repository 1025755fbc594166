namespace SyvaDex
{
    /// <summary>
    /// View model of the assign-basket window (AssignBasket): the basket to assign and whether
    /// it is copied or referenced.
    /// </summary>
    public sealed partial class AssignBasketViewModel : BaseWinViewModel
    {
        private AssignBasket view;

        private string _BasketName;
        public string BasketName { get => _BasketName; set => SetProperty(ref _BasketName, value); }

        /// <summary>
        /// Whether the basket is assigned as a copy or as a reference.
        /// </summary>
        private int _CopyorRef;
        public int CopyorRef { get => _CopyorRef; set => SetProperty(ref _CopyorRef, value); }

        public void Initialize(AssignBasket window)
        {
            view = window;
        }

        /// <summary>
        /// The basket the window is opened for.
        /// </summary>
        public void FillOptionData(int copyOrRef, string basketName)
        {
            CopyorRef = copyOrRef;
            BasketName = basketName;
        }
    }
}
