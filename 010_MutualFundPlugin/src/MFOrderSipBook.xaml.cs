/*
 * SIP order book panel: each construction builds a new view model, stores it as
 * MutualFundStores._viewSipOb in place of any previous one, and binds the panel to it.
 */
using System.Windows;
using DevExpress.Xpf.Grid;
using SyreVex;
using SyvaDex.Enums;

namespace MutualFundPlugin
{
    /// <summary>
    /// Interaction logic for MFOrderSipBook.xaml
    /// </summary>
    public partial class MFOrderSipBook : SyreVex.UFT_DocumentPanel
    {
        public ViewMFOrderSipBook Viewsipob;
        public MFOrderSipBook()
        {
            InitializeComponent();

            Viewsipob = new ViewMFOrderSipBook();
            MutualFundStores._viewSipOb = Viewsipob;
            this.DataContext = Viewsipob;
            Viewsipob.SetTargetWin(this);
        }
    }
}
