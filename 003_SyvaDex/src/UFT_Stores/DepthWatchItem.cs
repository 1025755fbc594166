/*
 * Keeps one instrument's latest quote figures and a twenty-level ask and bid book as settable
 * properties of an ObservableObject. Apart from the public isPriceUp and lastTick fields, every
 * value enters through a setter. Each setter compares the incoming value with its private backing
 * field and returns early on a match. Otherwise it writes the field and passes OnPropertyChanged
 * the KnownPropertyChangedArgs member named for that property. No setter reads or writes any field
 * but its own, so totals, NetChange, NetChange_color and the pairing of price, quantity and count
 * at each level hold only as far as the caller assigns them together, in whatever order it
 * chooses.
 */
using System;
using SyreVex;

namespace SyvaDex.UFT_Stores
{
    /// <summary>
    /// A sealed view-model row for one instrument's market depth. Each public property wraps one
    /// private field. It raises a change notification only when the incoming value differs from the
    /// stored one, so repeated identical ticks cause no redraws. Nothing is batched: an update that
    /// changes n properties raises n separate notifications, one per setter, in the order the
    /// caller assigns them. For example, a tick that moves LTP, LTQ, Volume and the quantity at
    /// five bid levels raises eight events. A tick that repeats the previous values raises none.
    /// </summary>
    public sealed partial class DepthWatchItem : ObservableObject
    {
        /// <summary>
        /// Holds the value last accepted by the ScripInfo setter, meaning the last assigned value
        /// that object.Equals judged different from the one stored before it.
        /// </summary>
        private ScripData scripInfo;

        /// <summary>
        /// Starts null, as every string field here does. The first assignment of any non-null
        /// value, including an empty string, raises a Token event, while assigning null first
        /// raises nothing because null already matches.
        /// </summary>
        private string token;

        /// <summary>
        /// Nothing ties this to Token or Trading_Symbol. The setter accepts any string, untrimmed
        /// and in any letter case, and stores it exactly as given.
        /// </summary>
        private string exchange;

        /// <summary>
        /// Backs Trading_Symbol. The field name has no underscore while the property and its
        /// KnownPropertyChangedArgs member keep one, so a text search for one spelling finds only
        /// some of the uses.
        /// </summary>
        private string tradingSymbol;

        /// <summary>
        /// Starts at 0.0, so an initial assignment of 0.0 counts as no change and raises no LTP
        /// event, while the first nonzero price, such as 152.4, raises one.
        /// </summary>
        private double ltp;

        /// <summary>
        /// Held as text rather than as a time value, so ordering or comparing two LTT values by
        /// time means parsing them outside this class.
        /// </summary>
        private string ltt;

        /// <summary>
        /// Starts at 0 like every long field here, so a first trade size of 0 would raise nothing.
        /// </summary>
        private long ltq;

        /// <summary>
        /// No rule makes this rise over time. Assigning 900 after 1,000 stores 900 and raises one
        /// Volume event, exactly as an increase would.
        /// </summary>
        private long volume;

        /// <summary>
        /// Independent of ltp and volume; it keeps its value when either of them changes.
        /// </summary>
        private double atp;

        /// <summary>
        /// Starts at 0. Whatever a caller means by each number, 0 is also what a reader sees before
        /// any assignment, so the two cannot be told apart.
        /// </summary>
        private int netChangeColor;

        /// <summary>
        /// Signed. -2.75 is stored as given, and replacing 2.75 with -2.75 raises an event because
        /// the two compare unequal.
        /// </summary>
        private double netChange;

        /// <summary>
        /// Starts at 0.0 and, like netChange, keeps its value when ltp or previousClose are
        /// assigned.
        /// </summary>
        private double percChange;

        /// <summary>
        /// This is a public field, not a property. Writes to it raise no notification and WPF
        /// bindings cannot target it, so anything that reads it must poll. Being nullable it has
        /// three states, and null is distinct from false.
        /// </summary>
        public bool? isPriceUp;

        /// <summary>
        /// Also a plain public field with no notification. Nothing in this class reads or writes
        /// it, so its meaning and units come entirely from the code that touches it.
        /// </summary>
        public long lastTick;

        /// <summary>
        /// Starts at 0.0 until a caller assigns it, and no other setter here reads it.
        /// </summary>
        private double previousClose;

        /// <summary>
        /// Starts at 0 and stays 0 even after bid levels are filled, unless TBQty itself is
        /// assigned.
        /// </summary>
        private long tbQty;

        /// <summary>
        /// Starts at 0 and changes only through the TSQty setter.
        /// </summary>
        private long tsQty;

        /// <summary>
        /// Price, quantity and order count are each kept as twenty separate fields per side, with
        /// levels numbered 1 to 20, rather than as an array. Code that fills the book must address
        /// each level by name. A level that is never assigned stays at 0 rather than being marked
        /// empty.
        /// </summary>
        private double askPrice1;

        private double askPrice2;

        private double askPrice3;

        private double askPrice4;

        private double askPrice5;

        private double askPrice6;

        private double askPrice7;

        private double askPrice8;

        private double askPrice9;

        private double askPrice10;

        private double askPrice11;

        private double askPrice12;

        private double askPrice13;

        private double askPrice14;

        private double askPrice15;

        private double askPrice16;

        private double askPrice17;

        private double askPrice18;

        private double askPrice19;

        private double askPrice20;

        /// <summary>
        /// Quantities and then order counts follow in the same level order as the prices, so level
        /// n uses askPricen, askQtyn and askOrdersn, and the bid fields below repeat that layout.
        /// </summary>
        private long askQty1;

        private long askQty2;

        private long askQty3;

        private long askQty4;

        private long askQty5;

        private long askQty6;

        private long askQty7;

        private long askQty8;

        private long askQty9;

        private long askQty10;

        private long askQty11;

        private long askQty12;

        private long askQty13;

        private long askQty14;

        private long askQty15;

        private long askQty16;

        private long askQty17;

        private long askQty18;

        private long askQty19;

        private long askQty20;

