using SyreVex;
using System.Windows;
using System.Windows.Controls;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for OptionStraddlePayoff.xaml
    /// </summary>
    public partial class OptStraddlePayOff : SyreVex.WindowBase
    {
        public OptStraddlePayOff()
        {
            InitializeComponent();

            // One view model is kept in NorenStores.rdn and shared by every window, so reopening
            // shows the earlier state.
            if (NorenStores.rdn == null)
                NorenStores.rdn = new OptionStraddlePayOffViewModel();

            DataContext = NorenStores.rdn;
        }
    }
}
