/*
 * Keeps the notification settings tab's state: a list of alert-type rows and several boolean
 * options. The constructor fills the rows from UFT_SettingStore.Notifications or from defaults.
 * LoadSettings and SaveSettings move the options to and from NorenStores.settingsStore, using
 * matching keys and defaults. Only SaveSettings also stores the rows, updates other live objects
 * and switches the exchange-message feed.
 */
using System.Collections.ObjectModel;
using System.Windows;

namespace SyvaDex;

public sealed class TabNotifyVModel : BaseWinViewModel
{
	/// <summary>
	/// Row name for exchange messages. The constructor skips stored rows whose AlertType equals it,
	/// and AddDefaultAlerts uses it for the first default row.
	/// </summary>
	public static string ExchangeMessages = "Exchange Messages";

	private ObservableCollection<NotifyTabClass> _notifyLists = [];
	private NotifyTabClass _selectedOrdTrdNotify;
	private TabNotify _owner;
	public Window _targetWin => NorenStores.NorenWindows.uiSettings;

	public ObservableCollection<NotifyTabClass> NotifyLists
	{
		get => _notifyLists;
		set
		{
			if (Equals(_notifyLists, value))
				return;
			_notifyLists = value;
			OnPropertyChanged();
		}
	}

	public NotifyTabClass SelectedOrdTrdNotify
	{
		get => _selectedOrdTrdNotify;
		set
		{
			if (Equals(_selectedOrdTrdNotify, value))
				return;
			_selectedOrdTrdNotify = value;
			OnPropertyChanged();
		}
	}

	// show all alerts for current orders
	private bool _allOrdAlert;

	public bool chkAllOrdAlert
	{
		get => _allOrdAlert;
		set
		{
			// An equal assignment returns early, so LoadSettings re-reading an unchanged value
			// raises no PropertyChanged; the other option setters work the same way.
			if (_allOrdAlert == value)
				return;
			_allOrdAlert = value;
			OnPropertyChanged();
		}
	}

	//showpopup
	private bool _showPopup = true;

	public bool chkShowPopup
	{
		get => _showPopup;
		set
		{
			if (_showPopup == value)
				return;
			_showPopup = value;
			OnPropertyChanged();
		}
	}

	//enable sound alert
	private bool _alertsSound = false;

	public bool chkAlertsSound
	{
		get => _alertsSound;
		set
		{
			if (_alertsSound == value)
				return;
			_alertsSound = value;
			OnPropertyChanged();
		}
	}

	//show exchange messages
	private bool _showExchMsg = true;

	public bool chkShowExchMsg
	{
		get => _showExchMsg;
		set
		{
			if (_showExchMsg == value)
				return;
			_showExchMsg = value;
			OnPropertyChanged();
		}
	}

	//enable scrip sound
	private bool _scripAlertSound;

	public bool chkScripAlertSound
	{
		get => _scripAlertSound;
		set
		{
			if (_scripAlertSound == value)
				return;
			_scripAlertSound = value;
			OnPropertyChanged();
		}
	}

	//trade research place order button
	private bool _tradeResearchPlaceOrder;

	public bool chkTradeResearchPlaceOrder
	{
		get => _tradeResearchPlaceOrder;
		set
		{
			if (_tradeResearchPlaceOrder == value)
				return;
			_tradeResearchPlaceOrder = value;
			OnPropertyChanged();
		}
	}

	/// <summary>
	/// Stored entries other than exchange messages are copied in order. Unless exactly seven
	/// remain, AddDefaultAlerts appends its seven rows after whatever was copied. When the store is
	/// null or empty, the list holds only the defaults.
	/// </summary>
	public TabNotifyVModel(TabNotify owner)
	{
		_owner = owner;
		if (UFT_SettingStore.Notifications?.Count > 0)
		{
			foreach (var item in UFT_SettingStore.Notifications)
			{
				if (item.Value.AlertType != ExchangeMessages)
					NotifyLists.Add(item.Value);
			}
			if (NotifyLists.Count == 0 || NotifyLists.Count != 7)
			{
				AddDefaultAlerts();
				return;
			}
		}
		else
		{
			AddDefaultAlerts();
			return;
		}
	}

