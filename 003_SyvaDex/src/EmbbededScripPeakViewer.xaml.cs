/*
 * Keeps a peek window's text boxes showing the live market depth and quote figures of one selected
 * scrip. The constructor builds an FSDispatchTimer whose Tick runs Timer_Elapsed, and each tick
 * copies values from whichever selection is set. A feed watch item takes priority: its
 * preformatted strings are copied, and only into boxes whose text differs. Otherwise a market
 * watch item is used, but only while bOHLCview is true; its numbers are formatted with the scrip's
 * decimal precision and every box is rewritten. Callers drive the display by assigning
 * selFeedWatch, selMarWatch and bOHLCview directly, and the three bindable properties raise change
 * notifications only when their value actually changes.
 */
using DevExpress.Xpf.Core.Native;
using System;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// View model behind ScripPeakViewer; it writes straight into the window's named text boxes
    /// rather than exposing the figures as bindable properties.
    /// </summary>
    public sealed class ScripPeakViewerViewModel : BaseWinViewModel
    {
        /// <summary>
        /// Public so outside code can reach the timer; nothing in this class starts or stops it, it
        /// only attaches the Tick handler.
        /// </summary>
        public FSDispatchTimer disptimer;
        /// <summary>
        /// Window whose txt* boxes Timer_Elapsed writes; a null value makes each tick a no-op.
        /// </summary>
        ScripPeakViewer _win;

        /// <summary>
        /// When non-null this selection wins over selMarWatch, whatever bOHLCview holds.
        /// </summary>
        public FeedWatchItem selFeedWatch;       //this is for selected feedwatch item.
        /// <summary>
        /// Read only when selFeedWatch is null and bOHLCview is true.
        /// </summary>
        public MarketWatchItem selMarWatch;      //thus is for selected marketwatch item.

        /// <summary>
        /// Gates only the market watch branch; a feed watch selection is shown regardless of this
        /// flag.
        /// </summary>
        public bool bOHLCview = false;

        private bool _showScripViewer;
        private bool _isViewerEnabled;
        private RelayCommand _showHideScripViewer;

        public ScripPeakViewerViewModel(ScripPeakViewer win)
        {
            // The lambda calls SetEmbeddedMode on the captured constructor argument, so the
            // command does not depend on _win being set.
            this.ShowHideScripViewer = new RelayCommand(() =>
            {
                win.SetEmbeddedMode();
            });

            disptimer = new FSDispatchTimer(1000, 200, 5000);
            // The handler is attached before _win is assigned; the null check at the top of
            // Timer_Elapsed returns early if a tick arrives while _win is still null.
            disptimer.Tick += new EventHandler(Timer_Elapsed);

            _win = win;
        }

        /// <summary>
        /// This is to display the data for the scrip selected in the Feed watch or Market watch.
        /// </summary>
        void Timer_Elapsed(object sender, EventArgs e)
        {
            // Guards every tick against a missing window, since both branches dereference _win.
            if (_win == null) return;

            // The feed item's numbered strings map to boxes in a fixed, non-sequential layout:
            // Text01-05 are sell quantities, 06-10 sell orders, 11-15 sell prices, 16-20 bid
            // quantities, 21-25 bid orders and 26-30 bid prices.
            if (selFeedWatch != null)
            {
                // Each box is written only when its text differs, so unchanged values are not
                // reassigned on every tick; for example, if txtBO1 already shows Text21's value,
                // nothing is set.
                if (_win.txtBO1.Text != this.selFeedWatch.Text21)
                {
                    _win.txtBO1.Text = this.selFeedWatch.Text21;
                }

                if (_win.txtBO2.Text != this.selFeedWatch.Text22)
                {
                    _win.txtBO2.Text = this.selFeedWatch.Text22;
                }

                if (_win.txtBO3.Text != this.selFeedWatch.Text23)
                {
                    _win.txtBO3.Text = this.selFeedWatch.Text23;
                }

                if (_win.txtBO4.Text != this.selFeedWatch.Text24)
                {
                    _win.txtBO4.Text = this.selFeedWatch.Text24;
                }

                if (_win.txtBO5.Text != this.selFeedWatch.Text25)
                {
                    _win.txtBO5.Text = this.selFeedWatch.Text25;
                }

                // Bid quantities come from Text16-20, not from the range right after the bid
                // orders.
                if (_win.txtBQ1.Text != this.selFeedWatch.Text16)
                {
                    _win.txtBQ1.Text = this.selFeedWatch.Text16;
                }

                if (_win.txtBQ2.Text != this.selFeedWatch.Text17)
                {
                    _win.txtBQ2.Text = this.selFeedWatch.Text17;
                }

                if (_win.txtBQ3.Text != this.selFeedWatch.Text18)
                {
                    _win.txtBQ3.Text = this.selFeedWatch.Text18;
                }

                if (_win.txtBQ4.Text != this.selFeedWatch.Text19)
                {
                    _win.txtBQ4.Text = this.selFeedWatch.Text19;
                }

                if (_win.txtBQ5.Text != this.selFeedWatch.Text20)
                {
                    _win.txtBQ5.Text = this.selFeedWatch.Text20;
                }

                // Bid prices use Text26-30, the last of the six five-level blocks.
                if (_win.txtBP1.Text != this.selFeedWatch.Text26)
                {
                    _win.txtBP1.Text = this.selFeedWatch.Text26;
                }

                if (_win.txtBP2.Text != this.selFeedWatch.Text27)
                {
                    _win.txtBP2.Text = this.selFeedWatch.Text27;
                }

                if (_win.txtBP3.Text != this.selFeedWatch.Text28)
                {
                    _win.txtBP3.Text = this.selFeedWatch.Text28;
                }

                if (_win.txtBP4.Text != this.selFeedWatch.Text29)
                {
                    _win.txtBP4.Text = this.selFeedWatch.Text29;
                }

                if (_win.txtBP5.Text != this.selFeedWatch.Text30)
                {
                    _win.txtBP5.Text = this.selFeedWatch.Text30;
                }

                // The sell side starts here: sell orders come from Text06-10 and sell quantities
                // from Text01-05.
                if (_win.txtSO1.Text != this.selFeedWatch.Text06)
                {
                    _win.txtSO1.Text = this.selFeedWatch.Text06;
                }

                if (_win.txtSO2.Text != this.selFeedWatch.Text07)
                {
                    _win.txtSO2.Text = this.selFeedWatch.Text07;
                }

                if (_win.txtSO3.Text != this.selFeedWatch.Text08)
                {
                    _win.txtSO3.Text = this.selFeedWatch.Text08;
                }

                if (_win.txtSO4.Text != this.selFeedWatch.Text09)
                {
                    _win.txtSO4.Text = this.selFeedWatch.Text09;
                }

                if (_win.txtSO5.Text != this.selFeedWatch.Text10)
                {
                    _win.txtSO5.Text = this.selFeedWatch.Text10;
                }

                if (_win.txtSQ1.Text != this.selFeedWatch.Text01)
                {
                    _win.txtSQ1.Text = this.selFeedWatch.Text01;
                }

                if (_win.txtSQ2.Text != this.selFeedWatch.Text02)
                {
                    _win.txtSQ2.Text = this.selFeedWatch.Text02;
                }

                if (_win.txtSQ3.Text != this.selFeedWatch.Text03)
                {
                    _win.txtSQ3.Text = this.selFeedWatch.Text03;
                }

                if (_win.txtSQ4.Text != this.selFeedWatch.Text04)
                {
                    _win.txtSQ4.Text = this.selFeedWatch.Text04;
                }

                if (_win.txtSQ5.Text != this.selFeedWatch.Text05)
                {
                    _win.txtSQ5.Text = this.selFeedWatch.Text05;
                }

                if (_win.txtSP1.Text != this.selFeedWatch.Text11)
                {
                    _win.txtSP1.Text = this.selFeedWatch.Text11;
                }

                if (_win.txtSP2.Text != this.selFeedWatch.Text12)
                {
                    _win.txtSP2.Text = this.selFeedWatch.Text12;
                }

                if (_win.txtSP3.Text != this.selFeedWatch.Text13)
                {
                    _win.txtSP3.Text = this.selFeedWatch.Text13;
                }

                if (_win.txtSP4.Text != this.selFeedWatch.Text14)
                {
                    _win.txtSP4.Text = this.selFeedWatch.Text14;
                }

                if (_win.txtSP5.Text != this.selFeedWatch.Text15)
                {
                    _win.txtSP5.Text = this.selFeedWatch.Text15;
                }

                // Open, high, low and previous close come from Text35-38; volume skips ahead to
                // Text42.
                if (_win.txtOpen.Text != this.selFeedWatch.Text35)
                {
                    _win.txtOpen.Text = this.selFeedWatch.Text35;
                }

                if (_win.txtHigh.Text != this.selFeedWatch.Text36)
                {
                    _win.txtHigh.Text = this.selFeedWatch.Text36;
                }

                if (_win.txtLow.Text != this.selFeedWatch.Text37)
                {
                    _win.txtLow.Text = this.selFeedWatch.Text37;
                }

                if (_win.txtPrevCls.Text != this.selFeedWatch.Text38)
                {
                    _win.txtPrevCls.Text = this.selFeedWatch.Text38;
                }

                if (_win.txtVolume.Text != this.selFeedWatch.Text42)
                {
                    _win.txtVolume.Text = this.selFeedWatch.Text42;
                }

                // Last traded price and quantity come from Text33-34; the average price comes from
                // Text41.
                if (_win.txtLTP.Text != this.selFeedWatch.Text33)
                {
                    _win.txtLTP.Text = this.selFeedWatch.Text33;
                }

                if (_win.txtLTQ.Text != this.selFeedWatch.Text34)
                {
                    _win.txtLTQ.Text = this.selFeedWatch.Text34;
                }

                if (_win.txtAVGPrc.Text != this.selFeedWatch.Text41)
                {
                    _win.txtAVGPrc.Text = this.selFeedWatch.Text41;
                }

                // Circuit limits use Text47-48, the exchange high/low range Text49-50 and the
                // 52-week range Text51-52.
                if (_win.txtUprCkt.Text != this.selFeedWatch.Text47)
                {
                    _win.txtUprCkt.Text = this.selFeedWatch.Text47;
                }

                if (_win.txtLwrCkt.Text != this.selFeedWatch.Text48)
                {
                    _win.txtLwrCkt.Text = this.selFeedWatch.Text48;
                }

                if (_win.txtExcHigh.Text != this.selFeedWatch.Text49)
                {
                    _win.txtExcHigh.Text = this.selFeedWatch.Text49;
                }

                if (_win.txtExcLow.Text != this.selFeedWatch.Text50)
                {
                    _win.txtExcLow.Text = this.selFeedWatch.Text50;
                }

                if (_win.txt52WkHigh.Text != this.selFeedWatch.Text51)
                {
                    _win.txt52WkHigh.Text = this.selFeedWatch.Text51;
                }

                if (_win.txt52WkLow.Text != this.selFeedWatch.Text52)
                {
                    _win.txt52WkLow.Text = this.selFeedWatch.Text52;
                }

                // The order is reversed here: txtLUT takes Text62 while txtLTT takes Text61.
                if (_win.txtLUT.Text != this.selFeedWatch.Text62)
                {
                    _win.txtLUT.Text = this.selFeedWatch.Text62;
                }

                if (_win.txtLTT.Text != this.selFeedWatch.Text61)
                {
                    _win.txtLTT.Text = this.selFeedWatch.Text61;
                }
            }
            else if (bOHLCview && (selMarWatch != null))
            {
                // The format string is looked up in UFTConstants.DecimalFormats by the scrip's
                // PreciPoints, so every price below shares the scrip's decimal precision. Unlike
                // the feed branch, this branch rewrites every box on every tick without comparing
                // the old text.
                string _precsion = UFTConstants.DecimalFormats[selMarWatch.ScripInfo.PreciPoints];

                // Order counts and quantities use default ToString with no precision, since only
                // prices take _precsion.
                _win.txtBO1.Text = selMarWatch.BidOrders1.ToString();
                _win.txtBO2.Text = selMarWatch.BidOrders2.ToString();
                _win.txtBO3.Text = selMarWatch.BidOrders3.ToString();
                _win.txtBO4.Text = selMarWatch.BidOrders4.ToString();
                _win.txtBO5.Text = selMarWatch.BidOrders5.ToString();

                _win.txtBQ1.Text = selMarWatch.BidQty1.ToString();
                _win.txtBQ2.Text = selMarWatch.BidQty2.ToString();
                _win.txtBQ3.Text = selMarWatch.BidQty3.ToString();
                _win.txtBQ4.Text = selMarWatch.BidQty4.ToString();
                _win.txtBQ5.Text = selMarWatch.BidQty5.ToString();

                // Bid prices go to txtBP1-5 and are formatted with the scrip's precision.
                _win.txtBP1.Text = selMarWatch.BidPrice1.ToString(_precsion);
                _win.txtBP2.Text = selMarWatch.BidPrice2.ToString(_precsion);
                _win.txtBP3.Text = selMarWatch.BidPrice3.ToString(_precsion);
                _win.txtBP4.Text = selMarWatch.BidPrice4.ToString(_precsion);
                _win.txtBP5.Text = selMarWatch.BidPrice5.ToString(_precsion);

                // Ask-side orders, quantities and prices fill the txtSO, txtSQ and txtSP boxes,
                // the same boxes the feed branch fills from its Text01-15 values.
                _win.txtSO1.Text = selMarWatch.AskOrders1.ToString();
                _win.txtSO2.Text = selMarWatch.AskOrders2.ToString();
                _win.txtSO3.Text = selMarWatch.AskOrders3.ToString();
                _win.txtSO4.Text = selMarWatch.AskOrders4.ToString();
                _win.txtSO5.Text = selMarWatch.AskOrders5.ToString();

                _win.txtSQ1.Text = selMarWatch.AskQty1.ToString();
                _win.txtSQ2.Text = selMarWatch.AskQty2.ToString();
                _win.txtSQ3.Text = selMarWatch.AskQty3.ToString();
                _win.txtSQ4.Text = selMarWatch.AskQty4.ToString();
                _win.txtSQ5.Text = selMarWatch.AskQty5.ToString();

                _win.txtSP1.Text = selMarWatch.AskPrice1.ToString(_precsion);
                _win.txtSP2.Text = selMarWatch.AskPrice2.ToString(_precsion);
                _win.txtSP3.Text = selMarWatch.AskPrice3.ToString(_precsion);
                _win.txtSP4.Text = selMarWatch.AskPrice4.ToString(_precsion);
                _win.txtSP5.Text = selMarWatch.AskPrice5.ToString(_precsion);

                // The OHLC and previous close values share the price precision.
                _win.txtOpen.Text = selMarWatch.Open.ToString(_precsion);
                _win.txtHigh.Text = selMarWatch.High.ToString(_precsion);
                _win.txtLow.Text = selMarWatch.Low.ToString(_precsion);
                _win.txtPrevCls.Text = selMarWatch.Previous_Close.ToString(_precsion);
                // The custom format "0" writes no decimal places, so if Volume holds a fraction it
                // is rounded, e.g. 1234.6 shows as 1235.
                _win.txtVolume.Text = selMarWatch.Volume.ToString("0");

                _win.txtLTP.Text = selMarWatch.LTP.ToString(_precsion);
                // LTQ is a quantity, so it is written with default formatting like the order
                // counts.
                _win.txtLTQ.Text = selMarWatch.LTQ.ToString();
                _win.txtAVGPrc.Text = selMarWatch.ATP.ToString(_precsion);
                _win.txtUprCkt.Text = selMarWatch.Upper_Circuit.ToString(_precsion);
                _win.txtLwrCkt.Text = selMarWatch.Lower_Circuit.ToString(_precsion);

                // The exchange range and the 52-week high and low are prices, so they are
                // formatted with the scrip's precision.
                _win.txtExcHigh.Text = selMarWatch.ExcHighRange.ToString(_precsion);
                _win.txtExcLow.Text = selMarWatch.ExcLowRange.ToString(_precsion);
                _win.txt52WkHigh.Text = selMarWatch.WkHigh52.ToString(_precsion);
                _win.txt52WkLow.Text = selMarWatch.WkLow52.ToString(_precsion);
                // LUT and LTT are assigned as strings, with no formatting.
                _win.txtLUT.Text = selMarWatch.LUT;
                _win.txtLTT.Text = selMarWatch.LTT;
            }
        }

        /// <summary>
        /// Setting the same value again returns early, so OnPropertyChanged fires only on a real
        /// change.
        /// </summary>
        public bool ShowScripViewer
        {
            get => _showScripViewer;
            set
            {
                if (_showScripViewer == value) return;

                _showScripViewer = value;
                OnPropertyChanged(nameof(ShowScripViewer));
            }
        }

        /// <summary>
        /// Follows the same rule: notification is raised only when the stored flag changes.
        /// </summary>
        public bool IsViewerEnabled
        {
            get => _isViewerEnabled;
            set
            {
                if (_isViewerEnabled == value) return;

                _isViewerEnabled = value;
                OnPropertyChanged(nameof(IsViewerEnabled));
            }
        }

        /// <summary>
        /// The static Equals handles a null on either side before it compares, and an equal command
        /// causes no notification.
        /// </summary>
        public RelayCommand ShowHideScripViewer
        {
            get => _showHideScripViewer;
            set
            {
                if (Equals(_showHideScripViewer, value)) return;

                _showHideScripViewer = value;
                OnPropertyChanged(nameof(ShowHideScripViewer));
            }
        }
    }
}
