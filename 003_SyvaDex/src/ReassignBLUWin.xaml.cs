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
        private ReassignBluViewModel vwk;
        public ReassignBLUWin()
        {
            InitializeComponent();

            // The view model is kept in NorenStores.reassignBluViewModel and shared by every instance of this
            // window; it is created only once, and each new window attaches itself to it.
            if(NorenStores.reassignBluViewModel == null)
            {
                NorenStores.reassignBluViewModel = new ReassignBluViewModel();
            }
            NorenStores.reassignBluViewModel.SetWindow(this);
            vwk = NorenStores.reassignBluViewModel;

            this.DataContext = vwk;

            LayoutManager.Register("ReassignBlu_Detail", grdBasketLines);
            LayoutManager.Register("ReassignBlu_LineDetail", grdBasket);

        }

        public override void WindowClosing()
        {
            base.WindowClosing();

            // Because the view model outlives the window, pending reassignments and both lists are
            // cleared here so a later opening starts empty.
            UFT_Stores.BluStore.ReassignBluMap.Clear();

            vwk.ReassignMap.Clear();

            vwk.ReassignBasketList.Clear();

            vwk.ReassignBasketLineList.Clear();

        }

        public override void OnShowWindow(object[] vwk1)
        {
            base.OnShowWindow(vwk1);

            List<UFT_Stores.BluBookItem> lstbasketwise;

            bool relnborbliqr = false;
            bool isreassignblubook = false;
            // With no arguments the window keeps whatever state the shared view model already
            // holds, and no bulk reassignment is set up.
            if (vwk1 == null || vwk1 != null && vwk1.Length == 0)
            {
                return;
            }

            // Slots 0 and 1 are required and must parse as "True" or "False"; slot 3 is optional
            // and defaults to false.
            relnborbliqr = bool.Parse(vwk1[0].ToString());
            bool isunderlinereassigned = bool.Parse(vwk1[1].ToString());

            if (vwk1.Length > 3 && vwk1[3] != null)
            {
                isreassignblubook = bool.Parse(vwk1[3].ToString());
            }

            this.vwk.SelectedUser = NorenStores.userData.LoggedInUser;

            List<UFT_Stores.LineBookItem> lnbkitms;

            // The underline flag wins over the line-book flag when both are true.
            if (isunderlinereassigned)
            {
                System.Collections.Generic.List<UFT_Stores.LineBookItem> lstline = NorenStores.openLineBookViewModel.GetLinesTiReassign();
                this.vwk.EnabledBasket = false;
                this.vwk.EnabledBasketLine = true;
                this.vwk.EnableUnderline = true;
                this.vwk.LoadItems(lstline);
                this.vwk.WindowTitle = "RE-ASSIGN LINE BOOK OF UNDERLINE";
                this.vwk.IsLineReassign = false;
                this.vwk.IsUnderLineReassign = true;
               
            }
            else if (relnborbliqr)
            {
                if(vwk1.Length >= 3 && vwk1[2] != null)
                { 
                     lnbkitms = vwk1[2] as List<UFT_Stores.LineBookItem>;
                }
                else
                { 
                    lnbkitms = NorenStores.bluLineUnderlineViewModel.GetUnderlineLines();
                }
                
                
                this.vwk.EnabledBasket = false;
                this.vwk.EnabledBasketLine = true;
                this.vwk.EnableUnderline = false;
                this.vwk.LoadItems(lnbkitms);
                this.vwk.WindowTitle = "RE-ASSIGN LINE BOOK";
                this.vwk.IsLineReassign = true;
                this.vwk.IsUnderLineReassign = false;
                
            }
            else
            {
                // Starts empty, so a basket reassignment opened without a list in slot 2 shows no
                // rows.
                lstbasketwise = new List<UFT_Stores.BluBookItem>();
                if (isreassignblubook)
                {
                    if (vwk1.Length >= 3 && vwk1[2] != null)
                    {
                        lstbasketwise = vwk1[2] as List<UFT_Stores.BluBookItem>;
                    }

                }
                else
                {
                    lstbasketwise = NorenStores.openBluBookViewModel.getBasketsToReassign();
                }
                 
                this.vwk.EnabledBasket = true;
                this.vwk.EnabledBasketLine = false;
                this.vwk.EnableUnderline = false;
                this.vwk.LoadItems(lstbasketwise);
                this.vwk.IsLineReassign = false;
                this.vwk.IsUnderLineReassign = false;
                this.vwk.WindowTitle = "RE-ASSIGN BASKET BOOK";
                
            }


            // Runs only after the list is loaded and the mode flags are set.
            this.vwk.CheckAllLines();

           
        }

        private void UFT_DataGrid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            DevExpress.Xpf.Grid.TableViewHitInfo hitInfo = ((SyreVex.UFT_DgTableView)((DevExpress.Xpf.Grid.GridControl)(sender as SyreVex.UFT_DataGrid)).View).CalcHitInfo(e.OriginalSource as DependencyObject);
            if (hitInfo.HitTest == DevExpress.Xpf.Grid.TableViewHitTest.ColumnHeaderPanel)
            {
                // Index 0 is the first column as currently displayed; only the selected line
                // toggles, not every row.
                if (hitInfo.Column != null && hitInfo.Column.ActualVisibleIndex == 0)
                {
                    if (vwk.SelectedLineItem != null)
                    {
                        vwk.SelectedLineItem.bChkState = !vwk.SelectedLineItem.bChkState;
                    }

                }
            }
        }
    }
}
