namespace SyvaDex;

public sealed partial class RolleOverItem
{
    /// <summary>
    /// Joins the names of the watch lists that hold the old scrip into the row's watchGrpsNames
    /// (ScripRolloverWinVmodel.PopulateItems).
    /// </summary>
    public const string strArrMarker = ", ";
}
