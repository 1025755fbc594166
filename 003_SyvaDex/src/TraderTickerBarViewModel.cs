/*
 * Keeps the latest fill messages shown in the trader ticker bar in six slots, TradeMsg1 to
 * TradeMsg6. GotNewFillInfo puts a new fill in the first empty slot, and once all six are full it
 * shifts each message one slot toward TradeMsg1 and puts the new fill in TradeMsg6. It then shows
 * or collapses the bar's matching panels. ShowOnlyMyTrades limits fills to the logged-in user,
 * saves that choice and removes other users' fills already shown. SetTickerBar(TraderTickerBar)
 * must run before fills arrive or the filter is turned on.
 */
using DevExpress.Xpf.Ribbon;
using MilaBex;
using DevExpress.Xpf.Docking;

using ProtoBuf;

using System.Windows;
using System.Windows.Media;
using DevExpress.Utils.Internal;
using NorenRTD;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed class TraderTickerBarViewModel : BaseWinViewModel
    {

        #region Members Variables

        /// <summary>
        /// Six display slots; a panel is visible only while its slot holds a message.
        /// </summary>
        SyvaDex.UFT_Stores.FillBookItem _msg1;
        SyvaDex.UFT_Stores.FillBookItem _msg2;
        SyvaDex.UFT_Stores.FillBookItem _msg3;
        SyvaDex.UFT_Stores.FillBookItem _msg4;
        SyvaDex.UFT_Stores.FillBookItem _msg5;
        SyvaDex.UFT_Stores.FillBookItem _msg6;
        /// <summary>
        /// Bar whose StackPanel0 to StackPanel5 mirror the six slots; set by SetTickerBar.
        /// </summary>
        public TraderTickerBar _Ttickerbar;
        FontFamily _DefFont;
        double _DefFontSize = 14;
        /// <summary>
        /// Starts true; GotNewFillInfo sets it to false for a dealer with at least one user group.
        /// </summary>
        bool _IsVisiblePriv = true;
        public bool _ShowOnlyMyTrades;

        #endregion

        #region Constructors

        public TraderTickerBarViewModel()
        {

            // Tahoma and 14 apply when settings hold no value. A stored size above 22 is reduced
            // to 22, so 28 becomes 22; there is no lower bound.
            defFontFam = new FontFamily(NorenStores.settingsStore.GetValue(UFTConstants.WM_USERSPEC_FONTFAM, @"Tahoma"));
            defFontSize = NorenStores.settingsStore.GetValue(UFTConstants.WM_USERSPEC_FONTSIZE, 14);
            if(defFontSize > 22)
            {
                defFontSize = 22;
            }
        }

        #endregion

        #region propeties

        public SyvaDex.UFT_Stores.FillBookItem TradeMsg1
        {
            get { return _msg1; }
            set
            {
                if (object.Equals(_msg1, value))
                    return;

                _msg1 = value;
                OnPropertyChanged(@"TradeMsg1");
            }
        }

        public SyvaDex.UFT_Stores.FillBookItem TradeMsg2
        {
            get { return _msg2; }
            set
            {
                if (object.Equals(_msg2, value))
                    return;

                _msg2 = value;
                OnPropertyChanged(@"TradeMsg2");
            }
        }

        public SyvaDex.UFT_Stores.FillBookItem TradeMsg3
        {
            get { return _msg3; }
            set
            {
                if (object.Equals(_msg3, value))
                    return;

                _msg3 = value;
                OnPropertyChanged(@"TradeMsg3");
            }
        }

        public SyvaDex.UFT_Stores.FillBookItem TradeMsg4
        {
            get { return _msg4; }
            set
            {
                if (object.Equals(_msg4, value))
                    return;

                _msg4 = value;
                OnPropertyChanged(@"TradeMsg4");
            }
        }

        public SyvaDex.UFT_Stores.FillBookItem TradeMsg5
        {
            get { return _msg5; }
            set
            {
                if (object.Equals(_msg5, value))
                    return;

                _msg5 = value;
                OnPropertyChanged(@"TradeMsg5");
            }
        }

        public SyvaDex.UFT_Stores.FillBookItem TradeMsg6
        {
            get { return _msg6; }
            set
            {
                if (object.Equals(_msg6, value))
                    return;

                _msg6 = value;
                OnPropertyChanged(@"TradeMsg6");
            }
        }

        public FontFamily defFontFam
        {
            get { return _DefFont; }
            set
            {
                if (object.Equals(_DefFont, value))
                    return;

                _DefFont = value;
                OnPropertyChanged(@"defFontFam");
            }
        }

        public double defFontSize
        {
            get { return _DefFontSize; }
            set
            {
                if (_DefFontSize == value)
                    return;

                _DefFontSize = value;
                OnPropertyChanged(@"defFontSize");
            }
        }

        public bool IsVisiblePriv
        {
            get { return _IsVisiblePriv; }
            set
            {
                if (_IsVisiblePriv == value)
                    return;

                _IsVisiblePriv = value;
                OnPropertyChanged(@"IsVisiblePriv");
            }
        }

        public bool ShowOnlyMyTrades
        {
            get { return _ShowOnlyMyTrades; }
            set
            {
                if (_ShowOnlyMyTrades == value)
                    return;

                _ShowOnlyMyTrades = value;
                OnPropertyChanged(@"ShowOnlyMyTrades");
                // Each change is saved to settings. Turning the filter on clears the slots that
                // hold other users' fills, and turning it off does not bring them back.
                NorenStores.settingsStore.SetValue(UFTConstants.WM_USERSPEC_TICKERBARTRADES, ShowOnlyMyTrades, false);
                SetTickerBar(_ShowOnlyMyTrades);
            }
        }

        #endregion

        #region Command Implementation


        public void SetTickerBar(TraderTickerBar ttickerbar)
        {
            _Ttickerbar = ttickerbar;
        }

        /// <summary>
        /// The privilege flag is recomputed on every fill, even one that is then filtered out. With
        /// the filter on, fills from other users stop here. TransTypeCode 1 gets the trend-down
        /// colour and any other code the trend-up colour. Nothing is shown until a bar has been
        /// registered.
        /// </summary>
        public void GotNewFillInfo(SyvaDex.UFT_Stores.FillBookItem fb)
        {
            if (NorenStores.userData.UserPrivilege == MilaBex.NorenConstants.UserPrev.DealerPrev && NorenStores.userData.get_UserGroupList().Count > 0)
            {
                IsVisiblePriv = false;

            }
            else
            {
                IsVisiblePriv = true;
            }

            if (ShowOnlyMyTrades && fb.User != NorenStores.userData.LoggedInUser)
                return;

            if (_Ttickerbar != null)
            {
                if (fb.TransTypeCode == 1)
                {
                    fb.ForeGround = SyvaDex.UFT_Stores.MarketWatchViewModel.getTrendDownClr;
                }
                else
                {
                    fb.ForeGround = SyvaDex.UFT_Stores.MarketWatchViewModel.getTrendUpColor;
                }

                #region swap msgs
                if (fb == null)
                    return;
                // A fill already held in a slot is not added again.
                if (TradeMsg1 != fb && TradeMsg2 != fb && TradeMsg3 != fb && TradeMsg4 != fb && TradeMsg5 != fb && TradeMsg6 != fb)
                {
                    // The first empty slot takes the fill, including gaps left when SetTickerBar
                    // removed other users' fills.
                    if (TradeMsg1 == null)
                    {
                        TradeMsg1 = fb;
                    }
                    else if (TradeMsg2 == null)
                    {
                        TradeMsg2 = fb;
                    }
                    else if (TradeMsg3 == null)
                    {
                        TradeMsg3 = fb;
                    }
                    else if (TradeMsg4 == null)
                    {
                        TradeMsg4 = fb;
                    }
                    else if (TradeMsg5 == null)
                    {
                        TradeMsg5 = fb;
                    }
                    else if (TradeMsg6 == null)
                    {
                        TradeMsg6 = fb;
                    }
                    else
                    {
                        // All six slots are in use: each message moves one slot down, the one in
                        // TradeMsg1 drops out, and the new fill takes TradeMsg6. For example,
                        // slots A to F with new fill G become B to G.
                        TradeMsg1 = TradeMsg2;
                        TradeMsg2 = TradeMsg3;
                        TradeMsg3 = TradeMsg4;
                        TradeMsg4 = TradeMsg5;
                        TradeMsg5 = TradeMsg6;
                        TradeMsg6 = fb;
                    }

                    _Ttickerbar.StackPanel0.Visibility = TradeMsg1 == null ? Visibility.Collapsed : Visibility.Visible;
                    _Ttickerbar.StackPanel1.Visibility = TradeMsg2 == null ? Visibility.Collapsed : Visibility.Visible;
                    _Ttickerbar.StackPanel2.Visibility = TradeMsg3 == null ? Visibility.Collapsed : Visibility.Visible;
                    _Ttickerbar.StackPanel3.Visibility = TradeMsg4 == null ? Visibility.Collapsed : Visibility.Visible;
                    _Ttickerbar.StackPanel4.Visibility = TradeMsg5 == null ? Visibility.Collapsed : Visibility.Visible;
                    _Ttickerbar.StackPanel5.Visibility = TradeMsg6 == null ? Visibility.Collapsed : Visibility.Visible;
                }
                #endregion
            }
        }

        bool IsMyTrade(SyvaDex.UFT_Stores.FillBookItem fb)
        {
            return fb.User == NorenStores.userData.LoggedInUser;
        }

        /// <summary>
        /// Does nothing when bShow is false. Otherwise it empties each slot whose fill belongs to
        /// another user and updates the panel visibility in the same way as GotNewFillInfo, so it
        /// needs a registered bar.
        /// </summary>
        public void SetTickerBar(bool bShow)
        {
            if (!bShow)
                return;

            if (TradeMsg1 != null && !IsMyTrade(TradeMsg1))
                TradeMsg1 = null;
            if (TradeMsg2 != null && !IsMyTrade(TradeMsg2))
                TradeMsg2 = null;
            if (TradeMsg3 != null && !IsMyTrade(TradeMsg3))
                TradeMsg3 = null;
            if (TradeMsg4 != null && !IsMyTrade(TradeMsg4))
                TradeMsg4 = null;
            if (TradeMsg5 != null && !IsMyTrade(TradeMsg5))
                TradeMsg5 = null;
            if (TradeMsg6 != null && !IsMyTrade(TradeMsg6))
                TradeMsg6 = null;

            _Ttickerbar.StackPanel0.Visibility = TradeMsg1 == null ? Visibility.Collapsed : Visibility.Visible;
            _Ttickerbar.StackPanel1.Visibility = TradeMsg2 == null ? Visibility.Collapsed : Visibility.Visible;
            _Ttickerbar.StackPanel2.Visibility = TradeMsg3 == null ? Visibility.Collapsed : Visibility.Visible;
            _Ttickerbar.StackPanel3.Visibility = TradeMsg4 == null ? Visibility.Collapsed : Visibility.Visible;
            _Ttickerbar.StackPanel4.Visibility = TradeMsg5 == null ? Visibility.Collapsed : Visibility.Visible;
            _Ttickerbar.StackPanel5.Visibility = TradeMsg6 == null ? Visibility.Collapsed : Visibility.Visible;
        }

        #endregion

    }
}
