/*
 * Account view code-behind that creates its own view model, binds to it, then hands itself over
 * for setup.
 */
using DevExpress.Xpf.Core.Native;
using System.Windows.Controls;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for Layout_Account.xaml
    /// </summary>
    public sealed partial class AccountLayout : UserControl
    {
        internal AccountLayoutViewModel mViewModel;

        public AccountLayout()
        {
            this.InitializeComponent();
            mViewModel = new AccountLayoutViewModel();
            this.DataContext = mViewModel;
            // Called last, so the view model receives a control whose XAML elements are built and
            // whose DataContext is already set.
            mViewModel.InitLayout(this);
        }
    }
}
