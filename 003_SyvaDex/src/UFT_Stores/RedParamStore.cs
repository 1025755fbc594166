using OmsProtos;

namespace SyvaDex
{
    /// <summary>
    /// RED parameter (entity limits) replies as the API notifier receives them
    /// (NorenUFTHandler.OnGetRedParam): the limits to set of an entity open in the set-limits
    /// window under the tag of the request that asked for them (RedSetLimitViewModel.ArrangeData
    /// reads the tag).
    /// </summary>
    internal sealed class RedParamStore
    {
        public void UpdateRedParam(RedParam redParam, bool showInSetLimits, string tag)
        {
            if (redParam == null)
            {
                return;
            }
            RedParamItem item = new RedParamItem();
            item.Update_Param(redParam);
            if (showInSetLimits)
            {
                UFT_Invoker.InvokeWindow_RedSetLimits(item, tag);
            }
        }
    }
}
