/*
 * Adds an unbound column to either a flat data grid or a tree grid, then opens the grid's
 * expression editor on that new column. The owning window and the target grid are passed in
 * through SetWindow and one of the SetGrid overloads. The SetGrid overload also picks the branch
 * AddCustomColumn takes, so both calls must happen before the command runs. The field name and the
 * type index are bound from the window. The command checks the name, adds the column, closes the
 * window and then opens the editor.
 */
using DevExpress.Data;
using DevExpress.Xpf.Editors.ExpressionEditor;
using DevExpress.Xpf.Grid;
using MilaBex;
using SyreVex;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using SyvaDex.CustomControls;

namespace SyvaDex
{
    public sealed class CustomColumnViewModel : BaseViewModel
    {
        /// <summary>
        /// Window that hosts the dialog: its name box gets focus on a rejected name, it owns the
        /// message boxes, and it is closed once the column is added.
        /// </summary>
        private CustomColumn customColumnWindow;
        /// <summary>
        /// Only the grid that matches IsTreeGrid is read; the other reference can still hold a grid
        /// from an earlier SetGrid call.
        /// </summary>
        private UFT_DataGrid dataGrid;
        private UFT_TreeGrid treeGrid;
        private ICommand addCustomColumnCommand;
        private string fieldName;
        private int precision;
        private bool isTreeGrid;
        private List<string> unboundTypeList;

        /// <summary>
        /// AddCustomColumn casts an index into this array straight to UnboundColumnType, so this
        /// order must match the enum's numeric values.
        /// </summary>
        public readonly string[] UnboundTypes = { UnboundColumnType.Bound.ToString(), UnboundColumnType.Integer.ToString(), UnboundColumnType.Decimal.ToString(), UnboundColumnType.DateTime.ToString(), UnboundColumnType.String.ToString(), UnboundColumnType.Boolean.ToString(), UnboundColumnType.Object.ToString() };
        /// <summary>
        /// The default 6 picks the seventh entry, Object; ResetFields restores it.
        /// </summary>
        private int selectedIndex = 6;
        /// <summary>
        /// Cleared while a column is being created and set again after the editor call returns.
        /// </summary>
        private bool isButtonEnabled = true;

        public CustomColumnViewModel()
        {
            cmdAddCustomColumn = new RelayCommand(ExecuteAddCustomColumn);
            // The list is a copy of UnboundTypes, so changing the list leaves the array unchanged.
            UnboundTypeList = new List<string>(UnboundTypes);
        }