        private long askOrders1;

        private long askOrders2;

        private long askOrders3;

        private long askOrders4;

        private long askOrders5;

        private long askOrders6;

        private long askOrders7;

        private long askOrders8;

        private long askOrders9;

        private long askOrders10;

        private long askOrders11;

        private long askOrders12;

        private long askOrders13;

        private long askOrders14;

        private long askOrders15;

        private long askOrders16;

        private long askOrders17;

        private long askOrders18;

        private long askOrders19;

        private long askOrders20;

        /// <summary>
        /// The bid fields share no storage with the ask fields, so a value read from bidPrice1
        /// never depends on askPrice1 having been written.
        /// </summary>
        private double bidPrice1;

        private double bidPrice2;

        private double bidPrice3;

        private double bidPrice4;

        private double bidPrice5;

        private double bidPrice6;

        private double bidPrice7;

        private double bidPrice8;

        private double bidPrice9;

        private double bidPrice10;

        private double bidPrice11;

        private double bidPrice12;

        private double bidPrice13;

        private double bidPrice14;

        private double bidPrice15;

        private double bidPrice16;

        private double bidPrice17;

        private double bidPrice18;

        private double bidPrice19;

        private double bidPrice20;

        private long bidQty1;

        private long bidQty2;

        private long bidQty3;

        private long bidQty4;

        private long bidQty5;

        private long bidQty6;

        private long bidQty7;

        private long bidQty8;

        private long bidQty9;

        private long bidQty10;

        private long bidQty11;

        private long bidQty12;

        private long bidQty13;

        private long bidQty14;

        private long bidQty15;

        private long bidQty16;

        private long bidQty17;

        private long bidQty18;

        private long bidQty19;

        private long bidQty20;

        private long bidOrders1;

        private long bidOrders2;

        private long bidOrders3;

        private long bidOrders4;

        private long bidOrders5;

        private long bidOrders6;

        private long bidOrders7;

        private long bidOrders8;

        private long bidOrders9;

        private long bidOrders10;

        private long bidOrders11;

        private long bidOrders12;

        private long bidOrders13;

        private long bidOrders14;

        private long bidOrders15;

        private long bidOrders16;

        private long bidOrders17;

        private long bidOrders18;

        private long bidOrders19;

        private long bidOrders20;

        public ScripData ScripInfo
        {
            get {
                return scripInfo;
            }
            set {
                // object.Equals treats two nulls as equal and otherwise calls ScripData's own
                // Equals. With default reference equality, assigning a different instance with
                // identical contents still notifies. If ScripData compares contents instead, an
                // equal instance is dropped here and the old instance stays stored.
                if (object.Equals(scripInfo, value))
                {
                    return;
                }
                scripInfo = value;
                // Only ScripInfo is announced. Token, Exchange and Trading_Symbol are separate
                // properties that this setter neither fills from the new value nor clears. A
                // caller that switches instruments must assign them too, or they keep describing
                // the previous one.
                OnPropertyChanged(KnownPropertyChangedArgs.ScripInfo);
            }
        }

        public string Token
        {
            get {
                return token;
            }
            set {
                // The ordinal comparison is case-sensitive and ignores culture, so "abc" replacing
                // "ABC" notifies. Two nulls count as equal and raise nothing, but null and an
                // empty string differ, so switching between them notifies.
                if (string.Equals(token, value, StringComparison.Ordinal))
                {
                    return;
                }
                token = value;
                // Example: with the field still null, assigning "26000", "26000" and then "26009"
                // raises two events, one for the first value and one for the third, while the
                // repeated middle value returns early.
                OnPropertyChanged(KnownPropertyChangedArgs.Token);
            }
        }

        public string Exchange
        {
            get {
                return exchange;
            }
            set {
                // Same ordinal check as Token: a value differing only in letter case counts as a
                // change and raises an event.
                if (string.Equals(exchange, value, StringComparison.Ordinal))
                {
                    return;
                }
                exchange = value;
                // Exchange is announced on its own, with no combined event for Exchange and Token.
                // A listener that needs both must check the other property itself when either one
                // fires.
                OnPropertyChanged(KnownPropertyChangedArgs.Exchange);
            }
        }

        /// <summary>
        /// The property name contains an underscore, and bindings refer to it by that exact
        /// spelling. Renaming it means renaming the matching KnownPropertyChangedArgs member and
        /// any binding path that uses it.
        /// </summary>
        public string Trading_Symbol
        {
            get {
                return tradingSymbol;
            }
            set {
                if (string.Equals(tradingSymbol, value, StringComparison.Ordinal))
                {
                    return;
                }
                tradingSymbol = value;
                // The member passed is the one spelled with the underscore, matching the property
                // it reports.
                OnPropertyChanged(KnownPropertyChangedArgs.Trading_Symbol);
            }
        }

        public double LTP
        {
            get {
                // Returns exactly the stored double with no rounding. A price the caller computed
                // as 100.05000000000001 reads back that way, so any rounding to a tick size has to
                // happen before assignment.
                return ltp;
            }
            set {
                // This is an exact double comparison, so a value that differs only in its last
                // bits still notifies. For example, 0.1 + 0.2 gives 0.30000000000000004, which
                // replaces a stored 0.3 and raises an event even though both show as 0.30. NaN
                // never equals itself, so assigning NaN repeatedly raises an event every time. 0.0
                // and -0.0 compare equal, so switching between them raises nothing and keeps the
                // old sign.
                if (ltp == value)
                {
                    return;
                }
                // The field is written before the notification so that handlers reading LTP inside
                // the event see the new value. Swapping these two lines would make every listener
                // read the stale one.
                ltp = value;
                // Only LTP is announced. The public isPriceUp and lastTick fields beside it are
                // not touched by this setter. A caller tracking price direction must write them
                // separately, and those writes raise nothing.
                OnPropertyChanged(KnownPropertyChangedArgs.LTP);
            }
        }

