using System;

namespace SyvaDex
{
    /// <summary>
    /// Represents Precision and accountcode preference item
    /// </summary>
    /// <remarks>
    /// ID			 Exchange code or Instrument type eg.NSE|OPTIDX
    /// Exch_Type	 Exchange(NSE/BSE)
    /// Precision	 Precision value to limit value's decimal value
    /// Rounding	 Num to round of eg.0.05
    /// IsCli	     True if clicent code is expected for the given instrument type \ default is broker user defined value
    /// </remarks>
    public sealed partial class PreciAccItem : ObservableObject
    {
        /// <summary>
        /// <para> Delete class method </para>
        /// </summary>
        public static Func<PreciAccItem, bool> DeleteHandler;

        private string exch;//Exchange
        public string strExch
        {
            get { return exch; }
            set
            {
                // An ordinal comparison, so a change in letter case alone counts as a change, and
                // setting an equal value calls nothing.
                if (!string.Equals(exch, value, StringComparison.Ordinal))
                {
                    exch = value;
                    OnKeyChanged(PERECIACC_Keys.Exch);
                }
            }
        }
        private string id;//Instrument Type
        public string ID
        {
            get { return id; }
            set
            {
                if (!string.Equals(id, value, StringComparison.Ordinal))
                {
                    id = value;
                    //Raise property changed
                    OnKeyChanged(PERECIACC_Keys.ID);
                }
            }
        }

        private string preci;
        /// <summary>
        /// <para> Precision value to limit the decimals </para>
        /// </summary>
        public string Preci
        {
            get { return preci; }
            set
            {
                // Kept as a string with no parsing or range check here. For example, a Rounding of
                // "0.05" is stored exactly as given.
                if (!string.Equals(preci, value, StringComparison.Ordinal))
                {
                    preci = value;
                    OnKeyChanged(PERECIACC_Keys.Precision);
                }
            }
        }

        private string rounding;
        /// <summary>
        /// <para> Number to round of to </para>
        /// </summary>
        public string Rounding
        {
            get { return rounding; }
            set
            {
                if (!string.Equals(rounding, value, StringComparison.Ordinal))
                {
                    rounding = value;
                    OnKeyChanged(PERECIACC_Keys.Round);
                }
            }
        }

        private bool isCli;
        /// <summary>
        /// True if client code is expected for the given instrument type \ default is broker user defined value
        /// </summary>
        public bool IsCli
        {
            get { return isCli; }
            set
            {
                if (isCli != value)
                {
                    isCli = value;
                    OnKeyChanged(PERECIACC_Keys.IsClientCode);
                }
            }
        }

        private RelayCommand deleteCommand;
        /// <summary>
        /// <para> Command to delete current Item </para>
        /// </summary>
        public RelayCommand cmdPDelete
        {
            get { return deleteCommand; }
            set
            {
                // Compared with object.Equals, so assigning the same command again calls nothing.
                if (!object.Equals(deleteCommand, value))
                {
                    deleteCommand = value;
                    OnKeyChanged(PERECIACC_Keys.Delete);
                }
            }
        }

        /// <summary>
        /// User settings Constructor
        /// </summary>
        public PreciAccItem()
        {
            // Assigned through the setter, so OnKeyChanged runs with PERECIACC_Keys.Delete during
            // construction.
            cmdPDelete = new RelayCommand(OnDeleteCommand);
        }

        /// <summary>
        /// <para> Invokes the delete handler for this item </para>
        /// </summary>
        private void InvokeDelete()
        {
            // DeleteHandler is static and shared by every item, so the last handler assigned
            // serves them all. When it is unset, delete does nothing, and its bool result is
            // ignored.
            DeleteHandler?.Invoke(this);
        }

        /// <summary>
        /// <para> Handles cmdPDelete bind event </para>
        /// </summary>
        private void OnDeleteCommand()
        {
            InvokeDelete();
        }
    }
}
