/*
 * Dock window that hosts a ScannersViewModel and uses it as its data context. The first docking
 * parameter must match RoleKey before the window is invoked. On invoke, the window loads the
 * scanner group list, resets the view model for the role, and starts the scanner timer once the
 * app is Ready. Combo box changes refetch data only while the window is active, and closing stops
 * the timer.
 */
using System.Windows.Controls;
using MilaBex;

namespace SyvaDex;

/// <summary>
/// ScannersHLWin.xaml에 대한 상호 작용 논리
/// </summary>
public sealed partial class ScannersHLWin : SyreVex.UFT_DockWindow {
	public ScannersHLWin() {
		InitializeComponent();

		_viewModel = new ScannersViewModel();
		this.DataContext = _viewModel;//데이터 바인딩 대상

		// Gives the view model this window, so it is set before any event handler calls into it.
		_viewModel.AssigningWinObj(this);
	}

	#region INIT

	private ScannersViewModel _viewModel		= default!;

	#endregion

	#region EventHandler

	private void cboListType_SelectionChanged(object oSenderArgs, SelectionChangedEventArgs e) {
		string sSelectedEntity = string.Empty;
		if(cboListType.SelectedItem == null) return;
		sSelectedEntity = cboListType.SelectedItem.ToString();
		_viewModel.SetScannerGroup(sSelectedEntity);
	}


	#endregion

	#region  CodeBehind - UI Documents

	public static string RoleKey {
		get {
			return "ScannersHLWin";
		}
	}

	public override bool BeforeInvokeDockWindow(object[] actualDockingParams) {
		// With no parameters there is no role to check, so the base decides.
		if(actualDockingParams == null || (actualDockingParams != null && actualDockingParams.Length == 0)) {
			return base.BeforeInvokeDockWindow(actualDockingParams);
		}

		// A first parameter whose text differs from RoleKey refuses the invoke.
		if(actualDockingParams[0].ToString() != RoleKey) return false;

		return base.BeforeInvokeDockWindow(actualDockingParams);
	}
	public override void OnInvokeDockWindow(object[] actualDockingParams) {
		base.OnInvokeDockWindow(actualDockingParams);

		// The group list is loaded even when no parameters were passed.
		NorenStores.userData.GetScannerGroupList();

		if(actualDockingParams == null || (actualDockingParams != null && actualDockingParams.Length == 0)) {
			return;
		}

		// The first parameter must be an actual string, since a direct cast is used here rather
		// than ToString.
		string sRoleSeq = (string) actualDockingParams[0];

		_viewModel.Clear();
		_viewModel.SetProperties(sRoleSeq);
		_viewModel.AssignHeader();


		ModeInfo = sRoleSeq;

		if(NorenStores.AppStatus == NorenConstants.AppStatus.Ready) {
			_viewModel.StartScannerTimer();
		}
	}

	private void cbo_Use_Data_Size_SelectionChanged(object oSenderArgs, SelectionChangedEventArgs e) {
		if(cbo_Use_Data_Size.SelectedItem == null) return;

		// Inactive windows skip the fetch and keep their old data.
		if(this.IsActive) {
			_viewModel.GetData(false);
		}

	}

	private void cboInquireSize_SelectionChanged(object oSenderArgs, SelectionChangedEventArgs e) {
		if(cboInquireSize.SelectedItem == null) return;

		// The header is rebuilt before the fetch.
		_viewModel.AssignHeader();

		if(this.IsActive) {
			_viewModel.GetData(false);
		}
	}

	public override void OnDockWindowClose() {
		// The timer is stopped only if it is running.
		if(_viewModel.timer_Scanners.IsEnabled) _viewModel.timer_Scanners.Stop();

		base.OnDockWindowClose();
	}

	public override void OnLayoutRestored() {
		base.OnLayoutRestored();
		if(this.IsActive) {
			_viewModel.StartScannerTimer();
		}
	}

	protected override void OnIsActiveChangedCore() {
		base.OnIsActiveChangedCore();
		// Runs on every change of IsActive, whether the window gains or loses it.
		_viewModel.StartScannerTimer();
	}

	#endregion
}///End Of Class
