// Stand-in for the trading servers (stubs/OmsServer): the master data it serves, read from the
// small plain files in data/ (users, roles, products, scrips, config, holdings, news). Own code.
using System.Globalization;
using OmsProtos;

namespace OmsServer
{
    /// <summary>One user of users.txt.</summary>
    public class UserEntry
    {
        public string UserId;
        public string Password;
        public uint Privilege;
        public string BrokerId;
        public string Region;
        public string UserName;
        public string Role;
        public List<string> Exchanges = new List<string>();
        public List<string> Products = new List<string>();
        public List<string> Accounts = new List<string>();
        public bool Enabled;
        /// <summary>Secret (base32) of the authenticator key the user was given before; empty: none.</summary>
        public string AuthKey = string.Empty;
    }

    /// <summary>One scrip of scrips.txt; prices in paise.</summary>
    public class ScripEntry
    {
        public string Exchange;
        public string Token;
        public string TradingSymbol;
        public string Symbol;
        public string Instrument;
        public long LotSize;
        public long TickSize;
        public long LastPrice;
        /// <summary>The price of the file: the close the day's quotes start from.</summary>
        public long ClosePrice;
        public string Expiry;
        public long Strike;
        public string OptionType;
        /// <summary>A spread's two legs (their trading symbols); empty for any other scrip.</summary>
        public string Leg1 = string.Empty;
        public string Leg2 = string.Empty;
        /// <summary>A derivative's underlying: the scrip of its symbol without an expiry (NSE first); null when none.</summary>
        public string UndExchange;
        public string UndToken;
    }

    public class ProductEntry
    {
        public string Product;
        public string Alias;
        public List<string> Exchanges = new List<string>();
    }

    /// <summary>One holding of holdings.txt: what an account held at the start of the day; price in paise.</summary>
    public class HoldingEntry
    {
        public string Account;
        public string Product;
        public string Isin;
        /// <summary>The scrips the holding trades as, one per exchange.</summary>
        public List<(string Exchange, string Token)> Scrips = new List<(string, string)>();
        public long Quantity;
        public long Price;
        /// <summary>T1 (next-day) quantity added to the holding (crAdHldngs, HoldingsService.cs).</summary>
        public long T1Quantity;
        /// <summary>The part of Quantity held without a power of attorney: selling it needs an eDIS authorisation.</summary>
        public long NonPoaQuantity;

        public bool Holds(ScripEntry scrip)
        {
            return Scrips.Contains((scrip.Exchange, scrip.Token));
        }
    }

    public class ConfigEntry
    {
        public string Group;
        public string Name;
        public string Data;
    }

