namespace SyvaDex;

public sealed partial class CancelModDlgSrcItem
{
    /// <summary>
    /// The part of a quantity reduction given to this row's line (DelegateToAlgoWinVm spreads the
    /// reduction over the rows, rounded to lots); the line is then modified to its quantity less this.
    /// </summary>
    private long _UnrecdAllocQty;
    public long UnrecdAllocQty
    {
        get => _UnrecdAllocQty;
        set
        {
            if (_UnrecdAllocQty == value)
                return;
            _UnrecdAllocQty = value;
            OnPropertyChanged(nameof(UnrecdAllocQty));
        }
    }
}
