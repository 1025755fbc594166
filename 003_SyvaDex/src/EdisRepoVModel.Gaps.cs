namespace SyvaDex;

public sealed partial class EdisRepoVModel
{
    private bool _isAccount;
    private bool _isShowAccount;
    private bool _isEntityName;
    private bool _isReportAccount;

    /// <summary>The modes EdisRepoWin.OnShowWindow sets from its arguments (client or investor search, client or investor report).</summary>
    public bool IsAccount { get => _isAccount; set => SetField(ref _isAccount, value); }
    public bool IsShowAccount { get => _isShowAccount; set => SetField(ref _isShowAccount, value); }
    public bool IsEntityName { get => _isEntityName; set => SetField(ref _isEntityName, value); }
    public bool IsReportAccount { get => _isReportAccount; set => SetField(ref _isReportAccount, value); }
}
