/*
 * Shows SLBM positions for an entity chosen in the window's entity-type viewer. The viewer's
 * selection callback, or the generate command after reading the viewer's current selection, clears
 * the grid list and sends a request stamped with a fresh request number. Replies come back on the
 * broker callback and are moved onto the UI thread. Only replies whose number matches the latest
 * request are added to the list, so older requests are ignored. SetWindow must be called before
 * any of this runs.
 */
using System;
using System.Collections.ObjectModel;
using MilaBex;
using ProtoBuf;

namespace SyvaDex;

public sealed class SLBMPosWindowViewModel : BaseWinViewModel {
	public SLBMPosWindowViewModel() {
		SLBMPosList = new ObservableCollection<SLBMPosItem>();
		cmdBtnGenerate = new RelayCommand(OnGenerate);
	}

	#region INIT

	private SLBMPosWindow _window		= default!;

	/// <summary>
	/// Must run before any of the methods that read _window, since those dereference it without
	/// a check.
	/// </summary>
	internal void SetWindow(SLBMPosWindow window) {
		_window = window;
		// A selection in the viewer goes straight to RequestPositions with the viewer's entity
		// type and text.
		_window.ETypesViewer.SetSelectionCallback(new ETypesViewer.EntityDoubleClickedCallback(RequestPositions));
		// A change of entity only updates CurrentEntityType and does not send a request.
		_window.ETypesViewer.SetEntityChangedCallBack(new Action(OnEntityChanged));
		return;
	}

	#endregion

	#region Properties

	private MilaBex.NorenConstants.EntityType _currentEntityType;
	/// <summary> binding between selection type </summary>
	public MilaBex.NorenConstants.EntityType CurrentEntityType {
		get => _currentEntityType;
		set {
			if(_currentEntityType == value) return;
			_currentEntityType = value;
			OnPropertyChanged(nameof(CurrentEntityType));
		}
	}

	private RelayCommand _cmdBtnGenerate = default!;
	public RelayCommand cmdBtnGenerate {
		get => _cmdBtnGenerate;
		set {
			if(Equals(_cmdBtnGenerate, value)) return;
			_cmdBtnGenerate = value;
			OnPropertyChanged(nameof(cmdBtnGenerate));
		}
	}

	private bool _bDisRefreshAll = false;
	public bool bDisRefreshAll {
		get => _bDisRefreshAll;
		set {
			if(_bDisRefreshAll == value) return;
			_bDisRefreshAll = value;
			OnPropertyChanged(nameof(bDisRefreshAll));
		}
	}

	private long _requestNumber;
	public long RequestNumber {
		get => _requestNumber;
		set {
			if(_requestNumber == value) return;
			_requestNumber = value;
			OnPropertyChanged(nameof(RequestNumber));
		}
	}

	private SLBMPosItem _selectedGridItem = default!;
	public SLBMPosItem SelectedGridItem {
		get => _selectedGridItem;
		set {
			if(Equals(_selectedGridItem, value)) return;
			_selectedGridItem = value;
			OnPropertyChanged(nameof(SelectedGridItem));
		}
	}

	private ObservableCollection<SLBMPosItem> _slbmPosList = default!;
	public ObservableCollection<SLBMPosItem> SLBMPosList {
		get => _slbmPosList;
		set {
			if(Equals(_slbmPosList, value)) return;
			_slbmPosList = value;
			OnPropertyChanged(nameof(SLBMPosList));
		}
	}

	#endregion

	/// <summary> initial loading /// </summary>
	public void OnEntityChanged() {
		string sSelectedEntityText = string.Empty;

		// OFS is the starting value passed by ref and stays if SelectedEntity leaves it unchanged.
		MilaBex.NorenConstants.EntityType et = NorenConstants.EntityType.OFS;

		_window.ETypesViewer.SelectedEntity(ref et, ref sSelectedEntityText);

		CurrentEntityType = et;
	}

	public void RequestPositions(MilaBex.NorenConstants.EntityType eSelectedEntityType, string sSelectedEntityText) {

		// An empty selection returns before the clear, so the rows already in the list stay.
		if(string.IsNullOrEmpty(sSelectedEntityText)) return;

		SLBMPosList.Clear();

		CurrentEntityType = eSelectedEntityType;

		/// 시스템에서 발생한 요청 번호를 전역 요청 번호라 함
		long GlobalRequestNumber = ++RequestNumber;

		// Only OFS sends a request. Other types still clear the list and advance RequestNumber,
		// which makes any reply still on its way stale.
		if(eSelectedEntityType == NorenConstants.EntityType.OFS) {
			// The number goes out as decimal text: if RequestNumber was 4, it becomes 5 and "5" is
			// sent, so later replies tagged "4" are dropped.
			NorenStores.reqBroker.GetSLBMPositions(OnSLBMPositions, sSelectedEntityText, GlobalRequestNumber.ToString());
		}
	}

	public void OnSLBMPositions(IExtensible oMsgObj, bool bError, byte[] arrMsg_RequestNumber, byte[] arrErrMsg) {
		// Invoke runs the block on the UI thread and waits for it, since SLBMPosList is a bound
		// collection.
		System.Windows.Application.Current.Dispatcher.Invoke(delegate {
			if(arrMsg_RequestNumber == null) return;

			///전역 요청 번호가 업데이트 된 경우, 이전에 요청한 건은 무시함.
			if(System.Text.Encoding.ASCII.GetString(arrMsg_RequestNumber) != RequestNumber.ToString()) {
				return;
			}

			///정상 값
			if(bError == false) {
			 if(oMsgObj == null) return;

				// Each matching reply adds one row, so a single request can fill the list over
				// several callbacks.
				if(oMsgObj is OmsProtos.GetSlbmPositions oSLBMPositions) {
					var oSLBMPosItem = new SLBMPosItem(oSLBMPositions);
					SLBMPosList.Add(oSLBMPosItem);//->SLBMPosition current
				}
			}
			///에러 값
			else {
				string sErrMsg = System.Text.Encoding.ASCII.GetString(arrErrMsg);

				SyreVex.ApiUtils.RespErrCodeHandler(arrErrMsg, true, true, "대차대주 고객잔고");

				// The count logged is the number of rows received before the error.
				UFT_Helper.ShowLogMessage(@"//Desc \\  Record Count: " + SLBMPosList.Count.ToString(), "수신 완료", NorenConstants.LogMsgType.Debug);
			}
		});
	}

	/// <summary>
	/// Clears the list even when the selection turns out to be empty, unlike RequestPositions
	/// alone.
	/// </summary>
	public void RequestSelectedPositions() {
		SLBMPosList.Clear();

		string sSelectedEntityText = string.Empty;

		MilaBex.NorenConstants.EntityType et = NorenConstants.EntityType.OFS;

		_window.ETypesViewer.SelectedEntity(ref et, ref sSelectedEntityText);

		CurrentEntityType = et;

		RequestPositions(et, sSelectedEntityText);
	}

	private void OnGenerate() {
		RequestSelectedPositions();
	}


}///End Of Class
