/*
 * Supplies the close trigger order list and a change-notifying selected item to the close-trigger
 * report view.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;

namespace SyvaDex;

public sealed class CloseTriggerReportViewModel : BaseWinViewModel
{
    public CloseTriggerReportViewModel()
    {

    }
    /// <summary>
    /// Read without a null check, so NorenStores.triggerOrderReportViewModel must exist before a
    /// binding reads this.
    /// </summary>
    public ObservableCollectionCore<ScripAlItems> TriggerOrderList => NorenStores.triggerOrderReportViewModel.CloseTriggerOrderList;

    private ScripAlItems selectedItem;

    public ScripAlItems SelectedItem
    {
        get => selectedItem;
        set
        {
            if (Equals(selectedItem, value))
            {
                return;
            }
            selectedItem = value;
            RaisePropertyChanged("SelectedItem");
        }
    }
}
