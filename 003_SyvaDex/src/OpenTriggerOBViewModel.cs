/*
 * Holds the selected scrip alert and the trigger order book window given to SetView, while handing
 * the alert list and the replace and delete commands straight through from the shared trigger
 * order book view model.
 */
using OmsProtos;

namespace SyvaDex
{
    /// <summary>
    /// View model for the trigger order list; its list and commands come from the NorenStores.triggerOrderBookViewModel
    /// store and are null while that store is null.
    /// </summary>
    public sealed class OpenTriggerOBViewModel : BaseWinViewModel
    {
        /// <summary>
        /// Public and set only by SetView; nothing else in this class reads it.
        /// </summary>
        public OpenTriggerOrdBook triggerOrderBook;

        public OpenTriggerOBViewModel()
        {
        }

        public void SetView(OpenTriggerOrdBook w)
        {
            triggerOrderBook = w;
        }


        public DevExpress.Xpf.Core.ObservableCollectionCore<ScripAlItems> ScripAlertList
        {
            get
            {
                return NorenStores.triggerOrderBookViewModel?.ScripAlertList;
            }
        }

        private ScripAlItems? _SelectedItem = null;

        /// <summary>
        /// The selection is kept only here; nothing in this class passes it to the store or its
        /// commands.
        /// </summary>
        public ScripAlItems? SelectedItem
        {
            get { return this._SelectedItem; }
            set
            {
                if (Object.Equals(this._SelectedItem, value))
                {
                    return;
                }

                this._SelectedItem = value;
                OnPropertyChanged("SelectedItem");
            }
        }
        public RelayCommand? cmdReplaceOI
        {
            get
            {
                return NorenStores.triggerOrderBookViewModel?.cmdReplaceOI;
            }
        }

        public RelayCommand? cmdDeleteOI
        {
            get
            {
                return NorenStores.triggerOrderBookViewModel?.cmdDeleteOI;
            }
        }
    }
}
