/*
 * Holds the product conversion report. Requests go out through
 * ReqBroker.SendGetProductConversionHistory, either for the selected entity or, in refresh-all
 * mode, for "UFT_ALL". Each reply is added to the bound list as one ProductConvItem on the UI
 * thread. The window registers combo and entity-type callbacks through SetCurrentRef, and every
 * request path clears the list before sending. The bRefreshAll flag links both sides: it decides
 * what is requested, and it turns the window's entity listing off while it is set.
 */
namespace SyvaDex
{
    using MilaBex;
    using SyreVex;
    using OmsProtos;
    using ProtoBuf;
    using System;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Input;
    using SyvaDex.UFT_Stores;

    sealed class ProductConversionBookViewModel : BaseWinViewModel
    {
        /// <summary>
        /// For CustomRestriction users, the entity view is turned off, refresh-all is forced on and
        /// both width values drop to zero. At this point oProdConvVW is still null, so the
        /// bRefreshAll setter skips the listing toggle.
        /// </summary>
        public ProductConversionBookViewModel()
        {
            ConversionReportList = new ObservableCollection<ProductConvItem>();

            cmdClickGetReport = new RelayCommand(get_REPORT);


            if(NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.CustomRestriction)
            {
                InvestorViewDisabled = false;
                bRefreshAll = true;
                minWidth = 0;
                sliderWidth = 0;
            }
        }
        public System.Windows.Input.ICommand cmdClickGetReport
        {
            get
            {
                return this._cmdClickGetReport;
            }
            set
            {
                if (object.Equals(this._cmdClickGetReport, value))
                {
                    return;
                }
                this._cmdClickGetReport = value;
                this.OnPropertyChanged("cmdClickGetReport");
            }
        }
        public ObservableCollection<ProductConvItem> ConversionReportList
        {
            get
            {
                return this._ConversionReportList;
            }
            set
            {
                if (object.Equals(this._ConversionReportList, value))
                {
                    return;
                }
                this._ConversionReportList = value;
                this.OnPropertyChanged("ConversionReportList");
            }
        }
        bool _InvestorViewDisabled = true;
        public bool InvestorViewDisabled
        {
            get
            {
                return this._InvestorViewDisabled;
            }
            set
            {
                if (this._InvestorViewDisabled == value)
                {
                    return;
                }
                this._InvestorViewDisabled = value;
                this.OnPropertyChanged("InvestorViewDisabled");
            }
        }
        int _minWidth = 30;
        public int minWidth
        {
            get
            {
                return this._minWidth;
            }
            set
            {
                if (this._minWidth == value)
                {
                    return;
                }
                this._minWidth = value;
                this.OnPropertyChanged("minWidth");
            }
        }
        int _sliderWidth = 160;
        public int sliderWidth
        {
            get
            {
                return this._sliderWidth;
            }
            set
            {
                if (this._sliderWidth == value)
                {
                    return;
                }
                this._sliderWidth = value;
                this.OnPropertyChanged("sliderWidth");
            }
        }

        bool _refreshAllEnabled = true;
        public bool RefreshAllEnabled
        {
            get
            {
                return this._refreshAllEnabled;
            }
            set
            {
                if (this._refreshAllEnabled == value)
                {
                    return;
                }
                this._refreshAllEnabled = value;
                this.OnPropertyChanged("RefreshAllEnabled");
            }
        }

        /// <summary>
        /// Besides notifying, the setter enables the entity listing exactly when refresh-all is
        /// off, as long as the window reference exists.
        /// </summary>
        bool _bRefreshAll = false;
        public bool bRefreshAll
        {
            get
            {
                return this._bRefreshAll;
            }
            set
            {
                if (this._bRefreshAll == value)
                {
                    return;
                }
                this._bRefreshAll = value;
                this.OnPropertyChanged("bRefreshAll");
                oProdConvVW?.UI_EntityTypes.EnableEntityListing(!this._bRefreshAll);
            }
        }


        ProductConversionBook oProdConvVW;
        ICommand _cmdClickGetReport;
        ObservableCollection<ProductConvItem> _ConversionReportList;

