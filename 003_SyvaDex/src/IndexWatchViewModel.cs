/*
 * Lists the indices of each exchange segment and lets the user send selected ones to spot rates,
 * the index bar or market watch. LoadIndex sends one request per segment. Each reply comes back
 * through OnIndexRTNotify, which moves to the UI thread and appends the reply's indices to
 * IndexList. Four commands forward to the public add and refresh methods, which act on
 * SelectedItems. Static up and down brushes are shared by every instance and saved together as one
 * setting.
 */
using System.Windows.Media;
using DevExpress.Xpf.Core;
using MilaBex;
using SyreVex;
using ProtoBuf;
using static MilaBex.NorenConstants;
using OmsProtos;

namespace SyvaDex;

public sealed class IndexWatchViewModel : BaseWinViewModel
{
    public IndexWatch window;
    private RelayCommand _cmdAddIndices;
    private RelayCommand _cmdAddIndexBar;
    private RelayCommand _cmdAddToMW;
    private RelayCommand _cmdRefreshIndex;
    private ObservableCollectionCore<IndexItems> _indexList;
    private IndexItems _selectedItem;
    private ObservableCollectionCore<IndexItems> _selectedItems;
    /// <summary>
    /// Shared by all instances; blue and red until SetUpColor, SetDownColor or LoadColor replaces
    /// them.
    /// </summary>
    private static Brush upColor = Brushes.Blue;
    private static Brush downColor = Brushes.Red;
    public RelayCommand cmdAddIndices
    {
        get => _cmdAddIndices;
        set
        {
            if (object.Equals(_cmdAddIndices, value))
            {
                return;
            }
            _cmdAddIndices = value;
            OnPropertyChanged("cmdAddIndices");
        }
    }
    public RelayCommand cmdAddIndexBar
    {
        get => _cmdAddIndexBar;
        set
        {
            if (object.Equals(_cmdAddIndexBar, value))
            {
                return;
            }
            _cmdAddIndexBar = value;
            OnPropertyChanged("cmdAddIndexBar");
        }
    }
    public RelayCommand cmdAddToMW
    {
        get => _cmdAddToMW;
        set
        {
            if (object.Equals(_cmdAddToMW, value))
            {
                return;
            }
            _cmdAddToMW = value;
            OnPropertyChanged("cmdAddToMW");
        }
    }
    public RelayCommand cmdRefreshIndex
    {
        get => _cmdRefreshIndex;
        set
        {
            if (object.Equals(_cmdRefreshIndex, value))
            {
                return;
            }
            _cmdRefreshIndex = value;
            OnPropertyChanged("cmdRefreshIndex");
        }
    }
    public ObservableCollectionCore<IndexItems> IndexList
    {
        get => _indexList;
        set
        {
            if (object.Equals(_indexList, value))
            {
                return;
            }
            _indexList = value;
            OnPropertyChanged("IndexList");
        }
    }
    public IndexItems SelectedItem
    {
        get => _selectedItem;
        set
        {
            if (object.Equals(_selectedItem, value))
            {
                return;
            }
            _selectedItem = value;
            OnPropertyChanged("SelectedItem");
        }
    }
    public ObservableCollectionCore<IndexItems> SelectedItems
    {
        get => _selectedItems;
        set
        {
            if (object.Equals(_selectedItems, value))
            {
                return;
            }
            _selectedItems = value;
            OnPropertyChanged("SelectedItems");
        }
    }
    /// <summary>
    /// IndexList is assigned before LoadIndex because the index reply handler adds to it.
    /// SelectedItems starts empty, so the add actions show their warning until the view fills it.
    /// </summary>
    public IndexWatchViewModel()
    {
        IndexList = [];
        LoadIndex();
        cmdAddIndices = new RelayCommand(AddIndicesClicked);
        cmdAddIndexBar = new RelayCommand(AddIndiesToIndexBarClicked);
        cmdRefreshIndex = new RelayCommand(RefreshIndexClicked);
        cmdAddToMW = new RelayCommand(addToMWClicked);
        SelectedItems = [];
    }
    private static Brush UpColor
    {
        get => upColor;
        set => upColor = value;
    }
    public static Brush GetUpColor()
    {
        return UpColor;
    }
    /// <summary>
    /// Each setter saves both colors, so setting the up color and then the down color writes the
    /// setting twice.
    /// </summary>
    public static void SetUpColor(Brush brush)
    {
        UpColor = brush;
        SaveColor();
    }
    private static Brush DownColor
    {
        get => downColor;
        set => downColor = value;
    }
    public static Brush GetDownColor()
    {
        return DownColor;
    }
    public static void SetDownColor(Brush brush)
    {
        DownColor = brush;
        SaveColor();
    }
    /// <summary>
    /// Joins both brushes into one string, up value first and separated by '|', which LoadColor
    /// splits apart again.
    /// </summary>
    private static void SaveColor()
    {
        string strValue = GetUpColor().ToString() + "|" + GetDownColor().ToString();
        UFT_SettingStore.SaveSetting(UFTConstants.IndexColorKey, strValue, string.Empty);
    }
    /// <summary>
    /// Splits the stored value on '|' and maps each part through GetBrushFromID. Because it goes
    /// through the setters, the setting is saved again with the loaded values. A value with no '|'
    /// throws on colors[1] after the up color is already set; the exception is logged and the down
    /// color stays. If no setting is found, both defaults stay.
    /// </summary>
    public static void LoadColor()
    {
        SettingsItem settingsItem = UFT_SettingStore.GetSetting(UFTConstants.IndexColorKey, false);
        if (settingsItem != null)
        {
            try
            {
                string[] colors = settingsItem.Value.Split('|');
                SetUpColor(UFT_Helper.GetBrushFromID(colors[0]));
                SetDownColor(UFT_Helper.GetBrushFromID(colors[1]));
            }
            catch (System.Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
        }
    }
    /// <summary>
    /// Requests NSE and BSE first, then every other segment the user has. Skipping NSE and BSE in
    /// the loop keeps them from being requested twice.
    /// </summary>
    public void LoadIndex()
    {
        ReqBroker.GetIndicesForExch(ExchangeSegments.NSE, OnIndexRTNotify);
        ReqBroker.GetIndicesForExch(ExchangeSegments.BSE, OnIndexRTNotify);
        foreach (string s in NorenStores.userData.UserExchSegs)
        {
            if (s != ExchangeSegments.NSE && s != ExchangeSegments.BSE)
            {
                ReqBroker.GetIndicesForExch(s, OnIndexRTNotify);
            }
        }
    }
    /// <summary>
    /// Pairs names and tokens by position and tags each item with the reply's segment: names [A, B]
    /// with tokens [t1, t2] give two items. The loop counts names, so the tokens list must be at
    /// least as long. Items are appended and never merged with existing ones.
    /// </summary>
    public void OnIndexReceived(Indexdata idxData)
    {
        for (int i = 0; i < idxData.IndexNames.Count; i++)
        {
            IndexItems idxItem = new IndexItems(idxData.IndexTokens[i], idxData.ExchSeg);
            idxItem.IndexName = idxData.IndexNames[i];
            IndexList.Add(idxItem);
        }
    }
    /// <summary>
    /// Clearing first matters because replies only append; reloading without it would list every
    /// index twice.
    /// </summary>
    public void RefreshIndexList()
    {
        if (IndexList.Count > 0)
        {
            IndexList.Clear();
        }
        LoadIndex();
    }
    /// <summary>
    /// Creates the spot rates window on first use, then adds and saves each selected index there.
    /// </summary>
    public void AddToSpotRates()
    {
        if (SelectedItems == null || SelectedItems.Count == 0)
        {
            UFT_Helper.ShowMessageBox(App.MainWindow, "Please select items to add", "Add to Spot Rates", IconType.Warning);
            return;
        }
        if (NorenStores.NorenWindows.spotRates == null)
        {
            NorenStores.NorenWindows.spotRates = new SpotRates();
        }
        foreach (IndexItems idxItem in SelectedItems)
        {
            NorenStores.NorenWindows.spotRates.AddIndex(idxItem.IndexToken, idxItem.IndexName, idxItem.Exchange);
            NorenStores.NorenWindows.spotRates.SaveIndex(idxItem.IndexToken, idxItem.IndexName, idxItem.Exchange);
        }
    }
    /// <summary>
    /// Unlike AddToSpotRates, this adds through the shared spotRatesViewModel and saves nothing.
    /// </summary>
    public void AddToIndexes()
    {
        if (SelectedItems == null || SelectedItems.Count == 0)
        {
            UFT_Helper.ShowMessageBox(App.MainWindow, "Please select items to add", "Add to Indexes", IconType.Warning);
            return;
        }
        foreach (IndexItems idxItem in SelectedItems)
        {
            NorenStores.spotRatesViewModel.AddIndex(idxItem.IndexToken, idxItem.IndexName, idxItem.Exchange);
        }
    }
    public void OnAdminResp(IndexWatch iw)
    {
        window = iw;
    }
    public void porAlertResp(string strResp)
    {
    }
    /// <summary>
    /// Hands each selected item to the market watch store.
    /// </summary>
    private void AddToMWClick()
    {
        if (SelectedItems == null || SelectedItems.Count == 0)
        {
            UFT_Helper.ShowMessageBox(App.MainWindow, "Please select items to add", "Add to Market Watch", IconType.Warning);
            return;
        }
        foreach (IndexItems iw in SelectedItems)
        {
            UFT_Stores.MarketWatchStore.AddItemToTheList(iw);
        }
    }
    /// <summary>
    /// Runs the handling on the UI thread through Dispatcher.Invoke, which blocks the caller until
    /// it finishes, because IndexList is a bound collection. Replies with an error, and payloads
    /// that are not Indexdata, are dropped.
    /// </summary>
    public void OnIndexRTNotify(IExtensible obj, bool hasError, byte[] data, byte[] prevData)
    {
        Indexdata idata = obj as Indexdata;
        System.Windows.Application.Current.Dispatcher.Invoke(() =>
        {
            if (hasError)
            {
                return;
            }
            if (idata != null)
            {
                OnIndexReceived(idata);
            }
        });
    }
    /// <summary>
    /// The four command handlers only forward to the matching public method.
    /// </summary>
    private void AddIndicesClicked()
    {
        AddToSpotRates();
    }
    private void AddIndiesToIndexBarClicked()
    {
        AddToIndexes();
    }
    private void RefreshIndexClicked()
    {
        RefreshIndexList();
    }
    private void addToMWClicked()
    {
        AddToMWClick();
    }
}
