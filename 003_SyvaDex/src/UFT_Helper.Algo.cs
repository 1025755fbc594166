using System.Configuration;

namespace SyvaDex;

// Members of UFT_Helper the algo order entries and the BLU windows use and no other part declares.
public static partial class UFT_Helper
{
    /// <summary>
    /// A yes/no entry of the application settings (app.config's appSettings, as ApiChartDayURL is
    /// read); false when it is missing or not a yes.
    /// </summary>
    public static bool FindBoolAppSetting(string key)
    {
        string value = ConfigurationManager.AppSettings[key];
        return !string.IsNullOrWhiteSpace(value) && GeneralConvertor.GetBoolValue(value.Trim());
    }
}
