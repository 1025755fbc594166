using MilaBex;
using SyreVex;

namespace SyvaDex
{
    #region Types

    public sealed class DockLogWindow : UFT_DockWindow
    {
        #region Public Constructors

        /// <summary>
        /// Several properties are assigned twice with identical values; the later assignment wins.
        /// </summary>
        public DockLogWindow()
        {
            WinCaption = n.cor(-184480153);
            InstanceName = n.cor(-184480144);
            DefaultDockType = DevExpress.Xpf.Layout.Core.DockType.Bottom;
            TabCaptionWidth = 30;
            ItemHeight = new System.Windows.GridLength(140);
            Caption = n.cor(-184480153);
            // The panel's Name must be an identifier (WPF refuses a hidden text such as "#..."): it takes its type's name.
            Name = nameof(DockLogWindow);
            TabCaptionWidth = 30;
            ItemHeight = new System.Windows.GridLength(140);
            AllowDockToCurrentItem = true;
            AllowDockToDocumentGroup = true;
            CaptionLocation = DevExpress.Xpf.Docking.CaptionLocation.Top;
            ClosingBehavior = DevExpress.Xpf.Docking.ClosingBehavior.HideToClosedPanelsCollection;
            AutoHidden = true;
            AutoHideExpandState = DevExpress.Xpf.Docking.Base.AutoHideExpandState.Hidden;

            // One logger instance is created lazily and shared by every DockLogWindow.
            if (NorenWindowObjects.logger == null)
                NorenWindowObjects.logger = new UFT_Logger();

            // Logger content and font settings are applied only outside that app status; the
            // logger is still created either way.
            if (NorenStores.AppStatus != NorenConstants.AppStatus.aztl)
            {
                Content = NorenWindowObjects.logger;
                // double.Parse throws on a stored value it cannot read, aborting construction. The
                // defaults are the log font's, as the float log window reads the same setting.
                NorenWindowObjects.logger.FontSize = double.Parse(NorenStores.settingsStore.GetValue(UFTConstants.LOG_FONT_SIZE, UI_Languages.DEFAULT_LOG_FONT_SIZE));
                NorenWindowObjects.logger.FontFamily = new System.Windows.Media.FontFamily(NorenStores.settingsStore.GetValue(UFTConstants.LOG_FONT_FAMILY, UI_Languages.DEFAULT_LOG_FONT_FAMILY));
            }
            // Gives the panel a fixed serialization ID so saved layouts can find this panel again.
            DevExpress.Xpf.Core.Serialization.DXSerializer.SetSerializationID(this, n.cor(-184480215));
        }
        #endregion

        #region Public Properties

        public static string RoleKey { get { return n.cor(-184480200); } }
        #endregion
    }

    #endregion
}
