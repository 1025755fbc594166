using MilaBex;

namespace SyvaDex
{
    public static partial class ExchProd_Data
    {
        /// <summary>The "all" entry of the exchange and product choices (no filter).</summary>
        public const string ALL = "ALL";

        /// <summary>
        /// Converts a product between its alias and its product code, both taken from the
        /// ProductInfo messages. The Product and Exchanges forms keep the direction that
        /// GetExchProdFromMapping gives them; for every other form the mapping is one-to-one,
        /// so the input is looked up on whichever side it stands and its counterpart returned.
        /// Unknown input gives string.Empty, as GetExchProdFromMapping does.
        /// </summary>
        public static string ConvertProduct(string product, NorenConstants.UFTDataForm form = NorenConstants.UFTDataForm.Default)
        {
            if (string.IsNullOrEmpty(product))
            {
                return string.Empty;
            }
            switch (form)
            {
                case NorenConstants.UFTDataForm.Product:
                case NorenConstants.UFTDataForm.Exchanges:
                    return GetExchProdFromMapping(product, form);
            }
            if (dProducts.ContainsKey(product))
            {
                return GetExchProdFromMapping(product, NorenConstants.UFTDataForm.Exchanges);
            }
            return GetExchProdFromMapping(product, NorenConstants.UFTDataForm.Product);
        }

        /// <summary>
        /// Every product alias the ProductInfo messages brought (an admin may give a dealer any
        /// of them).
        /// </summary>
        public static List<string> StrAllProducts => dProducts.Keys.ToList();
    }
}