        /// <summary>
        /// Kept as text, not parsed. Two strings naming the same moment in different formats
        /// compare unequal under the ordinal check, and each of them notifies.
        /// </summary>
        public string LTT
        {
            get {
                return ltt;
            }
            set {
                if (string.Equals(ltt, value, StringComparison.Ordinal))
                {
                    return;
                }
                ltt = value;
                // A trade that changes LTT, LTQ and LTP needs three separate assignments. It
                // yields up to three events, one per property that actually differs, in the order
                // the caller assigns them.
                OnPropertyChanged(KnownPropertyChangedArgs.LTT);
            }
        }

        /// <summary>
        /// Quantities and counts are long, so the equality check is exact with no rounding effects.
        /// </summary>
        public long LTQ
        {
            get {
                return ltq;
            }
            set {
                // Two trades of the same size in a row look like no change. LTQ 50 followed by
                // another trade of 50 stores nothing and raises nothing, so the second trade shows
                // up only through other properties such as LTT or Volume, if they differ.
                if (ltq == value)
                {
                    return;
                }
                ltq = value;
                OnPropertyChanged(KnownPropertyChangedArgs.LTQ);
            }
        }

        /// <summary>
        /// Stored as given. Nothing here adds LTQ into Volume, so the caller must supply both.
        /// </summary>
        public long Volume
        {
            get {
                return volume;
            }
            set {
                // Example: Volume at 1,000 stays 1,000 after a trade of LTQ 25 is assigned, until
                // the caller also assigns 1,025 here, which then raises one Volume event.
                if (volume == value)
                {
                    return;
                }
                volume = value;
                OnPropertyChanged(KnownPropertyChangedArgs.Volume);
            }
        }

        /// <summary>
        /// Set independently; this class does not compute it from Volume or LTP.
        /// </summary>
        public double ATP
        {
            get {
                return atp;
            }
            set {
                // Exact comparison: 250.5 after 250.5 raises nothing, while 250.50000001 after
                // 250.5 raises one event even where a display would show both values alike.
                if (atp == value)
                {
                    return;
                }
                atp = value;
                OnPropertyChanged(KnownPropertyChangedArgs.ATP);
            }
        }

        /// <summary>
        /// An int kept alongside NetChange, with no mapping from it to a brush or colour in this
        /// class. It is not updated when NetChange changes, so callers set both.
        /// </summary>
        public int NetChange_color
        {
            get {
                return netChangeColor;
            }
            set {
                // Any int is accepted, including negatives. No list of allowed values is checked,
                // so 0, -1 and 42 are all stored as given and each differing one raises an event.
                if (netChangeColor == value)
                {
                    return;
                }
                netChangeColor = value;
                OnPropertyChanged(KnownPropertyChangedArgs.NetChange_color);
            }
        }

        /// <summary>
        /// Not derived. Changing LTP or Previous_Close does not recompute NetChange or PercChange.
        /// A caller that updates only LTP leaves both showing values from the earlier price.
        /// </summary>
        public double NetChange
        {
            get {
                return netChange;
            }
            set {
                // Same exact double comparison as LTP. A recomputed change that lands 1e-15 away
                // from the stored one still raises an event.
                if (netChange == value)
                {
                    return;
                }
                netChange = value;
                // Announces NetChange only. PercChange and NetChange_color keep their old values
                // until assigned, so between these calls a listener can see a new change beside an
                // old percentage or colour value.
                OnPropertyChanged(KnownPropertyChangedArgs.NetChange);
            }
        }

        /// <summary>
        /// Stored as given. This class does not scale it, so its scale is whatever the caller
        /// supplies.
        /// </summary>
        public double PercChange
        {
            get {
                return percChange;
            }
            set {
                // Infinities compare equal to themselves, so assigning positive infinity twice
                // raises one event. NaN, as with LTP, raises one on every assignment.
                if (percChange == value)
                {
                    return;
                }
                percChange = value;
                OnPropertyChanged(KnownPropertyChangedArgs.PercChange);
            }
        }

        /// <summary>
        /// Raises only its own notification; dependent figures such as NetChange are not refreshed
        /// by it.
        /// </summary>
        public double Previous_Close
        {
            get {
                return previousClose;
            }
            set {
                // Same exact double check as elsewhere. A close of 0.0 assigned to a fresh row
                // raises nothing because the field already holds 0.0.
                if (previousClose == value)
                {
                    return;
                }
                previousClose = value;
                OnPropertyChanged(KnownPropertyChangedArgs.Previous_Close);
            }
        }

        /// <summary>
        /// Nothing here ties TBQty or TSQty to the per-level quantities below. Each is set
        /// independently, so they can disagree with the levels if only one is updated.
        /// </summary>
        public long TBQty
        {
            get {
                return tbQty;
            }
            set {
                // Only the total is compared. Bid levels now summing to 600 beside a TBQty still
                // holding 500 raise no TBQty event until 600 itself is assigned here.
                if (tbQty == value)
                {
                    return;
                }
                tbQty = value;
                OnPropertyChanged(KnownPropertyChangedArgs.TBQty);
            }
        }

        public long TSQty
        {
            get {
                return tsQty;
            }
            set {
                // Follows the TBQty pattern: its own field and its own event, with no link to
                // TBQty or to any level.
                if (tsQty == value)
                {
                    return;
                }
                tsQty = value;
                OnPropertyChanged(KnownPropertyChangedArgs.TSQty);
            }
        }

        /// <summary>
        /// This is the first of the twenty ask price levels. Each level's price, quantity and order
        /// count live in three unrelated properties, so a level is only consistent once all three
        /// have been assigned. Between those assignments a listener can observe a new price paired
        /// with the old quantity.
        /// </summary>
        public double AskPrice1
        {
            get {
                return askPrice1;
            }
            set {
                // Level 1 gets no special handling. Its comparison and event work like every other
                // level's, and nothing here treats it as the best price or keeps it below
                // AskPrice2.
                if (askPrice1 == value)
                {
                    return;
                }
                askPrice1 = value;
                // Each setter passes the argument object named for its own property, and bindings
                // refresh only the property that object names. Passing a neighbour's member here,
                // such as AskPrice2, would leave AskPrice1 stale on screen. AskPrice2 would then
                // refresh without having changed.
                OnPropertyChanged(KnownPropertyChangedArgs.AskPrice1);
            }
        }

