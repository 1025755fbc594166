/*
 * Hosts the ban delta report dock window. The constructor builds the view model, binds it as data
 * context and hands the window back, so the model can reach the grids and the entity selector.
 * Opening the window clears the entity filter and the delta-increase filter and registers the
 * splitter layout once. Closing it empties both report lists.
 */
using System.Buffers;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using MilaBex;
using SyreVex;
using ProtoBuf;

namespace SyvaDex
{
	public sealed partial class BanDeltaReport : UFT_DockWindow
	{
		public BanDeltaReportWindowViewModel viewModel;
		public static string RoleKey => "nn_bandeltareport";
		private bool _areLayoutsInitialized;

		public BanDeltaReport()
		{
			viewModel = new BanDeltaReportWindowViewModel();
			InitializeComponent();
			DataContext = viewModel;
			// Must run after InitializeComponent, because the view model immediately registers
			// callbacks on eTypesViewer and later reads the grids through this reference.
			viewModel.setBanDeltaReportComp(this);
			sb.SetHostComponent(this);
			eTypesViewer.setDefaultEntityType();
		}

		public override void OnInvokeDockWindow(object[] objects)
		{
			base.OnInvokeDockWindow(objects);
			eTypesViewer.SetFilterFocus(string.Empty);
			viewModel.IsDeltaInc = false;
			if(!_areLayoutsInitialized)
			{
				_areLayoutsInitialized = true;
				NorenStores.settingsStore.SetValue(UFTConstants.BanDeltaReportLayouts, new List<RowDefinition> { RowDefinition1, RowDefinition5 }, true);
			}
		}

		public override void OnDockWindowClose()
		{
			base.OnDockWindowClose();
			viewModel.DeltaReportList.Clear();
			viewModel.BanDeltaSummaryList.Clear();
		}

		private void Splitter_OnDragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
		{
			NorenStores.settingsStore.SetValue(UFTConstants.BanDeltaReportLayouts, new List<RowDefinition> { RowDefinition1, RowDefinition5 }, false);
		}

		private void CtxMenuDeltaRpt_Opened(object sender, System.Windows.Controls.ContextMenuEventArgs e)
		{
			// The command's CanExecute is checked again each time the menu opens, so the menu
			// item's enabled state matches that moment.
			if(viewModel.cmdClickSquareOff.CanExecute())
			{
				viewModel.SquareOffMenuEnabled = true;
				return;
			}

			viewModel.SquareOffMenuEnabled = false;
		}
	}
}
