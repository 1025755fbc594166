/*
 * Backs a mutual fund search window that keeps a watch list of schemes picked from the window's
 * scrip search box. Adding a scrip first checks an Exchange|Token key against MfWatchMap and then
 * asks the server for scrip details. OnScripInfoResponse turns the reply into an MFWatchItem
 * through the shared scrip store and appends it to MFWatchList and MfWatchMap together. The two
 * purchase commands pass SelectedItem to shared order-entry or SIP windows held in
 * MutualFundStores. SetTargetWin must be called before the methods that read targetwin:
 * OnScripSelection returns early without it, but the other methods use it directly.
 */
using SyreVex;
using OmsProtos;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;

namespace MutualFundPlugin
{
  public class MFSearchWinViewModel : BaseViewModel
  {
    /// <summary>
    /// Starts as true until a caller sets it.
    /// </summary>
    private bool _IsUserDefinedWatch = true;
    /// <summary>
    /// This is the window whose ScripSearchBox and uiWatchBookOpen grid this view model reads. It
    /// is set only through SetTargetWin.
    /// </summary>
    public MutualFundSearchWin targetwin;
    private string _GroupName;
    private RelayCommand _cmdAddtoWatch;
    private RelayCommand _cmdPurchaseMF;
    private RelayCommand _cmdPurchaseSip;
    private ScripData _CurrentScripInfo;
    private ObservableCollection<MFWatchItem> _MFWatchList;
    /// <summary>
    /// Keyed by Exchange plus "|" plus Token, so Exchange "X" and Token "42" give "X|42". Each add
    /// checks this map for duplicates, and deletes remove from it and from MFWatchList together.
    /// </summary>
    private Dictionary<string, ScripData> _MfWatchMap;
    private Dictionary<string, MFWatchItem> _MFScripStoreMap;
    private MFWatchItem _SelectedItem;
    private ObservableCollection<MFWatchItem> _SelectedItems;

    public MFSearchWinViewModel(string grpName)
    {
      // Each command only forwards to its method. Here AddToWatchList is the overload with no
      // arguments, which reads the search box.
      this.cmdAddtoWatch = new RelayCommand(() => this.AddToWatchList());
      this.MFWatchList = new ObservableCollection<MFWatchItem>();
      this.MfWatchMap = new Dictionary<string, ScripData>();
      this.cmdPurchaseMF = new RelayCommand(() => this.InvokePurchaseMFOE());
      this.cmdPurchaseSip = new RelayCommand(() => this.InvokeSIPOE());
      this.MFScripStoreMap = new Dictionary<string, MFWatchItem>();
      this.SelectedItems = new ObservableCollection<MFWatchItem>();
      this.GroupName = grpName;
    }

    /// <summary>
    /// Like the other properties below, the setter returns early on an equal value, so
    /// PropertyChanged fires only on a real change.
    /// </summary>
    public bool IsUserDefinedWatch
    {
      get
      {
        return this._IsUserDefinedWatch;
      }
      set
      {
        if (this._IsUserDefinedWatch == value)
          return;
        this._IsUserDefinedWatch = value;
        this.OnPropertyChanged("IsUserDefinedWatch");
      }
    }

    public string GroupName
    {
      get
      {
        return this._GroupName;
      }
      set
      {
        // The comparison is ordinal, so names that differ only in letter case count as a change.
        if (string.Equals(this._GroupName, value, StringComparison.Ordinal))
          return;
        this._GroupName = value;
        this.OnPropertyChanged("GroupName");
      }
    }

    public RelayCommand cmdAddtoWatch
    {
      get
      {
        return this._cmdAddtoWatch;
      }
      set
      {
        if (object.Equals(this._cmdAddtoWatch, value))
          return;
        this._cmdAddtoWatch = value;
        this.OnPropertyChanged("cmdAddtoWatch");
      }
    }

    public RelayCommand cmdPurchaseMF
    {
      get
      {
        return this._cmdPurchaseMF;
      }
      set
      {
        if (object.Equals(this._cmdPurchaseMF, value))
          return;
        this._cmdPurchaseMF = value;
        this.OnPropertyChanged("cmdPurchaseMF");
      }
    }

    public RelayCommand cmdPurchaseSip
    {
      get
      {
        return this._cmdPurchaseSip;
      }
      set
      {
        if (object.Equals(this._cmdPurchaseSip, value))
          return;
        this._cmdPurchaseSip = value;
        this.OnPropertyChanged("cmdPurchaseSip");
      }
    }

    public ScripData CurrentScripInfo
    {
      get
      {
        return this._CurrentScripInfo;
      }
      set
      {
        if (object.Equals(this._CurrentScripInfo, value))
          return;
        this._CurrentScripInfo = value;
        this.OnPropertyChanged("CurrentScripInfo");
      }
    }

