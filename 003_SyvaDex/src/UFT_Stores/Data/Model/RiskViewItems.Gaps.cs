namespace SyvaDex.UFT_Stores.Data.Model;

public sealed partial class RiskViewItems
{
    /// <summary>
    /// The level a risk limit of the message is set at, named by the most specific part it
    /// carries: "exchange segment-product", the exchange segment, the segment; empty for a limit
    /// on the whole entity.
    /// </summary>
    public string ConvertLimitType(OmsProtos.RedGetParamInput input)
    {
        if (input == null)
            return string.Empty;
        if (input.ShouldSerializeExchSeg() && !string.IsNullOrEmpty(input.ExchSeg))
        {
            if (input.ShouldSerializeProduct() && !string.IsNullOrEmpty(input.Product))
                return input.ExchSeg + "-" + input.Product;
            return input.ExchSeg;
        }
        if (input.ShouldSerializeSegment() && !string.IsNullOrEmpty(input.Segment))
            return input.Segment;
        return string.Empty;
    }
}
