using System.ComponentModel;

namespace SyvaDex
{
    /// <summary>
    /// What the property grid of the set-limits window (RedSetLimitsWindow) shows: the limits row
    /// being set. The grid's column chooser stores the user's choice of shown properties.
    /// </summary>
    public sealed class SetLimitsData : SyreVex.UFT_PropGridModel
    {
        private RedParamItem _redParamItem;

        [Browsable(false)]
        public RedParamItem redParamItem { get => _redParamItem; set => SetProperty(ref _redParamItem, value); }
    }
}
