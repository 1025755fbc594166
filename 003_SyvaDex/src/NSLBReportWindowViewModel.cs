/*
 * Drives the SLBM trade report. It sends trade requests through NorenStores.reqBroker and fills
 * ReportList with one NSLBGridData for each trade message received. A request is either scoped to
 * the branch, BA or region chosen in the window's entity viewer, or, when bRefreshAll is set,
 * covers all trades. Each request increments RequestNumber and sends it as the request id, and
 * responses carrying any other id are dropped, so rows from an older request never mix into the
 * list. Attach must run before any code path that reads reportWin.
 */
using System;
using System.CodeDom;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using MilaBex;
using ProtoBuf;
using SyvaDex.UFT_Stores;
using System.Windows;
using System.Windows.Threading;
using OmsProtos;
using static SyvaDex.NorenStores;
using SyreVex;
using CozyMQ;


namespace SyvaDex;

public sealed class NSLBReportWindowViewModel : BaseWinViewModel
{
    /// <summary>
    /// Set by Attach. Because the view model is shared, this refers to the window that was attached
    /// most recently.
    /// </summary>
    private NSLBReportWin reportWin;

    /// <summary>
    /// These are the starting values. The constructor overwrites them for a PC user with zero or
    /// one account.
    /// </summary>
    private bool investorViewDisabled = true;
    private int minWidthValue = 30;
    private int sliderWidthValue = 160;

    /// <summary>
    /// The id of the newest request. Incoming RIDs are compared against its decimal text.
    /// </summary>
    private long requestNumber;
    private bool disRefreshAll;

    private RelayCommand btnAllCommand;

    private NorenConstants.EntityType currentEntityType;
    private NSLBGridData? selectedBlockItem;
    private ObservableCollection<NSLBGridData> reportList;

    private bool refreshAll;

    public NSLBReportWindowViewModel()
    {
        ReportList = new ObservableCollection<NSLBGridData>();

        // The all-trades refresh is disabled when the SlbmAllTrades role is not enabled for the
        // user.
        bDisRefreshAll = !UFT_Helper.IsRoleEnabled("SlbmAllTrades");

        cmdBtnAll = new RelayCommand(OnBtnAll);

        if (NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.PCUser)
        {
            // If Accounts is null, the lifted comparison is false and nothing changes. With zero
            // or one account, the user starts in all-trades mode and both widths become 0.
            if (Accounts?.Count <= 1)
            {
                InvestorViewDisabled = false;

                // This assignment runs before Attach, while reportWin is still null. That is safe
                // here only because the setter reads reportWin for non-PC users, and this branch
                // runs only for PC users.
                bRefreshAll = true;

                minWidth = 0;
                sliderWidth = 0;
            }
        }
    }

    internal void Attach(NSLBReportWin reportWin)
    {
        this.reportWin = reportWin;
        // Registers OnEntitySelected as the viewer's selection callback and OnEntityChanged as its
        // entity-changed callback. Both read reportWin.
        reportWin.entityViewer.SetSelectionCallback(new ETypesViewer.EntityDoubleClickedCallback(OnEntitySelected));
        reportWin.entityViewer.SetEntityChangedCallBack(OnEntityChanged);
    }

    public long RequestNumber
    {
        get
        {
            return requestNumber;
        }
        set
        {
            NSLBReportWindowViewModel nsLBReportWindowViewModel = this;
            if (requestNumber == value)
            {
                return;
            }
            requestNumber = value;
            nsLBReportWindowViewModel.OnPropertyChanged(j.me);
        }
    }

    public bool bDisRefreshAll
    {
        get
        {
            return disRefreshAll;
        }
        set
        {
            NSLBReportWindowViewModel nsLBReportWindowViewModel = this;
            if (disRefreshAll == value)
            {
                return;
            }
            disRefreshAll = value;
            nsLBReportWindowViewModel.OnPropertyChanged(nameof(bDisRefreshAll));
        }
    }

