using System.Windows;

namespace SyvaDex
{
    // Members the algo order entries and the BLU windows use and no other part declares.
    public static partial class UFTConstants
    {
        /// <summary>The visibility a converter falls back to when its input cannot be read (WPF's default).</summary>
        public static readonly Visibility DefaultVisibility = Visibility.Visible;
    }
}
