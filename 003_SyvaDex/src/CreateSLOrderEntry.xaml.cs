/*
 * Code-behind for an order-entry panel that works against one CreateSLViewModel shared through
 * NorenStores, created on first use and initialised with this control. Changing the order type
 * switches which price fields are enabled and sets the backup market protection. Checking a radio
 * button asks the view model to generate a magnet.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Data;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using MilaBex;
using SyreVex;
using static MilaBex.ReqBroker;

namespace SyvaDex
{   /// <summary>
    /// Interaction logic for CreateSLOrderEntry.xaml
    /// </summary>
    public sealed partial class CreateSLOrderEntry : UserControl
    {
        /// <summary>
        /// Read once when the control is constructed. The null-forgiving operator only silences the
        /// compiler, so a window assigned to the store later is not picked up here.
        /// </summary>
        public OrderEntryWindow parent = NorenStores.NorenWindows.orderEntryWindow!;
        public CreateSLOrderEntry()
        {
            this.InitializeComponent();
            if (NorenStores.createSLViewModel == null)
                NorenStores.createSLViewModel = new CreateSLViewModel();
            // The DataContext is set before Init, so bindings already point at the view model when
            // Init runs.
            this.DataContext = NorenStores.createSLViewModel;
            NorenStores.createSLViewModel.Init(this);
        }

        public CreateSLViewModel getViewModel()
        {
            return NorenStores.createSLViewModel;
        }

        private void OrdType_Changed(
            object sender, SelectionChangedEventArgs e)
        {
            string ordType = string.Empty;
            if (Order_Type.SelectedItem == null)
                return;

            ordType = Order_Type.SelectedItem.ToString();
            // Outside NSE, market protection and trigger price stop accepting typed text, whatever
            // the order-type branch below decides about enabling them.
            if (NorenStores.createSLViewModel.Exchange
                != UFTConstants.ExchangeSegment.NSE)
            {
                MktProt.IsTextEditable = false;
                TriggerPrice.IsTextEditable = false;
            }

            if (ordType == "Market(MKT)")
            {
                MktProt.IsEnabled = true;
                TriggerPrice.IsEnabled = true;
                NorenStores.createSLViewModel.Bkpmktprot = "0.0";
            }
            else if (ordType == "StopLimit(SL)")
            {
                MktProt.IsEnabled = false;
                TriggerPrice.IsEnabled = true;
                // For StopLimit(SL) the backup protection comes from DataValidator, using the
                // selected position's mwItem and the current backup value as inputs.
                NorenStores.createSLViewModel.Bkpmktprot
                    = DataValidator.GetMarketProtection(
                        NorenStores.createSLViewModel.SelectedPositionItem.mwItem,
                        "StopLimit(SL)",
                        NorenStores.createSLViewModel.Bkpmktprot);

            }
            else
                NorenStores.createSLViewModel.Bkpmktprot = "0.0";
            // Runs for every non-null order type; for example, switching to Market(MKT) leaves
            // TriggerPrice 0, Price "0.0" and Bkpmktprot "0.0".
            NorenStores.createSLViewModel.TriggerPrice = 0;
            NorenStores.createSLViewModel.Price = "0.0";
        }
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            NorenStores.createSLViewModel.GenerateMagnet();
        }
    }
}
