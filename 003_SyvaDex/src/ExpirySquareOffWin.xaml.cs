/*
 * Creates the square-off view model, links it to this window, then binds it as the data context.
 */
using SyvaDex;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for ExpirySquareOffWin.xaml
    /// </summary>
    public sealed partial class ExpirySquareOff
    {
        public ExpirySquareOffVModel vm;

        public ExpirySquareOff()
        {
            this.InitializeComponent();
            vm = new();
            vm.Init(this);
            this.DataContext = vm;
        }
    }
}
