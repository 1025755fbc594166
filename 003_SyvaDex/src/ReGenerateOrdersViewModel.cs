/*
 * Backs the regenerate-orders window. Its exchange choices come from the user's exchange segments.
 * Choosing an exchange rebuilds ProdList from the regular-mode product types, keeping only the
 * long forms of sRG and sBK, and selects the first. The command builds a RedSqroff from the
 * exchange and the product code and sends it through OrderBroker. ResetSelection works directly on
 * the host's combo boxes, so SetHost must be called first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using MilaBex;
using static MilaBex.NorenConstants;
using SyreVex;
using OmsProtos;
using System.Collections.ObjectModel;
using Constants = MilaBex.Constants;

namespace SyvaDex
{
    public sealed class ReGenerateOrdersViewModel : BaseWinViewModel
    {
        private ReGenerateOrders whost=null!;
        private ICommand? _cmdClickReGenerate;
        private string? _cmbExch;
        private ObservableCollection<string>? _PrdList;
        private string? _cmbProd;

        public ReGenerateOrdersViewModel()
        {
            cmdClickReGenerate = new RelayCommand(() => cmdClickReGenerate_Execute());
            ProdList = new ObservableCollection<string>();
        }

        public ICommand? cmdClickReGenerate { get => _cmdClickReGenerate; set { if (Equals(_cmdClickReGenerate, value)) return; _cmdClickReGenerate = value; OnPropertyChanged(nameof(cmdClickReGenerate)); } }

        public List<string>? EnabledExch
        {
            get
            {
                return NorenStores.userData.UserExchSegs;
            }
        }

        public string? Exchange
        {
            get
            {
                return _cmbExch;
            }
            set
            {
                // Setting the same exchange again, or null (as when the combo is cleared), changes
                // nothing. The previous exchange and product list stay as they were.
                if (string.Equals(_cmbExch, value, StringComparison.Ordinal))
                    return;

                if (value == null)
                    return;

                try
                {
                    _cmbExch = value;
                    OnPropertyChanged(nameof(Exchange));

                    // Any exception during the rebuild is discarded, leaving the list with
                    // whatever was added before it.
                    ProdList.Clear();

                    List<string> prdList = NorenStores.userData.GetProductTypes(_cmbExch, UFTConstants.OrderMode.Regular, false, false, false, string.Empty);
                    // The order is fixed: RG before BK. If an exchange offers both, the list is
                    // [RG, BK] in long form, and RG is selected.
                    if (prdList.Contains(ExchProd_Data.ConvertProduct(Constants.sRG, UFTDataForm.LongForm)))
                        ProdList.Add(ExchProd_Data.ConvertProduct(Constants.sRG, UFTDataForm.LongForm));

                    if (prdList.Contains(ExchProd_Data.ConvertProduct(Constants.sBK, UFTDataForm.LongForm)))
                        ProdList.Add(ExchProd_Data.ConvertProduct(Constants.sBK, UFTDataForm.LongForm));

                    // If neither product is offered, the list is empty and SelectedProduct keeps
                    // its earlier value.
                    if (ProdList.Count > 0)
                        SelectedProduct = ProdList[0];
                }
                catch { }
            }
        }

        public ObservableCollection<string> ProdList
        {
            get { return _PrdList!; }
            set
            {
                if (Equals(_PrdList, value))
                    return;

                _PrdList = value; OnPropertyChanged(nameof(ProdList));
            }
        }

        public string? SelectedProduct
        {
            get
            {
                return _cmbProd;
            }
            set
            {
                if (string.Equals(_cmbProd, value, StringComparison.Ordinal))
                    return;

                _cmbProd = value; OnPropertyChanged(nameof(SelectedProduct));
            }
        }

        public void SetHost(ReGenerateOrders host)
        {
            whost = host;
        }

        public void ResetSelection()
        {
            whost.cmbExch.SelectedIndex = -1;
            whost.cmbProd.SelectedIndex = -1;
        }

        /// <summary>
        /// Called when the exchange drop-down closes with an item chosen. It selects the first
        /// product again even when the exchange did not change.
        /// </summary>
        public void SelectFirstProduct() //exchange dropdown seleciton
        {
            if (ProdList.Count > 0)
                SelectedProduct = ProdList[0];
        }

        public void SendReGenerate()
        {
            RedSqroff p = new RedSqroff();
            p.ExchSeg = Exchange;
            // The long-form name shown in the list is converted back to its code form for the
            // request.
            p.Product = ExchProd_Data.ConvertProduct(SelectedProduct!, UFTDataForm.Code)!;

            // The message is logged before the request is sent, so it appears even if the send
            // does not succeed.
            UFT_Helper.ShowLogMessage("Sending ReGenerate For " + Exchange + " - " + SelectedProduct, string.Empty, LogMsgType.Info);

            OrderBroker.SendReGenerateOrders(p);
        }

        private void cmdClickReGenerate_Execute()
        {
            SendReGenerate();
        }
    }
}
