/*
 * Binds a window to a new view model, replacing any earlier one in NorenStores, and refocuses
 * client risk details after a dropdown pick.
 */
using System.Windows;
using System.Windows.Controls;
using SyreVex;

namespace SyvaDex
{
    public sealed partial class AutoSquareOff : WindowBase
    {
        private AutoSquareOffViewModel positionRiskmanagementview;
        public AutoSquareOff()
        {
            InitializeComponent();
            NorenStores.autoSquareOffViewModel = new AutoSquareOffViewModel();
            positionRiskmanagementview = NorenStores.autoSquareOffViewModel;
          
            DataContext = positionRiskmanagementview;
            positionRiskmanagementview.SetWindow(this);
        }

        private void ClientIdDdlclosed(object sender, System.EventArgs e)
        {
            // An index of -1 means nothing was chosen, so closing the dropdown without a pick does
            // nothing.
            if (ClientIdDdl.SelectedIndex != -1)
            {
                positionRiskmanagementview.FocusUserPosRiskDtls();
            }
        }
        }
}
