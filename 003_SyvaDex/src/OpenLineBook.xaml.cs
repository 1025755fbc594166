using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SyreVex;
using DevExpress.Xpf.Docking;
using static MilaBex.NApiData;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for OpenLineBook.xaml
    /// </summary>
    public sealed partial class OpenLineBook : UFT_DocumentPanel
    {
        public OpenLineBookViewModel tco;
        public OpenLineBook()
        {
            InitializeComponent();

            // The view model is created once and kept in NorenStores.raa, so every instance of
            // this panel shares the same state.
            if (NorenStores.raa == null)
            {
                NorenStores.raa = new OpenLineBookViewModel();

            }
            tco = NorenStores.raa;
            this.DataContext = tco;

            tco.tkz(this);

            // Clearing the grid's filters also resets the three filter flags.
            lineTableView.SetOnClearFilterCallBack(ClearDoneFilters);

        }

        void ClearDoneFilters()
        {
            tco.IsLineFilterSet = false;
            tco.IsLineUnderlineFilterSet = false;
            tco.IsAlgLineUnderlinefilterSet = false;
        }


        void LineRowDoubleClick(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e)
        {
            // The row opens only when ainq() returns false.
            if (!tco.ainq())
            {
                tco.tmp();
            }
        }
        void PanelPreviewKeyDown(object sender, KeyEventArgs telegram)
        {

            if (telegram.Key == Key.Tab)
            {
                if (telegram.KeyboardDevice.Modifiers == ModifierKeys.None)
                {
                    // Tab with no modifiers only: activates the order-entry panel in its dock
                    // host; the ?. skips the whole step when no target window is set.
                    NorenStores.rac.targetwin?.pce.DockController.Activate(NorenStores.rac.pcp, true);
                    // Focus is set 200 ms later through aclv rather than at once, so it lands
                    // after the dock activation has run.
                    UFT_Helper.aclv.Invoke(200, () =>
                    {

                        NorenStores.rac.pcp.kul.Focus();

                    });
                }
            }

        }
    }
}
