/*
 * Hosts a payoff graph window whose view model is created once and kept in NorenStores, so each
 * later window reuses the same instance.
 */
using System.Windows;
using System.Windows.Controls;
using MilaBex;
using SyreVex;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for PosPayOffGraph.xaml
    /// </summary>
    public sealed partial class PosPayOffGraph : WindowBase
    {
        PosPayOffGraphViewModel posPOG;
        public PosPayOffGraph()
        {
            this.InitializeComponent();
            if (NorenStores.posPayOffGraphViewModel == null)
            {
                NorenStores.posPayOffGraphViewModel = new PosPayOffGraphViewModel();
            }
            posPOG = NorenStores.posPayOffGraphViewModel;
            this.DataContext = posPOG;
            // Hands this window to the shared view model so it can draw the payoff graph here.
            posPOG.BindPayOffGraph(this);
        }
    }
}
