/*
 * Code-behind for the price-modify window. Every instance uses the single view model stored in
 * NorenStores and attaches itself to it as the view. On show, it focuses and selects the price
 * editor and recomputes totals. Grid filter changes also recompute totals, because totals cover
 * only visible rows.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using SyreVex;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for OBModifyPriceWin.xaml
    /// </summary>
    public sealed partial class OBModifyPriceWin : WindowBase
    {
        public OBModifyPriceWin()
        {
            InitializeComponent();

            // Created only once, then reused by later windows.
            if (NorenStores.obModifyPriceViewModel == null)
            {
                NorenStores.obModifyPriceViewModel = new OBModifyPriceViewModel();
            }

            // Must run before UpdateTotals, which reads the view's grid.
            NorenStores.obModifyPriceViewModel.SetView(this);
            DataContext = NorenStores.obModifyPriceViewModel;
             
        }

        public override void OnShowWindow(object[] args)
        {
            base.OnShowWindow(args);

            FocusManager.SetFocusedElement(this, txtPrice);
            Keyboard.Focus(txtPrice);

            txtPrice.SelectAll();

            NorenStores.obModifyPriceViewModel.UpdateTotals();

        }

        private void OnGridFilterChanged(object pSender, RoutedEventArgs pArg)
        {
            NorenStores.obModifyPriceViewModel.UpdateTotals();
        }


    }
}