    public RelayCommand cmdBtnAll
    {
        get
        {
            return btnAllCommand;
        }
        set
        {
            NSLBReportWindowViewModel nsLBReportWindowViewModel = this;
            if (object.Equals(btnAllCommand, value))
            {
                return;
            }
            btnAllCommand = value;
            nsLBReportWindowViewModel.OnPropertyChanged(j.q);
        }
    }

    public bool InvestorViewDisabled
    {
        get
        {
            return investorViewDisabled;
        }
        set
        {
            NSLBReportWindowViewModel nsLBReportWindowViewModel = this;
            if (investorViewDisabled == value)
            {
                return;
            }
            investorViewDisabled = value;
            nsLBReportWindowViewModel.OnPropertyChanged(j.cez);
        }
    }
    public int minWidth
    {
        get
        {
            return minWidthValue;
        }
        set
        {
            NSLBReportWindowViewModel nsLBReportWindowViewModel = this;
            if (minWidthValue == value)
            {
                return;
            }
            minWidthValue = value;
            nsLBReportWindowViewModel.OnPropertyChanged(j.cdz);
        }
    }

    public int sliderWidth
    {
        get
        {
            return sliderWidthValue;
        }
        set
        {
            NSLBReportWindowViewModel nsLBReportWindowViewModel = this;
            if (sliderWidthValue == value)
            {
                return;
            }
            sliderWidthValue = value;
            nsLBReportWindowViewModel.OnPropertyChanged(j.cef);
        }
    }

    public ObservableCollection<string> Accounts
    {
        get
        {
            return NorenStores.entityStore.GetAccounts();
        }
    }
    public NorenConstants.EntityType CurrentEntityType
    {
        get
        {
            return currentEntityType;
        }
        set
        {
            NSLBReportWindowViewModel sLBReportWindowViewModel = this;
            if (currentEntityType == value)
            {
                return;
            }
            currentEntityType = value;
            sLBReportWindowViewModel.OnPropertyChanged(j.ah);
        }
    }

    public NSLBGridData? SelectedBlockItem
    {
        get
        {
            return selectedBlockItem;
        }
        set
        {
            NSLBReportWindowViewModel nlbReportWindowViewModel = this;
            if (object.Equals(selectedBlockItem, value))
            {
                return;
            }
            selectedBlockItem = value;
            nlbReportWindowViewModel.OnPropertyChanged(j.bho);
        }
    }

    public ObservableCollection<NSLBGridData> ReportList
    {
        get
        {
            return reportList;
        }
        set
        {
            NSLBReportWindowViewModel nlbReportWindowViewModel = this;
            if (object.Equals(reportList, value))
            {
                return;
            }
            reportList = value;
            nlbReportWindowViewModel.OnPropertyChanged(j.cdw);
        }
    }
    public bool bRefreshAll
    {
        get
        {
            return refreshAll;
        }
        set
        {
            NSLBReportWindowViewModel nsLBReportWindowViewModel = this;
            if (refreshAll == value)
            {
                return;
            }
            refreshAll = value;
            nsLBReportWindowViewModel.OnPropertyChanged(j.bfr);

            // For a non-PC user, entity listing is turned off while all-trades mode is on and
            // turned back on when it is off. This needs Attach to have run first.
            if (NorenStores.userData.UserPrivilege != NorenConstants.UserPrev.PCUser)
            {
                reportWin.entityViewer.EnableEntityListing(!refreshAll);
            }
        }
    }

