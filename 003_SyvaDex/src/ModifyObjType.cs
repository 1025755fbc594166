namespace SyvaDex
{
    /// <summary>
    /// Whether the line being edited is a new one or one already in the basket.
    /// </summary>
    public enum ModifyObjType
    {
        NEWITEM,
        EXISTITEM
    }
}
