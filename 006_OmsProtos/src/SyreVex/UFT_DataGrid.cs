using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Xpf.Core.Serialization;
using DevExpress.Xpf.Grid;

namespace SyreVex
{
    /// <summary>
    /// The grid of every book and list. Its colours and font can be customised per grid (saved in
    /// the host's settings as COLOR_&lt;grid id&gt;, the id being the grid's serialization id or
    /// name, and put back by LoadColorSettings); SetColumnDragMode decides for all grids whether
    /// columns can be dragged out of the header.
    /// </summary>
    public class UFT_DataGrid : GridControl, IGridColors
    {
        public UFT_DataGrid()
        {
            GridColors.Track(this);
            Loaded += (s, e) => GridColors.ApplyColumnDragMode(this);
        }

        public Brush DataAreaBackground
        {
            get => dataAreaBackground;
            set
            {
                dataAreaBackground = value;
                if (View != null)
                    View.Background = value;
            }
        }
        private Brush dataAreaBackground;

        public Brush ForegroundColor { get; set; }
        public Brush FocusedBackground { get; set; }
        public Brush SelectedBackground { get; set; }

        // Appearance settings that XAML sets (the shortcut editor's grid).
        public static readonly DependencyProperty ColumnWidthModeProperty =
            DependencyProperty.Register(nameof(ColumnWidthMode), typeof(string), typeof(UFT_DataGrid));
        public static readonly DependencyProperty EnableColumnVirtualizationProperty =
            DependencyProperty.Register(nameof(EnableColumnVirtualization), typeof(bool), typeof(UFT_DataGrid));
        public static readonly DependencyProperty RowMinHeightProperty =
            DependencyProperty.Register(nameof(RowMinHeight), typeof(double), typeof(UFT_DataGrid));
        public static readonly DependencyProperty SelectModeProperty =
            DependencyProperty.Register(nameof(SelectMode), typeof(string), typeof(UFT_DataGrid));

        public string ColumnWidthMode { get => (string)GetValue(ColumnWidthModeProperty); set => SetValue(ColumnWidthModeProperty, value); }
        public bool EnableColumnVirtualization { get => (bool)GetValue(EnableColumnVirtualizationProperty); set => SetValue(EnableColumnVirtualizationProperty, value); }
        public double RowMinHeight { get => (double)GetValue(RowMinHeightProperty); set => SetValue(RowMinHeightProperty, value); }
        public string SelectMode { get => (string)GetValue(SelectModeProperty); set => SetValue(SelectModeProperty, value); }

        /// <summary>
        /// True while the grid shows the theme's colours rather than the user's.
        /// </summary>
        public bool IsDefaultApplied { get; set; } = true;

        /// <summary>
        /// Puts a selection back after the rows were refilled: the item becomes the selected row,
        /// focused at its display index, and the rows of the earlier multi-selection are selected
        /// again.
        /// </summary>
        public void UpdateSelectedRow(object item, int displayIndex, System.Collections.IEnumerable selectedItems)
        {
            SelectedItem = item;
            if (displayIndex >= 0 && View != null)
                View.FocusedRowHandle = GetRowHandleByListIndex(displayIndex);
            if (selectedItems != null && SelectedItems != null)
            {
                SelectedItems.Clear();
                foreach (object row in selectedItems)
                    SelectedItems.Add(row);
            }
        }

        /// <summary>
        /// Puts the keyboard focus into the grid on its focused row; the first row is focused
        /// when none is.
        /// </summary>
        public void SetFocusedCell()
        {
            if (View != null && View.FocusedRowHandle < 0 && VisibleRowCount > 0)
                View.FocusedRowHandle = 0;
            Focus();
        }

        Control IGridColors.Control => this;
        Control IGridColors.ViewControl => View;

        /// <summary>
        /// allow false keeps columns from being dragged out of the header, on every grid.
        /// </summary>
        public static void SetColumnDragMode(bool allow)
        {
            GridColors.SetColumnDragMode(allow);
        }

        public void SetforegroundStyle(Color color) => GridColors.SetForeground(this, color);

