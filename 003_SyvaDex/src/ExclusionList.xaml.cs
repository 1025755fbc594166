/*
 * Lets the user edit the client accounts excluded for a chosen exchange. The constructor creates
 * an ExclusionListViewModel, publishes it through NorenStores, binds it as DataContext and
 * registers AddClientToExclusionList with the client combo. Choosing an exchange clears the list
 * and asks the server for the stored one, whose reply reaches the view model's OnFecthClientList
 * callback. Rows are removed through the grid's mouse and context menu handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Windows.Input;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpf.Grid;
using SyreVex;
using MilaBex;
using SyvaDex.CustomControls;
using System.Windows;

namespace SyvaDex
{
    sealed public  partial class ExclusionList : WindowBase
    {
        ExclusionListViewModel vModelExclusion;
        bool bFirstInit = true;

        /// <summary>
        /// Each new window replaces NorenStores.exclusionListViewModel, so the shared reference points at the
        /// latest window's view model.
        /// </summary>
        public ExclusionList()
        {
            InitializeComponent();
            NorenStores.exclusionListViewModel = new ExclusionListViewModel(this);
            vModelExclusion = NorenStores.exclusionListViewModel;
            DataContext = vModelExclusion;
            Cmb_Client.SetOkName(NorenStores.clientsDb);
            // Value changes in the client combo run AddClientToExclusionList.
            Cmb_Client.RegisterValueChangedAction(AddClientToExclusionList);

        }

        private void AddClientToExclusionList()
        {
            List<object> selectedItem = Cmb_Client.GetSearchCandidates();
            if (selectedItem == null)
                return;
            // Zero or one candidate adds nothing here; only two or more candidates are added in
            // bulk.
            if (selectedItem.Count <= 1)
            {
                return;
            }
            foreach (var item in selectedItem)
            {
                // Candidates that are not AccountInfo are skipped silently.
                if ((item as AccountInfo) == null)
                {
                    continue;
                }
                // A duplicate shows one warning per repeated id while the loop goes on adding the
                // rest.
                if (!vModelExclusion.ExcludedClientsList.Contains((item as AccountInfo).AcId))
                    vModelExclusion.ExcludedClientsList.Add((item as AccountInfo).AcId);
                else
                    UFT_Helper.ShowMessageBox(this, "Already found !", "Item exists in exclusion list !", MilaBex.NorenConstants.IconType.Warning);
            }
            // The combo is reset after the loop, including when every candidate was a duplicate.
            Cmb_Client.ResetToDefault();
        }

       
        public override void OnShowWindow(params object[] obj)
        {
            base.OnShowWindow(obj);
            // The auto filter row and the BeginsWith filter on column 0 are set on the first show
            // only, so later shows keep whatever filter the user chose.
            if (bFirstInit == true)
            {
                tblClientList.ShowAutoFilterRow = true;
                ApplyDefaultFilter(0);
                bFirstInit = false;
            }
        }

        private void ApplyDefaultFilter(int col)
        {
            ClauseType clauseType = ClauseType.BeginsWith;
            grdClientList.Columns[col].AutoFilterCriteria = clauseType; 
        }

        private void MI_Delete_MouseClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (vModelExclusion == null)
                {
                    return;
                }                
                // Nothing to remove when the list is empty or no account is selected; any
                // exception during removal is swallowed.
                if (vModelExclusion.ExcludedClientsList.Count == 0 || vModelExclusion.SelectedAcc == null)
                {
                    return;
                }
                vModelExclusion.ExcludedClientsList.Remove(vModelExclusion.SelectedAcc.ToString());
            }
            catch
            {} 
        }

        private void ContextMenuItem_Click(object sender, RoutedEventArgs e)
        {
            string header = (e.Source as System.Windows.Controls.MenuItem).Header as string;
            // Matches the exact menu header text, so changing a header in the markup stops its
            // action unless these strings change too.
            switch (header)
            {
                case ("Remove Selected Clients from Exclusion List"):
                    vModelExclusion.RemoveSelected();
                    break;
                case ("Remove All Clients from Exclusion List"):
                    {
                        vModelExclusion.ExcludedClientsList.Clear();
                        break;
                    }
            }
        }

        private void CmbBox_Segment_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (CmbBox_Segment.SelectedItem != null)          
            {
                // The list is cleared before the request so ids from the previous exchange never
                // mix with the fetched ones.
                vModelExclusion.bUpdateList = false;
                vModelExclusion.ExcludedClientsList.Clear();
                ReqBroker.SendGetExclusionList(vModelExclusion.OnFecthClientList, vModelExclusion.SelectedExch);
                // ExcludedClientsList was just cleared, so this baseline copy holds only what the
                // list contains when SendGetExclusionList returns; OnFecthClients later replaces
                // both lists with the fetched ids.
                vModelExclusion.CurExcludedClientsList = new ObservableCollection<string>(vModelExclusion.ExcludedClientsList.ToList());
            }

        }

        private void CmbBox_Segment_DropDownOpened(object sender, EventArgs e)
        {
            // Clearing the selection lets picking the same exchange again raise SelectionChanged
            // and refetch; the null selection itself is skipped by the null check.
            CmbBox_Segment.SelectedItem = null;
        }

    }
}
