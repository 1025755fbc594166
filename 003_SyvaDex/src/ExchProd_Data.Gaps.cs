using MilaBex;

namespace SyvaDex
{
    public sealed partial class ExchPrefValues
    {
        /// <summary>
        /// Takes the order defaults (product, order type, duration, disclosed quantity) of
        /// another entry, such as the exchange-wide one for a level's entry.
        /// </summary>
        public void CopyFrom(ExchPrefValues other)
        {
            if (other == null) return;
            defProduct = other.defProduct;
            defOrderType = other.defOrderType;
            defOrdDuration = other.defOrdDuration;
            defDiscQty = other.defDiscQty;
        }
    }

    public static partial class ExchProd_Data
    {
        /// <summary>The "all" entry of the exchange and product choices (no filter).</summary>
        public const string ALL = "ALL";

        /// <summary>
        /// A special product (UserData keeps them apart per segment): one the server's product
        /// information flags (MsgFlag 1), by its code or its long name.
        /// </summary>
        public static bool IsSpecialProduct(string prod)
        {
            if (string.IsNullOrEmpty(prod))
                return false;
            return exchFullMsgFlag.Contains(prod) || exchFullMsgFlag.Contains(ConvertProduct(prod, NorenConstants.UFTDataForm.Long));
        }

        /// <summary>
        /// Segment groups the positions screen shows as one choice: each table holds the group's
        /// composite name (the market segment SyreVex.ExchangePref gives its exchanges) and its
        /// member exchanges. The composite name sits at index 3 in group 1, 2 in group 2, 0 in
        /// group 3 and 1 in group 4, as PositionsViewModel reads them.
        /// </summary>
        public static readonly string[] SegmentGroup1 = { MilaBex.Constants.BSX_Cash, MilaBex.Constants.NFO_CashExch, "BSTAR", "CM" };
        public static readonly string[] SegmentGroup2 = { MilaBex.Constants.BSX_FNO, MilaBex.Constants.NFO_DerExch_GRP1, "FO" };
        public static readonly string[] SegmentGroup3 = { "CD", MilaBex.Constants.CDS_DerExch, "BCD" };
        public static readonly string[] SegmentGroup4 = { "NCX", "COM", MilaBex.Constants.MCX_DerExch };

        private static readonly (string[] Table, int NameIndex)[] SegmentGroups =
        {
            (SegmentGroup1, 3), (SegmentGroup2, 2), (SegmentGroup3, 0), (SegmentGroup4, 1),
        };

        /// <summary>
        /// The member exchanges of a segment group given by its composite name; null for a name
        /// that is no group.
        /// </summary>
        public static List<string> GetSegmentGroupMembers(string group)
        {
            foreach (var (table, nameIndex) in SegmentGroups)
            {
                if (table[nameIndex] == group)
                {
                    return table.Where((_, i) => i != nameIndex).ToList();
                }
            }
            return null;
        }

        /// <summary>
        /// Product groups offered to a trader's all-accounts positions view (index 0: the group's
        /// name): group 1 the regular products of an exchange, group 2 its special products
        /// (UserData.GetExchangeProducts).
        /// </summary>
        public static readonly string[] ProductGroup1 = { "REGULAR" };
        public static readonly string[] ProductGroup2 = { "SPECIAL" };

        /// <summary>
        /// Converts a product between its alias and its product code, both taken from the
        /// ProductInfo messages. The Product and Exchanges forms keep the direction that
        /// GetExchProdFromMapping gives them; for every other form the mapping is one-to-one,
        /// so the input is looked up on whichever side it stands and its counterpart returned,
        /// except that the forms the code compares with a row's or list's display name (Display,
        /// Long, X, LocalDB) keep a display name, and Trad (the holdings requests) keeps a code.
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
                if (form is NorenConstants.UFTDataForm.Display or NorenConstants.UFTDataForm.Long or NorenConstants.UFTDataForm.X or NorenConstants.UFTDataForm.LocalDB)
                    return product;
                return GetExchProdFromMapping(product, NorenConstants.UFTDataForm.Exchanges);
            }
            if (form == NorenConstants.UFTDataForm.Trad && dProducts.ContainsValue(product))
            {
                return product;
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
