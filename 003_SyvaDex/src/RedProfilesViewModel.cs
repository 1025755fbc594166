using System.Collections.ObjectModel;
using System.Text;
using MilaBex;
using ProtoBuf;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// View model of the risk profiles window (RedProfilesWin) and of the LTP range window
    /// (RedLtpRangeWindow); created with the other view models at login. The profile list and the
    /// rules are the stores the start-up replies fill (RED_ProfilesStore, RED_RulesStore); the
    /// profile picked in the list is asked for (ReqBroker.SendGetREDProfile) and shown in the
    /// property grid (RedProfileData).
    /// </summary>
    public sealed class RedProfilesViewModel : BaseWinViewModel
    {
        private RedProfilesWin view;
        private GridViewRules _SelectedRule;
        private string _SelectedProfile;
        private bool _OnParamValueChange;

        public ObservableCollection<string> Profiles => NorenStores.redProfilesStore.Profiles();
        public ObservableCollection<GridViewRules> Rules => NorenStores.redRulesStore.Rules();

        /// <summary>The parameters of the profile shown (the property grid's object).</summary>
        public RedProfileData ProfileData { get; } = new RedProfileData();

        public string SelectedProfile { get => _SelectedProfile; set => SetProperty(ref _SelectedProfile, value); }
        public GridViewRules SelectedRule { get => _SelectedRule; set => SetProperty(ref _SelectedRule, value); }

        /// <summary>The profile shown was changed (a parameter or a rule) since it was loaded.</summary>
        public bool OnParamValueChange { get => _OnParamValueChange; set => SetProperty(ref _OnParamValueChange, value); }

        public void SetMainWindow(RedProfilesWin window)
        {
            view = window;
            view.PL_Grid.ItemsSource = Profiles;
            view.RulesGrid.ItemsSource = Rules;
            view.PropGrid.SetPropColumnChooser(true, ProfileData);
        }

        /// <summary>The profile list and the rules are asked for again (their replies refill the stores).</summary>
        public void OnPageTrigger_PLM()
        {
            ReqBroker.SendGetREDProfiles(NorenStores.NorenUFT_Handler.OnUpdateMsgReceived, -1);
            ReqBroker.GetAllRules(NorenStores.NorenUFT_Handler.OnUpdateRuleMsgReceived);
        }

        /// <summary>The LTP range window opens on the current profile list.</summary>
        public void web()
        {
            ReqBroker.SendGetREDProfiles(NorenStores.NorenUFT_Handler.OnUpdateMsgReceived, -1);
        }

        /// <summary>The profile picked in the list (a row double click) is asked for; its reply fills the grid.</summary>
        public void CommandM_ActivateControls()
        {
            if (view?.PL_Grid.SelectedItem is string profile && !string.IsNullOrWhiteSpace(profile))
            {
                SelectedProfile = profile;
                ReqBroker.SendGetREDProfile(OnProfileResponse, profile);
            }
        }

        private void OnProfileResponse(IExtensible response, bool isEnd, byte[] echo, byte[] trailer)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                if (isEnd)
                {
                    NorenUtils.CheckForErrCode(trailer, "Risk profile");
                    return;
                }
                // A late reply for a profile no longer picked is dropped.
                if (response is OmsProtos.Profile profile && echo != null && Encoding.ASCII.GetString(echo) == SelectedProfile)
                {
                    ProfileData.redProfileData = profile;
                    OnParamValueChange = false;
                }
            });
        }

        /// <summary>A rule of the profile was checked or unchecked (bCheck already flipped): the profile shown has changed.</summary>
        public void CommandM_InitiateToggling_AC()
        {
            if (SelectedRule != null)
                OnParamValueChange = true;
        }
    }
}
