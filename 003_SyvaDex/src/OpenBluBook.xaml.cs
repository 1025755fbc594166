/*
 * Drives a docked panel whose grid is bound to one shared view model kept in NorenStores. The
 * constructor creates that view model if needed, binds it, and hands it the panel. Double-clicking
 * a row dispatches on the selected basket's status. Tab with no modifiers reactivates the panel
 * and refocuses its grid.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using MilaBex;
using SyreVex;

namespace SyvaDex;

public sealed partial class OpenBluBook : global::SyreVex.UFT_DocumentPanel
{
	public OpenBluBookViewModel BookViewModel;

	public OpenBluBook()
	{
		InitializeComponent();
		// Created lazily and then reused, so every later panel shares one view model and its
		// state.
		if (NorenStores.openBluBookViewModel == null)
		{
			NorenStores.openBluBookViewModel = new OpenBluBookViewModel();
		}
		BookViewModel = NorenStores.openBluBookViewModel;
		base.DataContext = BookViewModel;
		BookViewModel.cmdModifyBlu_Executed(this);
	}

	private void OnRowDoubleClick(object sender, global::DevExpress.Xpf.Grid.RowDoubleClickEventArgs e)
	{
		if (BookViewModel.SelectedItem != null)
		{
			// The guard checks BookViewModel while this reads NorenStores.openBluBookViewModel; both point to the
			// same instance as long as qzx isn't replaced.
			if (NorenStores.openBluBookViewModel.SelectedItem.BasketStatus == n.cor(-184433883) || NorenStores.openBluBookViewModel.SelectedItem.BasketStatus == n.cor(-184433865))
			{
				// Both of the first two statuses take the same command argument; a third status
				// uses CancelBlu.
				NorenStores.openBluBookViewModel.cmdAcceptRejectBasket_Executed(OrderInfo.Blu);
			}
			else if (NorenStores.openBluBookViewModel.SelectedItem.BasketStatus == n.cor(-184434467))
			{
				NorenStores.openBluBookViewModel.cmdAcceptRejectBasket_Executed(OrderInfo.CancelBlu);
			}
			else
			{
				// Any status not matched above loads the basket's lines.
				NorenStores.openBluBookViewModel.cmdLoadLineForBakset_Executed(false);
			}
		}
	}

	private void OnPreviewKeyDown(object sender, KeyEventArgs e)
	{
		if (e.Key == Key.Tab && e.KeyboardDevice.Modifiers == ModifierKeys.None)
		{
			// When BluBookWindow is null, activation is skipped but focus is still requested.
			NorenStores.bluBookViewModel.BluBookWindow?.uFT_DockLayoutManager1.DockController.Activate(NorenStores.bluBookViewModel.OpenBluBookPanel, true);
			// The focus call is queued with a 200 argument rather than run immediately, so it
			// comes after the activation request.
			UFT_Helper.RunOnStaThreadWhenReady.Invoke(200, delegate
			{
				NorenStores.bluBookViewModel.OpenBluBookPanel.bookView.Focus();
			});
		}
	}
}
