/*
 * View model behind the dialog that adds a manual option position to the Greek store entry keyed
 * by the window caption. SetView must run first, because both LoadPosition and ValidateAndAdd
 * reach into winView. LoadPosition copies symbol, expiry, strike list and option type from a CALL
 * or PUT position into bound properties. The add command then runs ValidateAndAdd. It checks the
 * quantity and price text in the view's edit boxes, then either adds a new contract or adds
 * quantity to a matching existing position, and closes the window.
 */
using MilaBex;
using System;
using System.Collections.ObjectModel;
using SyvaDex.UFT_Stores;
using NorenRTD;

namespace SyvaDex
{
    public sealed class GreekAddPositionViewModel : BaseWinViewModel
    {
        /// <summary>
        /// Assigned only by SetView and null until then; every use below dereferences it without a
        /// check.
        /// </summary>
        public GreekAddPosition winView;

        private RelayCommand _cmdAddGreekPositions;
        /// <summary>
        /// Created once in the constructor; executing it runs AddGreekPositions.
        /// </summary>
        public RelayCommand cmdAddGreekPositions
        {
            get { return _cmdAddGreekPositions; }
            set
            {
                if (object.Equals(_cmdAddGreekPositions, value))
                    return;
                _cmdAddGreekPositions = value;
                RaisePropertyChanged();
            }
        }

        private MarketWatchItem _currentScrip;
        /// <summary>
        /// Left null by LoadPosition unless the loaded position is a CALL or PUT. ValidateAndAdd
        /// reads CurrentScrip.ScripInfo, so it expects such a position to be loaded first.
        /// </summary>
        public MarketWatchItem CurrentScrip
        {
            get { return _currentScrip; }
            set
            {
                if (object.Equals(_currentScrip, value))
                    return;
                _currentScrip = value;
                RaisePropertyChanged();
            }
        }

        private PositionsItem _currentPositinItem;
        public PositionsItem CurrentPositinItem
        {
            get { return _currentPositinItem; }
            set
            {
                if (object.Equals(_currentPositinItem, value))
                    return;
                _currentPositinItem = value;
                RaisePropertyChanged();
            }
        }

        private string _winCaption;
        /// <summary>
        /// Doubles as the key passed to GreekStore.GetViewModel, so it must match the caption of
        /// the Greek window that owns the position.
        /// </summary>
        public string WinCaption
        {
            get { return _winCaption; }
            set
            {
                if (string.Equals(_winCaption, value, StringComparison.Ordinal))
                    return;
                _winCaption = value;
                RaisePropertyChanged();
            }
        }

        private long _qty;
        /// <summary>
        /// ValidateAndAdd validates the text of firstEditBox but passes this property on to the
        /// store.
        /// </summary>
        public long Qty
        {
            get { return _qty; }
            set
            {
                if (_qty == value)
                    return;
                _qty = value;
                RaisePropertyChanged();
            }
        }

        private double _price;
        public double Price
        {
            get { return _price; }
            set
            {
                if (_price == value)
                    return;
                _price = value;
                RaisePropertyChanged();
            }
        }

        private ObservableCollection<string> _strikesSrc;
        /// <summary>
        /// Strike prices as strings; SelectedStrike is parsed to a double for the existence check
        /// but passed as text to FindContract.
        /// </summary>
        public ObservableCollection<string> strikesSrc
        {
            get { return _strikesSrc; }
            set
            {
                if (object.Equals(_strikesSrc, value))
                    return;
                _strikesSrc = value;
                RaisePropertyChanged();
            }
        }

        private string _expiryDate;
        public string ExpiryDate
        {
            get { return _expiryDate; }
            set
            {
                if (string.Equals(_expiryDate, value, StringComparison.Ordinal))
                    return;
                _expiryDate = value;
                RaisePropertyChanged();
            }
        }

        private string _tradingSymbol;
        public string TradingSymbol
        {
            get { return _tradingSymbol; }
            set
            {
                if (string.Equals(_tradingSymbol, value, StringComparison.Ordinal))
                    return;
                _tradingSymbol = value;
                RaisePropertyChanged();
            }
        }

        private string _selectedStrike;
        public string SelectedStrike
        {
            get { return _selectedStrike; }
            set
            {
                if (string.Equals(_selectedStrike, value, StringComparison.Ordinal))
                    return;
                _selectedStrike = value;
                RaisePropertyChanged();
            }
        }

        private ObservableCollection<string> _optionTypeList;
        public ObservableCollection<string> OptionTypeList
        {
            get { return _optionTypeList; }
            set
            {
                if (object.Equals(_optionTypeList, value))
                    return;
                _optionTypeList = value;
                RaisePropertyChanged();
            }
        }

