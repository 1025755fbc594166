/*
 * Drives a WPF window for creating, modifying and replacing market-data alerts on a scrip, and
 * adds a small row type for a scrip grid. SetParentView must be called first, because almost every
 * method reads or writes controls on the stored window. PrepareReplaceView, PrepareModifyView,
 * CreateBasketWin and ClearFields load the bound properties and window controls.
 * DoCreateScripAlert then checks them with IsAllDataValid, builds an OiCreation and sends a place
 * or replace request through ReqBroker. It passes CreateScripAlert as the callback that reports
 * the result. GetAlertName and GetIndexOfAlertName convert between a displayed alert type plus
 * condition and the alert name used by the API.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using MilaBex;
using SyreVex;
using OmsProtos;
using ProtoBuf;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed class ScripAlertViewModel : BaseWinViewModel
    {
        /// <summary>
        /// Window this view model reads and writes directly; it is null until SetParentView runs,
        /// and only SearchValue checks for that.
        /// </summary>
        CreateScripAlertWin CroScripAlert;
        private RelayCommand _cmdCreateScripAlert;
        private List<string> _EnabledExch;
        private string _Exchange;
        private MarketWatchItem _CurrentScrip;
        private string _Token;

        // Alerts
        private List<string> _EnabledAlertTypes;
        private string _SelectAlert;

        // Conditions
        private List<string> _EnabledCondition;
        private string _SelectedCondition;
        private string _Value;

        /// <summary>
        /// A new alert starts with Day validity. DoCreateScripAlert tests IsDay before IsGTT, so
        /// Day wins if both are ever true.
        /// </summary>
        private bool _IsDay = true;
        private bool _IsGTT;

        private bool _IsReplace;
        /// <summary>
        /// Id of the alert being replaced; DoCreateScripAlert sends it as OiId only while IsReplace
        /// is true.
        /// </summary>
        private string _OIID;
        private bool _IsPriceField = true;
        private bool _IsSMS;

        private bool _IsEmail;

        public bool _IsClient;
        private bool _IsClientSearchVisible;

        /// <summary>
        /// Starts true. PrepareReplaceView sets it false, and PrepareModifyView and ClearFields set
        /// it back to true.
        /// </summary>
        private bool _AllowModify = true;

        public ScripAlertViewModel()
        {
            EnabledExch = new List<string>();
            // The instance list is a copy of the static array, so changing it leaves
            // EnabledAlertList intact, and the index comparisons elsewhere rely on that array.
            EnabledAlertTypes = new List<string>(EnabledAlertList);

            EnabledCondition = new List<string>();

            cmdCreateScripAlert = new RelayCommand(DoCreateScripAlert);

            // Exactly two conditions are added. Index 0 is the string GetAlertName maps to the
            // first condition code, and index 1 stands for everything else.
            EnabledCondition.Add(Rascal9966.g0vpQ2W164aw5294());

            EnabledCondition.Add(Rascal9966.ohd0PIq8WSj77457());

            EnabledExch.AddRange(NorenStores.userData.GetExchSegmentList());
        }

        /// <summary>
        /// Entry order matters: GetAlertName, GetIndexOfAlertName, SetFields and IsAllDataValid
        /// pick alert types by position 0 to 9, so reordering or inserting entries changes which
        /// API name and which value check each type gets.
        /// </summary>
        public static string[] EnabledAlertList =
        [
            Rascal9966.aZ3p7TqpRF385633(), Rascal10022.g0vpQ2W164aw5294(), Rascal10025.ghU3LnjdE0a47878(),
            Rascal9996.iocBOnLDJ0v72424(), Rascal10022.byxE6mskVkU28830(), Rascal10022.YKPHLiEYN2M21012(),
            Rascal10017.jG1RiEkitti64535(), Rascal9974.jOaEm9CAgVo18703(), Rascal10009.F0o2fVF9X0v35694(),
            Rascal9999.GSNAkEbuDna12053()
        ];

        /// <summary>
        /// Every property setter below returns early when the value is unchanged, so assigning the
        /// same value raises no PropertyChanged event.
        /// </summary>
        public RelayCommand cmdCreateScripAlert
        {
            get => _cmdCreateScripAlert;
            set
            {
                if (Equals(_cmdCreateScripAlert, value)) return;
                _cmdCreateScripAlert = value;
                RaisePropertyChangedEvent(Rascal9747.mhPjLpf9CCx45332());
            }
        }

        /// <summary>
        /// Lists are compared by reference, so only assigning a different list notifies the view;
        /// calling Add on the current list, as the constructor does, raises nothing.
        /// </summary>
        public List<string> EnabledExch
        {
            get => _EnabledExch;
            set
            {
                if (Equals(_EnabledExch, value)) return;
                _EnabledExch = value;
                RaisePropertyChangedEvent(Rascal9999.SZSuXXCVsQg76518());
            }
        }

        public string Exchange
        {
            get => _Exchange;
            set
            {
                if (string.Equals(_Exchange, value, StringComparison.Ordinal)) return;
                _Exchange = value;
                RaisePropertyChangedEvent(Rascal9966.d9XInwLFa8f78187());
            }
        }

        public MarketWatchItem CurrentScrip
        {
            get => _CurrentScrip;
            set
            {
                if (Equals(_CurrentScrip, value)) return;
                _CurrentScrip = value;
                RaisePropertyChangedEvent(Rascal9999.a6Zy8Ocr77878190());
            }
        }

        public string Token
        {
            get => _Token;
            set
            {
                if (string.Equals(_Token, value, StringComparison.Ordinal)) return;
                _Token = value;
                RaisePropertyChangedEvent(Rascal9974.eE9bkVEOY3l9151());
            }
        }

        public List<string> EnabledAlertTypes
        {
            get => _EnabledAlertTypes;
            set
            {
                if (Equals(_EnabledAlertTypes, value)) return;
                _EnabledAlertTypes = value;
                RaisePropertyChangedEvent(Rascal9747.h7saXJBKdv654119());
            }
        }

        public string SelectAlert
        {
            get => _SelectAlert;
            set
            {
                if (string.Equals(_SelectAlert, value, StringComparison.Ordinal)) return;
                _SelectAlert = value;
                RaisePropertyChangedEvent(Rascal10017.chWqiiSgbwb26320());
            }
        }

        public List<string> EnabledCondition
        {
            get => _EnabledCondition;
            set
            {
                if (Equals(_EnabledCondition, value)) return;
                _EnabledCondition = value;
                RaisePropertyChangedEvent(Rascal9747.FsIzytu8WOW91982());
            }
        }

        public string SelectedCondition
        {
            get => _SelectedCondition;
            set
            {
                if (string.Equals(_SelectedCondition, value, StringComparison.Ordinal)) return;
                _SelectedCondition = value;
                RaisePropertyChangedEvent(Rascal9747.BOPf24rsD5x18402());
            }
        }

        public string Value
        {
            get => _Value;
            set
            {
                if (string.Equals(_Value, value, StringComparison.Ordinal)) return;
                _Value = value;
                RaisePropertyChangedEvent(Rascal9996.LZwOUv1hd3I69562());
            }
        }

        public bool IsDay
        {
            get => _IsDay;
            set
            {
                if (_IsDay == value) return;
                _IsDay = value;
                RaisePropertyChangedEvent(Rascal9747.aMFqHPgCP4u93006());
            }
        }

        public bool IsGTT
        {
            get => _IsGTT;
            set
            {
                if (_IsGTT == value) return;
                _IsGTT = value;
                RaisePropertyChangedEvent(Rascal9747.c2NsKj3nNll5159());
            }
        }

        public bool IsReplace
        {
            get => _IsReplace;
            set
            {
                if (_IsReplace == value) return;
                _IsReplace = value;
                RaisePropertyChangedEvent(Rascal10022.e97a3db2Eut39017());
            }
        }

        public string OIID
        {
            get => _OIID;
            set
            {
                if (string.Equals(_OIID, value, StringComparison.Ordinal)) return;
                _OIID = value;
                RaisePropertyChangedEvent(Rascal9747.hkbrgr3lf3y49145());
            }
        }

        public bool IsPriceField
        {
            get => _IsPriceField;
            set
            {
                if (_IsPriceField == value) return;
                _IsPriceField = value;
                RaisePropertyChangedEvent(Rascal10009.GjThKWtgHkJ84392());
            }
        }

        public bool IsSMS
        {
            get => _IsSMS;
            set
            {
                if (_IsSMS == value) return;
                _IsSMS = value;
                RaisePropertyChangedEvent(Rascal9747.mlYeZp7oIqf73812());
            }
        }

        public bool IsEmail
        {
            get => _IsEmail;
            set
            {
                if (_IsEmail == value) return;
                _IsEmail = value;
                RaisePropertyChangedEvent(Rascal9747.n1miox9Ubny46789());
            }
        }

        public bool IsClient
        {
            get => _IsClient;
            set
            {
                if (_IsClient == value) return;
                _IsClient = value;
                RaisePropertyChangedEvent(Rascal9747.apAKPuaI5At16878());
                // The search-box flag is recomputed each time IsClient really changes. It is
                // visible only for a non-admin user with IsClient true, so an admin who ticks
                // client gets no search box, and DoCreateScripAlert then uses the first account
                // instead.
                if (NorenStores.userData.UserPrivilege != NorenConstants.UserPrev.Admin && IsClient)
                    IsClientSearchVisible = true;
                else
                    IsClientSearchVisible = false;
            }
        }

        public bool IsClientSearchVisible
        {
            get => _IsClientSearchVisible;
            set
            {
                if (_IsClientSearchVisible == value) return;
                _IsClientSearchVisible = value;
                RaisePropertyChangedEvent(Rascal9747.HQEFvPJihRG24103());
            }
        }

        public bool AllowModify
        {
            get => _AllowModify;
            set
            {
                if (_AllowModify == value) return;
                _AllowModify = value;
                RaisePropertyChangedEvent(Rascal10022.XL2SEcroeZd16129());
            }
        }

        /// <summary>
        /// Loads an existing alert so it can be replaced. Its id is kept in OIID, IsReplace is set,
        /// and AllowModify is cleared after the fields are filled.
        /// </summary>
        public void PrepareReplaceView(ScripAlItems oialert)
        {
            Exchange = oialert.Exchange;
            CroScripAlert.SelectScripBox.SetScrip(oialert.Exchange, oialert.Token, true);
            // The API alert name is mapped back to a display type. An unknown name gives an empty
            // string, which IsAllDataValid later rejects.
            SelectAlert = GetIndexOfAlertName(oialert.AlertName);

            // Value is overwritten only when the alert carries a trigger value; otherwise whatever
            // was already in Value stays.
            if (!string.IsNullOrEmpty(oialert.TriggerValue)) Value = oialert.TriggerValue;

            // The assignment from oialert.Condition a few lines below overwrites this one, so the
            // condition that remains comes from Condition.
            if (oialert.AlertName.Contains(Rascal9966.uLPwJDwcDab43812()))
                SelectedCondition = EnabledCondition[0];
            else
                SelectedCondition = EnabledCondition[1];
            Token = oialert.Token;

            // The Condition code tested here is the same code GetAlertName emits for the first
            // condition, so an alert that was created and then reloaded keeps its condition.
            if (oialert.Condition.Contains(Rascal9747.E7UzSo2FfaJ17076()))
                SelectedCondition = Rascal9966.g0vpQ2W164aw5294();
            else
                SelectedCondition = Rascal9966.ohd0PIq8WSj77457();
            // Only a validity equal to this string selects GTT. Any other value, including null,
            // selects Day. DoCreateScripAlert writes the same string for GTT.
            if (oialert.Validity == Rascal10022.JYjEseiPwqF25962())
            {
                IsGTT = true;
                IsDay = false;
            }
            else
            {
                IsGTT = false;
                IsDay = true;
            }

            // These flags are only ever set to true here, never cleared, so a true value left from
            // earlier stays unless ClearFields ran first.
            if (oialert.IsSMS) IsSMS = true;
            if (oialert.IsEmail) IsEmail = true;

            // A non-empty account id switches the form to client mode. For non-admins the account
            // is preselected in the client box and the search is shown. For admins the IsClient
            // setter has already hidden the search.
            if (!string.IsNullOrEmpty(oialert.AccId))
            {
                IsClient = true;
                if (NorenStores.userData.UserPrivilege != NorenConstants.UserPrev.Admin)
                {
                    CroScripAlert.SelectClientBox.SetAccount(oialert.AccId, false, string.Empty);
                    IsClientSearchVisible = true;
                }
            }

            OIID = oialert.OiId;
            CroScripAlert.txtRemarks.Text = oialert.Remarks;
            IsReplace = true;
            CroScripAlert.Title = Rascal10019.Rtw4q9fPeHL65905() + oialert.OiId;
            CroScripAlert.btnCreate.Content = Rascal10007.q9aWTDO9Ngg4530();
            AllowModify = false;
            CroScripAlert.txtValue.Focus();
        }

        /// <summary>
        /// Loads an existing alert as the starting point for a new one. IsReplace is false, so
        /// submitting places a fresh alert. OIID is left unchanged but is not sent.
        /// </summary>
        public void PrepareModifyView(ScripAlItems oialert)
        {
            MarketWatchItem mw = null;

            Exchange = oialert.Exchange;
            CroScripAlert.SelectScripBox.SetScrip(oialert.Exchange, oialert.Token, true);
            // The lookup key is exchange, then a separator string, then token. If the scrip is not
            // in the store, mw is null and ShowFields clears Token, but Token is restored from the
            // alert a few lines later.
            mw = ScripsStore.GetByTokenKey(oialert.Exchange + Rascal9966.DBvXYBpbaUj99044() + oialert.Token);

            ShowFields(mw);

            SelectAlert = GetIndexOfAlertName(oialert.AlertName);
            // For alert type 0 the value is refilled from the scrip's current LTP, not from the
            // stored trigger. If mw is null, Value becomes null.
            if (SelectAlert == EnabledAlertList[0]) Value = mw?.LTP.ToString();

            Token = oialert.Token;
            if (oialert.Condition.Contains(Rascal9747.E7UzSo2FfaJ17076()))
                SelectedCondition = Rascal9966.g0vpQ2W164aw5294();
            else
                SelectedCondition = Rascal9966.ohd0PIq8WSj77457();
            if (oialert.Validity == Rascal10022.JYjEseiPwqF25962())
            {
                IsGTT = true;
                IsDay = false;
            }
            else
            {
                IsGTT = false;
                IsDay = true;
            }

            CroScripAlert.txtRemarks.Text = oialert.Remarks;
            IsReplace = false;
            CroScripAlert.Title = Rascal9963.qR6XseMNDjX63740();
            CroScripAlert.btnCreate.Content = Rascal10017.ASjFqkmAtX627538();
            CroScripAlert.txtValue.Focus();
            AllowModify = true;
        }

        /// <summary>
        /// ShowFields must run before SetScrip, because it sets the Token that SetScrip reads. When
        /// mw has no ScripInfo, Token is empty.
        /// </summary>
        public void CreateBasketWin(MarketWatchItem mw)
        {
            Exchange = mw.Exchange;
            ShowFields(mw);

            CroScripAlert.SelectScripBox.SetScrip(Exchange, Token, true);

            if (SelectAlert == EnabledAlertList[0]) Value = mw.LTP.ToString();
            CroScripAlert.txtValue.Focus();

            IsReplace = false;
        }

        /// <summary>
        /// Resets the form to the first entry of each list. The Count guards leave a selection
        /// unchanged when its list is empty.
        /// </summary>
        public void ClearFields()
        {
            if (EnabledAlertTypes.Count > 0) SelectAlert = EnabledAlertTypes[0];
            if (EnabledCondition.Count > 0) SelectedCondition = EnabledCondition[0];

            if (EnabledExch.Count > 0) Exchange = EnabledExch[0];

            Value = Rascal9747.oS0S0owIfop13091();

            CroScripAlert.Title = Rascal9963.qR6XseMNDjX63740();
            CroScripAlert.btnCreate.Content = Rascal10017.ASjFqkmAtX627538();
            CroScripAlert.txtRemarks.Text = string.Empty;

            CroScripAlert.SelectScripBox.ResetWatchScrip();
            IsSMS = false;
            IsEmail = false;
            // Clearing IsClient also hides the client search through its setter, if the flag was
            // true before.
            IsClient = false;
            IsReplace = false;
            AllowModify = true;

            // The nested ifs have no braces, so the inner if is the outer one's body. An admin
            // with at least one account gets the search explicitly hidden, and the following
            // NotifyShowSearchBtn call runs for every user.
            if (NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.Admin)
                if (NorenStores.entityStore.GetAccounts().Count > 0)
                    IsClientSearchVisible = false;
            CroScripAlert.SelectClientBox.NotifyShowSearchBtn(false);
        }

        /// <summary>
        /// Nothing is sent and no field changes when validation fails. On success the request is
        /// sent and the value box is cleared before any response arrives.
        /// </summary>
        public void DoCreateScripAlert()
        {
            if (IsAllDataValid())
            {
                var mw = CroScripAlert.SelectScripBox.GetSelectedItem();

                OiCreation oc = new OiCreation();
                oc.SrcUserId = NorenStores.userData.LoggedInUser;
                // For example, alert type EnabledAlertList[0] with the condition
                // EnabledCondition[0] produces Rascal10024.HsFNyHTWc2k25687(); with the other
                // condition it produces Rascal9999.vtaaeawU5hV23545().
                oc.AlName = GetAlertName(SelectAlert, SelectedCondition);
                oc.Exchange = mw?.Exchange;
                oc.Token = mw?.Token;
                oc.TradingSymbol = mw?.Trading_Symbol;

                // If neither IsDay nor IsGTT is true, Validity keeps whatever default OiCreation
                // gives it.
                if (IsDay)
                    oc.Validity = Rascal9747.g3QS8GuXujj33329();
                else if (IsGTT)
                    oc.Validity = Rascal10022.JYjEseiPwqF25962();

                OiVariable oi = new OiVariable();
                oi.VariableName = Rascal10022.egI2dDTwokH1118();
                // A float-numeric box means Value is parsed as a double and converted by
                // ConvertRupeesToPaisa using the scrip info. Otherwise Value is parsed as a long
                // and sent unchanged.
                if (CroScripAlert.txtValue.IsFloatNumeric)
                    oi.VariableValue = PriceConvertor.ConvertRupeesToPaisa(UFT_Convertor.GetDoubleValue(Value),
                        mw?.ScripInfo);
                else
                    oi.VariableValue = UFT_Convertor.GetLongValue(Value);

                // Each request carries exactly one variable, holding the trigger value.
                oc.Oivariables.Add(oi);
                oc.RemarksText = CroScripAlert.txtRemarks.Text.ToString();

                // Precision and multiplier are set only when the scrip has info;
                // IsAllDataValid has already dereferenced SelectedSecurity(), so a null scrip
                // never reaches this point.
                if (mw?.ScripInfo != null)
                {
                    oc.PricePrecision = mw.ScripInfo.PreciPoints;
                    oc.Multiplier = mw.ScripInfo.Multiplier;
                }

                oc.SrcBrokerId = NorenStores.userData.get_LoggedInBroker();

                oc.Sms = IsSMS;
                oc.Email = IsEmail;

                // The client id comes from the client box when its search is visible. Otherwise an
                // admin with accounts uses the first account. In every other case ClientId is not
                // set.
                if (IsClient && IsClientSearchVisible)
                    oc.ClientId = CroScripAlert.SelectClientBox.__getSelectedViewId();
                else if (IsClient && NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.Admin
                         && NorenStores.entityStore.GetAccounts().Count > 0)
                    oc.ClientId = NorenStores.entityStore.GetAccounts()[0];

                // IsReplace decides whether the request replaces the alert with id OIID or places
                // a new one. Both requests use CreateScripAlert as the callback.
                if (IsReplace)
                {
                    oc.OiId = OIID;
                    ReqBroker.SendRePlaceScripAlertReq(Rascal9963.qxsCyrTh6Lm41276(),
                        oc, CreateScripAlert);
                }
                else
                {
                    ReqBroker.SendPlaceScripAlertReq(Rascal9963.K0MEzxxj3xE65691(),
                        oc, CreateScripAlert);
                }

                // Clears the value, then focuses the value box and selects its text, so the next
                // alert can be typed straight away.
                Value = Rascal9747.oS0S0owIfop13091();
                FocusManager.SetFocusedElement(CroScripAlert, CroScripAlert.txtValue);
                Keyboard.Focus(CroScripAlert.txtValue);
                CroScripAlert.txtValue.SelectAll();
            }
        }

        /// <summary>
        /// Runs checks in a fixed order and stops at the first failure, showing a warning and
        /// usually moving focus. Later checks can assume that the earlier ones passed.
        /// </summary>
        public bool IsAllDataValid()
        {
            ScripData sd = null;
            bool checkVal = false;

            if (!CroScripAlert.SelectScripBox.Validate(CroScripAlert, Rascal10013.WGiCLBgOMUk47161()))
                return false;

            if (string.IsNullOrEmpty(Exchange))
            {
                CroScripAlert.cbxExchangeMarket.Focus();
                UFT_Helper.ShowMessageBox(CroScripAlert, Rascal9747.qUttEbiQ7xW29984(), Rascal10020.ygXphh9diNx35403(),
                    NorenConstants.IconType.Warning);
                return false;
            }

            if (string.IsNullOrEmpty(SelectedCondition))
            {
                CroScripAlert.cbxExchangeMarket.Focus();
                UFT_Helper.ShowMessageBox(CroScripAlert, Rascal9747.qUttEbiQ7xW29984(), Rascal9963.qaXyn32l4cf40574(),
                    NorenConstants.IconType.Warning);
                return false;
            }

            if (string.IsNullOrEmpty(SelectAlert))
            {
                CroScripAlert.cbxExchangeMarket.Focus();
                UFT_Helper.ShowMessageBox(CroScripAlert, Rascal9747.qUttEbiQ7xW29984(), Rascal10020.SD3WZe9ltd91774(),
                    NorenConstants.IconType.Warning);
                return false;
            }

            // The selected item is dereferenced without a null check. This is reached only after
            // the scrip box's Validate call has passed.
            sd = CroScripAlert.SelectScripBox.GetSelectedItem().ScripInfo;

            // A scrip whose option type equals this string is rejected, whatever the alert type.
            if (sd?.OptionType == Rascal10003.LUM1CpfWLjl55750())
            {
                UFT_Helper.ShowMessageBox(null, Rascal9983.sqGsDLDDLMP80835(), Rascal9747.iGPgM87gH2n66309(),
                    NorenConstants.IconType.Warning);
                return false;
            }

            // The client selection is validated only while the client search box is visible.
            if (IsClient && IsClientSearchVisible) if (!CroScripAlert.SelectClientBox.ValidateSelection(CroScripAlert)) return false;

            // Alert types 5 and 6 skip every value check. GetAlertName also gives each of them a
            // single name that ignores the condition.
            if (SelectAlert == EnabledAlertList[5] || SelectAlert == EnabledAlertList[6]) return true;

            // Type 2 is checked with IsValidPrice against the scrip data. checkVal stays false for
            // type 2, so the float branch below does not check it a second time.
            if (SelectAlert == EnabledAlertList[2] && !DataValidator.IsValidPrice(Value, sd))
            {
                CroScripAlert.txtValue.Focus();
                UFT_Helper.ShowMessageBox(null, Rascal9983.sqGsDLDDLMP80835(), Rascal9975.Eo1YqINJ8ZS78031(),
                    NorenConstants.IconType.Warning);
                return false;
            }

            if (SelectAlert != EnabledAlertList[2]) checkVal = true;

            // value validation
            if (CroScripAlert.txtValue.IsFloatNumeric)
            {
                if (checkVal)
                    if (!DataValidator.ValidatePrice(Value, sd, CroScripAlert.txtValue, CroScripAlert,
                            Rascal9996.LZwOUv1hd3I69562()))
                        return false;
            }
            else if (SelectAlert != EnabledAlertList[7])
            {
                if (!DataValidator.IsValidNumber(Value))
                {
                    CroScripAlert.txtValue.Focus();
                    UFT_Helper.ShowMessageBox(CroScripAlert, Rascal9983.sqGsDLDDLMP80835(),
                        Rascal9975.Eo1YqINJ8ZS78031(), NorenConstants.IconType.Warning);
                    return false;
                }
            }
            else if (!DataValidator.ValidatePrice(Value, sd, CroScripAlert.txtValue, CroScripAlert,
                         Rascal9996.LZwOUv1hd3I69562()))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Any condition other than the first string, including null, maps to the second condition
        /// code. Types 0 to 4, 8 and 9 each have two names, types 5 to 7 have one each, and an
        /// unmatched type returns an empty string.
        /// </summary>
        public string GetAlertName(string alerttype, string conditionstr)
        {
            string condition = string.Empty;

            if (conditionstr == Rascal9966.g0vpQ2W164aw5294())
                condition = Rascal9747.E7UzSo2FfaJ17076();
            else
                condition = Rascal9966.E6lDt6v6cu099720();

            // Every name returned below maps back to the same type in GetIndexOfAlertName, so a
            // created alert reloads with its original type.
            if (alerttype == EnabledAlertList[0])
            {
                if (condition == Rascal9747.E7UzSo2FfaJ17076())
                    return Rascal10024.HsFNyHTWc2k25687();
                return Rascal9999.vtaaeawU5hV23545();
            }

            if (alerttype == EnabledAlertList[1])
            {
                if (condition == Rascal9747.E7UzSo2FfaJ17076())
                    return Rascal10004.JXLT2MoUUOl50670();
                return Rascal9996.OqTNCrlDUn555887();
            }

            if (alerttype == EnabledAlertList[2])
            {
                if (condition == Rascal9747.E7UzSo2FfaJ17076())
                    return Rascal9975.Avm90IvaR0412();
                return Rascal9963.E0ZhQ1a9OlT94913();
            }

            if (alerttype == EnabledAlertList[3])
            {
                if (condition == Rascal9747.E7UzSo2FfaJ17076())
                    return Rascal10020.Lomq0TcQbGF21151();
                return Rascal9974.hWA8p0Exodw50584();
            }

            if (alerttype == EnabledAlertList[4])
            {
                if (condition == Rascal9747.E7UzSo2FfaJ17076())
                    return Rascal9963.c47x5cZaxOc73323();
                return Rascal9999.Tv10WyfHS3047956();
            }

            if (alerttype == EnabledAlertList[8])
            {
                if (condition == Rascal9747.E7UzSo2FfaJ17076())
                    return Rascal10025.fr6zLMbZ5nU14352();
                return Rascal9974.RT63Wis7HMT59265();
            }

            if (alerttype == EnabledAlertList[9])
            {
                if (condition == Rascal9747.E7UzSo2FfaJ17076())
                    return Rascal9999.dWTUgHv30wT55552();
                return Rascal9747.AwNJs2CvuNf21561();
            }

            if (alerttype == EnabledAlertList[5]) return Rascal10022.YxiIJiVrNMC34616();

            if (alerttype == EnabledAlertList[6]) return Rascal9966.uADMenGqJDp49914();

            if (alerttype == EnabledAlertList[7]) return Rascal10009.yaENwSmO9b459345();

            return string.Empty;
        }

        /// <summary>
        /// Must be called before any method that touches the window.
        /// </summary>
        public void SetParentView(CreateScripAlertWin win)
        {
            CroScripAlert = win;
        }

        /// <summary>
        ///     Shows the scrip selected in the window and fills the alert value from it.
        /// </summary>
        public void SearchValue()
        {
            if (CroScripAlert != null)
            {
                // CurrentScrip is reset first, so it stays null when no scrip is selected.
                CurrentScrip = null;
                var scrip = CroScripAlert.SelectScripBox.GetSelectedItem();
                if (scrip != null)
                {
                    ShowFields(scrip);
                    SetFields(scrip);
                }
            }
        }

        /// <summary>
        ///     This will set the Value textfield with the scrip's data based on the alert type selected!
        /// </summary>
        public void SetFields(MarketWatchItem mw)
        {
            // Chooses which live field of the scrip fills Value for the selected type. Types 5, 6
            // and 8 leave Value unchanged. The ask-price branch compares against a separate string
            // rather than an EnabledAlertList entry.
            if (SelectAlert == EnabledAlertList[0])
                Value = mw.LTP.ToString();
            else if (SelectAlert == EnabledAlertList[2])
                Value = mw.ATP.ToString();
            else if (SelectAlert == EnabledAlertList[7])
                Value = mw.Volume.ToString();
            else if (SelectAlert == EnabledAlertList[3])
                Value = mw.OI.ToString();
            else if (SelectAlert == EnabledAlertList[4])
                Value = mw.TotalOI.ToString();
            else if (SelectAlert == EnabledAlertList[1])
                Value = mw.PercChange.ToString();
            else if (SelectAlert == Rascal9747.RVqtCTEhRav97148())
                Value = mw.AskPrice1.ToString();
            else if (SelectAlert == EnabledAlertList[9])
                Value = mw.BidPrice1.ToString();
        }

        /// <summary>
        ///     This function will set the current scrip in the scrip alert and also set the value textbox property according to
        ///     the values of scrip
        /// </summary>
        /// <param name="mw"></param>
        public void ShowFields(MarketWatchItem mw)
        {
            // With scrip info, the value box is configured from it and Token is taken from the
            // scrip. Without it, the box is reset, given focus, and Token becomes empty.
            CurrentScrip = mw;
            if (CurrentScrip != null && CurrentScrip.ScripInfo != null)
            {
                CroScripAlert.txtValue.SetScripInfo(CurrentScrip.ScripInfo);

                Token = mw.Token;
            }
            else
            {
                CroScripAlert.txtValue.SetScripInfo(null);
                CroScripAlert.txtValue.Focus();
                Token = string.Empty;
            }
        }

        /// <summary>
        ///     Returns the ALERT Type to be shown in the GUI for the
        ///     alert name returned in the API call.
        /// </summary>
        /// <param name="Value"></param>
        /// <returns></returns>
        public string GetIndexOfAlertName(string Value)
        {
            // The parameter Value hides the Value property inside this method. Both names of a
            // two-name type map to that one type, so the condition is lost here and must be
            // recovered from the alert's Condition.
            if (Value == Rascal10024.HsFNyHTWc2k25687() || Value == Rascal9999.vtaaeawU5hV23545())
                return EnabledAlertList[0];
            if (Value == Rascal10004.JXLT2MoUUOl50670() || Value == Rascal9996.OqTNCrlDUn555887())
                return EnabledAlertList[1];
            if (Value == Rascal9975.Avm90IvaR0412() || Value == Rascal9963.E0ZhQ1a9OlT94913())
                return EnabledAlertList[2];
            if (Value == Rascal10020.Lomq0TcQbGF21151() || Value == Rascal9974.hWA8p0Exodw50584())
                return EnabledAlertList[3];
            if (Value == Rascal9963.c47x5cZaxOc73323() || Value == Rascal9999.Tv10WyfHS3047956())
                return EnabledAlertList[4];
            if (Value == Rascal10022.YxiIJiVrNMC34616())
                return EnabledAlertList[5];
            if (Value == Rascal9966.uADMenGqJDp49914())
                return EnabledAlertList[6];
            if (Value == Rascal10009.yaENwSmO9b459345())
                return EnabledAlertList[7];
            if (Value == Rascal9999.dWTUgHv30wT55552() || Value == Rascal9747.AwNJs2CvuNf21561())
                return EnabledAlertList[9];
            if (Value == Rascal10025.fr6zLMbZ5nU14352() || Value == Rascal9974.RT63Wis7HMT59265())
                return EnabledAlertList[8];
            return string.Empty;
        }

        /// <summary>
        ///     This function will be called when the API response for the alert request comes
        /// </summary>
        /// <param name="hdr"></param>
        /// <param name="isError"></param>
        /// <param name="bytes"></param>
        /// <param name="bodyBytes"></param>
        public void CreateScripAlert(IExtensible hdr, bool isError, byte[] bytes, byte[] bodyBytes)
        {
            // Dispatcher.Invoke runs the body on the UI thread and blocks the caller until it
            // finishes, so the message boxes are shown from the dispatcher thread.
            Application.Current.Dispatcher.Invoke(delegate
            {
                OiStatus oialstatus = hdr as OiStatus;

                // On error the body bytes go to CheckForErrCode, and no status popup is shown.
                if (isError)
                {
                    NorenUtils.CheckForErrCode(bodyBytes,
                        Rascal10005.VMA2RLdAmfu20652());
                    return;
                }

                // A header that is not an OiStatus shows nothing.
                if (oialstatus != null)
                {
                    var msg = Rascal9963.PdmH7nQvIAM91163() + oialstatus.OI_STATUS;

                    // The alert id is appended only when the status carries one.
                    if (!string.IsNullOrEmpty(oialstatus.OiId))
                        msg = msg + Rascal9747.VzHm3WZQVkZ61196() + oialstatus.OiId;

                    UFT_Helper.ShowPopUpMessage(msg, Rascal10005.VMA2RLdAmfu20652(),
                        NorenConstants.LogMsgType.Alert);
                }
            });
        }
    }

    /// <summary>
    /// A grid row whose setters notify the view only on real changes. MarketToken is a plain field
    /// and raises no notification.
    /// </summary>
    public sealed class ScripBasketGridData : ObservableObject
    {
        public string MarketToken;

        private string _TrdSym;
        private double _Margin;

        public string TrdSym
        {
            get => _TrdSym;
            set
            {
                if (string.Equals(_TrdSym, value, StringComparison.Ordinal)) return;
                _TrdSym = value;
                RaisePropertyChangedEvent(Rascal9966.FJs8LyFrKx846614());
            }
        }

        public double Margin
        {
            get => _Margin;
            set
            {
                if (_Margin == value) return;
                // Negative margins are ignored: setting -5 keeps the previous value and raises
                // nothing, while zero is accepted.
                if (0 > value) return;
                _Margin = value;
                RaisePropertyChangedEvent(Rascal10022.fBPsHPK4IN279183());
            }
        }
    }
}
