namespace SyvaDex
{
    // Members of AlgoPOVViewModel its Validate calls and no file holds.
    public sealed partial class AlgoPOVViewModel
    {
        /// <summary>
        /// One price band of the entry (its price box, its percentage box, its name, and the
        /// previous band's price box, null for the first): an empty band is skipped; a band with
        /// only one of its two values, a percentage that is not above 0 and at most 100, or a band
        /// filled while the previous one is empty is refused with a message and its box gets the
        /// focus; a valid band joins pbs (price as typed, the percentage as its description).
        /// </summary>
        private bool Validate(UTF_EditBox priceBox, UTF_EditBox percBox, string bandName, UTF_EditBox previousPriceBox)
        {
            string price = (priceBox.Text ?? string.Empty).Trim();
            string perc = (percBox.Text ?? string.Empty).Trim();
            if (price.Length == 0 && perc.Length == 0)
                return true;
            UTF_EditBox wrongBox = null;
            string message = null;
            if (previousPriceBox != null && string.IsNullOrWhiteSpace(previousPriceBox.Text))
            {
                wrongBox = previousPriceBox;
                message = "Fill the bands in order before " + bandName + ".";
            }
            else if (price.Length == 0 || perc.Length == 0)
            {
                wrongBox = price.Length == 0 ? priceBox : percBox;
                message = "Enter both the price and the percentage of " + bandName + ".";
            }
            else
            {
                double percValue = MilaBex.UFT_Convertor.GetDoubleValue(perc);
                if (percValue <= 0 || percValue > 100)
                {
                    wrongBox = percBox;
                    message = "The percentage of " + bandName + " must be above 0 and at most 100.";
                }
            }
            if (wrongBox != null)
            {
                wrongBox.Focus();
                UFT_Helper.ShowMessageBox(view, MilaBex.ResourceString.Validation_Failed, message, MilaBex.NorenConstants.IconType.Error);
                return false;
            }
            PriceBandSpeed band = new PriceBandSpeed { Value = price };
            band.SetDescription(perc);
            pbs.Add(band);
            return true;
        }
    }
}
