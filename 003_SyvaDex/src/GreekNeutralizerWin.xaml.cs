/*
 * Hosts a dockable greeks neutralizer view whose view model is kept per caption in GreekStore's
 * static dictionary. The constructor registers and binds the model for the default caption.
 * OnInvokeDockWindow and activation look the model up again by WinCaption, point it back at this
 * window and re-initialise its grid columns. For an owner with at least one account, invoking also
 * sends a positions request whose reply goes to the model's OnResponse. Closing stops the model's
 * summary timer and, for non-default captions, lowers the store's window count.
 */
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpf.Grid;
using FontAwesome.Sharp;
using MilaBex;
using NorenBluApi;
using SyreVex;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SyvaDex.UFT_Stores;
using static MilaBex.NorenConstants;
using CustomControls = SyvaDex.CustomControls;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for GreekNeutralizerWin.xaml
    /// </summary>
    public sealed partial class GreekNeutralizerWin : UFT_DockWindow
    {
        /// <summary>
        /// Replaced on invoke and on activation by the model stored under WinCaption.
        /// </summary>
        GreekNeutralizerViewModel greekNeutralizerVM;
        string uftStanding;
        public static string RoleKey
        {
            get { return UFTConstants.GreekNeutralizer; }
        }
        #region Constructors
        public GreekNeutralizerWin()
        {
            this.InitializeComponent();
            AddViewModel(UFTConstants.greeks);
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// An empty caption leaves the window unbound. The GreekStore object is created only for
        /// its constructor, which adds a model for this caption if none exists and counts
        /// non-default captions in MyGreeks; the object itself is not kept.
        /// </summary>
        public void AddViewModel(string uftStanding)
        {
            if (string.IsNullOrEmpty(uftStanding))
            {
                return;
            }
            this.uftStanding = uftStanding;
            GreekStore store = new GreekStore(this.uftStanding);
            AttachDatContext(this.uftStanding);
        }

        public void AttachDatContext(string uftStanding)
        {
            greekNeutralizerVM = GreekStore.GetViewModel(uftStanding);
            // With no stored model, DataContext is left unchanged.
            if (greekNeutralizerVM == null)
                return;
            this.DataContext = greekNeutralizerVM;
            greekNeutralizerVM.SetWindow(this);
        }

        #endregion Properties

        #region Public Methods
        public override void OnInvokeDockWindow(object[] args)
        {
            // Requires WinCaption to be a key already registered through GreekStore, because the
            // model is used without a null check.
            greekNeutralizerVM = GreekStore.GetViewModel(this.WinCaption);
            greekNeutralizerVM.SetWindow(this);
            base.OnInvokeDockWindow(args);
            if (NorenStores.userData.UserPrivilege == UserPrev.OWNER && NorenStores.entityStore.GetAccounts().Count > 0)
            {
                // Pre-increment gives each request a new number. Only the first account is
                // queried, and the request tag is ValPositionMargin followed by the caption.
                string requestnum = (++greekNeutralizerVM.RequestNumer).ToString();
                greekNeutralizerVM.IsVisiblePrev = false;
                ReqBroker.SendGetPositionsInt(greekNeutralizerVM.OnResponse, NorenStores.entityStore.GetAccounts()[0], false, UFTConstants.ValPositionMargin + this.WinCaption, requestnum, null, null);
            }
            greekNeutralizerVM.GridColumnInit();
            greekNeutralizerVM.IsCli = true;
            greekNeutralizerVM.EnablePosButton = true;
        }

        protected override void OnIsActiveChangedCore()
        {
            base.OnIsActiveChangedCore();
            if (this.IsActive)
            {
                greekNeutralizerVM = GreekStore.GetViewModel(this.WinCaption);
                greekNeutralizerVM.SetWindow(this);
                greekNeutralizerVM.IsCli = true;
                greekNeutralizerVM.EnablePosButton = true;
                greekNeutralizerVM.GridColumnInit();
            }
        }
        public override void OnDockWindowClose()
        {
            if (greekNeutralizerVM.RefreshTimer.IsEnabled == false)
                greekNeutralizerVM.RefreshTimer.Stop();
            // Matches the increment in GreekStore's constructor, which counts only non-default
            // captions.
            if (this.WinCaption != UFTConstants.greeks)
                GreekStore.MyGreeks--;
            greekNeutralizerVM.StopGridSummaryTimer();
            base.OnDockWindowClose();
        }

        #region PositionSummary Column
        private void PositionSummary_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // With no model or no selected summary row there is nothing to filter on.
            if (greekNeutralizerVM?.SelectedSummaryItem == null)
                return;
            // Sets an equality auto-filter on PosSum_GdId's SymbolName column, so double-clicking
            // a summary row for one symbol leaves only that symbol's rows visible.
            PosSum_GdId.Columns["SymbolName"].AutoFilterCriteria = ClauseType.Equals;
            PosSum_GdId.Columns["SymbolName"].AutoFilterValue = greekNeutralizerVM.SelectedSummaryItem.SymbolName;
        }
        #endregion
        #endregion Public Methods
    }
}
