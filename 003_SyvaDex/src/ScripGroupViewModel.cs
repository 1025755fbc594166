/*
 * Builds the scrip-group view model and defines its row types. The constructor creates every
 * collection before asking the broker for group names and the rule list, because the reply
 * handlers write into those collections. It then binds the commands to their methods and fills the
 * product list. ProfileNamesLst, ScripGrpGridView and ScripGrpList are bindable rows whose setters
 * raise a change only when the value differs, comparing strings ordinally.
 */
using MilaBex;
using SyreVex;
using OmsProtos;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SyvaDex
{
    public sealed partial class ScripGroupViewModel : BaseWinViewModel
    {
        /// <summary>
        /// Reads EnabledProdTypes from NorenStores.userData for the product list, so that user data
        /// must be available when the view model is built.
        /// </summary>
        public ScripGroupViewModel()
        {
            PosLmt = "Position Limit";
            GroupNames = new ObservableCollection<string>();

            rulesList = new ObservableCollection<string>();
            ScripGroup = new ObservableCollection<ScripGrpList>();
            dicItem = new Dictionary<uint, ScripGrpGridView>();
            AllScripGrpRules = new ObservableCollection<ScripGrpGridView>();
            AssignedProfiles = new ObservableCollection<string>();
            ProdList = new List<string>();

            // GroupNames was just created empty. The first request's reply fills it through
            // OnGetScripGrpList, and the rules reply fills AllScripGrpRules and dicItem.
            GroupNames.Clear();
            ReqBroker.SendGetScripGrpList(OnGetScripGrpList);
            ReqBroker.SendGetScripGrpRulesLst(OnGetScripGrpRulesLst);         

            // Create, update, refresh, refresh-names and delete map one-to-one to the methods of
            // the same purpose.
            cmdCreateProfile = new RelayCommand(CreateProfile);
            cmdUpdateProfile = new RelayCommand(UpdateProfile);
            cmdRefresh = new RelayCommand(RefreshProfiles);
            cmdRefreshGrps = new RelayCommand(RefreshNames);
            cmdDeleteGrp = new RelayCommand(DeleteProfileProfile);
            // Passes the command argument to ToggleProfileCheck, which flips a ProfileNamesLst
            // tick.
            cmdUpdProfileCount = new RCommand<object>("OnUpdProfileCount", ToggleProfileCheck);

            // Static.NotApplicableText goes first so that index 0, which ClearProfile and
            // RefreshProfiles select, sends no product; the user's enabled product types follow.
            ProdList.Add(Static.NotApplicableText);
            ProdList.AddRange(NorenStores.userData.EnabledProdTypes);                                                         
        }

        /// <summary>
        /// One selectable profile name with a tick that ToggleProfileCheck flips.
        /// </summary>
        public sealed class ProfileNamesLst : ObservableObject
        {
            private string profileNames;
            private bool bculCheck;

            public string ProfileNames
            {
                get { return this.profileNames; }
                set
                {
                    if (string.Equals(this.profileNames, value, StringComparison.Ordinal)) return;
                    this.profileNames = value; OnPropertyChanged(nameof(ProfileNames));
                }
            }

            public bool bCheck
            {
                get { return this.bculCheck; }
                set
                {
                    if (this.bculCheck == value) return;
                    this.bculCheck = value; OnPropertyChanged(nameof(bCheck));
                }
            }
        }

        /// <summary>
        /// One rule row in the grid. bCheck is the applied state: the create and modify loops send
        /// the IDs of ticked rows, UpdateRuleCounts counts them, CheckRules sets them for a loaded
        /// group and the grid filters on them.
        /// </summary>
        public sealed class ScripGrpGridView : ObservableObject
        {
            private bool bCheckP;
            private uint ruleIdP;
            private string ruleNameP;
            private string ruleTypeP;
            private string ruleSubTagP;
            private string ruleHintP;

            public bool bCheck
            {
                get { return this.bCheckP; }
                set
                {
                    if (this.bCheckP == value) return;
                    this.bCheckP = value; OnPropertyChanged(nameof(bCheck));
                }
            }

            /// <summary>
            /// Key into dicItem and the value sent in RuleIds. It is compared with ScripGroupRules
            /// values to pick which limit text applies.
            /// </summary>
            public uint RuleId
            {
                get { return this.ruleIdP; }
                set
                {
                    if (this.ruleIdP == value) return;
                    this.ruleIdP = value; OnPropertyChanged(nameof(RuleId));
                }
            }

            public string RuleName
            {
                get { return this.ruleNameP; }
                set
                {
                    if (string.Equals(this.ruleNameP, value, StringComparison.Ordinal)) return;
                    this.ruleNameP = value; OnPropertyChanged(nameof(RuleName));
                }
            }

            public string RuleType
            {
                get { return this.ruleTypeP; }
                set
                {
                    if (string.Equals(this.ruleTypeP, value, StringComparison.Ordinal)) return;
                    this.ruleTypeP = value; OnPropertyChanged(nameof(RuleType));
                }
            }

            /// <summary>
            /// PopulateRules stores the reply's sub-tag with Static.DotText appended.
            /// </summary>
            public string RuleSubTag
            {
                get { return this.ruleSubTagP; }
                set
                {
                    if (string.Equals(this.ruleSubTagP, value, StringComparison.Ordinal)) return;
                    this.ruleSubTagP = value; OnPropertyChanged(nameof(RuleSubTag));
                }
            }

            /// <summary>
            /// Rule name, followed by Static.NewColonText and the help text when the help isn't
            /// blank.
            /// </summary>
            public string RuleHint
            {
                get { return this.ruleHintP; }
                set
                {
                    if (string.Equals(this.ruleHintP, value, StringComparison.Ordinal)) return;
                    this.ruleHintP = value; OnPropertyChanged(nameof(RuleHint));
                }
            }
        }

        /// <summary>
        /// Display row for a loaded group, with every field as text. OnGetScripGrpInfo fills it
        /// with exposure values already divided by 100 and the strike as the received number.
        /// UpdateProfile treats empty or Static.NotApplicableText fields as absent.
        /// </summary>
        public sealed class ScripGrpList : ObservableObject
        {
            private string exchSeg;
            private string instrName;
            private string symName;
            private string strikePrice;
            private string optType;
            private string expDate;
            private string trdSym;

            public string Exchange
            {
                get { return this.exchSeg; }
                set
                {
                    if (string.Equals(exchSeg, value, StringComparison.Ordinal)) return;
                    exchSeg = value; OnPropertyChanged(nameof(Exchange));
                }
            }

            public string Instrument
            {
                get { return this.instrName; }
                set
                {
                    if (string.Equals(instrName, value, StringComparison.Ordinal)) return;
                    instrName = value; OnPropertyChanged(nameof(Instrument));
                }
            }

            public string Symbol
            {
                get { return this.symName; }
                set
                {
                    if (string.Equals(symName, value, StringComparison.Ordinal)) return;
                    symName = value; OnPropertyChanged(nameof(Symbol));
                }
            }

            /// <summary>
            /// Holds the received strike as text without conversion, so UpdateProfile parses it
            /// back to the same number.
            /// </summary>
            public string StrikePrice
            {
                get { return this.strikePrice; }
                set
                {
                    if (string.Equals(strikePrice, value, StringComparison.Ordinal)) return;
                    strikePrice = value; OnPropertyChanged(nameof(StrikePrice));
                }
            }

            public string OptionType
            {
                get { return this.optType; }
                set
                {
                    if (string.Equals(optType, value, StringComparison.Ordinal)) return;
                    optType = value; OnPropertyChanged(nameof(OptionType));
                }
            }

            public string ExpiryDate
            {
                get { return this.expDate; }
                set
                {
                    if (string.Equals(expDate, value, StringComparison.Ordinal)) return;
                    expDate = value; OnPropertyChanged(nameof(ExpiryDate));
                }
            }

            /// <summary>
            /// When set, UpdateProfile sends it alone and skips the instrument, symbol, strike and
            /// expiry fields.
            /// </summary>
            public string TrdSym
            {
                get { return trdSym; }
                set
                {
                    if (string.Equals(this.trdSym, value, StringComparison.Ordinal)) return;
                    this.trdSym = value; OnPropertyChanged(nameof(TrdSym));
                }
            }

            string objPosVal;
            public string PosVal
            {
                get { return objPosVal; }
                set
                {
                    if (string.Equals(this.objPosVal, value, StringComparison.Ordinal)) return;
                    this.objPosVal = value; OnPropertyChanged(nameof(PosVal));
                }
            }

            string objProdVal;
            /// <summary>
            /// Filled from the message's Product as received. UpdateProfile doesn't read it back
            /// and takes SelectedProduct instead.
            /// </summary>
            public string Product
            {
                get { return objProdVal; }
                set
                {
                    if (string.Equals(this.objProdVal, value, StringComparison.Ordinal)) return;
                    this.objProdVal = value; OnPropertyChanged(nameof(Product));
                }
            }

            string objExposureVal;
            public string Exposure
            {
                get { return objExposureVal; }
                set
                {
                    if (string.Equals(this.objExposureVal, value, StringComparison.Ordinal)) return;
                    this.objExposureVal = value; OnPropertyChanged(nameof(Exposure));
                }
            }

            string objExposureBuyLimitVal;
            public string ExposureBuyLimit
            {
                get { return objExposureBuyLimitVal; }
                set
                {
                    if (string.Equals(this.objExposureBuyLimitVal, value, StringComparison.Ordinal)) return;
                    this.objExposureBuyLimitVal = value; OnPropertyChanged(nameof(ExposureBuyLimit));
                }
            }
        }
    }
}