        private string _selectedOptionType;
        public string SelectedOptionType
        {
            get { return _selectedOptionType; }
            set
            {
                if (string.Equals(_selectedOptionType, value, StringComparison.Ordinal))
                    return;
                _selectedOptionType = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Both collections are created here and only mutated afterwards (LoadPosition clears and
        /// refills strikesSrc), so bound controls keep the same instances. The option list holds
        /// just CALL and PUT, the two types LoadPosition accepts.
        /// </summary>
        public GreekAddPositionViewModel()
        {
            cmdAddGreekPositions = new RelayCommand(() => AddGreekPositions());

            OptionTypeList = new ObservableCollection<string>();
            strikesSrc = new ObservableCollection<string>();

            this.OptionTypeList.Add("CALL");
            this.OptionTypeList.Add("PUT");
        }

        public void SetView(GreekAddPosition view)
        {
            winView = view;
        }

        public bool ValidateAndAdd()
        {
            // Quantity is checked before price; the first failure returns false and leaves the
            // window open.
            if (!DataValidator.ValidateQty(this.winView.firstEditBox.Text, CurrentScrip.ScripInfo, winView.firstEditBox, this.winView, "PRODUCT_TYPE"))
                return false;
            if (!DataValidator.ValidatePrice(this.winView.secondEditBox.Text, CurrentScrip.ScripInfo, winView.secondEditBox, this.winView, "Price"))
                return false;

            //master position
            var GreNtrlzr = GreekStore.GetViewModel(this.WinCaption);

            //lets see exist or not 
            if (GreNtrlzr.IsNewPosition(CurrentPositinItem, MilaBex.UFT_Convertor.GetDoubleValue(this.SelectedStrike), SelectedOptionType))
            {
                //prepare  strikes
                var ops = ScripsStore.FindContract(CurrentPositinItem.ExchSeg,
                    CurrentPositinItem.mwItem.ScripInfo.SymbolName, CurrentPositinItem.mwItem.ScripInfo.ExpiryDate, this.SelectedStrike,
                    this.SelectedOptionType);

                // When no contract matches, nothing is added, yet the window still closes and true
                // is returned.
                if (ops != null)
                {
                    GreNtrlzr.AddManualPosition(ops, this.Qty, this.Price, CurrentPositinItem, this.SelectedOptionType);
                }
            }
            else
            {
                //only qty
                GreNtrlzr.AddManualQuantity(CurrentPositinItem, this.Qty);
            }

            // Reached after either branch, so a successful call always closes the dialog.
            this.winView.Close();
            return true;

        }

        /// <summary>
        /// Clears the scrip, strike and type before filling them, so values from an earlier
        /// position are not carried over when the loaded one is not an option. Qty and Price are
        /// not reset here.
        /// </summary>
        public void LoadPosition(PositionsItem posItem, string wincaption)
        {
            this.CurrentPositinItem = posItem;
            this.WinCaption = wincaption;
            this.CurrentScrip = null;
            this.SelectedStrike = null;
            this.SelectedOptionType = null;

            if (posItem.mwItem != null && posItem.mwItem.ScripInfo != null)
            {
                // Only CALL or PUT positions fill the dialog. For anything else the fields stay
                // empty and CurrentScrip, strike and type stay cleared.
                if (posItem.mwItem?.ScripInfo?.OptionType == "CALL" || posItem.mwItem?.ScripInfo?.OptionType == "PUT")
                {
                    this.CurrentScrip = posItem.mwItem;

                    this.winView.scripSearchBox.SetScrip(posItem.mwItem, false);

                    this.winView.firstEditBox.SetScripInfo(posItem.mwItem.ScripInfo);
                    this.winView.firstEditBox.Focus();

                    TradingSymbol = posItem.mwItem.ScripInfo.SymbolName;
                    ExpiryDate = posItem.mwItem.ScripInfo.ExpiryDate;

                    strikesSrc.Clear();

                    // Strikes come from the scrip database for the position's segment, symbol and
                    // expiry. For example, if it returns "100" and "110", both are listed and
                    // "100" becomes SelectedStrike.
                    var ops = NorenStores.scripsDb.GetStrikePrices(posItem.ExchSeg, posItem.mwItem.ScripInfo.SymbolName, posItem.mwItem.ScripInfo.ExpiryDate);
                    // With no strikes the list stays empty and SelectedStrike stays null.
                    if (ops?.Count > 0)
                    {
                        foreach (var strk in ops)
                            strikesSrc.Add(strk);
                        SelectedStrike = ops[0];
                    }

                    // Set last and always CALL or PUT here, given the check above.
                    SelectedOptionType = posItem.mwItem.ScripInfo.OptionType;
                }
            }
        }

        private void AddGreekPositions()
        {
            // The result is discarded; on a failed validation the dialog simply stays open for
            // correction.
            this.ValidateAndAdd();
        }
    }
}
