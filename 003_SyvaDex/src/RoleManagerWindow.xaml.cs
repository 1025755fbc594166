/*
 * Binds the role tree window to the shared roleManagerViewModel in NorenStores, and registers the
 * window with that view model in the constructor. Loading is deferred through the dispatcher and
 * then runs between a begin and end data update on the grid, after which all nodes expand.
 * Checking a host row passes its treeListFeaMenu value to CheckTable. Double-clicking a row flips
 * its check state, and text typed into the grid is filtered by a digit pattern.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using SyreVex;
using FontAwesome.Sharp;
using MilaBex;
using SyvaDex.UFT_Stores;
namespace SyvaDex;

public sealed partial class RoleManagerWindow : WindowBase
{
	/// <summary>
	/// Matches a whole string of 1 to 50 decimal digits, so "12" passes while "1a", "-3" and an
	/// empty string do not.
	/// </summary>
	private readonly Regex digitsRegex = new Regex("^\\d{1,50}$");

	public RoleManagerWindow()
	{
		InitializeComponent();
		DataContext = NorenStores.roleManagerViewModel;
		NorenStores.roleManagerViewModel.RegisterWindow(this);
	}

	private void RoleWindow_Loaded(object sender, RoutedEventArgs e)
	{
		// BeginInvoke queues LoadRoles on the dispatcher, so it runs after the Loaded handler has
		// returned rather than inside it.
		Dispatcher.BeginInvoke(new Action(LoadRoles), new object[0]);
	}

	private void RoleTableView_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
	{
		NorenStores.roleManagerViewModel.OnViewRoleDetailsNonAsyn();
	}

	private void RoleTreeListView_NodeCheckStateChanged(object sender, TreeListNodeEventArgs e)
	{
		try
		{
			if (e.Row != null && e.Source != null)
			{
				RoleManagerItem val = e.Row as RoleManagerItem;
				if (val != null && val.Type == "Host")
				{
					bool? @checked = val.Checked;
					// GetValueOrDefault turns a null check state into false, so only a definite
					// true goes on to CheckTable.
					if (@checked.GetValueOrDefault())
					{
						// A host with a null or empty screen name is skipped.
						if (string.IsNullOrEmpty(val.treeListFeaMenu))
						{
							return;
						}
						NorenStores.roleManagerViewModel.CheckTable(val.treeListFeaMenu);
					}
				}
			}
		}
		catch
		{
		}
	}

	private void RoleTreeListView_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
	{
		if (NorenStores.roleManagerViewModel.SelectedItem != null)
		{
			RoleManagerItem selectedItem = NorenStores.roleManagerViewModel.SelectedItem;
			bool? nullable;
			// Toggles the nullable state: true becomes false, false becomes true, and null stays
			// null, because negating a null bool? yields null.
			if (!NorenStores.roleManagerViewModel.SelectedItem.Checked.HasValue)
			{
				bool? val = null;
				nullable = val;
			}
			else
			{
				nullable = !NorenStores.roleManagerViewModel.SelectedItem.Checked;
			}
			selectedItem.Checked = nullable;
			// Only non-host rows push their new state, null included, to each child in Children.
			if (!(NorenStores.roleManagerViewModel.SelectedItem.Type == "Host"))
			{
				List<RoleManagerItem> wpB = NorenStores.roleManagerViewModel.SelectedItem.Children;
				if (wpB != null && wpB.Count != 0)
				{
					foreach (RoleManagerItem item in wpB)
					{
						item.Checked = NorenStores.roleManagerViewModel.SelectedItem.Checked;
					}
				}
			}
		}
	}

	private void RoleTreeGrid_PreviewTextInput(object sender, TextCompositionEventArgs e)
	{
		try
		{
			// Setting Handled drops the typed text, so input such as "." or "-" never reaches the
			// cell.
			if (!digitsRegex.IsMatch(e.Text))
			{
				e.Handled = true;
			}
		}
		catch (Exception ex)
		{
			UFT_Helper.LogException(ex);
		}
	}

	private void LoadRoles()
	{
		// The view model reload sits between BeginDataUpdate and EndDataUpdate so the grid applies
		// it as one update, and ExpandAllNodes runs afterwards so it sees the reloaded rows.
		RoleTreeGrid.BeginDataUpdate();
		NorenStores.roleManagerViewModel.OnWindowLoaded();
		RoleTreeGrid.EndDataUpdate();
		RoleTreeListView.ExpandAllNodes();
	}
}
