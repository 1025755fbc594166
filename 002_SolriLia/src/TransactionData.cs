/*
 * Holds one transaction's type, volume and price. Ask and Bid each return the volume only when the
 * type equals their AppKeys constant, and zero otherwise.
 */
namespace SolriLia
{
    public class TransactionData
    {
        private string _TransactionType;
        private int _Volume;
        private double _Price;

        public TransactionData(string transactionType, int volume, double price)
        {
            _Volume = volume;
            _Price = price;
            _TransactionType = transactionType;
        }

        /// <summary>
        /// Ordinal string comparison. For example, type TT_ADD with volume 50 gives Ask 50 and Bid
        /// 0; any other type gives Ask 0.
        /// </summary>
        public int Ask
        {
            get => _TransactionType == AppKeys.TT_ADD ? _Volume : default(int);
        }

        public int Bid
        {
            get => _TransactionType == AppKeys.TT_ADD_BID ? _Volume : default(int);
        }

        public int Volume
        {
            get => _Volume;
            set => _Volume = value;
        }

        public double Price
        {
            get => _Price;
            set => _Price = value;
        }

        public string TransactionType => _TransactionType;
    }
}
