using System.Collections.Generic;
using System.Linq;

namespace SyvaDex.UFT_Stores
{
    public sealed partial class BluBookItem
    {
        /// <summary>
        /// The basket's sub-lines as (basket, line, sub-line) ids, from its line data (the custom
        /// basket group's edit looks each one and its line up in the line map).
        /// </summary>
        public List<OmsProtos.BasketOrderParams> SubLineIds
        {
            get
            {
                if (LineData == null)
                    return null;
                return LineData.Where(l => l != null && SyreVex.GeneralConvertor.GetLongValue(l.SubLineOrdId) > 0)
                    .Select(l => new OmsProtos.BasketOrderParams
                    {
                        BasketOrderId = MilaBex.UFT_Convertor.GetULongValue(l.BasketOrdId),
                        LineOrderId = MilaBex.UFT_Convertor.GetULongValue(l.LineOrdId),
                        SubLineOrderId = MilaBex.UFT_Convertor.GetULongValue(l.SubLineOrdId),
                    }).ToList();
            }
        }
    }
}
