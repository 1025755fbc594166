/*
 * View model for the main SIP window. It keeps a layout-saved flag that notifies bindings only
 * when the value actually changes. It also creates the create panel and the book panel, then docks
 * the book to the right of the window's document group.
 */
using DevExpress.Xpf.Docking;

namespace EquitySipPlugin
{
    public class EquitySipMainViewModel : BaseViewModel
    {
        private EquitySipMainWindow targetWin;
        public EquitySipMainViewModel()
        {

        }

        bool bk = false;
        public bool IsLayoutsaved { get { return bk; } set { if (bk == value) return; bk = value; OnPropertyChanged("IsLayoutsaved"); } }

        public CreateEquitySipWin docCreateSIp;
        public EquitySipBook docSipBook;

        public void InitializeOrdBookPanels()
        {
            docCreateSIp = new CreateEquitySipWin();
            docSipBook = new EquitySipBook();
           

            // Nothing is docked unless SetTargetWin ran first, yet the success flag below is still
            // set.
            targetWin?.SipLayoutManager.DockController.Dock(docSipBook, targetWin?.SIPDocGrp, DevExpress.Xpf.Layout.Core.DockType.Right);


            EquitySipPluginStores.bInitializeSuccess = true;
        }
        public void SetTargetWin(EquitySipMainWindow win)
        {
            targetWin = win;
        }


    } 

}
