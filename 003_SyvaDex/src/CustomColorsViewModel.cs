/*
 * Backs a dialog that edits four colors, a font family and a font size for one grid at a time,
 * which is either a data grid or a tree grid, and also exports and imports that grid's layout
 * file. LoadGrid must run before any command so that the target grid field is set. It fills the
 * color fields from the application theme, then overwrites them with the grid's own brushes and
 * font. The window's commands call ApplySettings, ApplyDefaultSettings and the import and export
 * pair. IsTreeGrid decides which of the two grid fields each of these operations reads and writes.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.Themes;
using DevExpress.Xpf.Utils.Themes;
using Microsoft.Win32;
using MilaBex;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed class CustomColorsViewModel : BaseViewModel
    {
        /// <summary>
        /// The dialog window. Its color editors receive recent colors, and ApplyDefaultSettings
        /// closes it.
        /// </summary>
        private CustomizeColors colorsWindow;
        /// <summary>
        /// LoadGrid sets only the field that matches the grid's type, so the other field can still
        /// hold an earlier grid; IsTreeGrid decides which field is in use.
        /// </summary>
        private SyreVex.UFT_DataGrid dataGrid;
        private SyreVex.UFT_TreeGrid treeGrid;
        private bool isTreeGrid;
        private Color gridBackground;
        private Color gridAreaBackground;
        private Color gridForeground;
        private Color focusedBackground;
        private bool windowVisible;
        private List<string> fontSizeList;
        private RelayCommand applySettingsCommand;
        private RelayCommand applyDefaultSettingsCommand;
        private RelayCommand importLayoutCommand;
        private RelayCommand exportLayoutCommand;

        private bool fontVisible = true;
        private string selectedFontSize = n.cor(-184369246);
        private string selectedFontName = n.cor(-184369219);

        /// <summary>
        /// Creates the four commands and fills the font size list. The loop runs from 8 while size
        /// &lt; 29, giving the 21 strings "8" through "28".
        /// </summary>
        public CustomColorsViewModel(CustomizeColors window)
        {
            colorsWindow = window;
            fontSizes = new List<string>();
            cmdApplySettings = new RelayCommand(OnApplySettings);
            cmdApplyDefaultSettings = new RelayCommand(OnApplyDefaultSettings);
            cmdImpLayout = new RelayCommand(OnImportLayout);
            cmdExpoLayout = new RelayCommand(OnExportLayout);
            for (int size = 8; size < 29; size++)
            {
                fontSizes.Add(size.ToString());
            }
        }

        /// <summary>
        /// Each property setter returns early when the value is unchanged, so bindings get a change
        /// notification only on a real change.
        /// </summary>
        public bool IsTreeGrid
        {
            get { return isTreeGrid; }
            set
            {
                if (isTreeGrid == value)
                    return;
                isTreeGrid = value;
                OnPropertyChanged(n.cor(-184369334));
            }
        }

        public Color colrGridBackground
        {
            get { return gridBackground; }
            set
            {
                // Color is a struct, so this compares the channel values rather than references.
                if (Color.Equals(gridBackground, value))
                    return;
                gridBackground = value;
                OnPropertyChanged(n.cor(-184369315));
            }
        }

        public Color colrGridAreaBackground
        {
            get { return gridAreaBackground; }
            set
            {
                if (Color.Equals(gridAreaBackground, value))
                    return;
                gridAreaBackground = value;
                OnPropertyChanged(n.cor(-184369308));
            }
        }

        public Color colrGridForeground
        {
            get { return gridForeground; }
            set
            {
                if (Color.Equals(gridForeground, value))
                    return;
                gridForeground = value;
                OnPropertyChanged(n.cor(-184369405));
            }
        }

        public Color colrFocusedBackground
        {
            get { return focusedBackground; }
            set
            {
                if (Color.Equals(focusedBackground, value))
                    return;
                focusedBackground = value;
                OnPropertyChanged(n.cor(-184369366));
            }
        }

        public bool FontVisible
        {
            get { return fontVisible; }
            set
            {
                if (fontVisible == value)
                    return;
                fontVisible = value;
                OnPropertyChanged(n.cor(-184369354));
            }
        }

        public bool WindowVisible
        {
            get { return windowVisible; }
            set
            {
                if (windowVisible == value)
                    return;
                windowVisible = value;
                OnPropertyChanged(n.cor(-184369960));
            }
        }

        public List<string> fontSizes
        {
            get { return fontSizeList; }
            set
            {
                // This is a reference comparison, so assigning a new list with the same items
                // still raises the notification.
                if (Equals(fontSizeList, value))
                    return;
                fontSizeList = value;
                OnPropertyChanged(n.cor(-184369940));
            }
        }

        public string SelectedFontSize
        {
            get { return selectedFontSize; }
            set
            {
                if (string.Equals(selectedFontSize, value, StringComparison.Ordinal))
                    return;
                selectedFontSize = value;
                OnPropertyChanged(n.cor(-184369924));
            }
        }

        public string selectedFont
        {
            get { return selectedFontName; }
            set
            {
                if (string.Equals(selectedFontName, value, StringComparison.Ordinal))
                    return;
                selectedFontName = value;
                OnPropertyChanged(n.cor(-184370043));
            }
        }

        public RelayCommand cmdApplySettings
        {
            get { return applySettingsCommand; }
            set
            {
                if (Equals(applySettingsCommand, value))
                    return;
                applySettingsCommand = value;
                OnPropertyChanged(n.cor(-184414031));
            }
        }

        public RelayCommand cmdApplyDefaultSettings
        {
            get { return applyDefaultSettingsCommand; }
            set
            {
                if (Equals(applyDefaultSettingsCommand, value))
                    return;
                applyDefaultSettingsCommand = value;
                OnPropertyChanged(n.cor(-184370026));
            }
        }

        public RelayCommand cmdImpLayout
        {
            get { return importLayoutCommand; }
            set
            {
                if (Equals(importLayoutCommand, value))
                    return;
                importLayoutCommand = value;
                OnPropertyChanged(n.cor(-184369996));
            }
        }

        public RelayCommand cmdExpoLayout
        {
            get { return exportLayoutCommand; }
            set
            {
                if (Equals(exportLayoutCommand, value))
                    return;
                exportLayoutCommand = value;
                OnPropertyChanged(n.cor(-184370087));
            }
        }

        /// <summary>
        /// Pushes the edited colors and font to the active grid and saves its customization as
        /// non-default. Nothing is applied if the colors clash. An exception is logged, and a grid
        /// that was partly updated stays that way.
        /// </summary>
        public void ApplySettings()
        {
            try
            {
                // Four pairs are checked: background against foreground, focused against
                // foreground, area against foreground, and area against focused. If any one pair
                // matches, the whole apply is refused.
                bool colorsClash = false;
                if (UFT_Helper.AreColorsEqual(colrGridBackground, colrGridForeground))
                {
                    colorsClash = true;
                }
                if (UFT_Helper.AreColorsEqual(colrFocusedBackground, colrGridForeground))
                {
                    colorsClash = true;
                }
                if (UFT_Helper.AreColorsEqual(colrGridAreaBackground, colrGridForeground))
                {
                    colorsClash = true;
                }
                if (UFT_Helper.AreColorsEqual(colrGridAreaBackground, colrFocusedBackground))
                {
                    colorsClash = true;
                }
                if (colorsClash)
                {
                    // The method returns after the warning, so the grid and its saved
                    // customization stay unchanged.
                    UFT_Helper.ShowMessageBox(null, n.cor(-184319985), n.cor(-184414204), NorenConstants.IconType.Warning);
                    return;
                }
                if (IsTreeGrid)
                {
                    if (treeGrid != null)
                    {
                        treeGrid.Background = new SolidColorBrush(colrGridBackground);
                        treeGrid.DataAreaBackground = new SolidColorBrush(colrGridAreaBackground);
                        // Tree grids whose tag matches this value also update the shared static
                        // PositionsViewModel.BackgroundColor with the foreground brush, and set
                        // ForegroundColor directly instead of calling SetforegroundStyle.
                        if (treeGrid.Tag?.ToString() == n.cor(-184289106))
                        {
                            PositionsViewModel.BackgroundColor = new SolidColorBrush(colrGridForeground);
                            treeGrid.ForegroundColor = new SolidColorBrush(colrGridForeground);
                            treeGrid.SetFocusedStyle(colrFocusedBackground);
                        }
                        else
                        {
                            treeGrid.SetforegroundStyle(colrGridForeground);
                            treeGrid.SetFocusedStyle(colrFocusedBackground);
                        }
                        // The font size is held as a string from the list, such as "12", and is
                        // converted back to a double here.
                        treeGrid.FontSize = SyreVex.GeneralConvertor.GetDoubleValue(SelectedFontSize);
                        treeGrid.FontFamily = new FontFamily(selectedFont);
                        // IsDefaultApplied is cleared before saving, so the stored customization
                        // is marked as user-chosen.
                        treeGrid.IsDefaultApplied = false;
                        treeGrid.SaveCustomization(false);
                    }
                }
                else if (dataGrid != null)
                {
                    dataGrid.Background = new SolidColorBrush(colrGridBackground);
                    dataGrid.DataAreaBackground = new SolidColorBrush(colrGridAreaBackground);
                    // Data grids have three paths. One tag writes the shared market-watch row
                    // brush and hands all four colors to ApplyColorsForMarketWatch. A second tag
                    // writes the shared positions brush. Any other grid uses the generic
                    // foreground, focused and selected styles.
                    if (dataGrid.Tag?.ToString() == n.cor(-184370067))
                    {
                        MarketWatchViewModel.getMarketWatchRowColor = new SolidColorBrush(colrGridForeground);
                        dataGrid.ApplyColorsForMarketWatch(colrGridBackground, colrGridAreaBackground, colrGridForeground, colrFocusedBackground);
                    }
                    else if (dataGrid.Tag?.ToString() == n.cor(-184289106))
                    {
                        PositionsViewModel.BackgroundColor = new SolidColorBrush(colrGridForeground);
                        dataGrid.ForegroundColor = new SolidColorBrush(colrGridForeground);
                        dataGrid.SetFocusedStyle(colrFocusedBackground);
                        dataGrid.SetSelectedStyle(colrFocusedBackground);
                    }
                    else
                    {
                        dataGrid.SetforegroundStyle(colrGridForeground);
                        dataGrid.SetFocusedStyle(colrFocusedBackground);
                        dataGrid.SetSelectedStyle(colrFocusedBackground);
                    }
                    dataGrid.FontSize = SyreVex.GeneralConvertor.GetDoubleValue(SelectedFontSize);
                    dataGrid.FontFamily = new FontFamily(selectedFont);
                    dataGrid.IsDefaultApplied = false;
                    dataGrid.SaveCustomization(false);
                }
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
        }

        /// <summary>
        /// Restores theme styling and the font on the active grid, then saves it as default. It
        /// then calls LoadGrid again so the dialog fields match the restored grid, and closes the
        /// window.
        /// </summary>
        public void ApplyDefaultSettings()
        {
            if (IsTreeGrid)
            {
                TableViewThemeKeyExtension themeKey = new TableViewThemeKeyExtension
                {
                    ResourceKey = TableViewThemeKeys.FocusedRow,
                    ThemeName = ApplicationThemeHelper.ApplicationThemeName
                };
                // The theme's focused-row brush is used as the default foreground. TryFindResource
                // returns null when the key is not found, and that null is then stored as the
                // foreground.
                Brush defaultForeground = Application.Current.TryFindResource(themeKey) as Brush;
                if (treeGrid.Tag?.ToString() == n.cor(-184289106))
                {
                    PositionsViewModel.BackgroundColor = defaultForeground;
                    treeGrid.ForegroundColor = defaultForeground;
                    // Only this branch resets the shared positions brush before it applies the
                    // default style.
                    treeGrid?.ApplyDefaultStyle(false);
                }
                else
                {
                    treeGrid?.ApplyDefaultStyle(false);
                }
                treeGrid.ResetFont();
                treeGrid.IsDefaultApplied = true;
                treeGrid?.SaveCustomization(true);
                // LoadGrid first reloads the theme colors, then reads the grid's restored brushes
                // back into the color and font fields.
                LoadGrid(treeGrid);
            }
            else
            {
                TableViewThemeKeyExtension themeKey = new TableViewThemeKeyExtension
                {
                    ResourceKey = TableViewThemeKeys.FocusedRow,
                    ThemeName = ApplicationThemeHelper.ApplicationThemeName
                };
                Brush defaultForeground = Application.Current.TryFindResource(themeKey) as Brush;
                if (dataGrid.Tag?.ToString() == n.cor(-184370067))
                {
                    MarketWatchViewModel.getMarketWatchRowColor = defaultForeground;
                    // Market-watch grids are the only ones that call ApplyDefaultStyle with true.
                    dataGrid?.ApplyDefaultStyle(true);
                }
                else if (dataGrid.Tag?.ToString() == n.cor(-184289106))
                {
                    PositionsViewModel.BackgroundColor = defaultForeground;
                    dataGrid.ForegroundColor = defaultForeground;
                    dataGrid?.ApplyDefaultStyle(false);
                }
                else
                {
                    dataGrid?.ApplyDefaultStyle(false);
                }
                dataGrid.ResetFont();
                dataGrid.IsDefaultApplied = true;
                dataGrid?.SaveCustomization(true);
                LoadGrid(dataGrid);
            }
            // The window closes after the defaults are applied, whichever grid type was used.
            colorsWindow.Close();
        }

        /// <summary>
        /// Makes the given grid the target and copies its appearance into the dialog. The theme
        /// colors are loaded first, so any grid brush that is null leaves the theme value in place.
        /// An object of any other type changes no grid field, but it still resets the colors to the
        /// theme.
        /// </summary>
        public void LoadGrid(object grid)
        {
            ResetThemeColors();
            if (grid is SyreVex.UFT_DataGrid newDataGrid)
            {
                dataGrid = newDataGrid;
                // With IsTreeGrid set here, every later command works on this data grid.
                if (dataGrid != null)
                {
                    IsTreeGrid = false;
                    try
                    {
                        if (dataGrid.Background != null)
                        {
                            // A brush that is not a SolidColorBrush makes the cast throw. The
                            // empty catch then skips the remaining reads, so later fields keep
                            // their theme values.
                            colrGridBackground = ((SolidColorBrush)dataGrid.Background).Color;
                        }
                        if (dataGrid.DataAreaBackground != null)
                        {
                            colrGridAreaBackground = ((SolidColorBrush)dataGrid.DataAreaBackground).Color;
                        }
                        if (dataGrid.ForegroundColor != null)
                        {
                            colrGridForeground = ((SolidColorBrush)dataGrid.ForegroundColor).Color;
                        }
                        if (dataGrid.FocusedBackground != null)
                        {
                            colrFocusedBackground = ((SolidColorBrush)dataGrid.FocusedBackground).Color;
                        }
                        selectedFont = dataGrid.FontFamily.ToString();
                        // The size is stored in string form, so a whole size such as 12.0 becomes
                        // "12" and matches an entry in the size list.
                        SelectedFontSize = dataGrid.FontSize.ToString();
                    }
                    catch
                    {
                    }
                }
            }
            else if (grid is SyreVex.UFT_TreeGrid newTreeGrid)
            {
                treeGrid = newTreeGrid;
                if (treeGrid != null)
                {
                    IsTreeGrid = true;
                    try
                    {
                        if (treeGrid.Background != null)
                        {
                            colrGridBackground = ((SolidColorBrush)treeGrid.Background).Color;
                        }
                        if (treeGrid.DataAreaBackground != null)
                        {
                            colrGridAreaBackground = ((SolidColorBrush)treeGrid.DataAreaBackground).Color;
                        }
                        if (treeGrid.ForegroundColor != null)
                        {
                            colrGridForeground = ((SolidColorBrush)treeGrid.ForegroundColor).Color;
                        }
                        if (treeGrid.FocusedBackground != null)
                        {
                            colrFocusedBackground = ((SolidColorBrush)treeGrid.FocusedBackground).Color;
                        }
                        selectedFont = treeGrid.FontFamily.ToString();
                        SelectedFontSize = treeGrid.FontSize.ToString();
                    }
                    catch
                    {
                    }
                }
            }
            // The colors now in use are added to the window's matching color editors as recent
            // colors. ResetThemeColors has already added the theme values, so both can appear.
            AddRecentColor(colorsWindow.mnc, colrGridBackground);
            AddRecentColor(colorsWindow.mnb, colrGridAreaBackground);
            AddRecentColor(colorsWindow.mnd, colrFocusedBackground);
            AddRecentColor(colorsWindow.mna, colrGridForeground);
        }

        /// <summary>
        /// Sets each of the four color fields from a theme resource of the current application
        /// theme and records it as a recent color. The mapping is: table-view row-hovered for the
        /// background, card-view main row indicator for the area, group-row hovered for the focused
        /// background, and table-view focused row for the foreground.
        /// </summary>
        private void ResetThemeColors()
        {
            try
            {
                TableViewThemeKeyExtension backgroundKey = new TableViewThemeKeyExtension
                {
                    ResourceKey = TableViewThemeKeys.RowHovered,
                    ThemeName = ApplicationThemeHelper.ApplicationThemeName
                };
                Brush themeBrush = Application.Current.TryFindResource(backgroundKey) as Brush;
                // If the resource is missing or is not a solid brush, this line throws. The catch
                // then leaves this field and every later field as they were.
                colrGridBackground = ((SolidColorBrush)themeBrush).Color;
                AddRecentColor(colorsWindow.mnc, colrGridBackground);

                CardViewThemeKeyExtension areaKey = new CardViewThemeKeyExtension
                {
                    ResourceKey = CardViewThemeKeys.MainRowIndicator,
                    ThemeName = ApplicationThemeHelper.ApplicationThemeName
                };
                themeBrush = Application.Current.TryFindResource(areaKey) as Brush;
                colrGridAreaBackground = ((SolidColorBrush)themeBrush).Color;
                AddRecentColor(colorsWindow.mnb, colrGridAreaBackground);

                GroupRowThemeKeyExtension focusedKey = new GroupRowThemeKeyExtension
                {
                    ResourceKey = GroupRowThemeKeys.RowHovered,
                    ThemeName = ApplicationThemeHelper.ApplicationThemeName
                };
                themeBrush = Application.Current.TryFindResource(focusedKey) as Brush;
                colrFocusedBackground = ((SolidColorBrush)themeBrush).Color;
                AddRecentColor(colorsWindow.mnd, colrFocusedBackground);

                TableViewThemeKeyExtension foregroundKey = new TableViewThemeKeyExtension
                {
                    ResourceKey = TableViewThemeKeys.FocusedRow,
                    ThemeName = ApplicationThemeHelper.ApplicationThemeName
                };
                themeBrush = Application.Current.TryFindResource(foregroundKey) as Brush;
                colrGridForeground = ((SolidColorBrush)themeBrush).Color;
                AddRecentColor(colorsWindow.mna, colrGridForeground);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Adds a color to an editor's recent list at most once. A null editor, a null list or an
        /// exception in the list leaves everything unchanged.
        /// </summary>
        private void AddRecentColor(ColorEdit colorEdit, Color color)
        {
            if (colorEdit == null)
                return;
            try
            {
                if ((colorEdit.RecentColors != null) && !colorEdit.RecentColors.Contains(color))
                {
                    colorEdit.RecentColors.Add(color);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Saves the active grid's layout to a file the user picks, then appends the grid's
        /// serialization ID. Nothing is written if the user cancels. If the ID is empty, the method
        /// returns before the layout is saved.
        /// </summary>
        private void ExportLayout()
        {
            SaveFileDialog saveDialog = new SaveFileDialog
            {
                FileName = SyreVex.ApiUtils.GetDefExpoFileName((IsTreeGrid ? (DependencyObject)treeGrid : (DependencyObject)dataGrid)) + n.cor(-184370061),
                DefaultExt = n.cor(-184370175),
                Title = n.cor(-184370150),
                Filter = n.cor(-184370144)
            };
            if (saveDialog.ShowDialog().GetValueOrDefault())
            {
                string gridId = aihc();
                if (string.IsNullOrEmpty(gridId))
                    return;
                if (IsTreeGrid)
                {
                    treeGrid?.SaveLayoutToXml(saveDialog.FileName);
                }
                else
                {
                    dataGrid?.SaveLayoutToXml(saveDialog.FileName);
                }
                // The saved layout is read back so the ID can be appended. An empty or whitespace
                // file is left as it is, without the ID.
                string layoutText = File.ReadAllText(saveDialog.FileName);
                if (string.IsNullOrWhiteSpace(layoutText))
                    return;
                // TryRestoreLayout later requires the file's last line to equal this ID, so a file
                // exported from another grid is rejected on import.
                layoutText = layoutText + n.cor(-184300933) + gridId;
                File.WriteAllText(saveDialog.FileName, layoutText);
                NotifyManager.NotifyLog(n.cor(-184369713), false);
            }
        }

        /// <summary>
        /// Lets the user pick a layout file and restores it into the active grid. Cancelling does
        /// nothing, and an empty grid ID returns silently. Every other failure reported by
        /// TryRestoreLayout shows a warning. On success, TryRestoreLayout itself posts the
        /// notification.
        /// </summary>
        private void ImportLayout()
        {
            OpenFileDialog openDialog = new OpenFileDialog
            {
                DefaultExt = n.cor(-184370175),
                Title = n.cor(-184369707),
                Filter = n.cor(-184370144)
            };
            if (openDialog.ShowDialog().GetValueOrDefault())
            {
                string gridId = aihc();
                if (string.IsNullOrEmpty(gridId))
                    return;
                if (!TryRestoreLayout(openDialog.FileName, gridId))
                {
                    UFT_Helper.ShowMessageBox(null, n.cor(-184319985), n.cor(-184369669), NorenConstants.IconType.Warning);
                    return;
                }
            }
        }

        /// <summary>
        /// Returns true only when the file exists, is non-empty, and has a last line equal to
        /// gridId, and the restore completes. For example, if the last line is "GridA" and gridId
        /// is "GridA", the restore runs, but "gridA" fails because the comparison is ordinal and
        /// case-sensitive.
        /// </summary>
        private bool TryRestoreLayout(string fileName, string gridId)
        {
            try
            {
                if (string.IsNullOrEmpty(fileName) || string.IsNullOrEmpty(gridId))
                    return false;
                if (!File.Exists(fileName))
                    return false;
                // ReadAllLines does not return an empty final element for a trailing newline, so
                // the last element is the last line that has text after a newline, or the file's
                // final line.
                string[] lines = File.ReadAllLines(fileName);
                if ((lines == null) || (lines.Length == 0))
                    return false;
                string lastLine = lines[lines.Length - 1];
                if (string.IsNullOrEmpty(lastLine))
                    return false;
                if (!gridId.Equals(lastLine))
                    return false;
                // The ID line is blanked on disk before the restore so the layout reader sees only
                // layout content, then written back afterwards, also when the restore throws, so
                // the file can be imported again.
                lines[lines.Length - 1] = string.Empty;
                File.WriteAllLines(fileName, lines);
                try
                {
                    if (IsTreeGrid)
                    {
                        treeGrid?.RestoreLayoutFromXml(fileName);
                    }
                    else
                    {
                        dataGrid?.RestoreLayoutFromXml(fileName);
                    }
                    NotifyManager.NotifyLog(n.cor(-184369758), false);
                }
                finally
                {
                    // Because WriteAllLines writes each line with a newline, the restored file can
                    // differ in line endings from the exported one. Its lines and the ID line are
                    // the same.
                    lines[lines.Length - 1] = lastLine;
                    File.WriteAllLines(fileName, lines);
                }
                return true;
            }
            catch
            {
                // This includes an exception from the restore itself. The finally block has
                // already written the ID back, and the caller then shows its warning.
                return false;
            }
        }

        /// <summary>
        /// Returns the DevExpress serialization ID of the active grid. It returns an empty string
        /// if that grid is null or the lookup throws, and both import and export stop on an empty
        /// result.
        /// </summary>
        private string aihc()
        {
            try
            {
                if (IsTreeGrid)
                {
                    if (treeGrid == null)
                        return string.Empty;
                    return DevExpress.Xpf.Core.Serialization.DXSerializer.GetSerializationID(treeGrid);
                }
                else
                {
                    if (dataGrid == null)
                        return string.Empty;
                    return DevExpress.Xpf.Core.Serialization.DXSerializer.GetSerializationID(dataGrid);
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// These handlers are the actions given to the RelayCommands in the constructor. Each one
        /// only forwards to its public or private method.
        /// </summary>
        private void OnApplySettings()
        {
            ApplySettings();
        }

        private void OnApplyDefaultSettings()
        {
            ApplyDefaultSettings();
        }

        private void OnImportLayout()
        {
            ImportLayout();
        }

        private void OnExportLayout()
        {
            ExportLayout();
        }
    }
}
