/*
 * Shows an order entry form for a line book item, bound to one view model held in
 * NorenStores.bluCreateSublineViewModel that is created on first use and shared by every instance
 * of this window. The constructor gives the window to that view model through Init, points the
 * scrip search at the scrips store with UpdateLocalView as its callback, and points the account
 * search at the clients store. OnShowWindow resets the view model and fills it from the passed
 * item as a modify, a sliced entry or a new entry. The order type handler then sets which trigger
 * price and disclosed quantity fields are enabled or editable.
 */
using MilaBex;
using SyvaDex.UFT_Stores;
using DevExpress.Xpf.Grid;
using SyreVex;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;



namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for BluCreateSubLineWindow.xaml
    /// </summary>
    public sealed partial class BluCreateSubLineWindow : WindowBase
    {
        public BluCreateSubLineWindow()
        {
            InitializeComponent();
            if (NorenStores.bluCreateSublineViewModel == null)
            {
                NorenStores.bluCreateSublineViewModel = new BluCreateSublineViewModel();
            }
            this.DataContext = NorenStores.bluCreateSublineViewModel;
            NorenStores.bluCreateSublineViewModel.Init(this);

            txt_Price.Focus();

            scrip_search.SetOkName(NorenStores.scripsDb);
            scrip_search.Callback(NorenStores.bluCreateSublineViewModel.UpdateLocalView);
            scrip_search.ShowDefaultColumns();

            accSearch.SetOkName(NorenStores.clientsDb);
        }

        private void dg_clients_addresses_RowDoubleClick(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e)
        {
            NorenStores.bluCreateSublineViewModel.ModifyItemAction();
        }

        private void cb_Order_Type_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string order_type = string.Empty;
            // A null selection leaves every field as it is.
            if (cb_Order_Type.SelectedItem == null)
            {
                return;
            }
            order_type = cb_Order_Type.SelectedItem.ToString();
            // Outside MCX both boxes are first made read-only, and only the SL-M and SL-LMT cases
            // below make them editable again; on MCX their editability is left unchanged.
            if (NorenStores.bluCreateSublineViewModel.Exchange != UFTConstants.ExchangeSegment.MCX)
            {
                txt_Trigger_Price.IsTextEditable = false;
                txt_Disclosed_Quantity.IsTextEditable = false;
            }

            // Example: on a non-MCX exchange, Market disables the trigger price and leaves both
            // boxes read-only, while SL-M enables it and unlocks both. Types not listed keep the
            // trigger price's previous enabled state.
            switch (order_type)
            {
                case "ORDER_TYPE_1":
                    txt_Trigger_Price.IsEnabled = true;
                    break;
                case "Market": //Market
                    txt_Trigger_Price.IsEnabled = false;
                    break;
                case "Limit": //Limit
                    txt_Trigger_Price.IsEnabled = true; 
                    break;
                case "Market-to-Limit": //Market-to-Limit
                    txt_Trigger_Price.IsEnabled = false;
                    break;
                case "SL-M": //SL-M
                    txt_Trigger_Price.IsEnabled = true;
                    txt_Trigger_Price.IsTextEditable = true;
                    txt_Disclosed_Quantity.IsTextEditable = true;
                    break;
                case "SL-LMT":
                    // SL-LMT enables the trigger price and keeps disclosed quantity editable.
                    txt_Trigger_Price.IsEnabled = true;//SL-LMT
                    txt_Trigger_Price.IsTextEditable = true;
                    txt_Disclosed_Quantity.IsTextEditable = true;
                    break;
            }
            // Runs after each handled change, including types that match no case above.
            NorenStores.bluCreateSublineViewModel.ShowDQBox_OnEdit();
        }

        public override void OnShowWindow(params object[] param)
        {
            base.OnShowWindow(param);
            bool isModify = false;
            bool isSliced = false;
            // With no parameters nothing is loaded and validation is not armed.
            if (param == null || (param != null && param.Length == 0))
            {
                return;
            }
            object lineBook = param[0];
            // param[1] is required once any parameter is given; param[2] and param[3] are optional
            // and are checked by length before use.
            isModify = UFT_Convertor.GetBoolValue(param[1].ToString());
            if (param.Length > 2 && param[2] != null)
                isSliced = UFT_Convertor.GetBoolValue(param[2].ToString());
            bool isrmslMargin = false;
            // isrmslMargin is set only when a fourth parameter equals BluButtonConstants.PARKMISS,
            // and it is passed on only in the new-entry branch.
            if (param.Length > 3 && param[3].ToString() == BluButtonConstants.PARKMISS)
            {
                isrmslMargin = true;
            }

            // Anything other than a LineBookItem skips loading but still arms validation.
            var _selectedLine = lineBook as LineBookItem;
            if (_selectedLine != null)
            {
                NorenStores.bluCreateSublineViewModel.ResetorderEntryNew(true);
                // Modify takes precedence over sliced. Both derive buy or sell from the item's
                // transaction type, and they differ only in the last argument given to
                // modifyLineItem.
                if (isModify == true)
                {
                    bool isBuy = MilaBex.UFT_Convertor.IsBuyTransaction(_selectedLine.TransType, true);
                    NorenStores.bluCreateSublineViewModel.modifyLineItem(_selectedLine, isBuy, false);
                }
                else if (isSliced == true)
                {
                    bool isBuy = MilaBex.UFT_Convertor.IsBuyTransaction(_selectedLine.TransType, true);
                    NorenStores.bluCreateSublineViewModel.modifyLineItem(_selectedLine, isBuy, isSliced);
                }
                else
                {
                    NorenStores.bluCreateSublineViewModel.setValue(_selectedLine, isrmslMargin);
                }
            }

            DataValidator.ArmValidationOnBase(txt_Trigger_Price, txt_Price, this);
        }

        private void DockGripper_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws InvalidOperationException unless the left button is down, and the
            // empty catch absorbs that for other non-right buttons.
            if (e.RightButton != MouseButtonState.Pressed)
            {
                try
                {
                    DragMove();
                }
                catch { }
            }
        }
    }
}
