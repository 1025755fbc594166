namespace SyvaDex
{
    /// <summary>
    /// The property paths StoryboardHelpers animates (FrameworkElement.Margin and Opacity).
    /// </summary>
    internal static class Paths
    {
        public const string Margin = nameof(System.Windows.FrameworkElement.Margin);
        public const string Opacity = nameof(System.Windows.UIElement.Opacity);
    }
}
