/*
 * Code-behind for a window that applies a price type and percentage to items handed over by
 * another order window. It creates the view model, publishes it in NorenStores and gives it this
 * window. Each time the window is shown, it reloads settings and then loads the caller's items. On
 * close, it saves the chosen price type and percentage as one setting.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using SyreVex;
using SyvaDex.UFT_Stores;

namespace SyvaDex;

public sealed partial class UploadPricePercWin : WindowBase
{
    public UploadPriceViewModel oUploadPriceVM;

    public UploadPricePercWin()
    {
        InitializeComponent();

        oUploadPriceVM = new UploadPriceViewModel();
        DataContext = oUploadPriceVM;
        NorenStores.uploadPriceViewModel = oUploadPriceVM;
        oUploadPriceVM.SetWindow(this);

    }

    public override void OnShowWindow(object[] args)
    {
        base.OnShowWindow(args);

        oUploadPriceVM.LoadSettings();

        // Without arguments only the settings are loaded. Otherwise args[0] must be the calling
        // window and args[1] its items, whose collection type depends on which window that is.
        if (args == null || (args != null && args.Length == 0))
            return;

        object winType = args[0];
        object items = args[1];
        if (winType is BluUploadWin)
            oUploadPriceVM.SetBluItems(((ObservableCollection<MultiLU_ItemData>)items)?.ToList(), (BluUploadWin)winType);
        else if (winType is BasketOrderWindow)
            oUploadPriceVM.SetBasketItems(((ObservableCollection<BasketItemData>)items)?.ToList(), (BasketOrderWindow)winType);
        else if (winType is PlacelineProWin)
            oUploadPriceVM.SetLineItems((List<mulPlaceLineItem>)items, (PlacelineProWin)winType);
    }

    public override void WindowClosing()
    {
        base.WindowClosing();

        // Saved as price type and percentage joined by '|', for example 'X|2.5'.
        var sValue = oUploadPriceVM.SelectedPriceType + "|" + oUploadPriceVM.Percentage;
        NorenStores.settingsStore.SetValue(UFTConstants.abem, sValue, string.Empty);
    }

    private void cmbPriceType_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        oUploadPriceVM.UpdateLabels();
    }
}
