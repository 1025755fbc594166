/*
 * Hosts the option straddle order window. The constructor builds a fresh OptionStraddleViewModel,
 * publishes it through NorenStores, binds it as the DataContext and routes client search box
 * changes to it. When the window is shown, OnShowWindow reads the caller's arguments to choose a
 * long or short straddle and single-line mode, resets the form through Purchase, and then fills it
 * from a market watch item or an algo order book entry. Dragging the top panel moves the window.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.ProgressIndication;
using Microsoft.Win32;
using MilaBex;
using NorenBluApi;
using SyreVex;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using SyvaDex.CustomControls;
using SyvaDex.UFT_Stores;
using Button = System.Windows.Controls.Button;
using ComboBox = System.Windows.Controls.ComboBox;
using Grid = System.Windows.Controls.Grid;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using RichTextBox = System.Windows.Controls.RichTextBox;
using Screen = System.Windows.Forms.Screen;
using TabPanel = System.Windows.Controls.Primitives.TabPanel;
using TextBox = System.Windows.Controls.TextBox;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for OptionStraddleWin.xaml
    /// </summary>
    public partial class OptionStraddleWin : WindowBase
    {
        #region Fields

        /// <summary>
        /// Shared with NorenStores.optionStraddleViewModel; the constructor assigns both to the same
        /// instance.
        /// </summary>
        public OptionStraddleViewModel viewModel;
        /// <summary>
        /// Fixed key naming this window type; it matches the class name.
        /// </summary>
        public static string RoleKey
        {
            get
            {
                return "OptionStraddleWin";
            }
        }
        #endregion

        #region Constructors

        public OptionStraddleWin()
        {
            InitializeComponent();

            // Each new window replaces the store-wide view model, so other code reading
            // NorenStores.optionStraddleViewModel sees the newest window's model.
            NorenStores.optionStraddleViewModel = new OptionStraddleViewModel();
            DataContext = NorenStores.optionStraddleViewModel;
            // Passes this window to the new model after the DataContext is already set.
            NorenStores.optionStraddleViewModel.dispatchMemberProperties(this);
            viewModel = NorenStores.optionStraddleViewModel;


            // The search box gets the store's client list, and each change of value goes to the
            // model's OnAccountChanged.
            clientSearchBox.SetOkName(NorenStores.clientsDb);
            clientSearchBox.RegisterValueChangedAction(NorenStores.optionStraddleViewModel.OnAccountChanged);
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// values[0] is the source item, and values[1] must hold text that bool.Parse accepts,
        /// where true means a long straddle. An optional values[2] turns on single-line mode. With
        /// null or empty values only the base handling runs, and the form keeps its current state.
        /// </summary>
        public override void OnShowWindow(object[] values)
        {
            base.OnShowWindow(values);
            bool isSingleLine = false;
            if (values == null || (values != null && values.Length == 0))
            {
                return;
            }

            bool isLongOrder;

            object theItem = values[0];

            isLongOrder = bool.Parse(values[1].ToString());
            if (values.Length > 2)
            {
                isSingleLine = bool.Parse(values[2].ToString());
            }

            viewModel.IsLongStraddle = isLongOrder;
            if (viewModel != null)
            {
                viewModel.IsBasketMarginVisible = NorenStores.userData.IsBasketMarginVisible;
            }
            // A single-line open passes false, so Purchase resets in single-line mode before LoadOrderForModify fills
            // the order.
            viewModel.Purchase(!isSingleLine);
            // A market watch row is tried first and an algo order book entry second; any other
            // item type is ignored after Purchase has reset the form.
            var mwItem = theItem as MarketWatchItem;
            if (mwItem != null)
            {
                if (mwItem != null)
                {
                    NorenStores.optionStraddleViewModel.SetScripFromMarketWatch(mwItem);
                }
            }
            else
            {
                var orderBookItem = theItem as AlgoOrderBookItem;
                if (orderBookItem != null)
                {
                    if (orderBookItem != null)
                    {
                        // An algo order is only loaded in single-line mode; otherwise the form is
                        // left as Purchase set it.
                        if (isSingleLine)
                        {
                            NorenStores.optionStraddleViewModel.LoadOrderForModify(orderBookItem, isLongOrder);
                        }
                    }
                }
            }
        }



        private void TopPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A press made while the right button is also down does not start a drag.
            if (e.RightButton == MouseButtonState.Pressed)
            {
                return;
            }
            // DragMove throws if the left button is already released when it runs; the empty catch
            // drops that, so a quick click does nothing.
            try
            {
                DragMove();
            }
            catch { }
        }

        #endregion

        #region Private methods
        #endregion
    }
}
