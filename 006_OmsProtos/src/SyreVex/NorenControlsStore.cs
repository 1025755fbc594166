namespace SyreVex
{
    /// <summary>
    /// The host's action and database objects for code in this library (the host sets both at
    /// start-up, before any window opens).
    /// </summary>
    public static class NorenControlsStore
    {
        public static IUFTActions UFT_Actions;
        public static IUFTDb UFT_Db;
    }
}
