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
public sealed class SingleViewLimitWin : UFT_DockWindow, System.Windows.Markup.IComponentConnector
{
	private SingleViewLimitWinVModel viewModel;

	[GeneratedCode("PresentationBuildTasks", "10.0.8.0")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal DevExpress.Xpf.Core.LoadingDecorator loadingDecorator;

	[GeneratedCode("PresentationBuildTasks", "10.0.8.0")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal ChartControl chart;

	[GeneratedCode("PresentationBuildTasks", "10.0.8.0")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal PieSeries2D pieSeries;

	[GeneratedCode("PresentationBuildTasks", "10.0.8.0")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal PieTotalLabel pieTotalLabel;

	[GeneratedCode("PresentationBuildTasks", "10.0.8.0")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal UFT_PropGrid propGrid;

	private bool contentLoaded;

	public static string RoleKey => n.cor(-184532350);

	public SingleViewLimitWin()
	{
		InitializeComponent();
		base.DataContext = (viewModel = new SingleViewLimitWinVModel());
		viewModel.AttachView(this);
		propGrid.SetPropColumnChooser(true, viewModel.utilizeData);
	}

	public override bool BeforeInvokeDockWindow(params object[] args)
	{
		if (args == null || (args != null && args.Length == 0))
		{
			if (NorenStores.qws.UserPrivilege != NorenConstants.UserPrev.qub)
			{
				UFT_Helper.acma(null, n.cor(-184319985), n.cor(-184505639), IconType.Information);
				return false;
			}
			if (NorenStores.qwx.nkc()?.Count == 0)
			{
				UFT_Helper.acma(null, n.cor(-184319985), n.cor(-184505715), IconType.Information);
				return false;
			}
		}
		else if (!(args[0] is RedParamItem))
		{
			UFT_Helper.acma(null, n.cor(-184319985), n.cor(-184505639), IconType.Information);
			return false;
		}
		return base.BeforeInvokeDockWindow(args);
	}

	public override void OnInvokeDockWindow(params object[] args)
	{
		base.OnInvokeDockWindow(args);
		viewModel.Reset();
		if (args != null && args.Length != 0)
		{
			if (!(args[0] is RedParamItem redParamItem))
			{
				return;
			}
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

	[GeneratedCode("PresentationBuildTasks", "10.0.8.0")]
	[DebuggerNonUserCode]
	public void InitializeComponent()
	{
		if (!contentLoaded)
		{
			contentLoaded = true;
			System.Uri resourceLocator = new System.Uri(n.cor(-184505689), UriKind.Relative);
			System.Windows.Application.LoadComponent(this, resourceLocator);
		}
	}

	[GeneratedCode("PresentationBuildTasks", "10.0.8.0")]
	[DebuggerNonUserCode]
	[EditorBrowsable(EditorBrowsableState.Never)]
	void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
	{
		switch (connectionId)
		{
		case 1:
			loadingDecorator = (DevExpress.Xpf.Core.LoadingDecorator)target;
			break;
		case 2:
			chart = (ChartControl)target;
			break;
		case 3:
			pieSeries = (PieSeries2D)target;
			break;
		case 4:
			pieTotalLabel = (PieTotalLabel)target;
			break;
		case 5:
			propGrid = (UFT_PropGrid)target;
			break;
		default:
			contentLoaded = true;
			break;
		}
	}

	private void RequestDefaultEntity()
	{
		viewModel.RequestLimits(string.Empty);
	}
}