        /// <summary>
        /// There is no indexer over levels. Code that fills levels from a list must choose the
        /// property for each index by name, such as AskPrice2 for index 2.
        /// </summary>
        public double AskPrice2
        {
            get {
                return askPrice2;
            }
            set {
                if (askPrice2 == value)
                {
                    return;
                }
                askPrice2 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskPrice2);
            }
        }

        /// <summary>
        /// A shorter update leaves deeper levels alone. Assigning levels 1 to 3 after a book that
        /// had 5 leaves AskPrice4 and AskPrice5 holding their earlier prices until the caller sets
        /// them, for example to 0.
        /// </summary>
        public double AskPrice3
        {
            get {
                return askPrice3;
            }
            set {
                if (askPrice3 == value)
                {
                    return;
                }
                askPrice3 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskPrice3);
            }
        }

        public double AskPrice4
        {
            get {
                return askPrice4;
            }
            set {
                if (askPrice4 == value)
                {
                    return;
                }
                askPrice4 = value;
                // The field is already written at this point, so a handler that assigns AskPrice4
                // the value just stored hits the early return and raises nothing further.
                OnPropertyChanged(KnownPropertyChangedArgs.AskPrice4);
            }
        }

        public double AskPrice5
        {
            get {
                return askPrice5;
            }
            set {
                if (askPrice5 == value)
                {
                    return;
                }
                askPrice5 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskPrice5);
            }
        }

        /// <summary>
        /// When a new best ask arrives and every level moves down one place, each of the twenty
        /// prices may change. Each raises its own event, so one shift can produce twenty AskPrice
        /// events before any quantity or count events.
        /// </summary>
        public double AskPrice6
        {
            get {
                return askPrice6;
            }
            set {
                if (askPrice6 == value)
                {
                    return;
                }
                askPrice6 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskPrice6);
            }
        }

        public double AskPrice7
        {
            get {
                return askPrice7;
            }
            set {
                if (askPrice7 == value)
                {
                    return;
                }
                askPrice7 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskPrice7);
            }
        }

        public double AskPrice8
        {
            get {
                return askPrice8;
            }
            set {
                if (askPrice8 == value)
                {
                    return;
                }
                askPrice8 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskPrice8);
            }
        }

        /// <summary>
        /// Prices are double, so a caller holding a decimal price must cast it first. The converted
        /// double is what the exact comparison sees, so two different decimals that convert to the
        /// same double raise no event.
        /// </summary>
        public double AskPrice9
        {
            get {
                return askPrice9;
            }
            set {
                if (askPrice9 == value)
                {
                    return;
                }
                askPrice9 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskPrice9);
            }
        }

        public double AskPrice10
        {
            get {
                return askPrice10;
            }
            set {
                if (askPrice10 == value)
                {
                    return;
                }
                askPrice10 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskPrice10);
            }
        }

        public double AskPrice11
        {
            get {
                return askPrice11;
            }
            set {
                if (askPrice11 == value)
                {
                    return;
                }
                askPrice11 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskPrice11);
            }
        }

        /// <summary>
        /// No range check applies. A negative price such as -1.0, or a price of 0.0, is stored and
        /// compared like any other value.
        /// </summary>
        public double AskPrice12
        {
            get {
                return askPrice12;
            }
            set {
                if (askPrice12 == value)
                {
                    return;
                }
                askPrice12 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskPrice12);
            }
        }

        public double AskPrice13
        {
            get {
                return askPrice13;
            }
            set {
                if (askPrice13 == value)
                {
                    return;
                }
                askPrice13 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskPrice13);
            }
        }

        public double AskPrice14
        {
            get {
                return askPrice14;
            }
            set {
                if (askPrice14 == value)
                {
                    return;
                }
                askPrice14 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskPrice14);
            }
        }

        /// <summary>
        /// Assigning the value already stored costs one comparison and a return, with no field
        /// write and no event.
        /// </summary>
        public double AskPrice15
        {
            get {
                return askPrice15;
            }
            set {
                if (askPrice15 == value)
                {
                    return;
                }
                askPrice15 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskPrice15);
            }
        }

        public double AskPrice16
        {
            get {
                return askPrice16;
            }
            set {
                if (askPrice16 == value)
                {
                    return;
                }
                askPrice16 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskPrice16);
            }
        }

        public double AskPrice17
        {
            get {
                return askPrice17;
            }
            set {
                if (askPrice17 == value)
                {
                    return;
                }
                askPrice17 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskPrice17);
            }
        }

        /// <summary>
        /// A level keeps its last assigned price for the life of the row. Nothing in these setters
        /// resets other levels, so zeroing levels 18 to 20 needs each of their properties assigned.
        /// </summary>
        public double AskPrice18
        {
            get {
                return askPrice18;
            }
            set {
                if (askPrice18 == value)
                {
                    return;
                }
                askPrice18 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskPrice18);
            }
        }

        public double AskPrice19
        {
            get {
                return askPrice19;
            }
            set {
                if (askPrice19 == value)
                {
                    return;
                }
                askPrice19 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskPrice19);
            }
        }

        /// <summary>
        /// This is the last ask level; there is no level 21. A feed that sends deeper levels has
        /// nowhere to put them in this class.
        /// </summary>
        public double AskPrice20
        {
            get {
                return askPrice20;
            }
            set {
                if (askPrice20 == value)
                {
                    return;
                }
                askPrice20 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskPrice20);
            }
        }

        /// <summary>
        /// Ask quantities use the same exact equality as the prices. A quantity dropping to 0
        /// notifies once, and further zeros at that level raise nothing.
        /// </summary>
        public long AskQty1
        {
            get {
                return askQty1;
            }
            set {
                if (askQty1 == value)
                {
                    return;
                }
                askQty1 = value;
                // Example: AskQty1 300 then 300 raises nothing, while 300 then 250 raises one
                // event, and AskPrice1 is not announced alongside it.
                OnPropertyChanged(KnownPropertyChangedArgs.AskQty1);
            }
        }

        /// <summary>
        /// Negative quantities are not rejected. Assigning -5 stores -5 and raises an event like
        /// any other change.
        /// </summary>
        public long AskQty2
        {
            get {
                return askQty2;
            }
            set {
                if (askQty2 == value)
                {
                    return;
                }
                askQty2 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskQty2);
            }
        }

        public long AskQty3
        {
            get {
                return askQty3;
            }
            set {
                if (askQty3 == value)
                {
                    return;
                }
                askQty3 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskQty3);
            }
        }

        public long AskQty4
        {
            get {
                return askQty4;
            }
            set {
                if (askQty4 == value)
                {
                    return;
                }
                askQty4 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskQty4);
            }
        }

        /// <summary>
        /// An int argument converts implicitly to long, so a caller passing int quantities needs no
        /// cast and loses no value.
        /// </summary>
        public long AskQty5
        {
            get {
                return askQty5;
            }
            set {
                if (askQty5 == value)
                {
                    return;
                }
                askQty5 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskQty5);
            }
        }

        public long AskQty6
        {
            get {
                return askQty6;
            }
            set {
                if (askQty6 == value)
                {
                    return;
                }
                askQty6 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskQty6);
            }
        }

        public long AskQty7
        {
            get {
                return askQty7;
            }
            set {
                if (askQty7 == value)
                {
                    return;
                }
                askQty7 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskQty7);
            }
        }

        public long AskQty8
        {
            get {
                return askQty8;
            }
            set {
                if (askQty8 == value)
                {
                    return;
                }
                askQty8 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskQty8);
            }
        }

        public long AskQty9
        {
            get {
                return askQty9;
            }
            set {
                if (askQty9 == value)
                {
                    return;
                }
                askQty9 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskQty9);
            }
        }

        /// <summary>
        /// The price and quantity of a level are independent. A new quantity at an unchanged price
        /// raises only this event, and a new price with the same quantity raises only the price
        /// event.
        /// </summary>
        public long AskQty10
        {
            get {
                return askQty10;
            }
            set {
                if (askQty10 == value)
                {
                    return;
                }
                askQty10 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskQty10);
            }
        }

        public long AskQty11
        {
            get {
                return askQty11;
            }
            set {
                if (askQty11 == value)
                {
                    return;
                }
                askQty11 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskQty11);
            }
        }

        public long AskQty12
        {
            get {
                return askQty12;
            }
            set {
                if (askQty12 == value)
                {
                    return;
                }
                askQty12 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskQty12);
            }
        }

        public long AskQty13
        {
            get {
                return askQty13;
            }
            set {
                if (askQty13 == value)
                {
                    return;
                }
                askQty13 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskQty13);
            }
        }

        public long AskQty14
        {
            get {
                return askQty14;
            }
            set {
                if (askQty14 == value)
                {
                    return;
                }
                askQty14 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskQty14);
            }
        }

        /// <summary>
        /// A level whose quantity falls to 0 keeps its price and order count. This setter does not
        /// clear AskPrice15 or AskOrders15, so a caller that treats a 0 quantity as an empty level
        /// must zero those too.
        /// </summary>
        public long AskQty15
        {
            get {
                return askQty15;
            }
            set {
                if (askQty15 == value)
                {
                    return;
                }
                askQty15 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskQty15);
            }
        }

        public long AskQty16
        {
            get {
                return askQty16;
            }
            set {
                if (askQty16 == value)
                {
                    return;
                }
                askQty16 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskQty16);
            }
        }

        public long AskQty17
        {
            get {
                return askQty17;
            }
            set {
                if (askQty17 == value)
                {
                    return;
                }
                askQty17 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskQty17);
            }
        }

        public long AskQty18
        {
            get {
                return askQty18;
            }
            set {
                if (askQty18 == value)
                {
                    return;
                }
                askQty18 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskQty18);
            }
        }

        public long AskQty19
        {
            get {
                return askQty19;
            }
            set {
                if (askQty19 == value)
                {
                    return;
                }
                askQty19 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskQty19);
            }
        }

        /// <summary>
        /// Together with AskPrice20 and AskOrders20 this completes level 20. No deeper field exists
        /// to shift a quantity into when levels move down.
        /// </summary>
        public long AskQty20
        {
            get {
                return askQty20;
            }
            set {
                if (askQty20 == value)
                {
                    return;
                }
                askQty20 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskQty20);
            }
        }

        /// <summary>
        /// Order counts per ask level. A count of 0 and a level never filled look the same, since
        /// every field starts at 0.
        /// </summary>
        public long AskOrders1
        {
            get {
                return askOrders1;
            }
            set {
                if (askOrders1 == value)
                {
                    return;
                }
                askOrders1 = value;
                // Example: AskOrders1 moving from 4 to 5 raises one event, while 5 to 5 raises
                // none, even if AskQty1 changed in the same update.
                OnPropertyChanged(KnownPropertyChangedArgs.AskOrders1);
            }
        }

        public long AskOrders2
        {
            get {
                return askOrders2;
            }
            set {
                if (askOrders2 == value)
                {
                    return;
                }
                askOrders2 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskOrders2);
            }
        }

        /// <summary>
        /// No relation to quantity is enforced. Ten orders beside a quantity of 1, or orders beside
        /// a quantity of 0, are stored as assigned.
        /// </summary>
        public long AskOrders3
        {
            get {
                return askOrders3;
            }
            set {
                if (askOrders3 == value)
                {
                    return;
                }
                askOrders3 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskOrders3);
            }
        }

        public long AskOrders4
        {
            get {
                return askOrders4;
            }
            set {
                if (askOrders4 == value)
                {
                    return;
                }
                askOrders4 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskOrders4);
            }
        }

        public long AskOrders5
        {
            get {
                return askOrders5;
            }
            set {
                if (askOrders5 == value)
                {
                    return;
                }
                askOrders5 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskOrders5);
            }
        }

        public long AskOrders6
        {
            get {
                return askOrders6;
            }
            set {
                if (askOrders6 == value)
                {
                    return;
                }
                askOrders6 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskOrders6);
            }
        }

        public long AskOrders7
        {
            get {
                return askOrders7;
            }
            set {
                if (askOrders7 == value)
                {
                    return;
                }
                askOrders7 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskOrders7);
            }
        }

        public long AskOrders8
        {
            get {
                return askOrders8;
            }
            set {
                if (askOrders8 == value)
                {
                    return;
                }
                askOrders8 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskOrders8);
            }
        }

        public long AskOrders9
        {
            get {
                return askOrders9;
            }
            set {
                if (askOrders9 == value)
                {
                    return;
                }
                askOrders9 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskOrders9);
            }
        }

        /// <summary>
        /// A listener watching one level should expect up to three separate events for it, for
        /// price, quantity and count, arriving in whatever order the caller assigned them.
        /// </summary>
        public long AskOrders10
        {
            get {
                return askOrders10;
            }
            set {
                if (askOrders10 == value)
                {
                    return;
                }
                askOrders10 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskOrders10);
            }
        }

        public long AskOrders11
        {
            get {
                return askOrders11;
            }
            set {
                if (askOrders11 == value)
                {
                    return;
                }
                askOrders11 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskOrders11);
            }
        }

        public long AskOrders12
        {
            get {
                return askOrders12;
            }
            set {
                if (askOrders12 == value)
                {
                    return;
                }
                askOrders12 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskOrders12);
            }
        }

        public long AskOrders13
        {
            get {
                return askOrders13;
            }
            set {
                if (askOrders13 == value)
                {
                    return;
                }
                askOrders13 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskOrders13);
            }
        }

        public long AskOrders14
        {
            get {
                return askOrders14;
            }
            set {
                if (askOrders14 == value)
                {
                    return;
                }
                askOrders14 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskOrders14);
            }
        }

        public long AskOrders15
        {
            get {
                return askOrders15;
            }
            set {
                if (askOrders15 == value)
                {
                    return;
                }
                askOrders15 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskOrders15);
            }
        }

        public long AskOrders16
        {
            get {
                return askOrders16;
            }
            set {
                if (askOrders16 == value)
                {
                    return;
                }
                askOrders16 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskOrders16);
            }
        }

        public long AskOrders17
        {
            get {
                return askOrders17;
            }
            set {
                if (askOrders17 == value)
                {
                    return;
                }
                askOrders17 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskOrders17);
            }
        }

        public long AskOrders18
        {
            get {
                return askOrders18;
            }
            set {
                if (askOrders18 == value)
                {
                    return;
                }
                askOrders18 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskOrders18);
            }
        }

        public long AskOrders19
        {
            get {
                return askOrders19;
            }
            set {
                if (askOrders19 == value)
                {
                    return;
                }
                askOrders19 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskOrders19);
            }
        }

        /// <summary>
        /// Last ask member. After it the bid side repeats the same sixty properties in the same
        /// order.
        /// </summary>
        public long AskOrders20
        {
            get {
                return askOrders20;
            }
            set {
                if (askOrders20 == value)
                {
                    return;
                }
                askOrders20 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.AskOrders20);
            }
        }

        /// <summary>
        /// The bid side mirrors the ask side level for level and member for member. Prices on both
        /// sides are stored as given. No check keeps the levels sorted or stops a bid price from
        /// exceeding an ask price.
        /// </summary>
        public double BidPrice1
        {
            get {
                return bidPrice1;
            }
            set {
                if (bidPrice1 == value)
                {
                    return;
                }
                bidPrice1 = value;
                // Example: BidPrice1 going from 100.0 to 100.05 raises one event. AskPrice1 is
                // untouched and raises nothing, even if it now holds the same 100.05.
                OnPropertyChanged(KnownPropertyChangedArgs.BidPrice1);
            }
        }

        public double BidPrice2
        {
            get {
                return bidPrice2;
            }
            set {
                if (bidPrice2 == value)
                {
                    return;
                }
                bidPrice2 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidPrice2);
            }
        }

        /// <summary>
        /// Example: with all 20 bid levels filled, an update of 12 levels leaves BidPrice13 to
        /// BidPrice20 unchanged unless the caller zeroes them.
        /// </summary>
        public double BidPrice3
        {
            get {
                return bidPrice3;
            }
            set {
                if (bidPrice3 == value)
                {
                    return;
                }
                bidPrice3 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidPrice3);
            }
        }

        public double BidPrice4
        {
            get {
                return bidPrice4;
            }
            set {
                if (bidPrice4 == value)
                {
                    return;
                }
                bidPrice4 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidPrice4);
            }
        }

        public double BidPrice5
        {
            get {
                return bidPrice5;
            }
            set {
                if (bidPrice5 == value)
                {
                    return;
                }
                bidPrice5 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidPrice5);
            }
        }

        public double BidPrice6
        {
            get {
                return bidPrice6;
            }
            set {
                if (bidPrice6 == value)
                {
                    return;
                }
                bidPrice6 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidPrice6);
            }
        }

        /// <summary>
        /// Bid and ask levels share numbering but no storage, so setting BidPrice7 never changes
        /// AskPrice7.
        /// </summary>
        public double BidPrice7
        {
            get {
                return bidPrice7;
            }
            set {
                if (bidPrice7 == value)
                {
                    return;
                }
                bidPrice7 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidPrice7);
            }
        }

        public double BidPrice8
        {
            get {
                return bidPrice8;
            }
            set {
                if (bidPrice8 == value)
                {
                    return;
                }
                bidPrice8 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidPrice8);
            }
        }

        public double BidPrice9
        {
            get {
                return bidPrice9;
            }
            set {
                if (bidPrice9 == value)
                {
                    return;
                }
                bidPrice9 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidPrice9);
            }
        }

        public double BidPrice10
        {
            get {
                return bidPrice10;
            }
            set {
                if (bidPrice10 == value)
                {
                    return;
                }
                bidPrice10 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidPrice10);
            }
        }

        public double BidPrice11
        {
            get {
                return bidPrice11;
            }
            set {
                if (bidPrice11 == value)
                {
                    return;
                }
                bidPrice11 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidPrice11);
            }
        }

        /// <summary>
        /// Because the comparison is exact, a bid of 99.95 recomputed as 99.94999999999999 raises
        /// an event and replaces the stored price.
        /// </summary>
        public double BidPrice12
        {
            get {
                return bidPrice12;
            }
            set {
                if (bidPrice12 == value)
                {
                    return;
                }
                bidPrice12 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidPrice12);
            }
        }

        public double BidPrice13
        {
            get {
                return bidPrice13;
            }
            set {
                if (bidPrice13 == value)
                {
                    return;
                }
                bidPrice13 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidPrice13);
            }
        }

        public double BidPrice14
        {
            get {
                return bidPrice14;
            }
            set {
                if (bidPrice14 == value)
                {
                    return;
                }
                bidPrice14 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidPrice14);
            }
        }

        public double BidPrice15
        {
            get {
                return bidPrice15;
            }
            set {
                if (bidPrice15 == value)
                {
                    return;
                }
                bidPrice15 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidPrice15);
            }
        }

        public double BidPrice16
        {
            get {
                return bidPrice16;
            }
            set {
                if (bidPrice16 == value)
                {
                    return;
                }
                bidPrice16 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidPrice16);
            }
        }

        public double BidPrice17
        {
            get {
                return bidPrice17;
            }
            set {
                if (bidPrice17 == value)
                {
                    return;
                }
                bidPrice17 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidPrice17);
            }
        }

        public double BidPrice18
        {
            get {
                return bidPrice18;
            }
            set {
                if (bidPrice18 == value)
                {
                    return;
                }
                bidPrice18 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidPrice18);
            }
        }

        public double BidPrice19
        {
            get {
                return bidPrice19;
            }
            set {
                if (bidPrice19 == value)
                {
                    return;
                }
                bidPrice19 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidPrice19);
            }
        }

        public double BidPrice20
        {
            get {
                return bidPrice20;
            }
            set {
                if (bidPrice20 == value)
                {
                    return;
                }
                bidPrice20 = value;
                // This is the last bid level, matching AskPrice20. Code that walks levels must
                // stop at 20 on both sides.
                OnPropertyChanged(KnownPropertyChangedArgs.BidPrice20);
            }
        }

        /// <summary>
        /// Bid quantities, one per level. Moving a level from 500 to 500 raises nothing, while
        /// moving it from 500 to 499 raises one event.
        /// </summary>
        public long BidQty1
        {
            get {
                return bidQty1;
            }
            set {
                if (bidQty1 == value)
                {
                    return;
                }
                bidQty1 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidQty1);
            }
        }

        /// <summary>
        /// An update of the whole bid side makes up to sixty assignments, twenty each for prices,
        /// quantities and counts. Only those that differ from the stored values reach
        /// OnPropertyChanged.
        /// </summary>
        public long BidQty2
        {
            get {
                return bidQty2;
            }
            set {
                if (bidQty2 == value)
                {
                    return;
                }
                bidQty2 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidQty2);
            }
        }

        public long BidQty3
        {
            get {
                return bidQty3;
            }
            set {
                if (bidQty3 == value)
                {
                    return;
                }
                bidQty3 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidQty3);
            }
        }

        public long BidQty4
        {
            get {
                return bidQty4;
            }
            set {
                if (bidQty4 == value)
                {
                    return;
                }
                bidQty4 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidQty4);
            }
        }

        public long BidQty5
        {
            get {
                return bidQty5;
            }
            set {
                if (bidQty5 == value)
                {
                    return;
                }
                bidQty5 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidQty5);
            }
        }

        public long BidQty6
        {
            get {
                return bidQty6;
            }
            set {
                if (bidQty6 == value)
                {
                    return;
                }
                bidQty6 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidQty6);
            }
        }

        /// <summary>
        /// Level quantities do not feed TBQty. A bid level moving from 500 to 800 raises this event
        /// and leaves TBQty where it was.
        /// </summary>
        public long BidQty7
        {
            get {
                return bidQty7;
            }
            set {
                if (bidQty7 == value)
                {
                    return;
                }
                bidQty7 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidQty7);
            }
        }

        public long BidQty8
        {
            get {
                return bidQty8;
            }
            set {
                if (bidQty8 == value)
                {
                    return;
                }
                bidQty8 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidQty8);
            }
        }

        public long BidQty9
        {
            get {
                return bidQty9;
            }
            set {
                if (bidQty9 == value)
                {
                    return;
                }
                bidQty9 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidQty9);
            }
        }

        public long BidQty10
        {
            get {
                return bidQty10;
            }
            set {
                if (bidQty10 == value)
                {
                    return;
                }
                bidQty10 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidQty10);
            }
        }

        public long BidQty11
        {
            get {
                return bidQty11;
            }
            set {
                if (bidQty11 == value)
                {
                    return;
                }
                bidQty11 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidQty11);
            }
        }

        public long BidQty12
        {
            get {
                return bidQty12;
            }
            set {
                if (bidQty12 == value)
                {
                    return;
                }
                bidQty12 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidQty12);
            }
        }

        public long BidQty13
        {
            get {
                return bidQty13;
            }
            set {
                if (bidQty13 == value)
                {
                    return;
                }
                bidQty13 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidQty13);
            }
        }

        public long BidQty14
        {
            get {
                return bidQty14;
            }
            set {
                if (bidQty14 == value)
                {
                    return;
                }
                bidQty14 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidQty14);
            }
        }

        public long BidQty15
        {
            get {
                return bidQty15;
            }
            set {
                if (bidQty15 == value)
                {
                    return;
                }
                bidQty15 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidQty15);
            }
        }

        public long BidQty16
        {
            get {
                return bidQty16;
            }
            set {
                if (bidQty16 == value)
                {
                    return;
                }
                bidQty16 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidQty16);
            }
        }

        public long BidQty17
        {
            get {
                return bidQty17;
            }
            set {
                if (bidQty17 == value)
                {
                    return;
                }
                bidQty17 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidQty17);
            }
        }

        public long BidQty18
        {
            get {
                return bidQty18;
            }
            set {
                if (bidQty18 == value)
                {
                    return;
                }
                bidQty18 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidQty18);
            }
        }

        public long BidQty19
        {
            get {
                return bidQty19;
            }
            set {
                if (bidQty19 == value)
                {
                    return;
                }
                bidQty19 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidQty19);
            }
        }

        /// <summary>
        /// With BidPrice20 and BidOrders20 this forms the deepest bid level the row can hold.
        /// </summary>
        public long BidQty20
        {
            get {
                return bidQty20;
            }
            set {
                if (bidQty20 == value)
                {
                    return;
                }
                bidQty20 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidQty20);
            }
        }

        /// <summary>
        /// Bid order counts. Clearing the book means assigning 0 to every price, quantity and count
        /// on both sides, which is 120 assignments. Each raises an event only where the stored
        /// value was nonzero.
        /// </summary>
        public long BidOrders1
        {
            get {
                return bidOrders1;
            }
            set {
                if (bidOrders1 == value)
                {
                    return;
                }
                bidOrders1 = value;
                // Example: 0 to 7 raises one event, a second 7 raises none, and a later 0 raises
                // one more.
                OnPropertyChanged(KnownPropertyChangedArgs.BidOrders1);
            }
        }

        public long BidOrders2
        {
            get {
                return bidOrders2;
            }
            set {
                if (bidOrders2 == value)
                {
                    return;
                }
                bidOrders2 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidOrders2);
            }
        }

        public long BidOrders3
        {
            get {
                return bidOrders3;
            }
            set {
                if (bidOrders3 == value)
                {
                    return;
                }
                bidOrders3 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidOrders3);
            }
        }

        public long BidOrders4
        {
            get {
                return bidOrders4;
            }
            set {
                if (bidOrders4 == value)
                {
                    return;
                }
                bidOrders4 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidOrders4);
            }
        }

        public long BidOrders5
        {
            get {
                return bidOrders5;
            }
            set {
                if (bidOrders5 == value)
                {
                    return;
                }
                bidOrders5 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidOrders5);
            }
        }

        /// <summary>
        /// No ceiling or floor applies. long.MaxValue and -1 are both stored and compared like any
        /// other count.
        /// </summary>
        public long BidOrders6
        {
            get {
                return bidOrders6;
            }
            set {
                if (bidOrders6 == value)
                {
                    return;
                }
                bidOrders6 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidOrders6);
            }
        }

        public long BidOrders7
        {
            get {
                return bidOrders7;
            }
            set {
                if (bidOrders7 == value)
                {
                    return;
                }
                bidOrders7 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidOrders7);
            }
        }

        public long BidOrders8
        {
            get {
                return bidOrders8;
            }
            set {
                if (bidOrders8 == value)
                {
                    return;
                }
                bidOrders8 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidOrders8);
            }
        }

        public long BidOrders9
        {
            get {
                return bidOrders9;
            }
            set {
                if (bidOrders9 == value)
                {
                    return;
                }
                bidOrders9 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidOrders9);
            }
        }

        public long BidOrders10
        {
            get {
                return bidOrders10;
            }
            set {
                if (bidOrders10 == value)
                {
                    return;
                }
                bidOrders10 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidOrders10);
            }
        }

        /// <summary>
        /// A count can change alone. When only the number of orders at BidPrice11 changes, this is
        /// the only event for that level.
        /// </summary>
        public long BidOrders11
        {
            get {
                return bidOrders11;
            }
            set {
                if (bidOrders11 == value)
                {
                    return;
                }
                bidOrders11 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidOrders11);
            }
        }

        public long BidOrders12
        {
            get {
                return bidOrders12;
            }
            set {
                if (bidOrders12 == value)
                {
                    return;
                }
                bidOrders12 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidOrders12);
            }
        }

        public long BidOrders13
        {
            get {
                return bidOrders13;
            }
            set {
                if (bidOrders13 == value)
                {
                    return;
                }
                bidOrders13 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidOrders13);
            }
        }

        public long BidOrders14
        {
            get {
                return bidOrders14;
            }
            set {
                if (bidOrders14 == value)
                {
                    return;
                }
                bidOrders14 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidOrders14);
            }
        }

        public long BidOrders15
        {
            get {
                return bidOrders15;
            }
            set {
                if (bidOrders15 == value)
                {
                    return;
                }
                bidOrders15 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidOrders15);
            }
        }

        public long BidOrders16
        {
            get {
                return bidOrders16;
            }
            set {
                if (bidOrders16 == value)
                {
                    return;
                }
                bidOrders16 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidOrders16);
            }
        }

        public long BidOrders17
        {
            get {
                return bidOrders17;
            }
            set {
                if (bidOrders17 == value)
                {
                    return;
                }
                bidOrders17 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidOrders17);
            }
        }

        public long BidOrders18
        {
            get {
                return bidOrders18;
            }
            set {
                if (bidOrders18 == value)
                {
                    return;
                }
                bidOrders18 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidOrders18);
            }
        }

        public long BidOrders19
        {
            get {
                return bidOrders19;
            }
            set {
                if (bidOrders19 == value)
                {
                    return;
                }
                bidOrders19 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidOrders19);
            }
        }

        /// <summary>
        /// Last member of the row. Like every setter above, it runs the same compare, write and
        /// notify sequence, with no shared step that could group events across properties.
        /// </summary>
        public long BidOrders20
        {
            get {
                return bidOrders20;
            }
            set {
                if (bidOrders20 == value)
                {
                    return;
                }
                bidOrders20 = value;
                OnPropertyChanged(KnownPropertyChangedArgs.BidOrders20);
            }
        }
    }
}
