using DevExpress.Xpf.Core;
using SyreVex;
using System.Windows;

namespace EquitySipPlugin
{
    /// <summary>
    /// Process-wide statics shared by the plug-in's windows, view models and store; set from
    /// EquitySipMain.GetPlugger.
    /// </summary>
    public static class EquitySipPluginStores
    {
        public static IOrderApi OrderApi;
        public static INorenApi NorenApi;
        public static IReqApi ReqApi;

        public static IUFTActions uftactions;
        public static IUFTDb uftdb;


        /// <summary>
        /// The book window is made on first use (by EquitySipMain, on the host's UI thread), after
        /// _Sipstore below has set up SipStore.SipItemsList that the window's grid binds to.
        /// </summary>
        public static EquitySipBook EqtSipWindow => _eqtSipWindow ??= new EquitySipBook();
        private static EquitySipBook _eqtSipWindow;
        public static CreateEquitySipWin _winCreateSip;
        public static EquitySipMainViewModel PluginVM;
        public static EquitySipBookViewModel _viewEqtSipBook;
        public static CreateEquitySipViewModel _viewCreateSip;

        public static SipStore _Sipstore = new SipStore();
          
        public static bool bInitializeSuccess = false;

    }
}
