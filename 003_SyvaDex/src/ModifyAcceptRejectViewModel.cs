using System.Collections.Generic;
using System.Windows.Media;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// View model of the modify accept/reject window (ModifyAcceptOrRejectOrderWin): the basket
    /// chosen, its line selected, and the accept images for buy and sell.
    /// </summary>
    public sealed partial class ModifyAcceptRejectViewModel : BaseWinViewModel
    {
        /// <summary>
        /// Basket selected in the window's basket grid.
        /// </summary>
        private BluBookItem _SelectedItem;
        public BluBookItem SelectedItem { get => _SelectedItem; set => SetProperty(ref _SelectedItem, value); }

        /// <summary>
        /// Basket the accept or reject applies to.
        /// </summary>
        private BluBookItem _AcceptRejectBluParams;
        public BluBookItem AcceptRejectBluParams { get => _AcceptRejectBluParams; set => SetProperty(ref _AcceptRejectBluParams, value); }

        private LineBookItem _SelectedLineItem;
        public LineBookItem SelectedLineItem { get => _SelectedLineItem; set => SetProperty(ref _SelectedLineItem, value); }

        /// <summary>
        /// Accept image shown for the basket's side.
        /// </summary>
        private ImageSource _AcceptRejectBack;
        public ImageSource AcceptRejectBack { get => _AcceptRejectBack; set => SetProperty(ref _AcceptRejectBack, value); }

        private ImageSource _BuyAcceptImageSource;
        public ImageSource BuyAcceptImageSource { get => _BuyAcceptImageSource; set => SetProperty(ref _BuyAcceptImageSource, value); }

        private ImageSource _SellAcceptImageSource;
        public ImageSource SellAcceptImageSource { get => _SellAcceptImageSource; set => SetProperty(ref _SellAcceptImageSource, value); }

        /// <summary>
        /// Order ids of the basket being handled.
        /// </summary>
        private List<string> _CurrentBasketOrdsIds = new List<string>();
        public List<string> CurrentBasketOrdsIds { get => _CurrentBasketOrdsIds; set => SetProperty(ref _CurrentBasketOrdsIds, value); }

        /// <summary>
        /// The window was opened from the BLU book.
        /// </summary>
        private bool _IsBluBookInvoke;
        public bool IsBluBookInvoke { get => _IsBluBookInvoke; set => SetProperty(ref _IsBluBookInvoke, value); }

        private ModifyAcceptRejectWin _window;

        /// <summary>
        /// Takes the window the view model works with; the window hands itself over once its
        /// bindings are set.
        /// </summary>
        public void sendBasket_Csm(ModifyAcceptRejectWin window)
        {
            _window = window;
        }

        /// <summary>
        /// Space on the line grid: the selected line is picked for rejecting its modification, or
        /// dropped again.
        /// </summary>
        public void ChooseToRejectMod_LINEBOOK()
        {
            if (SelectedLineItem != null)
            {
                SelectedLineItem.LineModifyCheckState = !SelectedLineItem.LineModifyCheckState;
            }
        }

        /// <summary>
        /// Clears the basket, line and order ids of the previous request before the window shows
        /// the next one.
        /// </summary>
        public void ResetView()
        {
            SelectedItem = null;
            SelectedLineItem = null;
            AcceptRejectBluParams = null;
            CurrentBasketOrdsIds = new List<string>();
        }

        /// <summary>
        /// Takes the basket of a modify request (BLU broadcast): the basket the accept or reject
        /// applies to, selected in the window, and its order id.
        /// </summary>
        public void FillData(OmsProtos.BluBroadcastInfo info)
        {
            if (info == null) return;

            string basketId = info.BasketOrderId.ToString();
            AcceptRejectBluParams = NorenStores.bluStore?.GetBluBkLines(basketId);
            SelectedItem = AcceptRejectBluParams;
            if (!CurrentBasketOrdsIds.Contains(basketId))
                CurrentBasketOrdsIds.Add(basketId);
        }
    }
}
