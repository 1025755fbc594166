/*
 * Hosts a docked window that shows the margin limits of one entity, using SingleViewLimitWinVModel
 * as both its data context and its worker. Before opening, BeforeInvokeDockWindow checks the
 * arguments. With no arguments the user must be a client with at least one account, and otherwise
 * the first argument must be a RedParamItem. Each open resets the view model and then queues a
 * limits request through the dispatcher, either for the item's entity or for the default entity.
 * Closing the window resets it again.
 */
using DevExpress.Xpf.Charts;
using MilaBex;
using SyreVex;
using OmsProtos;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using static MilaBex.NorenConstants;

namespace SyvaDex;

/// <summary>
/// Interaction logic for SingleViewLimitWin.xaml
/// </summary>
public sealed partial class SingleViewLimitWin : UFT_DockWindow, System.Windows.Markup.IComponentConnector
{
	private SingleViewLimitWinVModel viewModel;

	public static string RoleKey => n.cor(-184532350);

	public SingleViewLimitWin()
	{
		InitializeComponent();
		// The view model is created here, so its utilizeData exists before the column chooser
		// below binds to it.
		base.DataContext = (viewModel = new SingleViewLimitWinVModel());
		viewModel.AttachView(this);
		propGrid.SetPropColumnChooser(true, viewModel.utilizeData);
	}

	public override bool BeforeInvokeDockWindow(params object[] args)
	{
		// These client and account checks are the same ones RequestLimits applies to an empty id,
		// so the default request cannot be refused after the window has opened.
		if (args == null || (args != null && args.Length == 0))
		{
			if (NorenStores.userData.UserPrivilege != NorenConstants.UserPrev.CLIENT)
			{
				UFT_Helper.ShowMessageBox(null, n.cor(-184319985), n.cor(-184505639), IconType.Information);
				return false;
			}
			if (NorenStores.entityStore.GetAccounts()?.Count == 0)
			{
				UFT_Helper.ShowMessageBox(null, n.cor(-184319985), n.cor(-184505715), IconType.Information);
				return false;
			}
		}
		else if (!(args[0] is RedParamItem))
		{
			UFT_Helper.ShowMessageBox(null, n.cor(-184319985), n.cor(-184505639), IconType.Information);
			return false;
		}
		return base.BeforeInvokeDockWindow(args);
	}

	public override void OnInvokeDockWindow(params object[] args)
	{
		base.OnInvokeDockWindow(args);
		// Resetting first drops the levels of the previously shown entity, so they cannot mix with
		// the new entity's responses.
		viewModel.Reset();
		if (args != null && args.Length != 0)
		{
			if (!(args[0] is RedParamItem redParamItem))
			{
				return;
			}
			// BeginInvoke queues the request, so it runs after this open handler has returned.
			base.Dispatcher.BeginInvoke((Action)delegate
			{
				viewModel.RequestLimits(redParamItem.redParam.Limits.EntityId);
			});
		}
		else
		{
			base.Dispatcher.BeginInvoke((Action)RequestDefaultEntity);
		}
	}

	public override void OnDockWindowClose()
	{
		base.OnDockWindowClose();
		viewModel.Reset();
	}

	private void RequestDefaultEntity()
	{
		// An empty id makes RequestLimits build the id from the first client account.
		viewModel.RequestLimits(string.Empty);
	}
}
