/*
 * A profile window that stores its view model in NorenStores and, on show with 2FA enabled, builds
 * the QR image once from the stored previous QR value.
 */
using System.Windows;
using System.Windows.Controls;
using FontAwesome.Sharp;
using SyreVex;
using MilaBex;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;
using QRCoder;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for UserProfileWin.xaml
    /// </summary>
    public sealed partial class UserProfileWin : SyreVex.WindowBase
    {
        UserProfileViewModel objvm;

        public UserProfileWin()
        {
            InitializeComponent();

            // The same instance goes to the shared store and to DataContext, so other code and the
            // bindings use one view model.
            NorenStores.userProfileViewModel = objvm = new UserProfileViewModel(this);
            DataContext = objvm;
        }

        public override void OnShowWindow(params dynamic[] h)
        {
            if(NorenStores.Noren_ApiMain.bIs2FAEnabled) // if 2FA is enabled
            {
                // A null image means it has not been built yet, so later shows skip rebuilding it.
                if (objvm.gaQRCodeImg == null)
                {
                    objvm.BuildQRCodeImage(NorenStores.userData.PrevQRValue);
                }
                // Only a non-null first argument requests a missing previous QR value through
                // OnGetPrevQR and selects ahoc; a null or empty argument array skips both.
                if (h!=null && h.Length>0 && h[0]!=null)
                {
                    if (string.IsNullOrEmpty(NorenStores.userData.PrevQRValue))
                    {
                        NorenStores.reqBroker.SendGetPrevQR(new SyreVex.OnResponse(NorenStores.userData.OnGetPrevQR));
                    }
                    ahoc.IsSelected = true;
                }
            }
            base.OnShowWindow(h);
        }
    }
}
