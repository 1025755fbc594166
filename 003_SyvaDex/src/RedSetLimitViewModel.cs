/*
 * Backs a window for editing one entity's risk limits. ArrangeData loads a RedParamItem into this
 * view model and into controls of the RedSetLimitsWindow. ClickUpdateBtn reads them back into a
 * new OmsProtos.Limits, sends it through ReqBroker.UpdateLimits and closes the window. OnWinInit
 * has to run before ArrangeData or ClickUpdateBtn, because both reach the window's controls
 * through the reference it stores. When the MULTILIMITSETTER role is enabled, ten exposure-type
 * limits are edited as MultiplierItem rows whose values sit in MultiplierItem._MultiplierDic;
 * SetValue fills those rows whenever RedParam changes, and ClickUpdateBtn reads them back. Copying
 * and loading a preset goes through CopyParam, a deep clone held by this instance.
 */
using MilaBex;
using SyreVex;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed partial class RedSetLimitViewModel : BaseWinViewModel
    {
        /// <summary>
        /// Set only by OnWinInit. ArrangeData and ClickUpdateBtn use it without a null check, while
        /// ClickColumnChooser guards it with ?., so only the column chooser can be clicked before
        /// OnWinInit.
        /// </summary>
        RedSetLimitsWindow redSetLimitsWindow;
        /// <summary>
        /// Starts true. When it is false, ClickUpdateBtn shows a warning and returns before
        /// anything is built or sent, and the window stays open.
        /// </summary>
        public bool bAdmin = true;
        /// <summary>
        /// Used only in ClickUpdateBtn's non-admin branch, where comparing it with
        /// LIMIT_REJECTED_BY_HIGHER_ENTITY picks which suffix is added to the warning title.
        /// </summary>
        public string sFamName = string.Empty;
        /// <summary>
        /// Set by ArrangeData to true only when its text argument equals LIMITS_VALIDATE. When it
        /// is true, ClickUpdateBtn still sends the update but skips the follow-up request that
        /// re-fetches the entity's limits.
        /// </summary>
        public bool isValidate = false;
        /// <summary>
        /// The early return on an equal value means that setting the same object again raises
        /// nothing and skips both side effects. On a real change the item is also pushed into
        /// _setLimitsdata.redParamItem, so _setLimitsdata must already be assigned. In multiplier
        /// mode the ten MultiplierItem rows are refilled from the new limits.
        /// </summary>
        public RedParamItem RedParam { get => _redParam; set { if (object.Equals(_redParam, value)) return; _redParam = value; NotifyPropertyChanged("RedParam");  _setLimitsdata.redParamItem= RedParam; if (showLimtMulti == Visibility.Visible) SetValue(RedParam); } }
        /// <summary>
        /// ArrangeData hands this object to the property grid, and the RedParam setter keeps its
        /// redParamItem pointed at the current item.
        /// </summary>
        public SetLimitsData _setLimitsdata { get => _setlimitsdata; set { if (object.Equals(_setlimitsdata, value)) return; _setlimitsdata = value; NotifyPropertyChanged("_setLimitsdata"); } }
        /// <summary>
        /// ArrangeData sets it true only for an account-search entity whose client record has a
        /// non-blank family; in every other case, and at the start of ClickShowFamily, it is false.
        /// </summary>
        public bool bShowFamInfo { get => _bShowFamInfo; set { if (_bShowFamInfo == value) return; _bShowFamInfo = value; NotifyPropertyChanged("bShowFamInfo"); } }
        private RedParamItem _redParam;
        private SetLimitsData _setlimitsdata;
        private bool _bShowFamInfo;
        private bool _isEnabled = false;
        /// <summary>
        /// ArrangeData sets this true only when RedParam.Level equals SELF, and false for every
        /// other level.
        /// </summary>
        public bool isEnabled { get => _isEnabled; set { if (_isEnabled == value) return; _isEnabled = value; NotifyPropertyChanged("isEnabled"); } }
        private RelayCommand _cmdCopyPreset;
        public RelayCommand cmdCopyPreset { get => _cmdCopyPreset; set { if (object.Equals(_cmdCopyPreset, value)) return; _cmdCopyPreset = value; NotifyPropertyChanged("cmdCopyPreset"); } }
        private RCommand<object> _cmdShowFamily;
        public RCommand<object> cmdShowFamily { get => _cmdShowFamily; set { if (object.Equals(_cmdShowFamily, value)) return; _cmdShowFamily = value; NotifyPropertyChanged("cmdShowFamily"); } }
        private string _Fam;
        public string Fam { get => _Fam; set { if (string.Equals(_Fam, value)) return; _Fam = value; NotifyPropertyChanged("Fam"); } }

        /// <summary>
        /// Null until CopyPreset runs. While it is null, LoadPreset shows an error and changes
        /// nothing. It lives only as long as this view model.
        /// </summary>
        private RedParamItem CopyParam = null;
        /// <summary>
        /// _redParam is assigned directly rather than through RedParam, so the constructor neither
        /// touches _setLimitsdata nor runs SetValue.
        /// </summary>
        public RedSetLimitViewModel()
        {
            CopyParam = null;
            _redParam = new RedParamItem();
            // cmdCopyPreset runs CopyPreset directly. ClickCopyPreset below is not wired to any
            // command in this constructor.
            cmdCopyPreset = new RelayCommand(() => CopyPreset());
            cmdLoadPreset = new RelayCommand(() => LoadPreset());
            cmdClickUpdateBtn = new RelayCommand(()=> ClickUpdateBtn());
            cmdColumnChooser = new RelayCommand(() => ClickColumnChooser());
            cmdShowFamily = new RCommand<object>(UFTConstants.SHOW_DETAILS, (h) => ClickShowFamily(h));
            srcLimitMulti = new ObservableCollection<MultiplierItem>();
            // The role check is made once, here. showLimtMulti then decides whether RedParam
            // changes run SetValue, whether OnWinInit widens the window, and which source
            // ClickUpdateBtn uses for the ten multiplier limits.
            showLimtMulti = UFT_Helper.IsRoleEnabled(UFTConstants.MULTILIMITSETTER) ? Visibility.Visible : Visibility.Collapsed;
            // Rows are created only in multiplier mode, so srcLimitMulti stays empty otherwise.
            if (showLimtMulti == Visibility.Visible)
            {
                Load_Limit();
            }
        }
        /// <summary>
        /// Must run before ArrangeData, because ArrangeData sets the profile combo, the family
        /// checkbox and the property grid through this reference.
        /// </summary>
        public void OnWinInit(RedSetLimitsWindow redSetLimits)
        {
            redSetLimitsWindow = redSetLimits;
            // Only multiplier mode changes the width. Otherwise the window keeps the width it
            // already has.
            if (showLimtMulti == Visibility.Visible)
                redSetLimits.Width = 640;
        }

        /// <summary>
        /// The order matters here. RedParam is set first, so its setter updates _setLimitsdata and
        /// refills the multiplier rows. The profile list is reloaded before SelectedProfile is set
        /// from the item. The text argument only decides isValidate; LoadPreset passes an empty
        /// string, so a loaded preset is never treated as validation.
        /// </summary>
        public void ArrangeData(RedParamItem risk, string text)
        {
            RedParam = risk;
            CmbDataProfileNames = NorenStores.redProfilesStore.Profiles();
            bShowFamInfo = false;
            // EntityInfo[0] holds the search kind and EntityInfo[1] the id used for the client
            // lookup. The Length > 1 test keeps the [1] access in range. Entities with no family
            // leave Fam unchanged from any earlier call.
            if (RedParam.EntityInfo != null && RedParam.EntityInfo.Length > 1 && RedParam.EntityInfo[0] == UFTConstants.SEARCHENTITY_ACCOUNTSEARCH)
            {
                AccountInfo ac = NorenStores.entityStore.GetClientInfo(RedParam.EntityInfo[1]);
                if (ac != null && !string.IsNullOrWhiteSpace(ac.AcFamily))
                {
                    Fam = ac.AcFamily;
                    bShowFamInfo = true;
                }
            }
            isValidate = text == UFTConstants.LIMITS_VALIDATE ? true : false;
            // An empty profile name clears the combo's selection directly through the window; a
            // non-empty one goes through the SelectedProfile binding instead.
            if (string.IsNullOrEmpty(risk.redParam.Limits.ProfileName))
                redSetLimitsWindow.cmbProfile.SelectedIndex = -1;
            else
                SelectedProfile = risk.redParam.Limits.ProfileName;
            isEnabled = false;
            if (RedParam.Level.Equals(UFTConstants.SELF))
                isEnabled = true;
            // The family checkbox is set on the control itself, not through a bound property, and
            // ClickUpdateBtn later reads it back the same way.
            redSetLimitsWindow.chk_FamilyRisk.IsChecked = RedParam.redParam.Limits.FamilyRisk;
            // Raised explicitly because the RedParam setter stays silent when the same object is
            // passed again. Without this call, bindings would not re-read the item after a
            // repeated ArrangeData.
            NotifyPropertyChanged("RedParam");
            // Hands the property grid the shared _setLimitsdata, whose redParamItem the RedParam
            // setter has just updated.
            redSetLimitsWindow.propGrid.SetPropColumnChooser(false, _setLimitsdata);
        }

        private String _SelectedProfile;
        public String SelectedProfile { get => _SelectedProfile; set { if (string.Equals(_SelectedProfile, value)) return; _SelectedProfile = value; NotifyPropertyChanged("SelectedProfile"); } }

        private ObservableCollection<String> _CmbDataProfileNames;
        public ObservableCollection<String> CmbDataProfileNames { get => _CmbDataProfileNames; set { if (object.Equals(_CmbDataProfileNames, value)) return; _CmbDataProfileNames = value; NotifyPropertyChanged("CmbDataProfileNames"); } }

        private RelayCommand _cmdLoadPreset;
        public RelayCommand cmdLoadPreset { get => _cmdLoadPreset; set { if (object.Equals(_cmdLoadPreset, value)) return; _cmdLoadPreset = value; NotifyPropertyChanged("cmdLoadPreset"); } }

        private void CopyPreset()
        {
            // Only remembers a copy of the current limits as the preset. LoadPreset applies it later
            // to whatever entity is open at that time.
            CopyParam = new RedParamItem { redParam = ProtoBuf.Serializer.DeepClone(RedParam.redParam) };
        }

        private void LoadPreset()
        {
            // Guards the case where LoadPreset is used before any CopyPreset in this view model's
            // life.
            if (CopyParam == null)
            {
                UFT_Helper.ShowMessageBox(null, "No Limit Preset to Load", "Load Preset", NorenConstants.IconType.IconError);
                return;
            }
            else
            {
                // A copy of the preset brings its limit values, but the target's identity is kept:
                // entity info, family check, level and entity id. Without these lines a load would
                // move the preset onto the entity it was copied from.
                RedParamItem preset = new RedParamItem { redParam = ProtoBuf.Serializer.DeepClone(CopyParam.redParam) };
                preset.EntityInfo = RedParam.EntityInfo;
                preset.FamilyCheck = RedParam.FamilyCheck;
                preset.Level = RedParam.Level;
                preset.redParam.Limits.EntityId = RedParam.redParam.Limits.EntityId;
                // The preset goes through the full ArrangeData path, so its profile name,
                // family-risk flag and limits fill the window. Because the text argument is empty,
                // isValidate becomes false, and a later update will re-fetch the limits.
                ArrangeData(preset, String.Empty);
            }
        }
        private ICommand _cmdClickUpdateBtn;
        public ICommand cmdClickUpdateBtn { get => _cmdClickUpdateBtn; set { if (object.Equals(_cmdClickUpdateBtn, value)) return; _cmdClickUpdateBtn = value; NotifyPropertyChanged("cmdClickUpdateBtn"); } }
        private ICommand _cmdColumnChooser;
        public ICommand cmdColumnChooser { get => _cmdColumnChooser; set { if (object.Equals(_cmdColumnChooser, value)) return; _cmdColumnChooser = value; NotifyPropertyChanged("cmdColumnChooser"); } }

        /// <summary>
        /// Does nothing until OnWinInit has stored the window.
        /// </summary>
        public void ClickColumnChooser()
        {
            redSetLimitsWindow?.propGrid.InvokeColumnChooser();
        }

        /// <summary>
        /// Three checks run in order: an empty profile name, a non-admin user, then multiplier
        /// validation. Each one returns before the try block and leaves the window open for
        /// correction. Only reaching the end closes the window.
        /// </summary>
        public void ClickUpdateBtn()
        {
            // Reads the combo's Text rather than SelectedProfile, and that same Text is what gets
            // sent as ProfileName.
            if (string.IsNullOrEmpty(redSetLimitsWindow.cmbProfile.Text))
            {
                UFT_Helper.ShowMessageBox(redSetLimitsWindow, "Profile Name Should not be empty", "Create Profile", NorenConstants.IconType.IconWarning);
                return;
            }
            if (!bAdmin)
            {
                // Both branches block the update; sFamName only chooses which constant is appended
                // to the dialog title.
                if (sFamName == UFTConstants.LIMIT_REJECTED_BY_HIGHER_ENTITY)
                    UFT_Helper.ShowMessageBox(redSetLimitsWindow, "Profile Name Should not be empty", sFamName + UFTConstants.VIEWMODEL_ENTITY_TXT, NorenConstants.IconType.IconWarning);
                else
                    UFT_Helper.ShowMessageBox(redSetLimitsWindow, "Profile Name Should not be empty", sFamName + UFTConstants.VIEWMODEL_UNAUTHORIZED_TXT, NorenConstants.IconType.IconWarning);
                return;
            }
            if (showLimtMulti == Visibility.Visible)
            {
                // ValidateAll is static and covers all multiplier rows. A false result stops the
                // update before anything is sent.
                bool bval = MultiplierItem.ValidateAll();
                if (bval == false)
                    return;
            }
            try
            {
                // A fresh message is built rather than sending the edited item. Segment, ExchSeg
                // and Product are copied only when non-empty, so an empty one stays unset in the
                // outgoing message.
                OmsProtos.Limits limit = new OmsProtos.Limits();
                var limits = RedParam.redParam.Limits;
                limit.EntityId = limits.EntityId;
                if (!string.IsNullOrEmpty(limits.Segment))
                    limit.Segment = limits.Segment;
                if (!string.IsNullOrEmpty(limits.ExchSeg))
                    limit.ExchSeg = limits.ExchSeg;
                if (!string.IsNullOrEmpty(limits.Product))
                    limit.Product = limits.Product;
                limit.ProfileName = redSetLimitsWindow.cmbProfile.Text;
                // FamilyRisk comes from the window's checkbox, not from the item, so the checkbox
                // state at click time is what gets sent.
                limit.FamilyRisk = redSetLimitsWindow.chk_FamilyRisk.IsChecked.Value ? true : false;
                limit.SrcBrokerId = limits.SrcBrokerId;
                limit.SrcUserId = limits.SrcUserId;
                // The brokerage percentage fields and the flat percentage are copied unchanged;
                // only the amount fields further down go through the price converter.
                limit.BrokeragePercEqMargin = limits.BrokeragePercEqMargin;
                limit.BrokeragePercEqIntraday = limits.BrokeragePercEqIntraday;
                limit.BrokeragePercEqCac = limits.BrokeragePercEqCac;
                limit.BrokeragePercEqHl = limits.BrokeragePercEqHl;
                limit.BrokeragePercEqBo = limits.BrokeragePercEqBo;
                limit.BrokeragePercDerMargin = limits.BrokeragePercDerMargin;
                limit.BrokeragePercDerIntraday = limits.BrokeragePercDerIntraday;
                limit.BrokeragePercDerHl = limits.BrokeragePercDerHl;
                limit.BrokeragePercDerBo = limits.BrokeragePercDerBo;
                limit.BrokeragePercDerOptionMargin = limits.BrokeragePercDerOptionMargin;
                limit.BrokeragePercDerOptionIntraday = limits.BrokeragePercDerOptionIntraday;
                limit.BrokeragePercDerOptionHl = limits.BrokeragePercDerOptionHl;
                limit.BrokeragePercDerOptionBo = limits.BrokeragePercDerOptionBo;
                limit.BrokeragePercFxMargin = limits.BrokeragePercFxMargin;
                limit.BrokeragePercFxIntraday = limits.BrokeragePercFxIntraday;
                limit.BrokeragePercFxHl = limits.BrokeragePercFxHl;
                limit.BrokeragePercFxBo = limits.BrokeragePercFxBo;
                limit.BrokeragePercFxOptionMargin = limits.BrokeragePercFxOptionMargin;
                limit.BrokeragePercFxOptionIntraday = limits.BrokeragePercFxOptionIntraday;
                limit.BrokeragePercFxOptionHl = limits.BrokeragePercFxOptionHl;
                limit.BrokeragePercFxOptionBo = limits.BrokeragePercFxOptionBo;
                limit.BrokeragePercComMargin = limits.BrokeragePercComMargin;
                limit.BrokeragePercComIntraday = limits.BrokeragePercComIntraday;
                limit.BrokeragePercComHl = limits.BrokeragePercComHl;
                limit.BrokeragePercComBo = limits.BrokeragePercComBo;
                limit.BrokeragePercComOptionMargin = limits.BrokeragePercComOptionMargin;
                limit.BrokeragePercComOptionIntraday = limits.BrokeragePercComOptionIntraday;
                limit.BrokeragePercComOptionHl = limits.BrokeragePercComOptionHl;
                limit.BrokeragePercComOptionBo = limits.BrokeragePercComOptionBo;
                limit.BrokeragePercEqBuyIntraday = limits.BrokeragePercEqBuyIntraday;
                limit.BrokeragePercEqSellIntraday = limits.BrokeragePercEqSellIntraday;
                limit.BrokeragePercEqBuyDelivery = limits.BrokeragePercEqBuyDelivery;
                limit.BrokeragePercEqSellDelivery = limits.BrokeragePercEqSellDelivery;
                limit.BrokeragePercDerFutureBuyIntraday = limits.BrokeragePercDerFutureBuyIntraday;
                limit.BrokeragePercDerFutureSellIntraday = limits.BrokeragePercDerFutureSellIntraday;
                limit.BrokeragePercDerFutureBuyDelivery = limits.BrokeragePercDerFutureBuyDelivery;
                limit.BrokeragePercDerFutureSellDelivery = limits.BrokeragePercDerFutureSellDelivery;
                limit.BrokeragePercDerOptionBuyIntraday = limits.BrokeragePercDerOptionBuyIntraday;
                limit.BrokeragePercDerOptionSellIntraday = limits.BrokeragePercDerOptionSellIntraday;
                limit.BrokeragePercDerOptionBuyDelivery = limits.BrokeragePercDerOptionBuyDelivery;
                limit.BrokeragePercDerOptionSellDelivery = limits.BrokeragePercDerOptionSellDelivery;
                limit.BrokeragePercFxFutureBuyIntraday = limits.BrokeragePercFxFutureBuyIntraday;
                limit.BrokeragePercFxFutureSellIntraday = limits.BrokeragePercFxFutureSellIntraday;
                limit.BrokeragePercFxFutureBuyDelivery = limits.BrokeragePercFxFutureBuyDelivery;
                limit.BrokeragePercFxFutureSellDelivery = limits.BrokeragePercFxFutureSellDelivery;
                limit.BrokeragePercFxOptionBuyIntraday = limits.BrokeragePercFxOptionBuyIntraday;
                limit.BrokeragePercFxOptionSellIntraday = limits.BrokeragePercFxOptionSellIntraday;
                limit.BrokeragePercFxOptionBuyDelivery = limits.BrokeragePercFxOptionBuyDelivery;
                limit.BrokeragePercFxOptionSellDelivery = limits.BrokeragePercFxOptionSellDelivery;
                limit.BrokeragePercComFutureBuyIntraday = limits.BrokeragePercComFutureBuyIntraday;
                limit.BrokeragePercComFutureSellIntraday = limits.BrokeragePercComFutureSellIntraday;
                limit.BrokeragePercComFutureBuyDelivery = limits.BrokeragePercComFutureBuyDelivery;
                limit.BrokeragePercComFutureSellDelivery = limits.BrokeragePercComFutureSellDelivery;
                limit.BrokeragePercComOptionBuyIntraday = limits.BrokeragePercComOptionBuyIntraday;
                limit.BrokeragePercComOptionSellIntraday = limits.BrokeragePercComOptionSellIntraday;
                limit.BrokeragePercComOptionBuyDelivery = limits.BrokeragePercComOptionBuyDelivery;
                limit.BrokeragePercComOptionSellDelivery = limits.BrokeragePercComOptionSellDelivery;
                limit.RemarksText = limits.RemarksText;
                limit.BrokerageFlatPerc = limits.BrokerageFlatPerc;
                // Each amount field passes through dConvertRupeesToPaisa with 100 as its second
                // argument before it is sent.
                limit.Cash = PriceConvertor.dConvertRupeesToPaisa(limits.Cash, 100);
                limit.DaylongCash = PriceConvertor.dConvertRupeesToPaisa(limits.DaylongCash, 100);
                limit.UnclearedCash = PriceConvertor.dConvertRupeesToPaisa(limits.UnclearedCash, 100);
                limit.BrokerCollateral = PriceConvertor.dConvertRupeesToPaisa(limits.BrokerCollateral, 100);
                // For these four collateral fields, the protobuf-net ShouldSerialize check copies
                // a value only when it is set on the source, so unset collateral stays unset in
                // the outgoing message instead of being sent as zero.
                if (limits.ShouldSerializeEqtCollateral())
                    limit.EqtCollateral = PriceConvertor.dConvertRupeesToPaisa(limits.EqtCollateral, 100);
                if (limits.ShouldSerializeDerCollateral())
                    limit.DerCollateral = PriceConvertor.dConvertRupeesToPaisa(limits.DerCollateral, 100);
                if (limits.ShouldSerializeComCollateral())
                    limit.ComCollateral = PriceConvertor.dConvertRupeesToPaisa(limits.ComCollateral, 100);
                if (limits.ShouldSerializeFxCollateral())
                    limit.FxCollateral = PriceConvertor.dConvertRupeesToPaisa(limits.FxCollateral, 100);
                limit.CacDaylongCash = PriceConvertor.dConvertRupeesToPaisa(limits.CacDaylongCash, 100);
                limit.MtfDaylongCash = PriceConvertor.dConvertRupeesToPaisa(limits.MtfDaylongCash, 100);
                limit.AuxDaylongCash = PriceConvertor.dConvertRupeesToPaisa(limits.AuxDaylongCash, 100);
                limit.AuxUnclearedCash = PriceConvertor.dConvertRupeesToPaisa(limits.AuxUnclearedCash, 100);
                limit.AuxBrokerCollateral = PriceConvertor.dConvertRupeesToPaisa(limits.AuxBrokerCollateral, 100);
                limit.MtomAlertCash = PriceConvertor.dConvertRupeesToPaisa(limits.MtomAlertCash, 100);
                limit.SlbmLimit = PriceConvertor.dConvertRupeesToPaisa(limits.SlbmLimit, 100);
                limit.RemarksAmt = PriceConvertor.dConvertRupeesToPaisa(limits.RemarksAmt, 100);
                limit.MtfBuyExposureLimit = PriceConvertor.dConvertRupeesToPaisa(limits.MtfBuyExposureLimit, 100);
                // Outside multiplier mode, the ten exposure-type limits come straight from the
                // item's fields.
                if (showLimtMulti != Visibility.Visible)
                {
                    limit.GrossExposureLimit = PriceConvertor.dConvertRupeesToPaisa(limits.GrossExposureLimit, 100);
                    limit.GrossExposureEqtLimit = PriceConvertor.dConvertRupeesToPaisa(limits.GrossExposureEqtLimit, 100);
                    limit.GrossExposureEqtSellLimit = PriceConvertor.dConvertRupeesToPaisa(limits.GrossExposureEqtSellLimit, 100);
                    limit.ExposureFutBuyLimit = PriceConvertor.dConvertRupeesToPaisa(limits.ExposureFutBuyLimit, 100);
                    limit.ExposureFutSellLimit = PriceConvertor.dConvertRupeesToPaisa(limits.ExposureFutSellLimit, 100);
                    limit.ExposureOptBuyLimit = PriceConvertor.dConvertRupeesToPaisa(limits.ExposureOptBuyLimit, 100);
                    limit.ExposureOptSellLimit = PriceConvertor.dConvertRupeesToPaisa(limits.ExposureOptSellLimit, 100);
                    limit.MtmLossLimit = PriceConvertor.dConvertRupeesToPaisa(limits.MtmLossLimit, 100);
                    limit.TurnoverLimit = PriceConvertor.dConvertRupeesToPaisa(limits.TurnoverLimit, 100);
                    limit.PendingOrderLimit = PriceConvertor.dConvertRupeesToPaisa(limits.PendingOrderLimit, 100);
                }
                else
                {
                    // In multiplier mode, each of the ten limits is sent as the row's dTotValue
                    // (converted) plus its dMulti multiplier, read from _MultiplierDic under the
                    // same keys that Load_Limit and SetValue use. Edits made in the rows therefore
                    // win over the item's own fields.
                    limit.GrossExposureLimit = PriceConvertor.dConvertRupeesToPaisa(MultiplierItem._MultiplierDic[UFTConstants.SYVADEX_EXPOSURELIMIT].dTotValue, 100);
                    limit.GrossExposureLimitMultiplier = MultiplierItem._MultiplierDic[UFTConstants.SYVADEX_EXPOSURELIMIT].dMulti;
                    limit.GrossExposureEqtLimit = PriceConvertor.dConvertRupeesToPaisa(MultiplierItem._MultiplierDic[UFTConstants.SYVADEX_EXPOSURELIMIT_CM].dTotValue, 100);
                    limit.GrossExposureEqtLimitMultiplier = MultiplierItem._MultiplierDic[UFTConstants.SYVADEX_EXPOSURELIMIT_CM].dMulti;
                    limit.GrossExposureEqtSellLimit = PriceConvertor.dConvertRupeesToPaisa(MultiplierItem._MultiplierDic[UFTConstants.SYVADEX_EXPOSURELIMIT_CD].dTotValue, 100);
                    limit.GrossExposureEqtSellLimitMultiplier = MultiplierItem._MultiplierDic[UFTConstants.SYVADEX_EXPOSURELIMIT_CD].dMulti;
                    limit.ExposureFutBuyLimit = PriceConvertor.dConvertRupeesToPaisa(MultiplierItem._MultiplierDic[UFTConstants.SYVADEX_EXPOSURELIMIT_BUY_FUTURES].dTotValue, 100);
                    limit.ExposureFutBuyLimitMultiplier = MultiplierItem._MultiplierDic[UFTConstants.SYVADEX_EXPOSURELIMIT_BUY_FUTURES].dMulti;
                    limit.ExposureFutSellLimit = PriceConvertor.dConvertRupeesToPaisa(MultiplierItem._MultiplierDic[UFTConstants.SYVADEX_EXPOSURELIMIT_SELL_FUTURES].dTotValue, 100);
                    limit.ExposureFutSellLimitMultiplier = MultiplierItem._MultiplierDic[UFTConstants.SYVADEX_EXPOSURELIMIT_SELL_FUTURES].dMulti;
                    limit.ExposureOptBuyLimit = PriceConvertor.dConvertRupeesToPaisa(MultiplierItem._MultiplierDic[UFTConstants.SYVADEX_EXPOSURELIMIT_BUY_OPTIONS].dTotValue, 100);
                    limit.ExposureOptBuyLimitMultiplier = MultiplierItem._MultiplierDic[UFTConstants.SYVADEX_EXPOSURELIMIT_BUY_OPTIONS].dMulti;
                    limit.ExposureOptSellLimit = PriceConvertor.dConvertRupeesToPaisa(MultiplierItem._MultiplierDic[UFTConstants.SYVADEX_EXPOSURELIMIT_SELL_OPTIONS].dTotValue, 100);
                    limit.ExposureOptSellLimitMultiplier = MultiplierItem._MultiplierDic[UFTConstants.SYVADEX_EXPOSURELIMIT_SELL_OPTIONS].dMulti;
                    limit.MtmLossLimit = PriceConvertor.dConvertRupeesToPaisa(MultiplierItem._MultiplierDic[UFTConstants.SYVADEX_MTMLOSSLIMIT].dTotValue, 100);
                    limit.MtmLossLimitMultiplier = MultiplierItem._MultiplierDic[UFTConstants.SYVADEX_MTMLOSSLIMIT].dMulti;
                    limit.TurnoverLimit = PriceConvertor.dConvertRupeesToPaisa(MultiplierItem._MultiplierDic[UFTConstants.SYVADEX_TOLIMIT].dTotValue, 100);
                    limit.TurnoverLimitMultiplier = MultiplierItem._MultiplierDic[UFTConstants.SYVADEX_TOLIMIT].dMulti;
                    limit.PendingOrderLimit = PriceConvertor.dConvertRupeesToPaisa(MultiplierItem._MultiplierDic[UFTConstants.SYVADEX_PENDINGORDERLIMIT].dTotValue, 100);
                    limit.PendingOrderLimitMultiplier = MultiplierItem._MultiplierDic[UFTConstants.SYVADEX_PENDINGORDERLIMIT].dMulti;
                }
                // These three amounts are converted and sent the same way in both modes.
                limit.MtfExposureLimit = PriceConvertor.dConvertRupeesToPaisa(limits.MtfExposureLimit, 100);
                limit.PremiumBuyLimit = PriceConvertor.dConvertRupeesToPaisa(limits.PremiumBuyLimit, 100);
                limit.SellCreditCap = PriceConvertor.dConvertRupeesToPaisa(limits.SellCreditCap, 100);
                // The security limits and SingleOrderQty are sent unconverted, while
                // SingleOrderValue is an amount and goes through the converter.
                limit.BuySecurityLimit = limits.BuySecurityLimit;
                limit.SellSecurityLimit = limits.SellSecurityLimit;
                limit.SingleOrderQty = limits.SingleOrderQty;
                limit.SingleOrderValue = PriceConvertor.dConvertRupeesToPaisa(limits.SingleOrderValue, 100);
                ReqBroker.UpdateLimits(limit);
                // The log text appends EntityInfo[1], so this line needs an EntityInfo with at
                // least two entries.
                NotifyManager.NotifyLog(UFTConstants.LIMIT_UPDATED + RedParam.EntityInfo[1], true);
                // A request to re-read the entity's limits. Segment takes precedence over ExchSeg,
                // so at most one of the two is set, and Product is added on its own. The values
                // are taken from the message just sent.
                OmsProtos.RedGetParamInput redGetParamInput = new()
                {
                    EntityId = limits.EntityId,
                };
                if (limits.ShouldSerializeSegment())
                    redGetParamInput.Segment = limit.Segment;
                else if (limits.ShouldSerializeExchSeg())
                    redGetParamInput.ExchSeg = limit.ExchSeg;
                if (limits.ShouldSerializeProduct())
                    redGetParamInput.Product = limit.Product;
                // Skipped in validate mode. Otherwise the re-fetch is queued through
                // RunOnStaThreadWhenReady with 500 as its first argument, and its result goes to
                // OnGetRedParam.
                if (isValidate == false)
                {
                    UFT_Helper.RunOnStaThreadWhenReady.Invoke(500, () =>
                    {
                        ReqBroker.ReqGetEntityLimits(NorenStores.NorenUFT_Handler.OnGetRedParam, redGetParamInput, false, RedParam.EntityInfo[1]);
                    });
                }
            }
            catch
            {

            }
            redSetLimitsWindow.Close();
        }
        /// <summary>
        /// Hides the family info first, then quietly returns if there is no item, no entity id or
        /// no family. The request's entity id is FAMILY followed by the family name; for a family
        /// "F1" it is FAMILY + "F1". Segment, ExchSeg and Product are taken from the current item
        /// with the same precedence as the update's re-fetch, and LIMITS_UPDATE is passed as the
        /// text.
        /// </summary>
        public void ClickShowFamily(object sender)
        {
            bShowFamInfo = false;
            if (RedParam == null)
                return;
            if (RedParam.EntityInfo == null || RedParam.EntityInfo.Length < 2)
                return;
            AccountInfo ac = NorenStores.entityStore.GetClientInfo(RedParam.EntityInfo[1]);
            if (ac == null || string.IsNullOrWhiteSpace(ac.AcFamily))
                return;
            OmsProtos.RedGetParamInput redGetParamInput = new()
            {
                EntityId = UFTConstants.FAMILY + ac.AcFamily,
            };
            if (!string.IsNullOrEmpty(RedParam.redParam.Limits.Segment))
                redGetParamInput.Segment = RedParam.redParam.Limits.Segment;
            else if (!string.IsNullOrEmpty(RedParam.redParam.Limits.ExchSeg))
                redGetParamInput.ExchSeg = RedParam.redParam.Limits.ExchSeg;
            if (!string.IsNullOrEmpty(RedParam.redParam.Limits.Product))
                redGetParamInput.Product = RedParam.redParam.Limits.Product;
            ReqBroker.ReqGetEntityLimitsToSet(NorenStores.NorenUFT_Handler.OnGetRedParam, redGetParamInput, true, UFTConstants.LIMITS_UPDATE);
        }

        /// <summary>
        /// Shows an error when the entity has at least two info entries and its first entry is not
        /// ACCOUNTSEARCH. Otherwise it does nothing: the copy itself happens only in CopyPreset.
        /// </summary>
        internal void ClickCopyPreset(object sender)
        {
            if (RedParam == null)
                return;
            if (RedParam.EntityInfo != null && RedParam.EntityInfo.Length > 1 && RedParam.EntityInfo[0] != UFTConstants.ACCOUNTSEARCH)
                UFT_Helper.ShowMessageBox(null, "No Copy Preset Permission", "Copy Preset", NorenConstants.IconType.IconError);
        }
        /// <summary>
        /// Holds the ten MultiplierItem rows in multiplier mode and stays empty otherwise.
        /// </summary>
        public ObservableCollection<MultiplierItem> srcLimitMulti { get => _srcLimitMulti; set { if (object.Equals(_srcLimitMulti, value)) return; _srcLimitMulti = value; NotifyPropertyChanged("srcLimitMulti"); } }
        /// <summary>
        /// Collapsed by default and set once in the constructor from the MULTILIMITSETTER role.
        /// </summary>
        public Visibility showLimtMulti { get => _showLimtMulti; set { if (_showLimtMulti == value) return; _showLimtMulti = value; NotifyPropertyChanged("showLimtMulti"); } }
        private Visibility _showLimtMulti = Visibility.Collapsed;
        private ObservableCollection<MultiplierItem> _srcLimitMulti;
        /// <summary>
        /// Creates one row per multiplier limit, in display order. These ten keys have to match the
        /// ones ClickUpdateBtn and SetValue look up in _MultiplierDic.
        /// </summary>
        void Load_Limit()
        {
            srcLimitMulti.Add(new MultiplierItem(UFTConstants.SYVADEX_EXPOSURELIMIT));
            srcLimitMulti.Add(new MultiplierItem(UFTConstants.SYVADEX_EXPOSURELIMIT_CM));
            srcLimitMulti.Add(new MultiplierItem(UFTConstants.SYVADEX_EXPOSURELIMIT_CD));
            srcLimitMulti.Add(new MultiplierItem(UFTConstants.SYVADEX_EXPOSURELIMIT_BUY_FUTURES));
            srcLimitMulti.Add(new MultiplierItem(UFTConstants.SYVADEX_EXPOSURELIMIT_SELL_FUTURES));
            srcLimitMulti.Add(new MultiplierItem(UFTConstants.SYVADEX_EXPOSURELIMIT_BUY_OPTIONS));
            srcLimitMulti.Add(new MultiplierItem(UFTConstants.SYVADEX_EXPOSURELIMIT_SELL_OPTIONS));
            srcLimitMulti.Add(new MultiplierItem(UFTConstants.SYVADEX_MTMLOSSLIMIT));
            srcLimitMulti.Add(new MultiplierItem(UFTConstants.SYVADEX_TOLIMIT));
            srcLimitMulti.Add(new MultiplierItem(UFTConstants.SYVADEX_PENDINGORDERLIMIT));
        }
        /// <summary>
        /// ResetAll runs before the null checks, so a null item or a null redParam leaves every row
        /// cleared rather than still showing the previous entity's values.
        /// </summary>
        private void SetValue(RedParamItem redParamItem)
        {
            MultiplierItem.ResetAll();
            if (redParamItem == null || redParamItem.redParam == null)
                return;
            var limits = redParamItem.redParam.Limits;
            // Each row receives the stored limit together with its stored multiplier, in the same
            // key order as Load_Limit.
            MultiplierItem.SetValues(MultiplierItem._MultiplierDic[UFTConstants.SYVADEX_EXPOSURELIMIT], limits.GrossExposureLimit, limits.GrossExposureLimitMultiplier);
            MultiplierItem.SetValues(MultiplierItem._MultiplierDic[UFTConstants.SYVADEX_EXPOSURELIMIT_CM], limits.GrossExposureEqtLimit, limits.GrossExposureEqtLimitMultiplier);
            MultiplierItem.SetValues(MultiplierItem._MultiplierDic[UFTConstants.SYVADEX_EXPOSURELIMIT_CD], limits.GrossExposureEqtSellLimit, limits.GrossExposureEqtSellLimitMultiplier);
            MultiplierItem.SetValues(MultiplierItem._MultiplierDic[UFTConstants.SYVADEX_EXPOSURELIMIT_BUY_FUTURES], limits.ExposureFutBuyLimit, limits.ExposureFutBuyLimitMultiplier);
            MultiplierItem.SetValues(MultiplierItem._MultiplierDic[UFTConstants.SYVADEX_EXPOSURELIMIT_SELL_FUTURES], limits.ExposureFutSellLimit, limits.ExposureFutSellLimitMultiplier);
            MultiplierItem.SetValues(MultiplierItem._MultiplierDic[UFTConstants.SYVADEX_EXPOSURELIMIT_BUY_OPTIONS], limits.ExposureOptBuyLimit, limits.ExposureOptBuyLimitMultiplier);
            MultiplierItem.SetValues(MultiplierItem._MultiplierDic[UFTConstants.SYVADEX_EXPOSURELIMIT_SELL_OPTIONS], limits.ExposureOptSellLimit, limits.ExposureOptSellLimitMultiplier);
            MultiplierItem.SetValues(MultiplierItem._MultiplierDic[UFTConstants.SYVADEX_MTMLOSSLIMIT], limits.MtmLossLimit, limits.MtmLossLimitMultiplier);
            MultiplierItem.SetValues(MultiplierItem._MultiplierDic[UFTConstants.SYVADEX_TOLIMIT], limits.TurnoverLimit, limits.TurnoverLimitMultiplier);
            MultiplierItem.SetValues(MultiplierItem._MultiplierDic[UFTConstants.SYVADEX_PENDINGORDERLIMIT], limits.PendingOrderLimit, limits.PendingOrderLimitMultiplier);
        }
    }
}
