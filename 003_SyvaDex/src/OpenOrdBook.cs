/*
 * Shows open orders in a docking panel whose view model is created here, published in the shared
 * NorenStores and bound as DataContext. Row double-clicks and the Tab key reach into the order
 * book view model held in NorenStores, and one column gets its own sort.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using SyreVex;
using MilaBex;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using static System.Net.Mime.MediaTypeNames;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.Editors.ExpressionEditor;
using DevExpress.Xpf.Printing;
using DevExpress.Mvvm.Native;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for OpenOrdBook.xaml
    /// </summary>
    public sealed partial class OpenOrdBook : UFT_DocumentPanel
    {
        public OpenOrdBookViewModel ViewModel;
        public OpenOrdBook()
        {
            this.InitializeComponent();

            ViewModel = new OpenOrdBookViewModel();
            // A later instance of this panel overwrites this shared entry.
            NorenStores.openOrdBookViewModel = ViewModel;
            
            DataContext = ViewModel;
            ViewModel.SetView(this);
        }
        private void OnRowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            // Does nothing when no order book view model has been stored.
            NorenStores.orderBookViewModel?.OrderHistoryCmd(ViewModel.SelectedItem);
        }


        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only a plain Tab is acted on, and only when the order book view model exists.
            if (e.Key == Key.Tab && e.KeyboardDevice.Modifiers == ModifierKeys.None && NorenStores.orderBookViewModel != null)
            {
                NorenStores.orderBookViewModel.objOrderBook?.DockManager.DockController.Activate(NorenStores.orderBookViewModel.objCompOrdBook, true);
                // Focus is requested through the helper with a delay of 200, after the panel has
                // been activated.
                UFT_Helper.RunOnStaThreadWhenReady.Invoke(200, () => NorenStores.orderBookViewModel.objCompOrdBook.orderListView.Focus());
            }
        }

        
        private void OnCustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            if ( e.Column.FieldName ==  n.cor(-184340021))
            {
                // Values are compared after conversion to long date-times rather than as text.
                e.Result = Comparer.Default.Compare(UFT_Convertor.ConvertStringToLongDateTime(e.Value1?.ToString()), UFT_Convertor.ConvertStringToLongDateTime(e.Value2?.ToString()));
                e.Handled = true;
            }
        }
    }
}