    /// <summary>
    /// The master data: lines beginning '#' and empty lines are skipped, fields are split at '|'.
    /// A line with too few fields is skipped.
    /// </summary>
    public class Catalog
    {
        public Dictionary<string, UserEntry> Users = new Dictionary<string, UserEntry>(StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, List<string>> Roles = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
        public List<ProductEntry> Products = new List<ProductEntry>();
        public List<ScripEntry> Scrips = new List<ScripEntry>();
        public List<ConfigEntry> Config = new List<ConfigEntry>();
        public List<HoldingEntry> Holdings = new List<HoldingEntry>();
        /// <summary>news.txt, oldest first.</summary>
        public List<News> News = new List<News>();

        public static Catalog Load(string dataDir)
        {
            var catalog = new Catalog();
            foreach (var f in Lines(dataDir, "users.txt", 11))
            {
                var user = new UserEntry
                {
                    UserId = f[0],
                    Password = f[1],
                    Privilege = uint.Parse(f[2], CultureInfo.InvariantCulture),
                    BrokerId = f[3],
                    Region = f[4],
                    UserName = f[5],
                    Role = f[6],
                    Exchanges = List(f[7]),
                    Products = List(f[8]),
                    Accounts = List(f[9]),
                    Enabled = f[10].Equals("Y", StringComparison.OrdinalIgnoreCase),
                    AuthKey = f.Length > 11 ? f[11] : string.Empty,
                };
                catalog.Users[user.UserId] = user;
            }
            // A role named on several lines grants the items of all of them.
            foreach (var f in Lines(dataDir, "roles.txt", 2))
                catalog.Roles[f[0]] = (catalog.Roles.TryGetValue(f[0], out var items) ? items : new List<string>()).Concat(List(f[1])).ToList();
            foreach (var f in Lines(dataDir, "products.txt", 3))
                catalog.Products.Add(new ProductEntry { Product = f[0], Alias = f[1], Exchanges = List(f[2]) });
            foreach (var f in Lines(dataDir, "scrips.txt", 11))
            {
                catalog.Scrips.Add(new ScripEntry
                {
                    Exchange = f[0],
                    Token = f[1],
                    TradingSymbol = f[2],
                    Symbol = f[3],
                    Instrument = f[4],
                    LotSize = long.Parse(f[5], CultureInfo.InvariantCulture),
                    TickSize = Paise(f[6]),
                    LastPrice = Paise(f[7]),
                    ClosePrice = Paise(f[7]),
                    Expiry = f[8],
                    Strike = string.IsNullOrEmpty(f[9]) ? 0 : Paise(f[9]),
                    OptionType = f[10],
                    Leg1 = f.Length > 12 ? f[11] : string.Empty,
                    Leg2 = f.Length > 12 ? f[12] : string.Empty,
                });
            }
            foreach (var derivative in catalog.Scrips.Where(s => !string.IsNullOrEmpty(s.Expiry)))
            {
                var und = catalog.Scrips.Where(s => string.IsNullOrEmpty(s.Expiry) && s.Symbol == derivative.Symbol)
                    .OrderBy(s => s.Exchange == "NSE" ? 0 : 1).FirstOrDefault();
                derivative.UndExchange = und?.Exchange;
                derivative.UndToken = und?.Token;
            }
            foreach (var f in Lines(dataDir, "config.txt", 3))
                catalog.Config.Add(new ConfigEntry { Group = f[0], Name = f[1], Data = string.Join("|", f.Skip(2)) });
            foreach (var f in Lines(dataDir, "holdings.txt", 6))
            {
                catalog.Holdings.Add(new HoldingEntry
                {
                    Account = f[0],
                    Product = f[1],
                    Isin = f[2],
                    Scrips = List(f[3]).Select(s => s.Split(':')).Where(s => s.Length == 2).Select(s => (s[0], s[1])).ToList(),
                    Quantity = long.Parse(f[4], CultureInfo.InvariantCulture),
                    Price = Paise(f[5]),
                    NonPoaQuantity = f.Length > 6 ? long.Parse(f[6], CultureInfo.InvariantCulture) : 0,
                });
            }
            foreach (var f in Lines(dataDir, "news.txt", 9))
            {
                var news = new News
                {
                    NewsId = long.Parse(f[0], CultureInfo.InvariantCulture),
                    NewsDate = f[1],
                    ExchSeg = f[2],
                    Token = f[3],
                    Category = f[4],
                    Impact = f[5],
                    Sentiment = f[6],
                    Headline = f[7],
                    NewsText = f[8],
                };
                var scrip = catalog.FindScrip(f[2], f[3]);
                if (scrip != null)
                    news.CompName = scrip.Symbol;
                catalog.News.Add(news);
            }
            catalog.News = catalog.News.OrderBy(n => n.NewsId).ToList();
            return catalog;
        }

        public ScripEntry FindScrip(string exchange, string tokenOrSymbol)
        {
            return Scrips.FirstOrDefault(s => s.Exchange == exchange && (s.Token == tokenOrSymbol || s.TradingSymbol == tokenOrSymbol));
        }

        /// <summary>Rupees as written in the files ("2450.50") to paise (245050).</summary>
        public static long Paise(string rupees)
        {
            return (long)Math.Round(decimal.Parse(rupees, CultureInfo.InvariantCulture) * 100m);
        }

        static List<string> List(string field)
        {
            return field.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToList();
        }

        internal static IEnumerable<string[]> Lines(string dataDir, string file, int fields)
        {
            string path = Path.Combine(dataDir, file);
            if (!File.Exists(path))
                yield break;
            foreach (string line in File.ReadAllLines(path))
            {
                string text = line.Trim();
                // A comment is "#" and a space (or "#" alone): a field may start with a hidden-string placeholder ("#-184455689...").
                if (text.Length == 0 || text == "#" || text.StartsWith("# "))
                    continue;
                string[] f = text.Split('|').Select(s => s.Trim()).ToArray();
                if (f.Length >= fields)
                    yield return f;
            }
        }
    }
}
