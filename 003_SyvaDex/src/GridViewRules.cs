/*
 * Bindable row describing one grid rule: a check flag, a numeric id, and name, type, sub-tag and
 * hint strings. Every setter goes through SetProperty, so bound views are told of changes.
 */
using DevExpress.Mvvm;

namespace SyvaDex;

public sealed class GridViewRules : ObservableObject
{
    private bool _bCheck;
    private uint _ruleId;
    private string _ruleName;
    private string _ruleType;
    private string _ruleSubTag;
    private string _ruleHint;

    public bool bCheck
    {
        get => _bCheck;
        set => SetProperty(ref _bCheck, value, nameof(bCheck));
    }

    public uint RuleId
    {
        get => _ruleId;
        set => SetProperty(ref _ruleId, value, nameof(RuleId));
    }

    public string RuleName
    {
        get => _ruleName;
        // The string properties name themselves with a lambda expression, while bCheck and RuleId
        // use nameof; both forms refer to the same property.
        set => SetProperty(ref _ruleName, value, () => RuleName);
    }

    public string RuleType
    {
        get => _ruleType;
        set => SetProperty(ref _ruleType, value, () => RuleType);
    }

    public string RuleSubTag
    {
        get => _ruleSubTag;
        set => SetProperty(ref _ruleSubTag, value, () => RuleSubTag);
    }

    public string RuleHint
    {
        get => _ruleHint;
        set => SetProperty(ref _ruleHint, value, () => RuleHint);
    }
}
