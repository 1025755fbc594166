/*
 * Sets up a dock panel that shows the shared NorenStores spot-rates view, with its caption, size,
 * floating and default top docking. It is registered for layout serialization under a fixed ID.
 */
using DevExpress.Xpf.Core.Serialization;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Layout.Core;
using SyreVex;
using System.Windows;

namespace SyvaDex;

public sealed class SpotRateDocWin : UFT_DockWindow
{
    public SpotRateDocWin()
    {
        WinCaption = "SpotRates";
        Content = NorenStores.NorenWindows.spotRates;
        InstanceName = "SpotRateWin";
        Caption = "SpotRates";
        Name = "SpotRates";
        ShowCaption = true;
        CaptionLocation = CaptionLocation.Left;
        // Closing hides the panel into the closed-panels collection instead of destroying it.
        ClosingBehavior = ClosingBehavior.HideToClosedPanelsCollection;
        ItemHeight = new GridLength(100d);
        FloatSize = new Size(520d, 110d);
        DefaultDockType = DockType.Top;
        AllowFloat = true;
        DXSerializer.SetSerializationID(this, "SpotRateDocWin");
    }

    public static string RoleKey { get; } = nameof(SpotRateDocWin);
}
