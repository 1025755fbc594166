using System;
using System.Windows;
using System.Windows.Controls;
using SyreVex;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// The amount-to-quantity calculator of the order forms (UFT_Invoker.InvokeWindow_AmtToQtyCalc):
    /// the user enters an amount and the quantity it buys at the form's price goes into the form's
    /// quantity box. Built in code, as FloatLogWindow is.
    /// </summary>
    public sealed class AmtToQtyCalc : WindowBase
    {
        public AmtToQtyCalcTools genToolsObj = new AmtToQtyCalcTools();

        private readonly TextBox amountBox = new TextBox { Margin = new Thickness(8), MinWidth = 160 };

        public AmtToQtyCalc()
        {
            Title = nameof(AmtToQtyCalc);
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;

            Button okButton = new Button { Content = "OK", Margin = new Thickness(8), IsDefault = true };
            okButton.Click += OkButton_Click;

            StackPanel root = new StackPanel();
            root.Children.Add(new TextBlock { Text = "Amount", Margin = new Thickness(8, 8, 8, 0) });
            root.Children.Add(amountBox);
            root.Children.Add(okButton);
            Content = root;

            Loaded += (s, e) => amountBox.Focus();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // A quantity of 0 (amount below one unit, or no amount) leaves the form unchanged and
            // the calculator open.
            if (genToolsObj.ApplyAmount(MilaBex.UFT_Convertor.GetDoubleValue(amountBox.Text)))
            {
                Close();
            }
        }
    }

    /// <summary>
    /// The order form the calculator fills: its quantity box, its price box and its scrip.
    /// </summary>
    public sealed class AmtToQtyCalcTools
    {
        private UTF_EditBox qtyBox;
        private UTF_EditBox priceBox;
        private MarketWatchItem scrip;

        /// <summary>
        /// Takes the form's quantity box (filled with the result), price box and scrip. False when
        /// there is no scrip or no quantity box, so the calculator does not open.
        /// </summary>
        public bool InvokeWindow_AmtToQtyCalc(UTF_EditBox quantityBox, UTF_EditBox pricingBox, bool isBuy, MarketWatchItem item)
        {
            if (item == null || quantityBox == null)
                return false;

            qtyBox = quantityBox;
            priceBox = pricingBox;
            scrip = item;
            return true;
        }

        /// <summary>
        /// The quantity the amount buys at the form's price (the last traded price when the form
        /// has none), in whole lots: a lot count on exchanges that take quantities in lots,
        /// otherwise shares rounded down to the lot size. For example 10,000 at 245.50 with a lot
        /// of 1 gives 40. True when a quantity above 0 was written.
        /// </summary>
        public bool ApplyAmount(double amount)
        {
            if (scrip == null || qtyBox == null || amount <= 0d)
                return false;

            double price = MilaBex.UFT_Convertor.GetDoubleValue(priceBox?.Text);
            if (price <= 0d)
                price = scrip.LTP;
            if (price <= 0d)
                return false;

            long lotSize = Math.Max(1, scrip.LotSize);
            long shares = (long)Math.Floor(amount / price);
            long quantity = ExchangePref.IsExchLoggedInLots(scrip.Exchange) ? shares / lotSize : shares / lotSize * lotSize;
            if (quantity <= 0)
                return false;

            qtyBox.Text = quantity.ToString();
            return true;
        }
    }
}
