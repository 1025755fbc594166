/*
 * Window that takes a set of line book orders and passes them to its view model for delegation to
 * an algo, after checking that they can run together. OnShowWindow first calls the view model's
 * ShowDialog and then the base handler, and after that reads an ObservableCollection<LineBookItem>
 * from args[0]. Orders with IF basket logic, a mix of segment types, or differing symbols stop the
 * process: a message is shown, the window closes and SetInitialLotQty is never called. Otherwise
 * the orders that have ScripInfo are passed on in their original order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for DelegateToAlgoWin.xaml
    /// </summary>
    public partial class DelegateToAlgoWin : SyreVex.WindowBase
    {
        DelegateToAlgoWinVm vmAlgoWin;
        public DelegateToAlgoWin()
        {
            InitializeComponent();
            // The view model gets a reference to this window and also serves as the binding source
            // for the XAML.
            this.DataContext = vmAlgoWin = new DelegateToAlgoWinVm(this);
        }

        public override void OnShowWindow(object[] args)
        {
            vmAlgoWin.ShowDialog();
            base.OnShowWindow(args);
            if (args != null)
            {
                if (args.Length > 0)
                {
                    // Get Orderlist for line book window
                    ObservableCollection<LineBookItem> arrLBItems = args[0] as ObservableCollection<LineBookItem>;
                    List<LineBookItem> arrLBItemsNew = new List<LineBookItem>();

                    string txtexchseg = string.Empty;
                    string txttsym = string.Empty;
                    // Has three states: null until the first order with ScripInfo is seen, true
                    // when that order is in one of the three listed segments, and false otherwise.
                    bool? isOpt = null;


                    if (arrLBItems != null && arrLBItems.Count > 0)
                    {
                        foreach (LineBookItem lbItem in arrLBItems)
                        {
                            // Orders without ScripInfo are skipped, so they are neither checked
                            // nor passed to the view model.
                            if (lbItem.ScripInfo != null)
                            {
                                // Strategies Cannot given to Algo
                                if (lbItem.BasketLogic == "IF-ELSE" || lbItem.BasketLogic == "IF-OR-ELSE" || lbItem.BasketLogic == "IF-AND-ELSE")
                                {
                                    // Message
                                    UFT_Helper.ShowMessageBox(App.MainWindow, "Delegate to Algo", "Cannot Execute Custom Strategies in Algo", MilaBex.NorenConstants.IconType.Information);
                                    // Close so that new win open
                                    this.Close();
                                    return;
                                }

                                // Take the first item as template and compare with all
                                if (isOpt == null)
                                {
                                    isOpt = false;

                                    if (lbItem.ExchSeg == MilaBex.NorenConstants.NSECO
                                        || lbItem.ExchSeg == MilaBex.NorenConstants.NSECD
                                        || lbItem.ExchSeg == MilaBex.NorenConstants.NSEFO)
                                    {
                                        isOpt = true;
                                    }
                                    else
                                    {
                                        txtexchseg = lbItem.ExchSeg;
                                        txttsym = lbItem.ScripInfo.ScripInfo.TradingSymbol;
                                    }
                                }

                                if (isOpt == true)
                                {
                                    if (lbItem.ExchSeg != MilaBex.NorenConstants.NSECO
                                        && lbItem.ExchSeg != MilaBex.NorenConstants.NSECD
                                        && lbItem.ExchSeg != MilaBex.NorenConstants.NSEFO)
                                    {
                                        // Message
                                        UFT_Helper.ShowMessageBox(App.MainWindow, "Delegate to Algo", "Cannot Combine Equity Spot and Options in Algo", MilaBex.NorenConstants.IconType.Information);
                                        // Close so that new win open
                                        this.Close();
                                        return;
                                    }
                                }
                                else if (txtexchseg != lbItem.ExchSeg || txttsym != lbItem.ScripInfo.Trading_Symbol)
                                {
                                    // Message
                                    UFT_Helper.ShowMessageBox(App.MainWindow, "Delegate to Algo", "All orders must be of same symbol", MilaBex.NorenConstants.IconType.Information);
                                    // Close so that new win open
                                    this.Close();
                                    return;
                                }

                                arrLBItemsNew.Add(lbItem);
                            }
                        }
                    }

                    // Reached only when every order has passed the checks; when args[0] held no
                    // usable orders, this receives an empty list.
                    vmAlgoWin.SetInitialLotQty(arrLBItemsNew);
                }

            }
        }
    }
}