        public void SetFocusedStyle(Color color) => FocusedBackground = new SolidColorBrush(color);

        public void SetSelectedStyle(Color color) => SelectedBackground = new SolidColorBrush(color);

        /// <summary>
        /// The market watch's colours in one call: the selected row takes the focused colour.
        /// </summary>
        public void ApplyColorsForMarketWatch(Color background, Color dataArea, Color foreground, Color focused)
        {
            Background = new SolidColorBrush(background);
            DataAreaBackground = new SolidColorBrush(dataArea);
            GridColors.SetForeground(this, foreground);
            SetFocusedStyle(focused);
            SetSelectedStyle(focused);
        }

        /// <summary>
        /// Back to the theme's colours. isMarketWatch also drops the selected row colour.
        /// </summary>
        public void ApplyDefaultStyle(bool isMarketWatch) => GridColors.ApplyDefault(this, isMarketWatch);

        public void ResetFont() => GridColors.ResetFont(this);

        /// <summary>
        /// Saves the grid's colours and font (isDefault: that the theme's are in use).
        /// </summary>
        public void SaveCustomization(bool isDefault) => GridColors.Save(this, isDefault);

        /// <summary>
        /// Puts back the colours and font saved for this grid, unless the theme's are to be used.
        /// </summary>
        public void LoadColorSettings() => GridColors.Load(this);
    }

    /// <summary>
    /// The tree grid of the hierarchical books, with the same customisation as UFT_DataGrid.
    /// </summary>
    public class UFT_TreeGrid : TreeListControl, IGridColors
    {
        public UFT_TreeGrid()
        {
            GridColors.Track(this);
            Loaded += (s, e) => GridColors.ApplyColumnDragMode(this);
        }

        public Brush DataAreaBackground
        {
            get => dataAreaBackground;
            set
            {
                dataAreaBackground = value;
                if (View != null)
                    View.Background = value;
            }
        }
        private Brush dataAreaBackground;

        public Brush ForegroundColor { get; set; }
        public Brush FocusedBackground { get; set; }
        public Brush SelectedBackground { get; set; }
        public bool IsDefaultApplied { get; set; } = true;

        Control IGridColors.Control => this;
        Control IGridColors.ViewControl => View;

        public static void SetColumnDragMode(bool allow)
        {
            GridColors.SetColumnDragMode(allow);
        }

        public void SetforegroundStyle(Color color) => GridColors.SetForeground(this, color);

        public void SetFocusedStyle(Color color) => FocusedBackground = new SolidColorBrush(color);

        public void ApplyDefaultStyle(bool isMarketWatch) => GridColors.ApplyDefault(this, isMarketWatch);

        public void ResetFont() => GridColors.ResetFont(this);

        public void SaveCustomization(bool isDefault) => GridColors.Save(this, isDefault);

        public void LoadColorSettings() => GridColors.Load(this);
    }

    internal interface IGridColors
    {
        Control Control { get; }
        Control ViewControl { get; }
        Brush DataAreaBackground { get; set; }
        Brush ForegroundColor { get; set; }
        Brush FocusedBackground { get; set; }
        Brush SelectedBackground { get; set; }
        bool IsDefaultApplied { get; set; }
    }

    /// <summary>
    /// What UFT_DataGrid and UFT_TreeGrid share: the saved colours and the column drag mode.
    /// </summary>
    internal static class GridColors
    {
        private const string KeyPrefix = "COLOR_";
        private const string DefaultSuffix = "_Isdefault";

        private static bool allowColumnDrag = true;
        private static readonly List<WeakReference<DataControlBase>> grids = new List<WeakReference<DataControlBase>>();

        internal static void Track(DataControlBase grid)
        {
            grids.RemoveAll(w => !w.TryGetTarget(out _));
            grids.Add(new WeakReference<DataControlBase>(grid));
        }

        internal static void SetColumnDragMode(bool allow)
        {
            allowColumnDrag = allow;
            foreach (WeakReference<DataControlBase> w in grids)
            {
                if (w.TryGetTarget(out DataControlBase grid))
                    ApplyColumnDragMode(grid);
            }
        }

