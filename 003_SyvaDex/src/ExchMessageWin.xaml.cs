/*
 * Creates an ExchMsgViewModel, binds it as DataContext, gives it this window so it can close it
 * after sending its request, and publishes it in NorenStores.
 */
using MilaBex;
using SyreVex;
using OmsProtos;
using System.Windows;
using System.Windows.Controls;
using SyvaDex;

namespace SyvaDex;

public sealed partial class ExchMessageWin : WindowBase
{
    private ExchMsgViewModel _exchMsgViewModel;

    public static string RoleKey => n.cor(-184477921);

    public ExchMessageWin()
    {
        InitializeComponent();
        if (_exchMsgViewModel == null)
        {
            _exchMsgViewModel = new ExchMsgViewModel();
        }
        base.DataContext = _exchMsgViewModel;
        _exchMsgViewModel.SetWindow(this);
        // The view model's request reads it from NorenStores (ExchMsgViewModel.GetExchMessages).
        NorenStores.exchMsgViewModel = _exchMsgViewModel;
    }
}
