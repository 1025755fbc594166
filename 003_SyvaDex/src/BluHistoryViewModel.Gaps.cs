/*
 * Gives BluHistoryViewModel's property names as string constants, each taken with nameof, so it is
 * fixed at compile time and follows any rename of its member.
 */
namespace SyvaDex
{
    /// <summary>
    /// The property names BluHistoryViewModel raises its change notices with (each its property's name).
    /// </summary>
    internal static class BluHistoryPropertyName
    {
        /// <summary>
        /// nameof yields only the member name, here "CurrentBluItem", with no class prefix, as a
        /// change notice carries it.
        /// </summary>
        public const string CurrentBluItemPropName = nameof(BluHistoryViewModel.CurrentBluItem);
        public const string CurrentLineItemPropName = nameof(BluHistoryViewModel.CurrentLineItem);
        public const string IsBluBookInvokePropName = nameof(BluHistoryViewModel.IsBluBookInvoke);
        public const string EnableHistoryButtonPropName = nameof(BluHistoryViewModel.EnableHistoryButton);
        public const string WindowTitlePropName = nameof(BluHistoryViewModel.WindowTitle);
        /// <summary>
        /// Keeps the command's own lower-case spelling, "cmdGetHistory".
        /// </summary>
        public const string cmdGetHistoryPropName = nameof(BluHistoryViewModel.cmdGetHistory);
        public const string BluHistoryListPropName = nameof(BluHistoryViewModel.BluHistoryList);
        public const string SelectedItemPropName = nameof(BluHistoryViewModel.SelectedItem);
    }
}
