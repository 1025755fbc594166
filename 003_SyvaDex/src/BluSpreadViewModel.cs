namespace SyvaDex
{
    /// <summary>
    /// View model of the BLU spread entry window. The create-basket button is enabled again when
    /// the server has answered the last basket request.
    /// </summary>
    public sealed partial class BluSpreadViewModel : BaseWinViewModel
    {
        private bool _EnableCreateBasketBtn = true;
        public bool EnableCreateBasketBtn { get => _EnableCreateBasketBtn; set => SetProperty(ref _EnableCreateBasketBtn, value); }
    }
}
