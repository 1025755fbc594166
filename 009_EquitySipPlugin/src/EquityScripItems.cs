/*
 * Bindable model of one scrip line inside a SIP, holding exchange, trading symbol, token,
 * quantity, price and product as strings, plus the SyreVex ScripData the line refers to. Each
 * setter returns early when the value is unchanged and otherwise raises PropertyChanged through
 * ObservableObject. IsAmount and IsQty are two independent flags that select how the line is
 * expressed.
 */
using SyreVex;
using System;

namespace EquitySipPlugin
{
    public class EquityScripItems : ObservableObject
    {
        public string _exchange;
        public string Exchange
        {
            get { return _exchange; }
            set
            {
                if (string.Equals(_exchange, value)) return;
                _exchange = value;
                
                RaisePropertyChangedEvent(nameof(Exchange));
                RaisePropertyChangedEvent(nameof(Exchange));
            }
        }

        string trdsym;
        public string TrdSym
        {
            get { return trdsym; }
            set
            {
                if (string.Equals(trdsym, value)) return;
                trdsym = value;
                


                RaisePropertyChangedEvent(nameof(TrdSym));
                
            }
        }

        string token;
        public string Token
        {
            get { return token; }
            set
            {
                if (string.Equals(token, value)) return;
                token = value;
                

                RaisePropertyChangedEvent(nameof(Token));
            }
        }

        public string _qty;
        public string Qty
        {
            get { return _qty; }
            set
            {
                if (string.Equals(_qty, value)) return;
                _qty = value;
                
                RaisePropertyChangedEvent(nameof(Qty));
                RaisePropertyChangedEvent(nameof(Qty));
            }
        }
        public string _price;
        public string Price
        {
            get { return _price; }
            set
            {
                if (string.Equals(_price, value)) return;
                _price = value;

                RaisePropertyChangedEvent(nameof(Price));
                RaisePropertyChangedEvent(nameof(Price));
            }
        }
        string product;
        public string Product
        {
            get { return product; }
            set
            {
                if (string.Equals(product, value)) return;
                product = value;

                RaisePropertyChangedEvent(nameof(Product));
            }
        }

        /// <summary>
        /// A new line starts in amount mode (true), while _isqty starts false; the setters below
        /// never update each other, so keeping at most one set is up to the caller.
        /// </summary>
        public bool _isamount = true;

        /// <summary>
        /// Reference data for the scrip, the type that EquityUtils.ValidateQtyForLotSize reads
        /// LotSize and Exchange from; Exchange and Token on this class are separate strings and are
        /// not filled from it here.
        /// </summary>
        public ScripData _scripinfo;
        public ScripData scripinfo
        {
            get { return _scripinfo; }
            set {
                if (Equals(_scripinfo, value)) return;
                _scripinfo = value;
                RaisePropertyChangedEvent(nameof(scripinfo));
                RaisePropertyChangedEvent(nameof(scripinfo));
            }
        }
        public bool IsAmount
        {
            get { return _isamount; }
            set
            {
                if (_isamount == value) return;
                _isamount = value;
                
                RaisePropertyChangedEvent(nameof(IsAmount));
                RaisePropertyChangedEvent(nameof(IsAmount));
            }
        }

        public bool _isqty;
        /// <summary>
        /// Changing IsQty leaves IsAmount as it is, so both flags can be true or both false at the
        /// same time.
        /// </summary>
        public bool IsQty
        {
            get { return _isqty; }
            set
            {
                if (_isqty == value) return;
                _isqty = value;
               

                RaisePropertyChangedEvent(nameof(IsQty));
                RaisePropertyChangedEvent(nameof(IsQty));
            }
        }


    }
}
