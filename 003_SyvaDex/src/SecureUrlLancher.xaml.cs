/*
 * Window that builds and binds its own view model, passing itself in so the launch command can
 * read the client search control and later close this window.
 */
using SyreVex;
using System.Windows;
using SyvaDex.CustomControls;

namespace SyvaDex;

public sealed partial class SecureUrlLancher : WindowBase
{
    public SecureUrlLancherViewModel vm = null;

    public SecureUrlLancher()
    {
        InitializeComponent();
        vm = new SecureUrlLancherViewModel();
        vm.Initialize(this);
        this.DataContext = vm;

        clientSearch.SetOkName(NorenStores.clientsDb);
    }

    public void SetValues(string mainLink, string openLink, string pwd, int secMode, string title, bool internalBrowser)
    {
        vm.UpdateVm(mainLink, openLink, pwd, secMode, title, internalBrowser);
    }
}
