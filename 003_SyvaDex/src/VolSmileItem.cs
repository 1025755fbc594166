/*
 * Bindable row holding a strike price, its IV and a RoundOff digit count that defaults to 6 and is
 * only stored here. Each setter compares the new value with the old one, with exact equality for
 * doubles, and raises RaisePropertyChanged with the property's name only when they differ.
 */
namespace SyvaDex
{
    public sealed class VolSmileItem : ObservableObject
    {
        private double _colPrice;
        private double _colIV;
        private int _roundOff = 6;

        public VolSmileItem()
        {

        }

        public double StrikePrice
        {
            get { return _colPrice; }
            set
            {
                if (_colPrice == value)
                    return;

                _colPrice = value;
                RaisePropertyChanged("StrikePrice");
            }
        }

        public double IV
        {
            get { return _colIV; }
            set
            {
                if (_colIV == value)
                    return;

                _colIV = value;
                RaisePropertyChanged("IV");
            }
        }
        public int RoundOff
        {
            get { return _roundOff; }
            set
            {
                if (_roundOff == value)
                    return;

                _roundOff = value;
                RaisePropertyChanged("RoundOff");
            }
        }
    }
}