        internal static void ApplyColumnDragMode(DataControlBase grid)
        {
            if (grid.View != null)
                grid.View.AllowMoveColumnToDropArea = allowColumnDrag;
        }

        internal static void SetForeground(IGridColors grid, Color color)
        {
            SolidColorBrush brush = new SolidColorBrush(color);
            grid.ForegroundColor = brush;
            grid.Control.Foreground = brush;
        }

        internal static void ApplyDefault(IGridColors grid, bool isMarketWatch)
        {
            grid.Control.ClearValue(Control.BackgroundProperty);
            grid.Control.ClearValue(Control.ForegroundProperty);
            grid.ViewControl?.ClearValue(Control.BackgroundProperty);
            grid.DataAreaBackground = null;
            grid.ForegroundColor = null;
            grid.FocusedBackground = null;
            if (isMarketWatch)
                grid.SelectedBackground = null;
        }

        internal static void ResetFont(IGridColors grid)
        {
            grid.Control.ClearValue(Control.FontSizeProperty);
            grid.Control.ClearValue(Control.FontFamilyProperty);
        }

        private static string GetKey(Control grid)
        {
            string id = DXSerializer.GetSerializationID(grid);
            if (string.IsNullOrEmpty(id))
                id = grid.Name;
            return string.IsNullOrEmpty(id) ? null : KeyPrefix + id;
        }

        /// <summary>
        /// Stored as background|data area|foreground|focused|selected|font size|font family, each
        /// colour as #AARRGGBB or empty.
        /// </summary>
        internal static void Save(IGridColors grid, bool isDefault)
        {
            IUFTActions actions = NorenControlsStore.UFT_Actions;
            string key = GetKey(grid.Control);
            if (actions == null || key == null)
                return;
            string value = string.Join("|",
                ColorText(grid.Control.Background), ColorText(grid.DataAreaBackground), ColorText(grid.ForegroundColor),
                ColorText(grid.FocusedBackground), ColorText(grid.SelectedBackground),
                grid.Control.FontSize.ToString(CultureInfo.InvariantCulture), grid.Control.FontFamily?.Source ?? string.Empty);
            actions.NPlug_SaveSettings(key, value, string.Empty);
            actions.NPlug_SaveSettings(key + DefaultSuffix, isDefault.ToString(), false.ToString());
        }

        internal static void Load(IGridColors grid)
        {
            IUFTActions actions = NorenControlsStore.UFT_Actions;
            string key = GetKey(grid.Control);
            if (actions == null || key == null)
                return;
            bool isDefault = GeneralConvertor.GetBoolValue(actions.NPlug_GetSettings(key + DefaultSuffix, false.ToString()));
            string[] parts = (actions.NPlug_GetSettings(key, string.Empty) ?? string.Empty).Split('|');
            if (isDefault || parts.Length < 7)
            {
                grid.IsDefaultApplied = true;
                return;
            }
            Brush background = ParseBrush(parts[0]);
            if (background != null)
                grid.Control.Background = background;
            grid.DataAreaBackground = ParseBrush(parts[1]);
            grid.ForegroundColor = ParseBrush(parts[2]);
            if (grid.ForegroundColor != null)
                grid.Control.Foreground = grid.ForegroundColor;
            grid.FocusedBackground = ParseBrush(parts[3]);
            grid.SelectedBackground = ParseBrush(parts[4]);
            double size = GeneralConvertor.GetDoubleValue(parts[5]);
            if (size > 0)
                grid.Control.FontSize = size;
            if (!string.IsNullOrEmpty(parts[6]))
                grid.Control.FontFamily = new FontFamily(parts[6]);
            grid.IsDefaultApplied = false;
        }

        private static string ColorText(Brush brush)
        {
            return brush is SolidColorBrush solid ? solid.Color.ToString(CultureInfo.InvariantCulture) : string.Empty;
        }

        private static Brush ParseBrush(string text)
        {
            if (string.IsNullOrEmpty(text))
                return null;
            try
            {
                return new SolidColorBrush((Color)ColorConverter.ConvertFromString(text));
            }
            catch (FormatException)
            {
                return null;
            }
        }
    }
}
