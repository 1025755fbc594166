/*
 * A dock window that lists SLBM trade report rows, backed by one NSLBReportWindowViewModel shared
 * through NorenStores. Before opening, it checks the user's access list. When it closes, it
 * empties the shared report list so that the next window starts without old rows.
 */
using DevExpress.Xpf.Core;
using DevExpress.XtraExport;
using DevExpress.XtraPrinting;
using MilaBex;
using SyreVex;
using System;
using System.CodeDom;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using SyvaDex.UFT_Stores;
using DocumentFormat.OpenXml.Drawing;

namespace SyvaDex;

/// <summary>
/// Interaction logic for NSLBReportWin.xaml
/// </summary>
public sealed partial class NSLBReportWin : UFT_DockWindow
{
    public NSLBReportWindowViewModel? ViewModel;
    public static string RoleKey => "AfterTradeSLBM61";


    public NSLBReportWin()
    {
        InitializeComponent();
        if (NorenStores.nslbReportWindowViewModel == null)
        {
            NorenStores.nslbReportWindowViewModel = new NSLBReportWindowViewModel();
        }
        // The view model is created once and kept in NorenStores.nslbReportWindowViewModel. Later windows reuse it, and
        // Attach points it at the newest window.
        base.DataContext = ViewModel = NorenStores.nslbReportWindowViewModel;
        ViewModel.Attach(this);

        entityViewer.OnlyCustSearch();
    }

    public override void OnInvokeDockWindow(object[]? p)
    {
        base.OnInvokeDockWindow(p);
        entityViewer.SetFilterFocus(string.Empty);
    }

    public override void OnDockWindowClose()
    {
        base.OnDockWindowClose();
        // ReportList lives on the shared view model. Without this call, a window opened later
        // would still show the rows from this one.
        ViewModel.ReportList.Clear();
    }

    public override bool BeforeInvokeDockWindow(object[]? p = null)
    {
        // Access is granted only when the role key appears in UserExchSegs. Otherwise a message
        // box is shown and false is returned without calling the base check.
        if (!NorenStores.userData.UserExchSegs.Contains("AfterTradeSLBM61"))
        {
            UFT_Helper.ShowMessageBox(null, "Don't have access for this window.Screen 'AfterTrdSlbn61'.", "NotEnoughPriv", NorenConstants.IconType.NoAccess);
            return false;
        }

        return base.BeforeInvokeDockWindow(p);
    }
}
