/*
 * Serializable holder for a setting's current value and its default, which UpdateItem sets
 * together.
 */
namespace SyvaDex;

[Serializable]
public sealed class SettingsItem
{
    public SettingsItem()
    {

    }

    public string Value { get; set; }
    public string DefValue { get; set; }

    public void UpdateItem(string _val, string _defVal)
    {
        Value = _val;
        DefValue = _defVal;
    }
}
