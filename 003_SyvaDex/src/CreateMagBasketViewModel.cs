using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using OmsProtos;
using ProtoBuf;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// View model of the create-basket window (CreateMagBasketWin), shared by its instances: the
    /// weighted (MAG) basket definitions of the theme store, and the rows of the chosen one, one
    /// per constituent, whose utilized weightage the user may edit.
    /// </summary>
    public sealed class CreateMagBasketViewModel : BaseWinViewModel
    {
        private CreateMagBasketWin _win;
        private string _selectedGroup;

        public ObservableCollection<ConstituentItem> Baskets { get; } = new ObservableCollection<ConstituentItem>();

        /// <summary>The transfer types of the window's list (the first takes the definitions as its source list).</summary>
        public List<string> TransTypes { get; } = new List<string> { "Transfer Magsamples from GodownToDest", "Transfer Magsamples from DestToGodown" };

        private string _TransType;
        public string TransType { get => _TransType; set => SetProperty(ref _TransType, value); }

        /// <summary>The definitions' names (what baskets are made from) and the user's accounts (where they go).</summary>
        public List<string> Lookup_Godowns => ThemeStore.EnabledMagNames?.ToList() ?? new List<string>();
        public List<string> Lookup_Dest => NorenStores.entityStore?.GetAccounts().ToList() ?? new List<string>();

        /// <summary>The window's second list, as the chosen transfer type gives it.</summary>
        private List<string> _MagBack;
        public List<string> MagBack
        {
            get => _MagBack;
            set
            {
                if (SetProperty(ref _MagBack, value) && _win != null)
                    _win.magCombo.ItemsSource = value;
            }
        }

        private ConstituentItem _SelectedItem;
        public ConstituentItem SelectedItem { get => _SelectedItem; set => SetProperty(ref _SelectedItem, value); }

        private bool _IsReblButtonVisible;
        public bool IsReblButtonVisible { get => _IsReblButtonVisible; set => SetProperty(ref _IsReblButtonVisible, value); }

        /// <summary>Sum of the rows' utilized weightage (see _updatePortableQtyCompletion).</summary>
        private double _TotalUtilizedWeightage;
        public double TotalUtilizedWeightage { get => _TotalUtilizedWeightage; set => SetProperty(ref _TotalUtilizedWeightage, value); }

        /// <summary>The focused row's position in the grid (see _sendCursorPosition).</summary>
        private int _CursorPosition = -1;
        public int CursorPosition { get => _CursorPosition; set => SetProperty(ref _CursorPosition, value); }

        /// <summary>A window shows the definitions, the transfer types and the rows.</summary>
        public void AttachWindow(CreateMagBasketWin win)
        {
            _win = win;
            win.NwGroupCombo.ItemsSource = ThemeStore.EnabledMagNames;
            win.TransfTypeCombo.ItemsSource = TransTypes;
            win.dataGrid.ItemsSource = Baskets;
            win.magCombo.ItemsSource = MagBack;
        }

        public void DetachWindow()
        {
            _win = null;
        }

        /// <summary>Rows the user has not edited are dropped (RefreshBaskets builds them again).</summary>
        public void _FilterNonModifiedBaskets()
        {
            foreach (ConstituentItem item in Baskets.Where(b => !b.IsUitlizedEdited).ToList())
                Baskets.Remove(item);
        }

        /// <summary>
        /// Reply of ReqBroker.GetAllMagDefinition: each definition named is asked for in full by
        /// the theme store (once), which keeps it; at the end of the response the rows are built again.
        /// </summary>
        public void OnMagDefinitionResponse(IExtensible response, bool isEndOfResp, byte[] echo, byte[] payload)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (!isEndOfResp)
                {
                    NorenStores.themeStore.getMagDefReq(response as MagDefinition);
                    return;
                }
                RefreshBaskets();
            });
        }

        /// <summary>The chosen definition's rows (its constituents).</summary>
        public void SelectGroup(string groupName)
        {
            _selectedGroup = groupName;
            _FilterNonModifiedBaskets();
            RefreshBaskets();
        }

        /// <summary>
        /// Adds a row for each constituent of the chosen definition (as the theme store holds it)
        /// that has none yet; edited rows stay as they are.
        /// </summary>
        public void RefreshBaskets()
        {
            if (string.IsNullOrEmpty(_selectedGroup) || NorenStores.themeStore == null
                || !NorenStores.themeStore.GetStore().TryGetValue(_selectedGroup, out ThemeItem theme) || theme.OrderItem == null)
                return;
            foreach (ConstituentItem constituent in theme.OrderItem)
            {
                if (!Baskets.Contains(constituent))
                    Baskets.Add(constituent);
            }
            _updatePortableQtyCompletion();
        }

        /// <summary>Totals the rows' utilized weightage after an edit.</summary>
        public void _updatePortableQtyCompletion()
        {
            TotalUtilizedWeightage = Baskets.Sum(b => b.UtilizedWeightage);
        }

        /// <summary>Keeps the position of the focused row after the grid's filter changed.</summary>
        public void _sendCursorPosition()
        {
            CursorPosition = SelectedItem == null ? -1 : Baskets.IndexOf(SelectedItem);
        }
    }
}
