namespace SyvaDex
{
    public sealed partial class PreciAccItem
    {
        /// <summary>
        /// The properties of a precision and account row, as its setters name them.
        /// </summary>
        private enum PERECIACC_Keys
        {
            Exch,
            ID,
            Precision,
            Round,
            IsClientCode,
            Delete
        }

        /// <summary>
        /// Raises the change of the property the key names.
        /// </summary>
        private void OnKeyChanged(PERECIACC_Keys key)
        {
            OnPropertyChanged(key switch
            {
                PERECIACC_Keys.Exch => nameof(strExch),
                PERECIACC_Keys.ID => nameof(ID),
                PERECIACC_Keys.Precision => nameof(Preci),
                PERECIACC_Keys.Round => nameof(Rounding),
                PERECIACC_Keys.IsClientCode => nameof(IsCli),
                _ => nameof(cmdPDelete)
            });
        }
    }
}
