using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using DevExpress.Xpf.Core;
using MilaBex;
using SyreVex;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
#if SECOND_COPY // BluMultiplierFactorWin is built once, from BluMultiplierFactorWin.xaml.cs
    /// <summary>
    /// Interaction logic for BluMultiplierFactorWin.xaml
    /// </summary>
    sealed public partial class BluMultiplierFactorWin : DXWindow
    {
        public BluMultiplierFactorWin()
        {
            InitializeComponent();

            BluMultiplierFactorViewModel context = new BluMultiplierFactorViewModel();

            this.DataContext = context;

            context.SetView(this);

            

        }

    }

#endif
    /// <summary>
    /// Applies a typed multiplier to the quantity of checked rows in either a bulk-upload list or a
    /// basket list, whichever was attached last through SetBluUploadWindow or SetBasketOrderWindow.
    /// </summary>
    sealed public class BluMultiplierFactorViewModel : BaseWinViewModel
    {
        bool _isAllCheck;
        bool _isSelectedSameAcct;
        bool _isSelectedRow;

        RelayCommand _cmdUpdatePrice;
        public RelayCommand cmdUpdatePrice
        {
            get { return _cmdUpdatePrice; }
            set
            {
                if (Equals(_cmdUpdatePrice, value))
                    return;
                _cmdUpdatePrice = value;
                NotifyPropertyChanged(nameof(cmdUpdatePrice));
            }
        }
        ObservableCollection<MultiLU_ItemData> _bluItems;
        public ObservableCollection<MultiLU_ItemData> BluItems
        {
            get { return _bluItems; }
            set
            {
                if (Equals(_bluItems, value))
                    return;
                _bluItems = value;
                NotifyPropertyChanged(nameof(BluItems));
            }
        }
        ObservableCollection<MultiLU_ItemData> _selectedBluItems;
        public ObservableCollection<MultiLU_ItemData> SelectedBluItems
        {
            get { return _selectedBluItems; }
            set
            {
                if (Equals(_selectedBluItems, value))
                    return;
                _selectedBluItems = value;
                NotifyPropertyChanged(nameof(SelectedBluItems));
            }
        }
        BluUploadWin _bluwin;
        public BluUploadWin bluwin
        {
            get { return _bluwin; }
            set
            {
                if (Equals(_bluwin, value))
                    return;
                _bluwin = value;
                NotifyPropertyChanged(nameof(bluwin));
            }
        }

        ObservableCollection<BasketItemData> _normalBasketItems;
        public ObservableCollection<BasketItemData> NormalBasketItems
        {
            get { return _normalBasketItems; }
            set
            {
                if (Equals(_normalBasketItems, value))
                    return;
                _normalBasketItems = value;
                NotifyPropertyChanged(nameof(NormalBasketItems));
            }
        }
        ObservableCollection<BasketItemData> _selectedBasketItems;
        public ObservableCollection<BasketItemData> SelectedBasketItems
        {
            get { return _selectedBasketItems; }
            set
            {
                if (Equals(_selectedBasketItems, value))
                    return;
                _selectedBasketItems = value;
                NotifyPropertyChanged(nameof(SelectedBasketItems));
            }
        }
        BasketOrderWindow _basketwin;
        public BasketOrderWindow basketwin
        {
            get { return _basketwin; }
            set
            {
                if (Equals(_basketwin, value))
                    return;
                _basketwin = value;
                NotifyPropertyChanged(nameof(basketwin));
            }
        }

        public bool IsAllCheck
        {
            get { return _isAllCheck; }
            set
            {
                if (_isAllCheck == value)
                    return;
                _isAllCheck = value;
                NotifyPropertyChanged(nameof(IsAllCheck));
            }
        }
        public bool IsselectedSameAcct
        {
            get { return _isSelectedSameAcct; }
            set
            {
                if (_isSelectedSameAcct == value)
                    return;
                _isSelectedSameAcct = value;
                NotifyPropertyChanged(nameof(IsselectedSameAcct));
            }
        }
        public bool IsSelectedRow
        {
            get { return _isSelectedRow; }
            set
            {
                if (_isSelectedRow == value)
                    return;
                _isSelectedRow = value;
                NotifyPropertyChanged(nameof(IsSelectedRow));
            }
        }
        string _multiplerfactor;
        public string MultiplierFactor
        {
            get
            {
                return _multiplerfactor;
            }
            set
            {
                if (string.Equals(_multiplerfactor, value, StringComparison.Ordinal))
                    return;
                _multiplerfactor = value;
                // Raises the change notice under "QtyMultiplier", not "MultiplierFactor", so a
                // binding to MultiplierFactor is not told when the value is set in code, for
                // example when LoadSettings clears it.
                NotifyPropertyChanged("QtyMultiplier");
            }
        }



        RelayCommand _cmdUpdateMultiplierFactor;
        public RelayCommand cmdUpdateMultiplierFactor
        {
            get { return _cmdUpdateMultiplierFactor; }
            set
            {
                if (Equals(_cmdUpdateMultiplierFactor, value))
                    return;
                _cmdUpdateMultiplierFactor = value;
                NotifyPropertyChanged(nameof(cmdUpdateMultiplierFactor));
            }
        }
        bool _isBluUpload;
        public bool IsBluUpload
        {
            get { return _isBluUpload; }
            set
            {
                if (_isBluUpload == value)
                    return;
                _isBluUpload = value;
                NotifyPropertyChanged(nameof(IsBluUpload));
            }
        }


        public BluMultiplierFactorViewModel()
        {
            BluItems = new();
            SelectedBluItems = new();

            cmdUpdateMultiplierFactor = new RelayCommand(CmdUpdateMultiplierFactor);


        }

        public BluMultiplierFactorWin view;
        public void SetView(BluMultiplierFactorWin newview)
        {
            view = newview;
        }
        public void ClosePriceEditor()
        {
            if (view.IsVisible)
            {
                view.Close();
            }
        }
        /// <summary>
        /// Resets the three scope flags and the factor, then turns on at most one flag from the
        /// stored choice; an empty or unknown setting leaves all three off, and the command then
        /// does nothing.
        /// </summary>
        public void LoadSettings()
        {
            IsAllCheck = false;
            IsSelectedRow = false;
            IsselectedSameAcct = false;

            MultiplierFactor = "";

            string mdfyChoose = NorenStores.settingsStore.GetValue(CALVERIXConstants.MultiLotSettings, "MODIFY_CHOOSE_CHARTCON");

            if (!string.IsNullOrEmpty(mdfyChoose))
            {
                // The stored text and the flag it sets do not match by name: "SAME_ACCOUNT" sets
                // IsAllCheck and "MODIFY_CHOOSE_CHARTCON" sets IsselectedSameAcct. Keep this
                // mapping in step with wherever the setting is written.
                if (mdfyChoose == "SAME_ACCOUNT")
                {
                    IsAllCheck = true;
                }
                else if (mdfyChoose == "SELECTED_ROW")
                {
                    IsSelectedRow = true;
                }
                else if (mdfyChoose == "MODIFY_CHOOSE_CHARTCON")
                {
                    IsselectedSameAcct = true;
                }
            }

        }
        public void SetBluUploadWindow(ObservableCollection<MultiLU_ItemData> bluItems, BluUploadWin bluWin, ObservableCollection<MultiLU_ItemData> selectedBluItems)
        {
            BluItems = bluItems;
            bluwin = bluWin;
            SelectedBluItems = selectedBluItems;
            IsBluUpload = true;
        }
        public void SetBasketOrderWindow(ObservableCollection<BasketItemData> basketItems, BasketOrderWindow basketWin, ObservableCollection<BasketItemData> selectedBasketItems)
        {
            NormalBasketItems = basketItems;
            basketwin = basketWin;
            SelectedBasketItems = selectedBasketItems;
            IsBluUpload = false;
        }
        /// <summary>
        /// Only checked rows are changed. Rows with a validation error are skipped and reported
        /// once in a single growl after the loop.
        /// </summary>
        void UpdateBluMultiplierFactor(ObservableCollection<MultiLU_ItemData> cooItems)
        {
            long qty = 0;
            bool hasInvalidData = false;

            foreach (var item in cooItems)
            {
                if (item.CheckState)
                {
                    if (!string.IsNullOrEmpty(item.ValidationErr))
                    {
                        hasInvalidData = true;
                        continue;
                    }
                    // The factor is parsed again for every row, so a fractional factor works. For
                    // example, quantity 75 with factor "1.5" gives 112.5, which is converted to a
                    // long and then rounded to the lot size.
                    qty = UFT_Convertor.DblToLongValue(item.QtyToFill * UFT_Convertor.GetDoubleValue(MultiplierFactor));

                    // When the product is zero or negative, for example with factor "0" or text
                    // that does not parse, the row is set to one lot instead of being left at
                    // zero.
                    if (qty <= 0)
                    {
                        item.QtyToFill = UFT_Convertor.GetDisplayQty((Int64)item.ScripInfo.LotSize, item.ScripInfo);
                    }
                    else
                    {
                        GeneralConvertor.RoundOffToLotSize(ref qty, item.ScripInfo);
                        item.QtyToFill = qty;
                    }

                    // Removes any earlier " X n" suffix before adding the new one, so applying a
                    // factor again replaces the tag rather than stacking it. Only digits are
                    // matched, so a decimal factor such as "1.5" leaves ".5" behind.
                    item.Remarks = Regex.Replace(item.Remarks, @" *X *[0-9]*", string.Empty);
                    item.Remarks = item.Remarks + " X " + MultiplierFactor;

                    item.QtyMultiplier = MultiplierFactor;
                }
            }
            if (hasInvalidData)
            {
                UFT_Helper.ShowMessageBox(view, Resource.MultiLot_Up_addMultiplier, Resource.Invalid_Data, NorenConstants.IconType.Warning);
            }
            // The grid is refreshed and the window closed even when every checked row was skipped.
            NorenStores.bluUploadViewModel?.RefilterBlotter();
            view.Close();
            // Assumes the upload window was attached through SetBluUploadWindow; otherwise bluwin
            // is null here.
            bluwin.dgBasket.Focus();
        }
        /// <summary>
        /// Works the same way as UpdateBluMultiplierFactor but for basket rows: it checks
        /// ImportError instead of ValidationErr and takes the scrip from mwScripInfo.
        /// </summary>
        void UpdateBasketMultiplierFactor(ObservableCollection<BasketItemData> cooItems)
        {
            long qty = 0;
            bool hasInvalidData = false;

            foreach (var item in cooItems)
            {
                if (item.CheckState)
                {
                    if (!string.IsNullOrEmpty(item.ImportError))
                    {
                        hasInvalidData = true;
                        continue;
                    }
                    qty = UFT_Convertor.DblToLongValue(item.QtyToFill * UFT_Convertor.GetDoubleValue(MultiplierFactor));

                    if (qty <= 0)
                    {
                        item.QtyToFill = UFT_Convertor.GetDisplayQty((Int64)item.mwScripInfo.ScripInfo.LotSize, item.mwScripInfo.ScripInfo);
                    }
                    else
                    {
                        GeneralConvertor.RoundOffToLotSize(ref qty, item.mwScripInfo.ScripInfo);
                        item.QtyToFill = qty;
                    }

                    item.Remarks = Regex.Replace(item.Remarks, @" *X *[0-9]*", string.Empty);
                    item.Remarks = item.Remarks + " X " + MultiplierFactor;

                    item.QtyMultiplier = MultiplierFactor;
                }
            }
            if (hasInvalidData)
            {
                UFT_Helper.ShowMessageBox(view, Resource.MultiLot_Up_addMultiplier, Resource.Import_Basket_ImportError, NorenConstants.IconType.Warning);
            }
            NorenStores.basketOrderViewModel?.UpdateStatusBar();
            view.Close();
            // Assumes the basket window was attached through SetBasketOrderWindow; otherwise
            // basketwin is null here.
            basketwin.grdBasket.Focus();
        }
        /// <summary>
        /// The scope flags are checked in a fixed order, all rows first, then selected rows, then
        /// the account of the first selected row, so only the first flag that is set takes effect.
        /// </summary>
        void CmdUpdateMultiplierFactor()
        {
            if (string.IsNullOrEmpty(MultiplierFactor))
            {
                UFT_Helper.ShowMessageBox(view, Resource.MultiLot_Up_addMultiplier, Resource.Empty_Multiplier_Factor, NorenConstants.IconType.Error);
            }
            else if (IsAllCheck)
            {
                if (IsBluUpload)
                    UpdateBluMultiplierFactor(BluItems);
                else
                    UpdateBasketMultiplierFactor(NormalBasketItems);
            }
            else if (IsSelectedRow)
            {
                if (IsBluUpload)
                    UpdateBluMultiplierFactor(SelectedBluItems);
                else
                    UpdateBasketMultiplierFactor(SelectedBasketItems);
            }
            else if (IsselectedSameAcct)
            {
                if (IsBluUpload)
                {
                    // The account is taken only from the first selected row; any other selected
                    // rows do not affect which account is used.
                    var selectedBluItem = SelectedBluItems != null && SelectedBluItems.Count > 0 ? SelectedBluItems[0] : null;
                    var BluItem = selectedBluItem != null ? new ObservableCollection<MultiLU_ItemData>(from item in BluItems where item.CheckState == true where item.AccountId == selectedBluItem.AccountId select item) : null;

                    // The message appears only when nothing is selected. When the account has no
                    // checked rows, the collection is empty, so nothing changes but the window
                    // still closes.
                    if (BluItem != null)
                    {
                        UpdateBluMultiplierFactor(BluItem);
                    }
                    else
                        UFT_Helper.ShowMessageBox(view, Resource.MultiLot_Up_addMultiplier, Resource.Please_Select_Records, NorenConstants.IconType.Error);

                }
                else
                {
                    var selectedBasketItem = SelectedBasketItems != null && SelectedBasketItems.Count > 0 ? SelectedBasketItems[0] : null;
                    var BasketItem = selectedBasketItem != null ? new ObservableCollection<BasketItemData>(from item in NormalBasketItems where item.CheckState == true where item.AccountId == selectedBasketItem.AccountId select item) : null;

                    if (BasketItem != null)
                    {
                        UpdateBasketMultiplierFactor(BasketItem);
                    }
                    else
                        UFT_Helper.ShowMessageBox(view, Resource.MultiLot_Up_addMultiplier, Resource.Please_Select_Records, NorenConstants.IconType.Error);
                }
            }

        }

    }
}
