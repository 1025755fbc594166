/*
 * Binds an ExpirySquareOffVModel that is given this window, then requests configuration for
 * ConfigKey_ESQ and ValueKey_ESQ under the user's privilege description, passing
 * NorenStores.ConfigHandler.GetConfigParams.
 */
using System.Net.Http;
using SyreVex;
using DocumentFormat.OpenXml.Wordprocessing;

namespace SyvaDex
{
    sealed public partial class ExpirySquareOff : WindowBase
    {
        ExpirySquareOffVModel vmodel = null;

        public ExpirySquareOff()
        {           
            InitializeComponent();
            vmodel = new ExpirySquareOffVModel();
            this.DataContext = vmodel;
            vmodel.SetExpirySquareOff(this);

            MilaBex.ReqBroker.GetConfigData(NorenStores.ConfigHandler.GetConfigParams, ConfigKey_ESQ, ValueKey_ESQ,
            MilaBex.NorenConstants.GetDescription(NorenStores.userData.UserPrivilege));
            
        }
        public static string RoleKey
        {
            get
            {
                return "ExpirySquareOff";
            }
        }


        public override void OnShowWindow(params object[] obj)
        {
            base.OnShowWindow(obj);
            // Each show calls SetExpirySquareOff without the window argument; a null view model
            // skips it.
            vmodel?.SetExpirySquareOff();
        }
    }
}
