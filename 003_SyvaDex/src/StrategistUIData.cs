/*
 * Plain data holders for a strategy: AQStgOrders describes one leg, and AQStrategyData groups legs
 * in a list. Unlike the observable classes, these setters only store values and raise no
 * notifications.
 */
namespace SyvaDex
{
    public sealed class AQStgOrders
    {
        private string _strikeDir;
        private string _opType;
        private string _expDt;
        private string _transType;
        private int _NoofLots;
        /// <summary>
        /// Starts at 1.0, while every other field starts at its type's default.
        /// </summary>
        private double _PercStrike = 1.0;

        public AQStgOrders()
        {
            // Empty
        }

        public string strikeDir
        {
            get => _strikeDir;
            set => _strikeDir = value;
        }
        public string opType
        {
            get => _opType;
            set => _opType = value;
        }
        public string expDt
        {
            get => _expDt;
            set => _expDt = value;
        }
        public string transType
        {
            get => _transType;
            set => _transType = value;
        }
        public int NoofLots
        {
            get => _NoofLots;
            set => _NoofLots = value;
        }
        public double PercStrike
        {
            get => _PercStrike;
            set => _PercStrike = value;
        }
    }

    public sealed class AQStrategyData
    {
        private int _NoofOrders;
        private List<AQStgOrders> _StgOrderList;
        public AQStrategyData()
        {
            // Starting with an empty list lets callers add legs at once, though the setter can
            // still replace it, including with null.
            StgOrderList = [];
        }

        /// <summary>
        /// Stored on its own; nothing here ties it to StgOrderList.Count.
        /// </summary>
        public int NoofOrders
        {
            get => _NoofOrders;
            set => _NoofOrders = value;
        }
        public List<AQStgOrders> StgOrderList
        {
            get => _StgOrderList;
            set => _StgOrderList = value;
        }
    }
}
