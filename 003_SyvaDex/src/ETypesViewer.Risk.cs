using System.Linq;

namespace SyvaDex;

public sealed partial class ETypesViewer
{
    /// <summary>The ban/delta report opens on the first (default) entity type of the list.</summary>
    internal void setDefaultEntityType()
    {
        string first = _viewModel?.EntityTypes.FirstOrDefault();
        if (first != null)
            _viewModel.selectedEntityType = first;
    }
}
