using DevExpress.Xpf.Grid;
using SyreVex;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Grid.LookUp;

namespace SyvaDex
{
    public sealed partial class CNTradeBookWindow : UFT_DockWindow
    {
        private CNTTradeBookViewModel ucViewModel;

        #region [Constructure]
        public CNTradeBookWindow()
        {
            InitializeComponent();
            // The view model is kept in a shared store, so every window instance after the first
            // reuses the same one and its state survives closing the window.
            if(NorenStores.cntTradeBookViewModel == null)
            {
                NorenStores.cntTradeBookViewModel = new CNTTradeBookViewModel();
            }
            this.ucViewModel = NorenStores.cntTradeBookViewModel;
            this.DataContext = this.ucViewModel;
            ucViewModel.SetTradeBookWindow(this);
            clientSearchBox.SetOkName(NorenStores.clientsDb);

            // The client picker routes its selection changes to the view model's command rather
            // than filtering here.
            clientSearchBox.RegisterValueChangedAction(ucViewModel.BtnAddClient_Click);

        }

        public static string RoleKey { get; } = "CNTradeBookWindow";
        #endregion [Constructure]

        #region [Methods, Functions and Event handlers]

        private void ToggleSwitch_Checked(object sender, RoutedEventArgs e)
        {

            // Checked and Unchecked both land here, so the bound flag decides which way the user
            // filter goes.
            if (ucViewModel?.bShowMyTrades == true)
            {
                ProcessFiltering("clmUser", NorenStores.userData.LoggedInUser,true);
            }
            else
            {
                ProcessFiltering("clmUser", string.Empty,false);
            }
        }


        /// <summary>
        /// An empty or null first argument becomes an empty close price filter, which matches every
        /// row; the client filter is only touched when a client is given, so an earlier client
        /// filter stays in place otherwise.
        /// </summary>
        internal void ProcessFiltering(string clmName, string colName)
        {
            if (string.IsNullOrEmpty(clmName)) clmName = string.Empty;
            this.ProcessFiltering("clmClosePrice", clmName, true);
            if(!string.IsNullOrEmpty(colName))  this.ProcessFiltering("clmClient", colName, true);
        }

        /// <summary>
        /// Clears all three column filters, including the user filter set by the toggle.
        /// </summary>
        internal void ProcessFiltering()
        {
            ProcessFiltering("clmClosePrice", string.Empty, false);
            ProcessFiltering("clmClient", string.Empty,false);
            ProcessFiltering("clmUser", string.Empty, false);
        }

        /// <summary>
        /// Applies a filter to a specified column in a GridControl based on the provided filter value.
        /// </summary>
        /// <param name="filterValue">The value to filter by. If empty, a begins-with match on the empty value is applied.</param>
        /// <param name="filterByColumn">The name of the column to which the filter is applied.</param>
        private void ProcessFiltering(string filterByColumn, string filterValue, bool isSetAll)
        {
            // Determine the type of filtering clause to use based on the isSetAll flag.
            var clauseType = isSetAll ? DevExpress.Data.Filtering.Helpers.ClauseType.Equals : DevExpress.Data.Filtering.Helpers.ClauseType.BeginsWith;

            // An empty value always falls back to begins-with, so an Equals match on an empty
            // string never hides every row.
            if (string.IsNullOrEmpty(filterValue))
            {
                clauseType = DevExpress.Data.Filtering.Helpers.ClauseType.BeginsWith;
            }

            // Get the column from grdData based on the filterByColumn name.
            var column = grdData.Columns[filterByColumn];

            // Set the filter criteria and value for the specified column.
            column.AutoFilterCriteria = clauseType;
            column.AutoFilterValue = filterValue;
        }


        public override void OnInvokeDockWindow(object[] args)
        {
            base.OnInvokeDockWindow(args);

            // Preselects the account chosen elsewhere, but only once the client list has loaded.
            if (!string.IsNullOrEmpty(NorenStores.entityStore.selectedBrkAcId))
            {
                if (clientSearchBox.IsDataLoaded())
                {
                    clientSearchBox.SetAccount(NorenStores.entityStore.selectedBrkAcId, true, string.Empty);
                }
            }
        }



        #endregion [Methods, Functions and Event handlers]

        private void ToolBarFlyout_Click(object sender, RoutedEventArgs e)
        {
            ucViewModel?.cmdShowHideToolBar.Execute(null);
        }
    }
}
