/*
 * Runs the custom basket group window, which, unlike the alert window, builds its own view model
 * for each instance and registers its two grids with LayoutManager under fixed keys. OnShowWindow
 * rebinds the item sources before the base call, then acts on the first argument. A line book
 * collection or a blue book collection is copied to a list and loaded, while a single blue book
 * item is loaded for update. Any other argument, or none, leaves just the rebound sources.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using SyvaDex.UFT_Stores;
using SyreVex;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for CustomBasketGrpWin.xaml
    /// </summary>
    public sealed partial class CustomBasketGrpWin : WindowBase
    {
        CustomBasketGrpWinVm vm;

        public CustomBasketGrpWin()
        {
            InitializeComponent();
            DataContext = vm = new CustomBasketGrpWinVm(this);
            LayoutManager.Register("CustomBasketGrpWinmwWatchGrid", gdItemsList);
            LayoutManager.Register("CustomBasketGrpWinlbkGrid", gdLinkedItemsList);
        }

        public override void OnShowWindow(object[] value)
        {
            vm.BindItemsSources();
            base.OnShowWindow(value);

            if (value != null && value.Length > 0)
            {
                if (value[0] is ObservableCollection<LineBookItem> lbk_list)
                {
                    if (lbk_list == null)
                    {
                        Close();
                        return;
                    }
                    vm.pLoadLinesToCsb(lbk_list.ToList());
                    return;
                }

                if (value[0] is ObservableCollection<BluBookItem> bbk_list)
                {
                    if (bbk_list == null)
                    {
                        Close();
                        return;
                    }
                    vm.pLoadBasketsToCsb(bbk_list.ToList());
                    return;
                }

                if (value[0] is BluBookItem bitem)
                {
                    vm.pLoadCsbForUpdate(bitem);
                }
            }
        }
    }
}