	public void AddDefaultAlerts()
	{
		// This only replaces a null store; the rows below go to NotifyLists, not into the store.
		if (UFT_SettingStore.Notifications == null)
			UFT_SettingStore.Notifications = [];

		// Seven rows in fixed order, each built with false, false, an empty string and false:
		// exchange messages, five status descriptions, then scrip price alerts.
		NotifyLists.Add(new NotifyTabClass(ExchangeMessages, false, false, string.Empty, false));

		NotifyLists.Add(new NotifyTabClass(MilaBex.NorenConstants.GetDescription(MilaBex.NorenConstants.OrderStatus.New), false, false, string.Empty, false));
		NotifyLists.Add(new NotifyTabClass(MilaBex.NorenConstants.GetDescription(MilaBex.NorenConstants.OrderStatus.Open), false, false, string.Empty, false));
		NotifyLists.Add(new NotifyTabClass(MilaBex.NorenConstants.GetDescription(MilaBex.NorenConstants.OrderStatus.Rejection), false, false, string.Empty, false));
		NotifyLists.Add(new NotifyTabClass(MilaBex.NorenConstants.GetDescription(MilaBex.NorenConstants.TradeStatus.Traded), false, false, string.Empty, false));
		NotifyLists.Add(new NotifyTabClass(MilaBex.NorenConstants.GetDescription(MilaBex.NorenConstants.OrderStatus.Complete), false, false, string.Empty, false));
		NotifyLists.Add(new NotifyTabClass("Scrip Price Alerts", false, false, string.Empty, false));
	}

	/// <summary>
	/// The rows are saved under one key and each option under its own key, with defaults matching
	/// LoadSettings. chkShowPopup and chkAllOrdAlert are also copied into the main window view
	/// model and UFT_Helper.
	/// </summary>
	public void SaveSettings()
	{
		NorenStores.settingsStore.SaveNotifications(UFTConstants.aazn, NotifyLists);
		NorenStores.settingsStore.SetValue(UFTConstants.aazq, chkShowPopup, true);
		NorenStores.mainWindowViewModel.bEnableNotification = chkShowPopup;
		NorenStores.settingsStore.SetValue(UFTConstants.aazs, chkAlertsSound, false);
		NorenStores.settingsStore.SetValue(UFTConstants.aazt, chkAllOrdAlert, false);
		UFT_Helper.ShowAllOrderAlerts = chkAllOrdAlert;
		NorenStores.settingsStore.SetValue(UFTConstants.aazz, chkShowExchMsg, true);
		NorenStores.settingsStore.SetValue(UFTConstants.aazu, chkScripAlertSound, false);
		NorenStores.settingsStore.SetValue(UFTConstants.abaw, chkTradeResearchPlaceOrder, false);

		// The feed subscription is added or removed to follow chkShowExchMsg, after that value is
		// stored.
		if (chkShowExchMsg)
			MilaBex.FeedBroker.AddExchMessageSubscription();
		else
			MilaBex.FeedBroker.RemoveExchMessageSubscription();
	}

	/// <summary>
	/// Reads only the boolean options, with the same keys and defaults as SaveSettings; the rows
	/// come from the constructor.
	/// </summary>
	internal void LoadSettings()
	{
		chkShowPopup = NorenStores.settingsStore.GetValue(UFTConstants.aazq, true);
		chkAlertsSound = NorenStores.settingsStore.GetValue(UFTConstants.aazs, false);
		chkAllOrdAlert = NorenStores.settingsStore.GetValue(UFTConstants.aazt, false);
		chkShowExchMsg = NorenStores.settingsStore.GetValue(UFTConstants.aazz, true);
		chkScripAlertSound = NorenStores.settingsStore.GetValue(UFTConstants.aazu, false);
		chkTradeResearchPlaceOrder = NorenStores.settingsStore.GetValue(UFTConstants.abaw, false);
	}
}