        /// <summary>
        /// Must be called before any method that reads oProdConvVW; SearchByInvestorId outside
        /// refresh-all mode and onEntityTypesChanged both do.
        /// </summary>
        public void SetCurrentRef(ProductConversionBook prodViewRef)
        {
            this.oProdConvVW = prodViewRef;
            oProdConvVW.UI_EntityTypes.SetSelectionCallback(this.onComboChanged);
            oProdConvVW.UI_EntityTypes.SetEntityChangedCallBack(this.onEntityTypesChanged);
        }
        /// <summary>
        /// In refresh-all mode the whole history is requested under "UFT_ALL". Otherwise the
        /// selected entity is used, and an empty selection returns without clearing the list or
        /// sending anything.
        /// </summary>
        public void SearchByInvestorId()
        {
            if(bRefreshAll)
            {
                ConversionReportList.Clear();
                ReqBroker.SendGetProductConversionHistory("UFT_ALL", new OnResponse(this.TARuleSetViewMsgHandle));
                return;
            }

            var currentSelectedInvst = oProdConvVW.UI_EntityTypes.GetSelectedEntity();
            if (string.IsNullOrEmpty(currentSelectedInvst))
            {
                return;
            }
            ConversionReportList.Clear();
            ReqBroker.SendGetProductConversionHistory(currentSelectedInvst, new OnResponse(this.TARuleSetViewMsgHandle));
        }
        /// <summary>
        /// Called by the entity control on selection. An empty entity string is ignored; anything
        /// else replaces the list with that entity's history.
        /// </summary>
        public void onComboChanged(NorenConstants.EntityType EntityType, string EntityProcData)
        {
            if(string.IsNullOrEmpty(EntityProcData))
            {
                return;
            }
            ConversionReportList.Clear();
            ReqBroker.SendGetProductConversionHistory(EntityProcData, new OnResponse(this.TARuleSetViewMsgHandle));
        }

        /// <summary>
        /// Picking UserType switches refresh-all off and disables the option. Any other type only
        /// enables the option and leaves bRefreshAll unchanged. The list is cleared in both cases.
        /// </summary>
        public void onEntityTypesChanged()
        {
            ConversionReportList.Clear();
            string storeSecId = string.Empty;
            NorenConstants.EntityType selectedType = NorenConstants.EntityType.UserType;
            oProdConvVW.UI_EntityTypes.SelectedEntity(ref selectedType, ref storeSecId);
            if(selectedType == NorenConstants.EntityType.UserType)
            {
                this.bRefreshAll = false;
                RefreshAllEnabled = false;
                return;
            }
            RefreshAllEnabled = true;
        }

        /// <summary>
        /// Reply handler for every request sent from this model. The work runs through
        /// Dispatcher.Invoke so that list changes happen on the UI thread, whichever thread
        /// delivers the reply. Logging replies only write the trace identifier, read as ASCII text,
        /// to the log and add no row.
        /// </summary>
        public void TARuleSetViewMsgHandle(ProtoBuf.IExtensible GenericMessageBody, bool IsLoggingMsg, byte[] TraceIdentifier, byte[] BinaryMsg)
        {
            OmsProtos.OraProductConversion currentMessage = GenericMessageBody as OmsProtos.OraProductConversion;
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (IsLoggingMsg)
                {
                    string msgToLog = string.Empty;
                    if(TraceIdentifier != null)
                    {
                        msgToLog = System.Text.Encoding.ASCII.GetString(TraceIdentifier);
                        UFT_Helper.ShowLogMessage("Report: " + msgToLog);
                    }
                    else
                    {
                        UFT_Helper.ShowLogMessage("Report: NULL");
                    }
                    return;
                }
                // Replies that are not OraProductConversion messages are ignored.
                if (currentMessage != null)
                {
                    // Each message adds one row, so a report made of several replies builds up row
                    // by row.
                    var resultedCollection = new ProductConvItem(currentMessage);
                    this.ConversionReportList.Add(resultedCollection);
                }
            });
        }
        /// <summary>
        /// Target of cmdClickGetReport.
        /// </summary>
        void get_REPORT()
        {
            SearchByInvestorId();
        }

    }
}
