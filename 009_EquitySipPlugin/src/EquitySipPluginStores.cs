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


        public static EquitySipBook EqtSipWindow = new EquitySipBook();
        public static CreateEquitySipWin _winCreateSip;
        public static EquitySipMainViewModel PluginVM;
        public static EquitySipBookViewModel _viewEqtSipBook;
        public static CreateEquitySipViewModel _viewCreateSip;

        public static SipStore _Sipstore = new SipStore();
          
        public static bool bInitializeSuccess = false;

    }
}