        public ICommand cmdAddCustomColumn
        {
            get { return addCustomColumnCommand; }
            set
            {
                if (Equals(addCustomColumnCommand, value))
                {
                    return;
                }
                addCustomColumnCommand = value;
                OnPropertyChanged(nameof(cmdAddCustomColumn));
            }
        }

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (selectedIndex == value)
                {
                    return;
                }
                selectedIndex = value;
                OnPropertyChanged(nameof(SelectedIndex));
            }
        }

        public string FieldName
        {
            get { return fieldName; }
            set
            {
                if (string.Equals(fieldName, value, StringComparison.Ordinal))
                {
                    return;
                }
                fieldName = value;
                OnPropertyChanged(nameof(FieldName));
            }
        }

        public int Precision
        {
            get { return precision; }
            set
            {
                if (precision == value)
                {
                    return;
                }
                precision = value;
                OnPropertyChanged(nameof(Precision));
            }
        }

        public bool btnEnabled
        {
            get { return isButtonEnabled; }
            set
            {
                if (isButtonEnabled == value)
                {
                    return;
                }
                isButtonEnabled = value;
                OnPropertyChanged(nameof(btnEnabled));
            }
        }

        public bool IsTreeGrid
        {
            get { return isTreeGrid; }
            set
            {
                if (isTreeGrid == value)
                {
                    return;
                }
                isTreeGrid = value;
                OnPropertyChanged(nameof(IsTreeGrid));
            }
        }

        public List<string> UnboundTypeList
        {
            get { return unboundTypeList; }
            set
            {
                if (Equals(unboundTypeList, value))
                {
                    return;
                }
                unboundTypeList = value;
                OnPropertyChanged(nameof(UnboundTypeList));
            }
        }

        public void SetWindow(CustomColumn obj)
        {
            customColumnWindow = obj;
        }

        /// <summary>
        /// Tree grids and data grids take separate paths; the overload called last decides which
        /// one AddCustomColumn uses.
        /// </summary>
        public void SetGrid(UFT_TreeGrid grid)
        {
            treeGrid = grid;
            IsTreeGrid = true;
        }

        public void SetGrid(UFT_DataGrid grid)
        {
            dataGrid = grid;
            IsTreeGrid = false;
        }

        /// <summary>
        /// Only the name and the type choice return to their defaults; Precision and the chosen
        /// grid keep their values.
        /// </summary>
        public void ResetFields()
        {
            FieldName = string.Empty;
            SelectedIndex = 6;
        }

        /// <summary>
        /// Adding custom column in grid with expression.
        /// </summary>
        public void AddCustomColumn()
        {
            try
            {
                if (IsTreeGrid)
                {
                    var grid = treeGrid;

                    // A null, empty or whitespace-only name is rejected: the name box gets focus
                    // and nothing is added.
                    if (string.IsNullOrEmpty(FieldName) || string.IsNullOrWhiteSpace(FieldName))
                    {
                        customColumnWindow.txtFieldName.Focus();
                        UFT_Helper.ShowMessageBox(customColumnWindow, UFT_Helper.MessageCaption, "Enter field name", NorenConstants.IconType.Information);
                        return;
                    }

                    // Names are compared case-insensitively with each column's chooser caption, so
                    // entering "price" is rejected when a "Price" column exists.
                    foreach (var colTree in grid.Columns)
                    {
                        if (colTree?.ActualColumnChooserHeaderCaption?.ToString()?.ToLower() == FieldName?.ToLower())
                        {
                            customColumnWindow.txtFieldName.Focus();
                            UFT_Helper.ShowMessageBox(customColumnWindow, UFT_Helper.MessageCaption, "Field name already exist, try with another name.", NorenConstants.IconType.Information);
                            return;
                        }
                    }

                    btnEnabled = false;
                    var columns = grid.Columns;
                    var treeColumn = new UFT_TgColumn()
                    {
                        FieldName = FieldName,
                        Header = FieldName,
                        UnboundType = (UnboundColumnType)SelectedIndex,
                        AllowUnboundExpressionEditor = true,
                    };
                    // The column must be in the collection before the lookup by FieldName below,
                    // which finds it by that name to open the expression editor.
                    columns.Add(treeColumn);
                    var expressionEditor = new ExpressionEditorControl();
                    // The dialog is closed first, then the editor opens on the column just added.
                    customColumnWindow.Close();
                    grid.View.ShowUnboundExpressionEditor(grid.Columns[FieldName]);
                    btnEnabled = true;
                }
                else
                {
                    var grid = dataGrid;

                    if (string.IsNullOrEmpty(FieldName) || string.IsNullOrWhiteSpace(FieldName))
                    {
                        customColumnWindow.txtFieldName.Focus();
                        UFT_Helper.ShowMessageBox(customColumnWindow, UFT_Helper.MessageCaption, "Enter field name", NorenConstants.IconType.Information);
                        return;
                    }

                    // For data grids the match is on each column's Header text, not the chooser
                    // caption used for tree grids; columns with a null header are skipped.
                    foreach (var col in grid.Columns)
                    {
                        if (col != null && col.Header != null && col.Header.ToString().ToLower() == FieldName.ToLower())
                        {
                            customColumnWindow.txtFieldName.Focus();
                            UFT_Helper.ShowMessageBox(customColumnWindow, UFT_Helper.MessageCaption, "Field name already exist, try with another name.", NorenConstants.IconType.Information);
                            return;
                        }
                    }

                    btnEnabled = false;
                    var columns = grid.Columns;
                    var column = new UFT_DgColumn()
                    {
                        FieldName = FieldName,
                        Header = FieldName,
                        UnboundType = (UnboundColumnType)SelectedIndex,
                        AllowUnboundExpressionEditor = true,
                    };
                    columns.Add(column);
                    var expressionEditor = new ExpressionEditorControl();
                    customColumnWindow.Close();
                    // Same order as the tree branch: add the column, close the dialog, then look
                    // the column up by name for the editor.
                    grid.View.ShowUnboundExpressionEditor(grid.Columns[FieldName]);
                    btnEnabled = true;
                }
            }
            catch { }
        }

        /// <summary>
        /// Target of the RelayCommand created in the constructor.
        /// </summary>
        private void ExecuteAddCustomColumn()
        {
            AddCustomColumn();
        }
    }
}
