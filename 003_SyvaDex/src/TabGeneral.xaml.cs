/*
 * A WPF tab item that creates its own view model and binds to it.
 */
namespace SyvaDex {

    public sealed partial class TabGeneral : System.Windows.Controls.TabItem {

        public TabGeneralVModel ViewModel;

        public TabGeneral() {
            InitializeComponent();
            ViewModel = new TabGeneralVModel();
            // Child elements inherit this, so bindings in the markup read from the view model.
            base.DataContext = ViewModel;
        }
    }
}
