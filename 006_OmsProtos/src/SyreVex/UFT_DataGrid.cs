using DevExpress.Xpf.Grid;

namespace SyreVex
{
    /// <summary>
    /// The grid of every book and list.
    /// </summary>
    public class UFT_DataGrid : GridControl
    {
    }
}
