// Stand-in for DevExpress: DevExpress.Xpf.Grid.Themes resource keys (a theme's brushes for rows, headers, cards and
// group rows), as the program looks them up with TryFindResource.
using System.Reflection;
using System.Windows;

namespace DevExpress.Xpf.Grid.Themes
{
    /// <summary>A resource key made of a theme name and one key of that theme.</summary>
    public abstract class ThemeKeyExtensionBase<T> : ResourceKey
    {
        public T ResourceKey { get; set; }
        public string ThemeName { get; set; }

        public override Assembly Assembly => typeof(ThemeKeyExtensionBase<T>).Assembly;

        public override bool Equals(object obj) =>
            obj is ThemeKeyExtensionBase<T> other && other.GetType() == GetType() &&
            Equals(other.ResourceKey, ResourceKey) && other.ThemeName == ThemeName;

        public override int GetHashCode() => HashCode.Combine(GetType(), ResourceKey, ThemeName);

        public override object ProvideValue(IServiceProvider serviceProvider) => this;
    }

    public enum TableViewThemeKeys
    {
        FocusedRow,
        RowHovered,
        RowForeground,
        NewItemRowIndicator,
        ColumnFilterGlyphSelectedMouseOver,
        ColumnHeaderBorderBrushKey,
        TotalSummaryDefaultBackground
    }

    public class TableViewThemeKeyExtension : ThemeKeyExtensionBase<TableViewThemeKeys>
    {
    }

    public enum CardViewThemeKeys
    {
        MainRowIndicator
    }

    public class CardViewThemeKeyExtension : ThemeKeyExtensionBase<CardViewThemeKeys>
    {
    }

    public enum GroupRowThemeKeys
    {
        RowHovered
    }

    public class GroupRowThemeKeyExtension : ThemeKeyExtensionBase<GroupRowThemeKeys>
    {
    }
}
