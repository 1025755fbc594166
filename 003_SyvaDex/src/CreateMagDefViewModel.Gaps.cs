namespace SyvaDex;

public sealed partial class CreateMagDefViewModel
{
    /// <summary>
    /// Fills the theme form for a window that only shows the definitions (exercise option,
    /// market maker definition): the form opens in view mode.
    /// </summary>
    public void FillValuesOnCreateMag(UFTConstants.GrpFormSource source)
    {
        SetTHMActionType(UFTConstants.THM_Action.ViewMag);
    }
}
