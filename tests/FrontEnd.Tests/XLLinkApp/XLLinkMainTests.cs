using System.Reflection;
using SyreVex;

namespace FrontEnd.Tests.XLLinkApp
{
    /// <summary>
    /// XLLinkApp's insert queue: its pipe loop (XLLinkMain.Main) hands each insert the terminal
    /// sends (NorenLinkStore.SendInsert) to UpdateInsertMap; the timer writes a sheet row for each
    /// queued instrument, and the sheet read subscribes only symbols whose "exchange|symbol" key is
    /// not queued yet. XLLinkMain is internal: reached by reflection.
    /// </summary>
    public class XLLinkMainTests
    {
        [Fact]
        public void An_insert_is_queued_under_its_exchange_and_symbol_and_one_without_an_exchange_is_not()
        {
            Type main = typeof(global::XLLinkApp.XLLinkData).Assembly.GetType("XLLinkApp.XLLinkMain");
            MethodInfo insert = main.GetMethod("UpdateInsertMap");
            insert.Invoke(null, new object[] { new XLLinkItem { IsInsert = true, Exchange = "NSE", Trading_Symbol = "SBIN-EQ", Token = "3045" } });
            insert.Invoke(null, new object[] { new XLLinkItem { IsInsert = true, Trading_Symbol = "INFY-EQ", Token = "1594" } });

            var queued = (Dictionary<string, XLLinkItem>)main.GetField("XLLinkInsertMap").GetValue(null);
            Assert.Equal("NSE|SBIN-EQ", Assert.Single(queued).Key);
        }
    }
}
