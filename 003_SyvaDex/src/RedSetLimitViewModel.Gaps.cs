namespace SyvaDex
{
    public sealed partial class RedSetLimitViewModel
    {
        /// <summary>
        /// After a reset of the entity's limits (NorenUFTHandler.OnGetLimits, tag LIMITS_RESET) the
        /// window drops the limits it showed: it shows an empty limits row.
        /// </summary>
        public void ResetLimits()
        {
            RedParam = new RedParamItem();
        }
    }
}