    public ObservableCollection<MFWatchItem> MFWatchList
    {
      get
      {
        return this._MFWatchList;
      }
      set
      {
        if (object.Equals(this._MFWatchList, value))
          return;
        this._MFWatchList = value;
        this.OnPropertyChanged("MFWatchList");
      }
    }

    public Dictionary<string, ScripData> MfWatchMap
    {
      get
      {
        return this._MfWatchMap;
      }
      set
      {
        if (object.Equals(this._MfWatchMap, value))
          return;
        this._MfWatchMap = value;
        this.OnPropertyChanged("MfWatchMap");
      }
    }

    public Dictionary<string, MFWatchItem> MFScripStoreMap
    {
      get
      {
        return this._MFScripStoreMap;
      }
      set
      {
        if (object.Equals(this._MFScripStoreMap, value))
          return;
        this._MFScripStoreMap = value;
        this.OnPropertyChanged("MFScripStoreMap");
      }
    }

    public MFWatchItem SelectedItem
    {
      get
      {
        return this._SelectedItem;
      }
      set
      {
        if (object.Equals(this._SelectedItem, value))
          return;
        this._SelectedItem = value;
        this.OnPropertyChanged("SelectedItem");
      }
    }

    public ObservableCollection<MFWatchItem> SelectedItems
    {
      get
      {
        return this._SelectedItems;
      }
      set
      {
        if (object.Equals(this._SelectedItems, value))
          return;
        this._SelectedItems = value;
        this.OnPropertyChanged("SelectedItems");
      }
    }

    public void SetTargetWin(MutualFundSearchWin win)
    {
      this.targetwin = win;
    }

    public void OnScripSelection()
    {
      if (this.targetwin == null)
        return;
      // This is the multi-selection from the search box. The loop below casts each entry to
      // ScripData.
      List<object> selectedItem = this.targetwin.ScripSearchBox.GetAllSelectedItem();
      if (selectedItem == null || selectedItem.Count <= 0)
        return;
      // The search is cleared before any request goes out. Each pick then runs its own duplicate
      // check, so one error box can appear for each scrip already listed.
      this.targetwin.ScripSearchBox.ClearSeacrh();
      foreach (ScripData scripData in selectedItem)
        this.AddToWatchList(scripData);
    }

    public void OnWatchUpdate(MwItem mwItem)
    {
    }

    public void InvokePurchaseMFOE()
    {
      if (this.SelectedItem == null)
        return;
      // The window is created once and then reused. ResetUi runs before LoadFromWatchItem, so the
      // selected item's values are the last ones set on the form before it is shown.
      if (MutualFundStores.MforderEntrywin == null)
        MutualFundStores.MforderEntrywin = new MFPurchaseOE();
      MutualFundStores._viewMForderentry.ResetUi();
      MutualFundStores.MforderEntrywin.SetClientScripSearch();
      MutualFundStores._viewMForderentry.LoadFromWatchItem(this.SelectedItem);
      MutualFundStores.uftactions.InvokeWindow(MutualFundStores.MforderEntrywin, false, null);
    }

    public void InvokeSIPOE()
    {
      if (this.SelectedItem == null)
        return;
      // This follows the same create-once, reset, load and show order as InvokePurchaseMFOE, using
      // the SIP window and view.
      if (MutualFundStores._winSipOE == null)
        MutualFundStores._winSipOE = new MFSipOrderEntryWin();
      MutualFundStores._viewSiporderentry.ResetUi();
      MutualFundStores._viewSiporderentry.LoadFromWatchItem(this.SelectedItem);
      MutualFundStores.uftactions.InvokeWindow(MutualFundStores._winSipOE, false, null);
    }

    public bool AddToWatchList(ScripData scripinfo)
    {
      if (scripinfo != null)
      {
        // Only the key check happens here. The item is added later, when OnScripInfoResponse
        // receives the reply, so two quick adds of the same scrip can both pass this check.
        string key = scripinfo.Exchange + "|" + scripinfo.Token;
        if (this.MfWatchMap.ContainsKey(key))
        {
          MutualFundStores.uftactions.ShowMessageBox(null, "Error", "Scrip Already Present!", ApiConstants.IconType.Error);
          return false;
        }
        ReqHandler.Send_GetScripsInfoRequest(new OnResponse(this.OnScripInfoResponse), scripinfo.Exchange, scripinfo.Token, "", true);
      }
      // A null scrip sends nothing and still returns true, so true means only that no duplicate
      // was found.
      return true;
    }

