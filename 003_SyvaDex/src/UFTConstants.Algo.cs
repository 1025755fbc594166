using System.Windows;

namespace SyvaDex
{
    // Members the algo order entries and the BLU windows use and no other part declares.
    public static partial class UFTConstants
    {
        /// <summary>The visibility a converter falls back to when its input cannot be read (WPF's default).</summary>
        public static readonly Visibility DefaultVisibility = Visibility.Visible;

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
