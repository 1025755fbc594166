/*
 * Reassigns basket books, line books or underline line books in one window, choosing the mode from
 * the arguments passed to OnShowWindow. The constructor binds the window to a view model shared
 * across instances. OnShowWindow reads boolean flags from args[0], args[1] and an optional
 * args[3], plus an optional item list in args[2]. It sets the view model's enable flags, title and
 * reassign mode, then loads the items and checks all lines. WindowClosing empties the store map
 * and the view model collections.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for ReassignBLUWin.xaml
    /// </summary>
    public sealed partial class ReassignBLUWin : SyreVex.WindowBase
    {
        /// <summary>
        /// Refers to the same object as NorenStores.reassignBluViewModel, so changes made here are
        /// seen by any other code using that store entry.
        /// </summary>
        private ReassignBluViewModel viewModel;
        public ReassignBLUWin()
        {
            InitializeComponent();

            // The view model is kept in NorenStores.reassignBluViewModel and shared by every instance of this
            // window; it is created only once, and each new window attaches itself to it.
            if(NorenStores.reassignBluViewModel == null)
            {
                NorenStores.reassignBluViewModel = new ReassignBluViewModel();
            }
            // SetWindow runs on every construction, including when the view model already exists,
            // so the shared view model is always handed the most recently created window.
            NorenStores.reassignBluViewModel.SetWindow(this);
            viewModel = NorenStores.reassignBluViewModel;

            this.DataContext = viewModel;

            LayoutManager.Register("ReassignBlu_Detail", grdBasketLines);
            LayoutManager.Register("ReassignBlu_LineDetail", grdBasket);

        }

        public override void WindowClosing()
        {
            base.WindowClosing();

            // The view model outlives this window, so its map and both lists are emptied here;
            // otherwise the next opening would start with the previous session's items.
            UFT_Stores.BluStore.ReassignBluMap.Clear();

            viewModel.ReassignMap.Clear();

            viewModel.ReassignBasketList.Clear();

            viewModel.ReassignBasketLineList.Clear();

        }

        public override void OnShowWindow(object[] args)
        {
            base.OnShowWindow(args);

            List<UFT_Stores.BluBookItem> lstbasketwise;

            bool relnborbliqr = false;
            bool isreassignblubook = false;
            // With no arguments the method returns before the mode, title and items are set, so
            // the shared view model keeps whatever state it already had.
            if (args == null || args != null && args.Length == 0)
            {
                return;
            }

            // The flags go through ToString before bool.Parse, so a bool or a string such as
            // "True" or "false" is accepted; any other text throws FormatException.
            relnborbliqr = bool.Parse(args[0].ToString());
            bool isunderlinereassigned = bool.Parse(args[1].ToString());

            // args[3] is optional and only affects the basket branch below.
            if (args.Length > 3 && args[3] != null)
            {
                isreassignblubook = bool.Parse(args[3].ToString());
            }

            this.viewModel.SelectedUser = NorenStores.userData.LoggedInUser;

            List<UFT_Stores.LineBookItem> lnbkitms;

            // The underline flag is checked first, so with args {true, true} the underline mode is
            // used and args[0] is ignored.
            if (isunderlinereassigned)
            {
                System.Collections.Generic.List<UFT_Stores.LineBookItem> lstline = NorenStores.openLineBookViewModel.GetLinesTiReassign();
                this.viewModel.EnabledBasket = false;
                this.viewModel.EnabledBasketLine = true;
                this.viewModel.EnableUnderline = true;
                this.viewModel.LoadItems(lstline);
                this.viewModel.WindowTitle = "RE-ASSIGN LINE BOOK OF UNDERLINE";
                this.viewModel.IsLineReassign = false;
                this.viewModel.IsUnderLineReassign = true;
               
            }
            else if (relnborbliqr)
            {
                if(args.Length >= 3 && args[2] != null)
                { 
                     // If args[2] is not a List<LineBookItem>, the as cast gives null and null is
                     // passed to LoadItems.
                     lnbkitms = args[2] as List<UFT_Stores.LineBookItem>;
                }
                else
                { 
                    lnbkitms = NorenStores.bluLineUnderlineViewModel.GetUnderlineLines();
                }
                
                
                this.viewModel.EnabledBasket = false;
                this.viewModel.EnabledBasketLine = true;
                this.viewModel.EnableUnderline = false;
                this.viewModel.LoadItems(lnbkitms);
                this.viewModel.WindowTitle = "RE-ASSIGN LINE BOOK";
                this.viewModel.IsLineReassign = true;
                this.viewModel.IsUnderLineReassign = false;
                
            }
            else
            {
                // When isreassignblubook is true but args[2] is missing, this empty list is
                // loaded. When args[2] has the wrong type, the as cast replaces it with null.
                lstbasketwise = new List<UFT_Stores.BluBookItem>();
                if (isreassignblubook)
                {
                    if (args.Length >= 3 && args[2] != null)
                    {
                        lstbasketwise = args[2] as List<UFT_Stores.BluBookItem>;
                    }

                }
                else
                {
                    lstbasketwise = NorenStores.openBluBookViewModel.getBasketsToReassign();
                }
                 
                this.viewModel.EnabledBasket = true;
                this.viewModel.EnabledBasketLine = false;
                this.viewModel.EnableUnderline = false;
                this.viewModel.LoadItems(lstbasketwise);
                this.viewModel.IsLineReassign = false;
                this.viewModel.IsUnderLineReassign = false;
                this.viewModel.WindowTitle = "RE-ASSIGN BASKET BOOK";
                
            }


            // Runs after all three branches, so every loaded line starts out checked.
            this.viewModel.CheckAllLines();

           
        }

        private void UFT_DataGrid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The casts assume the sender is a UFT_DataGrid whose view is a UFT_DgTableView.
            // CalcHitInfo finds the grid part under the clicked element.
            DevExpress.Xpf.Grid.TableViewHitInfo hitInfo = ((SyreVex.UFT_DgTableView)((DevExpress.Xpf.Grid.GridControl)(sender as SyreVex.UFT_DataGrid)).View).CalcHitInfo(e.OriginalSource as DependencyObject);
            if (hitInfo.HitTest == DevExpress.Xpf.Grid.TableViewHitTest.ColumnHeaderPanel)
            {
                // Only a header click on the first visible column counts. It toggles the check
                // state of the currently selected line only, not every line.
                if (hitInfo.Column != null && hitInfo.Column.ActualVisibleIndex == 0)
                {
                    if (viewModel.SelectedLineItem != null)
                    {
                        viewModel.SelectedLineItem.bChkState = !viewModel.SelectedLineItem.bChkState;
                    }

                }
            }
        }
    }
}
