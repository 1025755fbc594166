/*
 * Code-behind for a window that links its view model to itself and, when prepared, clears the
 * fields, focuses the field-name box and then hands over the grid.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Data;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;

namespace SyvaDex
{
    public sealed partial class CustomColumn : SyreVex.WindowBase
    {
        public CustomColumn()
        {
            InitializeComponent();
            viewModel.SetWindow(this);
        }

        public void AttachGrid(object grid)
        {
            // Objects of any other type are ignored, and SetGrid is not called.
            if (grid is SyreVex.UFT_DataGrid dataGrid)
            {
                viewModel.SetGrid(dataGrid);
            }
            else if (grid is SyreVex.UFT_TreeGrid treeGrid)
            {
                viewModel.SetGrid(treeGrid);
            }
        }

        public void Prepare(object grid)
        {
            viewModel.ResetFields();
            txtFieldName.Focus();
            AttachGrid(grid);
        }
    }
}
