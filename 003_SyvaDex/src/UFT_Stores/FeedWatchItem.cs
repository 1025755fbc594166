/*
 * Holds one watch-list row for a single scrip. The constructor stores the scrip and builds a
 * display title from it. The other public fields are row values that other code fills in after
 * construction; until then each keeps its initializer or type default.
 */
#pragma warning disable IDE1006 // Naming Styles
#nullable disable

using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using SyreVex;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SyvaDex.UFT_Stores {
    public sealed partial class FeedWatchItem {
        /// <summary>
        /// Set only by the constructor here. It must not be null, because the constructor reads its
        /// members.
        /// </summary>
        public SyreVex.ScripData Scrip;
        public string Title;
        public FeedWatchItem LinkedItem;
        /// <summary>
        /// Three-state value that starts as null, which is distinct from false, until it is
        /// assigned.
        /// </summary>
        public bool? IsMarked;
        /// <summary>
        /// Numeric slots start at zero, and nothing in this file sets them.
        /// </summary>
        public long Raw01;
        public long Raw02;
        public long Raw03;
        public long Raw04;
        public long Raw05;
        public long Raw06;
        public long Raw07;
        public long Raw08;
        public long Raw09;
        public long Raw10;
        public string Info1;
        public string Info2;
        public int Number;
        public ImageSource Icon;
        /// <summary>
        /// Text slots start as empty strings rather than null, so a freshly built row shows blanks
        /// without any further assignment.
        /// </summary>
        public string Text01 = "";
        public string Text02 = "";
        public string Text03 = "";
        public string Text04 = "";
        public string Text05 = "";
        public string Text06 = "";
        public string Text07 = "";
        public string Text08 = "";
        public string Text09 = "";
        public string Text10 = "";
        public string Text11 = "";
        public string Text12 = "";
        public string Text13 = "";
        public string Text14 = "";
        public string Text15 = "";
        public string Text16 = "";
        public string Text17 = "";
        public string Text18 = "";
        public string Text19 = "";
        public string Text20 = "";
        public string Text21 = "";
        public string Text22 = "";
        public string Text23 = "";
        public string Text24 = "";
        public string Text25 = "";
        public string Text26 = "";
        public string Text27 = "";
        public string Text28 = "";
        public string Text29 = "";
        public string Text30 = "";
        public string Text31 = "";
        public string Text32 = "";
        public string Text33 = "";
        public string Text34 = "";
        public string Text35 = "";
        public string Text36 = "";
        /// <summary>
        /// Starts collapsed, so whatever is bound to it stays hidden until code sets it to Visible.
        /// </summary>
        public Visibility Visibility1 = Visibility.Collapsed;
        public string Text37 = "";
        public Visibility Visibility2 = Visibility.Collapsed;
        public string Text38 = "";
        public string Text39 = "";
        public string Text40 = "";
        public string Text41 = "";
        public string Text42 = "";
        public string Text43 = "";
        public string Text44 = "";
        public string Text45 = "";
        public string Text46 = "";
        public string Text47 = "";
        public string Text48 = "";
        public string Text49 = "";
        public string Text50 = "";
        public string Text51 = "";
        public string Text52 = "";
        public string Text53 = "";
        public string Text54 = "";
        public string Text55 = "";
        public string Text56 = "";
        public string Text57 = "";
        public string Text58 = "";
        public string Text59 = "";
        public string Text60 = "";
        public string Text61 = "";
        public string Text62 = "";
        public string Text63 = "";
        public string Text64 = "";
        public string Text65 = "";
        /// <summary>
        /// Field initializers run before the constructor body, so each new row reads this static
        /// member once, when it is built, and keeps whatever it returned at that moment.
        /// </summary>
        public Brush RowBrush = MarketWatchViewModel.getMarketWatchRowColor;

        public FeedWatchItem(SyreVex.ScripData scrip) {
            Scrip = scrip;
            // Joins token and company name with one space; for example, token 500 and name ACME
            // give "500 ACME". A null scrip throws here, after Scrip has already been assigned.
            Title = $"{scrip.Token} {scrip.CompanyName}";
        }
    }
}
