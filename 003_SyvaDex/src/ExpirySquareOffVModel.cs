/*
 * Drives the expiry square-off window. The user picks one of the exchanges the user may use, the
 * options product is offered when that exchange supports it, a day count is typed, and the command
 * sends one square-off request. The view model reaches the window's combo boxes and text box
 * directly, so Init must hand it the window before an exchange is cleared, Clear runs or the
 * command runs. Validation runs in a fixed order, exchange then product then days, and the first
 * failure focuses its control, shows an error and stops.
 */
using MilaBex;
using SyreVex;
using NorenRTD;
using OmsProtos;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SyvaDex;
using SyvaDex.UFT_Stores;
using static MilaBex.NorenConstants;

namespace SyvaDex
{
    public sealed class ExpirySquareOffVModel : BaseWinViewModel
    {
        /// <summary>
        /// Options product name in the UFT form, set once in the constructor; it is the only entry
        /// ProdList is ever given.
        /// </summary>
        string sOptionsProduct = string.Empty;
        string sdaysCount = string.Empty;
        /// <summary>
        /// Raw text from the days box; it is parsed only when the command runs.
        /// </summary>
        public string daysCount
        {
            get => sdaysCount;
            set
            {
                if (string.Equals(sdaysCount, value, System.StringComparison.Ordinal))
                    return;

                sdaysCount = value;

                OnPropertyChanged(nameof(daysCount));
            }
        }

        ExpirySquareOff vwin;
        RelayCommand? _cmdSquareOff;
        public string sSelectedExchange;
        List<string> lEnabledExch;
        string sSelectedProduct;
        List<string> lProdList;

        /// <summary>
        /// Fills EnabledExch with the user's exchanges minus any named in the expiry square-off
        /// config list.
        /// </summary>
        public ExpirySquareOffVModel()
        {
            EnabledExch = [];
            ProdList = [];

            cmdSquareOff = new(SquareOffCmd);

            sOptionsProduct = ExchProd_Data.ConvertProduct(NorenConstants.OptionsExchCD, MilaBex.NorenConstants.UFTDataForm.UFT);

            var restrictedEx = NorenStores.userData.GetConfigList(StatusCodes.ExpirySquareOffConfigKey);
            foreach (var exch in NorenStores.userData.UserExchs)
            {
                // A null config list restricts nothing, so every user exchange is kept.
                if (restrictedEx != null && restrictedEx.Contains(exch))
                    continue;

                EnabledExch.Add(exch);
            }
        }

        public RelayCommand cmdSquareOff
        {
            get => _cmdSquareOff;
            set
            {
                if (Equals(_cmdSquareOff, value)) return;
                _cmdSquareOff = value;

                OnPropertyChanged(nameof(cmdSquareOff));
            }
        }

        public string SelectedExchange
        {
            get => sSelectedExchange;
            set
            {
                if (string.Equals(sSelectedExchange, value, System.StringComparison.Ordinal))
                    return;

                sSelectedExchange = value;

                OnPropertyChanged(nameof(SelectedExchange));

                // When the exchange offers the options product, it is added once and selected.
                // Otherwise the list is emptied and the product box cleared, which uses vwin and
                // so needs Init first.
                if (NorenStores.userData.GetProductTypes(sSelectedExchange, false).Contains(sOptionsProduct))
                {
                    if (!ProdList.Contains(sOptionsProduct))
                    {
                        // A new list, so the bound product box sees the product (a List raises no change).
                        ProdList = new List<string>(ProdList) { sOptionsProduct };
                    }

                    SelectedProduct = sOptionsProduct;
                }
                else
                {
                    ProdList.Clear();
                    vwin.cbx_Products.SelectedIndex = -1;
                }
            }
        }

        public List<string> EnabledExch
        {
            get => lEnabledExch;
            set
            {
                if (Equals(lEnabledExch, value))
                    return;

                lEnabledExch = value;

                OnPropertyChanged(nameof(EnabledExch));
            }
        }

        public string SelectedProduct
        {
            get => sSelectedProduct;
            set
            {
                if (string.Equals(sSelectedProduct, value, System.StringComparison.Ordinal))
                    return;

                sSelectedProduct = value;

                OnPropertyChanged(nameof(SelectedProduct));
            }
        }

        public List<string> ProdList
        {
            get => lProdList;
            set
            {
                if (Equals(lProdList, value))
                    return;
                lProdList = value;

                OnPropertyChanged(nameof(ProdList));
            }
        }

        /// <summary>
        /// Must run before the exchange setter's else branch, Clear or the command, since all of
        /// them touch the window's controls.
        /// </summary>
        internal void Init(ExpirySquareOff vwin) => this.vwin = vwin;

        /// <summary>
        /// Resets the combo boxes first and then the bound values, and puts focus back on the
        /// exchange box for the next entry.
        /// </summary>
        public void Clear()
        {
            vwin.cbx_Exchange.SelectedIndex = -1;
            vwin.cbx_Products.SelectedIndex = -1;

            daysCount = string.Empty;


            SelectedExchange = null;
            SelectedProduct = null;

            vwin.cbx_Exchange.Focus();
        }

        void SquareOffCmd()
        {
            if (string.IsNullOrEmpty(SelectedExchange))
            {
                vwin.cbx_Exchange.Focus();
                UFT_Helper.ShowMessageBox(vwin, "Error", "Exchange can not be empty", IconType.Error);
                return;
            }

            // A selected product alone is not enough; an empty ProdList also means the chosen
            // exchange lacks the options product.
            if (string.IsNullOrEmpty(SelectedProduct) || ProdList.Count == 0)
            {
                vwin.cbx_Products.Focus();
                UFT_Helper.ShowMessageBox(vwin, "Error", $"{NorenConstants.OptionsExchCD} {sOptionsProduct} not found", IconType.Error);
                return;
            }

            var day = MilaBex.UFT_Convertor.GetLongValue(daysCount);

            // Accepts only 1 through the user's maximum; with a maximum of 7, "3" passes while "0"
            // or "8" is rejected.
            if (day > NorenStores.userData.GetMaxExpiryDays() || day < 1)
            {
                vwin.txt_days.Focus();
                UFT_Helper.ShowMessageBox(vwin, "Error", $"Days count must be between 1 to {NorenStores.userData.GetMaxExpiryDays()}", IconType.Error);
                return;
            }

            RedSqroff redSqroff = new();
            redSqroff.ExchSeg = SelectedExchange;

            // The request carries the product in the NRM form.
            redSqroff.Product = ExchProd_Data.ConvertProduct(SelectedProduct,  NorenConstants.UFTDataForm.NRM);
            // The day count is offset by 10000, so 3 days gives 10003.
            redSqroff.NavDate = 10000 + day;

            // The result comes back through UFT_Helper.PlaceRMSSqrOffOrder's reply log. This method shows no
            // confirmation itself.
            UFT_Helper.PlaceRMSSqrOffOrder(redSqroff, "Expiry square-off " + SelectedExchange);
        }
    }
}
