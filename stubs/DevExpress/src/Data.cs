// Stand-in for DevExpress: DevExpress.Data and DevExpress.Data.Filtering types (sort and filter kinds) as the program uses them.
namespace DevExpress.Data
{
    public enum ColumnSortOrder
    {
        None,
        Ascending,
        Descending
    }

    /// <summary>The value type of an unbound column; Bound means the column shows a field.</summary>
    public enum UnboundColumnType
    {
        Bound,
        Integer,
        Decimal,
        DateTime,
        String,
        Boolean,
        Object
    }

    public enum ColumnSortMode
    {
        Default,
        Value,
        DisplayText,
        Custom
    }
}

namespace DevExpress.Data.Filtering.Helpers
{
    /// <summary>The comparison a filter clause makes.</summary>
    public enum ClauseType
    {
        Equals,
        DoesNotEqual,
        Greater,
        GreaterOrEqual,
        Less,
        LessOrEqual,
        BeginsWith,
        EndsWith,
        Contains,
        Like,
        IsNullOrEmpty,
        IsNotNullOrEmpty
    }
}

namespace DevExpress.Utils.Filtering.Internal
{
    /// <summary>Common base of the comparers that order filter values.</summary>
    public abstract class FilterCriteriaComparerBase
    {
    }
}
