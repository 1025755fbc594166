using MilaBex;

namespace SyvaDex
{
    public sealed partial class ShowPauseActive
    {
        // The algo states the converter tells apart, as the algo book compares them.
        private static readonly string sActive = NorenConstants.GetDescription(NorenConstants.OrderStatus.ACTIVE);
        private static readonly string sPause = NorenConstants.GetDescription(NorenConstants.AQUOrderStatus.Paused);
    }
}
