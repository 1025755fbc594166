using System;

namespace MutualFundPlugin
{
    /// <summary>
    /// Predefined watch group entry; setters raise change notice only when the value really
    /// differs.
    /// </summary>
    public class PreDefGrpItem : ObservableObject
    {
        private string _actualName;
        private string _grpName;
        private string _grpCat = string.Empty;

        public string actualName
        {
            get => _actualName;
            set
            {
                if (string.Equals(_actualName, value, StringComparison.Ordinal))
                {
                    return;
                }
                _actualName = value;
                OnPropertyChanged(nameof(actualName));
            }
        }

        public string GrpName
        {
            get => _grpName;
            set
            {
                if (string.Equals(_grpName, value, StringComparison.Ordinal))
                {
                    return;
                }
                _grpName = value;
                OnPropertyChanged(nameof(GrpName));
            }
        }

        public string GrpCat
        {
            get => _grpCat;
            set
            {
                if (string.Equals(_grpCat, value, StringComparison.Ordinal))
                {
                    return;
                }
                _grpCat = value;
                OnPropertyChanged(nameof(GrpCat));
            }
        }
    }
}
