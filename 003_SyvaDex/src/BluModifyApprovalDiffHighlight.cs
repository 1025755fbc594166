namespace SyvaDex
{
    using System.Windows.Data;
    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.Grid;

    public sealed partial class BluModifyApprovalDiffHighlight : IMultiValueConverter
    {
    }
}
