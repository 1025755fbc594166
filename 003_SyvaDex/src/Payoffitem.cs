/*
 * Observable holder for an underlying price with its PNL and total PNL; each setter returns early
 * on an equal value, so only real changes reach SetProperty.
 */
namespace SyvaDex;

public sealed class PayOffitem : ObservableObject
{
    private double _UndLTP;
    private double _PNL;
    private double _TotalPNL;

    public double UndLTP { get => _UndLTP; set { if (_UndLTP == value) { return; } SetProperty(ref _UndLTP, value); } }
    public double PNL { get => _PNL; set { if (_PNL == value) { return; } SetProperty(ref _PNL, value); } }
    public double TotalPNL { get => _TotalPNL; set { if (_TotalPNL == value) { return; } SetProperty(ref _TotalPNL, value); } }

    public PayOffitem() { }
}
