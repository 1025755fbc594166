/*
 * View model behind the close-trigger order book view. It exposes the shared close scrip alert
 * list and a selected item that raises change notifications only on real changes. The view hands
 * itself over through AttachOrderBook.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using System.Windows;

namespace SyvaDex;

public sealed class CloseTriggerOBViewModel : BaseWinViewModel
{
    public CloseTriggerOrderBook OrderBook;


    public CloseTriggerOBViewModel()
    {

    }

    /// <summary>
    /// Uses a null-conditional read, so this yields null rather than throwing while
    /// NorenStores.triggerOrderBookViewModel is unset.
    /// </summary>
    public ObservableCollectionCore<ScripAlItems> ScripAlertList => NorenStores.triggerOrderBookViewModel?.CloseScripAlertList;

    private ScripAlItems selectedItem;
    public ScripAlItems SelectedItem
    {
        get => selectedItem;
        set
        {
            // Returning early on an equal value keeps bindings from receiving redundant
            // SelectedItem notifications.
            if (Equals(selectedItem, value))
            {
                return;
            }
            selectedItem = value;
            RaisePropertyChanged("SelectedItem");
        }
    }

    public void AttachOrderBook(CloseTriggerOrderBook orderBook) =>
        OrderBook = orderBook;
}
