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

            // One view model is kept in NorenStores.optionStraddlePayOffViewModel and shared by every window, so reopening
            // shows the earlier state.
            if (NorenStores.optionStraddlePayOffViewModel == null)
                NorenStores.optionStraddlePayOffViewModel = new OptionStraddlePayOffViewModel();

            DataContext = NorenStores.optionStraddlePayOffViewModel;
        }
    }
}
