/*
 * Runs a window that applies prices to several book items at once, backed by one view model kept
 * in NorenStores and reused by every instance of the window. The constructor binds that model and
 * registers the bid and ask tables with LayoutManager. OnShowWindow then resets the model and
 * loads the passed items, and closing stores the chosen settings.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SyreVex;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for BluMultiApplyPriceWin.xaml
    /// </summary>
    public sealed partial class BluMultiApplyPriceWin : WindowBase
    {

        public BluMultiApplyPriceWin()
        {
            this.InitializeComponent();
            // The model is created only on first use, so state from an earlier window carries over
            // until Initialize runs.
            if (NorenStores.bluMultiApplyPriceViewModel == null)
            {
                NorenStores.bluMultiApplyPriceViewModel = new BluMultiApplyPriceViewModel();
            }
            NorenStores.bluMultiApplyPriceViewModel.SetWindow(this);
            NorenStores.bluMultiApplyPriceViewModel.PersistBookFilteringData();
            this.DataContext = NorenStores.bluMultiApplyPriceViewModel;

            LayoutManager.Register("BluMultiApplyPriceWin_Bid", Table_Bid);
            LayoutManager.Register("BluMultiApplyPriceWin_Ask", Table_Ask);

        }


        private void Combo_PriceType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            NorenStores.bluMultiApplyPriceViewModel.UpdatePriceLabel();
        }

        public override void OnShowWindow(object[] aParams)
        {
            base.OnShowWindow(aParams);

            // With null or empty parameters, only the base handling runs and the previously loaded
            // items stay.
            if (aParams == null || (aParams != null && aParams.Length <= 0))
                return;

            // The first parameter must be a List of BluBookItem, or aItems is null.
            List<UFT_Stores.BluBookItem> aItems = aParams[0] as List<UFT_Stores.BluBookItem>;

            NorenStores.bluMultiApplyPriceViewModel.Initialize(true);
            foreach (UFT_Stores.BluBookItem aBookItem in aItems)
            {
                NorenStores.bluMultiApplyPriceViewModel.AddBluItem(aBookItem);
            }


            // ChangeView is called once, after every item has been added.
            NorenStores.bluMultiApplyPriceViewModel.ChangeView();
        }

        public override void WindowClosing()
        {
            base.WindowClosing();

            // Saved as the price type and percentage joined by '|', the form PersistBookFilteringData
            // reads back.
            string aWriteFormat = NorenStores.bluMultiApplyPriceViewModel.SelectedPriceType + "|" + NorenStores.bluMultiApplyPriceViewModel.Percentage.ToString();
            NorenStores.settingsStore.SetValue(UFTConstants.abem, aWriteFormat, string.Empty);
        }
    }
}
