using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// View model of the BLU line underline window. In option-underline mode only option lines
    /// (call or put) can be underlined.
    /// </summary>
    public sealed partial class BluLineUnderlineViewModel : BaseWinViewModel
    {
        public bool CanUnderline(LineBookItem line)
        {
            string optionType = line?.ScripInfo?.ScripInfo?.OptionType;
            return optionType == "CE" || optionType == "PE";
        }
    }
}
