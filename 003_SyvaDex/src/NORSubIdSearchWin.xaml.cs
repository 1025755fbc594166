/*
 * Looks up a client's target sub-IDs. A client search box passes the chosen id to a view model
 * shared through NorenStores, and each showing resets the search box and empties the previous
 * results.
 */
using SyreVex;
using SyvaDex.CustomControls;
using System.Windows.Controls;

namespace SyvaDex
{
    public sealed partial class NOETargetSubId : WindowBase
    {
        public NorenTargetSubIdViewModel _ViewModel;
        public NOETargetSubId()
        {
            InitializeComponent();
            // The view model is created only once, so every window of this type shares the same
            // view model and its list.
            if (NorenStores.norenTargetSubIdViewModel == null)
                NorenStores.norenTargetSubIdViewModel = new NorenTargetSubIdViewModel();

            _ViewModel = NorenStores.norenTargetSubIdViewModel;
            base.DataContext = _ViewModel;

            cucSBGlobatClientSearchBox.SetOkName(NorenStores.clientsDb);
            cucSBGlobatClientSearchBox.RegisterValueChangedAction(new System.Action(OnClientSelected));
            NorenStores.norenTargetSubIdViewModel.SetViewCtrl(this);
        }
        public static string RoleKey
        {
            get { return "NOESubIds"; }
        }
        public override void OnShowWindow(object[] existing_parameters)
        {
            base.OnShowWindow(existing_parameters);
            cucSBGlobatClientSearchBox.ResetToDefault();

            // Removes the last lookup's results so a reopened window starts blank.
            if (_ViewModel.TargetSubIdList.Count > 0)
                _ViewModel.TargetSubIdList.Clear();

        }
        /// <summary>
        /// The chosen client's stored target sub-IDs are asked for when the search action fires.
        /// </summary>
        private void OnClientSelected()
        {
            string temp = cucSBGlobatClientSearchBox.__getSelectedViewId();
            _ViewModel.GetTargetSubId(temp);
        }
    }
}