    public void OnEntitySelected(NorenConstants.EntityType entityType, string id)
    {
        // An empty id ignores the call entirely, leaving the list and the request number
        // unchanged.
        if (string.IsNullOrEmpty(id))
        {
            return;
        }
        ReportList.Clear();
        CurrentEntityType = entityType;

        // The number is raised before sending, so responses to any earlier request are discarded.
        // For example, if RequestNumber is 4, the request goes out as "5" and only RIDs that
        // decode to "5" are accepted.
        long num = RequestNumber;
        RequestNumber = num + 1L;

        // Each scoped request also turns off all-trades mode. Any other entity type still clears
        // the list and raises the number, but sends no request.
        if (entityType == NorenConstants.EntityType.Branch)
        {
            bRefreshAll = false;
            NorenStores.reqBroker.GetBrokerTrade(OnTradeResponse, id, RequestNumber.ToString());
            return;
        }
        if (entityType == NorenConstants.EntityType.BA)
        {
            bRefreshAll = false;
            NorenStores.reqBroker.GetAccountTrade(OnTradeResponse, id, RequestNumber.ToString());
            return;
        }
        if (entityType == NorenConstants.EntityType.Region)
        {
            bRefreshAll = false;
            NorenStores.reqBroker.GetRegionTrade(OnTradeResponse, id, RequestNumber.ToString());
        }
    }

    public void Refresh()
    {
        ReportList.Clear();
        long num;
        // In all-trades mode a single request covers every trade. Otherwise the viewer's current
        // selection is read, defaulting to BA with an empty id, and handed to OnEntitySelected,
        // which sends nothing when the id is empty.
        if (bRefreshAll)
        {
            num = RequestNumber;
            RequestNumber = num + 1L;
            NorenStores.reqBroker.NSLBTradeAll(OnTradeResponse, RequestNumber.ToString());
        }
        else
        {
            string id = string.Empty;
            NorenConstants.EntityType type = NorenConstants.EntityType.BA;
            reportWin.entityViewer.SelectedEntity(ref type, ref id);
            CurrentEntityType = type;
            OnEntitySelected(type, id);
        }
    }

    public void OnTradeResponse(IExtensible message, bool isError, byte[] RID, byte[] resulMsg)
    {
        // Invoke runs the body synchronously on the UI thread. Both the bound ReportList and the
        // RequestNumber comparison are accessed there.
        Application.Current.Dispatcher.Invoke(delegate
        {
            if (RID == null)
            {
                return;
            }
            // The RID is decoded as ASCII text. A response whose RID is missing or does not match
            // the current request number is dropped.
            if (Encoding.ASCII.GetString(RID) != RequestNumber.ToString())
            {
                return;
            }
            if (!isError)
            {
                // Each accepted trade update appends one row. A successful message of any other
                // type is ignored.
                if (message is CfSlbmTradeUpdate cfSlbmTradeUpdate)
                {
                    var NSLBGridData = new NSLBGridData(cfSlbmTradeUpdate);
                    ReportList.Add(NSLBGridData);
                }
            }
            else
            {
                Encoding.ASCII.GetString(resulMsg);
                // On error, the error code is shown, and a log line records how many rows had
                // arrived before it.
                SyreVex.ApiUtils.RespErrCodeHandler(resulMsg, show: true, showCode: true, "Slbm All Trade");
                UFT_Helper.ShowLogMessage("Trade Received :" + ReportList.Count.ToString(), "NoTradesAvailable", NorenConstants.LogMsgType.Log);
            }
        });
    }

    /// <summary>
    /// This only records the selected entity type and leaves all-trades mode for scoped types. It
    /// does not clear the list or send a request; a selection or Refresh does that.
    /// </summary>
    public void OnEntityChanged()
    {
        string id = string.Empty;
        NorenConstants.EntityType type = NorenConstants.EntityType.BA;
        reportWin.entityViewer.SelectedEntity(ref type, ref id);
        CurrentEntityType = type;
        switch (type)
        {
            case NorenConstants.EntityType.Branch:
            case NorenConstants.EntityType.BA:
            case NorenConstants.EntityType.Region:
                bRefreshAll = false;
                break;
        }
    }

    /// <summary>
    /// The All button runs Refresh in whichever mode is current, so it sends an all-trades request
    /// only when bRefreshAll is set.
    /// </summary>
    private void OnBtnAll()
    {
        Refresh();
    }
}
