/*
 * Code-behind for a dock window that hosts a market watch grid. The constructor creates a
 * MarketWatchStore named "Market_Watch_1", and InitUI then looks that same name up in
 * MarketWatchStore.dictionary to get the view model. An AddScripControl added to the layout raises
 * ucMload, which pushes the current search selection into the view model inside a grid data
 * update. The view model's stream is activated on invoke and on main-window load, and deactivated
 * on close.
 */
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using SyreVex;
using System;
using System.Collections.Generic;
using System.Windows;
using SyvaDex.UFT_Stores;

	namespace SyvaDex
	{
		/// <summary>
		/// Interaction logic for UFT_MarketWatch.xaml
		/// </summary>
		public sealed partial class AUMarketWatch : UFT_DockWindow
		{
			private AUMarketWatchViewModel vm;
			public AddScripControl asc;
			public AUMarketWatch()
			{
				this.InitializeComponent();
				// The instance is not kept here; InitUI relies on this same name.
				new MarketWatchStore("Market_Watch_1", false);
				InitUI("Market_Watch_1");
				asc = new AddScripControl(false);
				GdMain.Children.Add(asc);
				asc.ucMload += () => LoadSymbolsToGrid();
				// Flags are set before ApplyControlSettings so they are in place when it runs.
				asc.BindParentWindow(this.DG);
				asc.InitControl();
				asc.columnSortOrder = false;
				asc.bSaveSettings = true;
				asc.bAddScripListAsFocused = true;
				asc.showHait = false;
				asc.ApplyControlSettings();
			}
			public static string RoleKey { get { return "AUMarketWatch"; } }

		#region Public Methods

		public void LoadSymbolsToGrid()
		{
			List<object> data = asc.GetSelectedScripsFromSearch();

			// A null or empty selection leaves the grid untouched.
			if (data == null || data.Count <= 0) return;
			// Begin/EndDataUpdate bracket the insert so the grid refreshes once for the whole
			// batch instead of per item.
			UFT_Helper.RunOnStaThreadWhenReady.Invoke(100, () =>
			{
				DG.BeginDataUpdate();
				asc.ExitReadOnlyState();
				vm.SetMarketWatchItemsFromFindToAdd(data, true);
				DG.EndDataUpdate();
			});
		}

		public void InitUI(string watchName)
		{
			// The indexer throws if the name is absent; the null check only covers a null value
			// stored under the key.
			vm = MarketWatchStore.dictionary[watchName];
			if (vm == null) return;
			// Also published as the shared NorenStores view model, so the most recent InitUI call
			// wins.
			NorenStores.auMarketWatchViewModel = vm;
			DataContext = vm;
			vm.SetTargetWindow(this);
		}
		private void DG_RowDoubleClick(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e)
		{
			if (vm.SelectedItem != null)
				NorenStores.uft_GCommands.OpenWindow("QTCOMM", new object[] { vm.SelectedItem });
		}
		#endregion

		private void popupSetButton_Click(object sender, RoutedEventArgs e)
		{
			MarketWatchStore.SaveAllItemsToJason();
		}
		/// <summary>
		/// Starts true, so the first event through Asc_ucMload calls SetFirstExchange once and
		/// later ones skip it.
		/// </summary>
		private bool bFirstLoadDone = true;
		private void Asc_ucMload(object? sender, RoutedEventArgs e)
		{
			if (bFirstLoadDone == true)
			{
				bFirstLoadDone = false;
				asc.SetFirstExchange();
			}
		}
		public override void OnLayoutRestored()
		{
			base.OnLayoutRestored();
			// After a layout restore, a window left auto-hidden or closed also gets its first
			// exchange set.
			if (this.DockItemState == DockItemState.AutoHidden ||
				this.DockItemState == DockItemState.Closed)
			{
				asc.SetFirstExchange();
			}
		}

		private void DG_CurrentItemChanged(object sender, CurrentItemChangedEventArgs e)
		{
			TableTextSearchEngine txtEng = tv.GetTextSearchEngine();

			if (txtEng == null) return;

			// When the text search's matched row is the focused row, selection is narrowed to the
			// current item alone.
			if (txtEng.MatchedItemIndex != null &&
				txtEng.MatchedItemIndex.RowIndex == tv.FocusedRowHandle)
			{
				DG.SelectedItems.Clear();
				DG.SelectedItems.Add(DG.CurrentItem);
			}
		}

		public override void OnInvokeDockWindow(Object[]? argss)
		{
			base.OnInvokeDockWindow(argss);
			vm.ActivateMarketWatchStream();
		}
		public override void OnDockWindowClose()
		{
			base.OnDockWindowClose();
			vm.DeActivateMarketWatchStream();
		}

		public override void OnMainWinLoadedComplete()
		{
			base.OnMainWinLoadedComplete();
			vm.ActivateMarketWatchStream();
		}
	}
}
