using DevExpress.Mvvm.UI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using SyreVex;
using DevExpress.Xpf.Grid;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for AssignAlgoWin.xaml
    /// </summary>
    public sealed partial class AssignAlgoWin : WindowBase
    {
        /// <summary>
        /// Created here and bound as DataContext before Initialize, so the view model can read
        /// ediViewer from its first command onward.
        /// </summary>
        public AssignAlgoVM _vm;
        bool blotterLoadedLocally;
        public AssignAlgoWin()
        {
            InitializeComponent();
            _vm = new AssignAlgoVM();
            DataContext = _vm;
            _vm.Initialize(this);
            ediViewer.PreviewKeyDown += EdiViewer_PreviewKeyDown;
            ediViewer.MouseDoubleClick += EdiViewer_MouseDoubleClick;
            ediViewer.SetOrderTypeAndLoadUsers();
            Loaded += AssignAlgoWin_Loaded;
        }

        public static string RoleKey
        {
            get { return Scr.sg(-18148); }
        }


        /// <summary>
        /// The guard keeps the name list from being fetched again, and appended twice, if Loaded
        /// fires more than once.
        /// </summary>
        private void AssignAlgoWin_Loaded(object sender, RoutedEventArgs e)
        {
            if (!blotterLoadedLocally)
            {
                MilaBex.ReqBroker.GetAllAlgoNames(_vm.UsersResponse);
                blotterLoadedLocally = true;
            }
        }
        /// <summary>
        /// Enter or a double click in the user viewer reloads which algos that user has.
        /// </summary>
        private void EdiViewer_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                _vm.responses();
            }
        }
        private void EdiViewer_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            _vm.responses();
        }
        /// <summary>
        /// A press on a row in the first column, the check column, flips that row. The handler
        /// runs in the preview phase, so it acts on the row under the pointer rather than on the
        /// row selected before this click.
        /// </summary>
        private void dgAssignUser_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var hi = ((DevExpress.Xpf.Grid.TableView)(sender as UFT_DataGrid).View).CalcHitInfo((e.OriginalSource as DependencyObject));
            if (hi.HitTest == DevExpress.Xpf.Grid.TableViewHitTest.RowCell && hi.Column.ActualVisibleIndex == 0)
            {
                var clicked = (sender as UFT_DataGrid).GetRow(hi.RowHandle) as AlgoSet;
                if (clicked != null)
                {
                    clicked.CheckState = !clicked.CheckState;
                }
            }
        }



    }
}
