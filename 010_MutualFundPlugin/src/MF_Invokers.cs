/*
 * Builds a dockable watch panel for a named group, sets its caption, name, layout identity and
 * docking behaviour, then hands it to the host's document group. If any step throws, the error is
 * logged and the method returns null instead of a panel.
 */
using System;
using DevExpress.Xpf.Core;
using System.Text.RegularExpressions;
using DevExpress.Xpf.Grid;
using SyreVex;
using DevExpress.Xpf.Docking;

namespace MutualFundPlugin
{
    public static class MF_Invokers
    {

        public static UFT_DockWindow OpenWatchGrp(string strGrpName,bool bPreDefWatch = false)
        {
            MutualFundSearchWin _TempWatchWin = null;
            var strOpenName = (bPreDefWatch ? "" : "Watch_") + strGrpName;
            string prefix = bPreDefWatch ? "PW_" : "W_";
            try
            {
                // Panel names must be identifier-like, so non-word characters are stripped. For
                // example, a user group "My List" gives the caption "Watch_My List" and the name
                // "Watch_MyList".
                var aszCleanCaption = Regex.Replace(strOpenName, @"\W", "");

                _TempWatchWin = bPreDefWatch ? new MutualFundSearchWin(strGrpName) : new MutualFundSearchWin();

                _TempWatchWin.Caption = strOpenName;
                _TempWatchWin.Name = aszCleanCaption;
                _TempWatchWin.AllowDockToCurrentItem = true;
                _TempWatchWin.AllowDockToDocumentGroup = true;
                _TempWatchWin.CaptionLocation = DevExpress.Xpf.Docking.CaptionLocation.Top;
                _TempWatchWin.ClosingBehavior = ClosingBehavior.HideToClosedPanelsCollection;
                // The PW_/W_ prefix keeps the saved layouts of a predefined watch and a user watch
                // with the same group name apart.
                DevExpress.Xpf.Core.Serialization.DXSerializer.SetSerializationID(_TempWatchWin, "DP_" + prefix + strGrpName);
                DevExpress.Xpf.Core.Serialization.DXSerializer.SetSerializationID(_TempWatchWin.uiWatchBookOpen, "GRID_" + prefix + strGrpName);
				_TempWatchWin.CreateNewGroup(strGrpName);
                _TempWatchWin.uiWatchBookOpen?.LoadColorSettings();
                _TempWatchWin.OnInvokeDockWindow(null);
                MutualFundStores.uftactions.AddToDocumentGroup(_TempWatchWin, strOpenName);
                return _TempWatchWin;
            }
            catch (Exception)
            {
                MutualFundStores.uftactions.AddLog("Failed to open " + strOpenName, string.Empty, ApiConstants.LogMsgType.ERROR);
            }

            return null;
        }
    }
}