    public bool AddToWatchList()
    {
      // IsScripSelected gets the prompt text for when no symbol is chosen. In that case false is
      // returned and no request is sent.
      if (!this.targetwin.ScripSearchBox.IsScripSelected(null, "Please Select Trading Symbol"))
        return false;
      ScripData selectedScrip = this.targetwin.ScripSearchBox.GetSelectedScrip();
      if (selectedScrip != null)
      {
        string key = selectedScrip.Exchange + "|" + selectedScrip.Token;
        if (this.MfWatchMap.ContainsKey(key))
        {
          MutualFundStores.uftactions.ShowMessageBox(null, "Error", "Scrip Already Present!", ApiConstants.IconType.Error);
          return false;
        }
        ReqHandler.Send_GetScripsInfoRequest(new OnResponse(this.OnScripInfoResponse), selectedScrip.Exchange, selectedScrip.Token, "", true);
      }
      return true;
    }

    /// <summary>
    /// Differs from AddToWatchList only by case. Called from the server reply, after the duplicate
    /// check; a key already present is skipped, so MFWatchList and the map stay in step.
    /// </summary>
    public void AddtoWatchList(MFWatchItem item)
    {
      string key = item.Exchange + "|" + item.Token;
      if (this.MfWatchMap.ContainsKey(key))
        return;
      this.MFWatchList.Add(item);
      this.MfWatchMap.Add(key, item.scripinfo);
    }

    public void DeleteSelectedScrip()
    {
      // The loop walks a snapshot, so changes to SelectedItems while items are removed do not
      // disturb it.
      ObservableCollection<MFWatchItem> observableCollection = new ObservableCollection<MFWatchItem>(this.SelectedItems);
      // The removals sit between BeginDataUpdate and EndDataUpdate on the grid, so it takes them
      // as one batch.
      this.targetwin.uiWatchBookOpen.BeginDataUpdate();
      foreach (MFWatchItem mfWatchItem in observableCollection)
      {
        // Removing both the key and the list entry keeps the two in step, and it lets the same
        // scrip be added again later.
        this.MfWatchMap.Remove(mfWatchItem.Exchange + "|" + mfWatchItem.Token);
        this.MFWatchList.Remove(mfWatchItem);
      }
      this.targetwin.uiWatchBookOpen.EndDataUpdate();
    }

    public void OnScripInfoResponse(IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
    {
      string sEchoback = string.Empty;
      // The cast uses as and happens before the dispatcher call. The lambda then reads the
      // captured resp, EchoBack and Payload.
      Scripdetails resp = Response as Scripdetails;
      // The work is marshalled to the WPF UI thread because it changes MFWatchList and may show
      // message boxes. Invoke blocks the calling thread until the lambda finishes.
      Application.Current.Dispatcher.Invoke(() =>
      {
        if (EchoBack != null)
          sEchoback = Encoding.ASCII.GetString(EchoBack);
        if (!IsEndofResp)
        {
          // Requests from this class pass an empty string as the fourth argument. A reply with no
          // echo-back text is added to this window's list. Any other text sends the reply to
          // MarketWatchStore under that text.
          if (string.IsNullOrEmpty(sEchoback))
          {
            MFWatchItem scripDetailsToWatch = MutualFundStores.scripstore.AddScripDetailsToWatch(resp);
            this.AddtoWatchList(scripDetailsToWatch);
            MutualFundStores.NorenApi.Noren_AddToLog("Response Received for get scrip info " + scripDetailsToWatch.Exchange + "|" + scripDetailsToWatch.Token, "");
          }
          else
            MarketWatchStore.AddtoWatchList(sEchoback, resp);
        }
        else
        {
          // At the end of a response, only the first payload byte is read. A space or '0' ends
          // quietly, '5' shows the not-found box, and any other value does nothing.
          char char0 = (char) Payload[0];
          if (char0 == ' ' || char0 == '0')
            return;
          if (char0 == '5')
            MutualFundStores.uftactions.ShowMessageBox(null, "Scrip Info", "Scrip Info Not Found", ApiConstants.IconType.Error);
        }
      });
    }

    public void OnGetConfigData(IExtensible oRespParams, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
    {
      Application.Current.Dispatcher.Invoke(() =>
      {
        if (EchoBack == null)
          return;
        // The echo-back text names the configuration request that this reply answers. Without it
        // the reply is ignored completely.
        string @string = Encoding.ASCII.GetString(EchoBack);
        if (!IsEndofResp)
        {
          // Only ConfigData replies echoed as "MFMktWatch" are passed to AddToPreDefinedGrp. Other
          // types or echoes are dropped. The end marker is logged for any echo.
          if (!(oRespParams is ConfigData configData) || !(@string == "MFMktWatch"))
            return;
          MarketWatchStore.AddToPreDefinedGrp(configData);
        }
        else
          MutualFundStores.uftactions.AddLog(@string + " retrieved", "REQUEST", ApiConstants.LogMsgType.INFO);
      });
    }
  }
}
