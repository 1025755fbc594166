using System.Windows;

namespace SyvaDex
{
    // Members the algo order entries and the BLU windows use and no other part declares.
    public static partial class UFTConstants
    {
        /// <summary>The visibility a converter falls back to when its input cannot be read (WPF's default).</summary>
        public static readonly Visibility DefaultVisibility = Visibility.Visible;

        /// <summary>
        /// The algo type of the option strategy entry: its key in the server's algo settings (the
        /// products it may use, the exchanges it is enabled on, its start and end times).
        /// </summary>
        public const string OPT_STRADDLE_DFO = nameof(OPT_STRADDLE_DFO);

        /// <summary>The colour of the option strategy entry's panel (Material blue grey).</summary>
        public static readonly System.Windows.Media.Brush UFT_blueGrey = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0x60, 0x7D, 0x8B));

        public const string MSG_CAPTION = "#UFTConstants.MSG_CAPTION";

        /// <summary>The empty price the POV entry clears its bands to (NULL_VALUE, as the averaging entry).</summary>
        public const string default_display_price = NULL_VALUE;

        /// <summary>The POV entry's price bands, as its messages name them ("PBS 1" ...).</summary>
        public const string PBS1_NAME = "PBS 1";
        public const string PBS2_NAME = "PBS 2";
        public const string PBS3_NAME = "PBS 3";

        /// <summary>What the POV entry is opened for (its caller's second parameter, by name).</summary>
        public enum UFT_Operation { Modify, ModifyQty }
    }
}
