/*
 * Runs the column-profile console program end to end on files in a temporary folder of the test's
 * own. Each test builds a reference layout and an older user layout from the Layout and Column XML
 * builders, writes them and a colour JSON with Write, and calls Main through Run. It then loads
 * the rewritten user file and checks the result: the version and panel now follow the reference,
 * columns are matched to the reference's by header or field name, a backup of the old file exists,
 * and colour keys carry the new panel name.
 */
using System.Text.Json;
using System.Xml;
using ColumnProfileApp;

namespace FrontEnd.Tests.ConsolePrograms
{
    /// <summary>
    /// Runs ColumnProfileApp.Program.Main on a small reference layout, a user layout and a colour JSON.
    /// Program keeps its state in static members, so each run starts from cleared maps.
    /// </summary>
    public class ColumnProfileAppTests : IDisposable
    {
        /// <summary>
        /// A fresh 32-hex-digit folder name per instance; xUnit builds one instance per test, so no
        /// two tests share files.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "cpa-" + Guid.NewGuid().ToString("N"));

        public ColumnProfileAppTests()
        {
            Directory.CreateDirectory(dir);
            // Main logs to a fixed file under the roaming application data folder; give it that folder.
            string log = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "EvleriaTrader\\ColumnProfileLog.txt");
            // CreateDirectory does nothing when the folder already exists, so repeated runs are
            // fine.
            Directory.CreateDirectory(Path.GetDirectoryName(log));
        }

        public void Dispose()
        {
            // A failed delete, such as a file still held open, is swallowed so cleanup cannot fail
            // a test that passed.
            try { Directory.Delete(dir, true); } catch { }
        }

        [Fact]
        public void Main_UpgradesUserLayoutToReference()
        {
            // The reference's View (ShowGroupPanel false) and its extra SelectionMode property are
            // what the upgraded user panel is expected to carry.
            string refFile = Write("ref.xml", Layout("2.0", "UFTDockManager$VIX2",
                Column("Item1", "Symbol", "Symbol") + Column("Item2", "LastPrice", "LTP"),
                view: "false", extra: "<property name=\"SelectionMode\">Row</property>"));
            string userFile = Write("user.xml", Layout("1.0", "UFTDockManager$VIX1",
                Column("Item1", "Symbol", "Symbol", "<property name=\"VisibleIndex\">1</property>")
                + Column("Item2", "Ltp", "LTP", "<property name=\"VisibleIndex\">0</property><property name=\"Visible\">false</property>"),
                view: "true", sortField: "Ltp"));
            // The VIX1 keys carry the user panel's suffix and should be renamed to VIX2; OTHER
            // names no panel and must come through unchanged.
            string json = Write("colours.json", "{\"COLOR_VIX1\":{\"Value\":\"#FF0000\",\"DefValue\":\"#000000\"},\"COLOR_VIX1_Isdefault\":{\"Value\":\"false\",\"DefValue\":\"true\"},\"OTHER\":{\"Value\":\"1\",\"DefValue\":\"1\"}}");

            Run(refFile, userFile, json);

            var user = Load(userFile);
            Assert.Equal("2.0", user.SelectSingleNode("/XtraSerializer/property[@name='#LayoutVersion']").InnerText);
            // The panel is found by its value attribute; its name attribute is that value with a
            // leading "$", as Layout writes it.
            XmlNode panel = user.SelectSingleNode("/XtraSerializer/property[@value='UFTDockManager$VIX2']");
            Assert.NotNull(panel);
            Assert.Equal("$UFTDockManager$VIX2", panel.Attributes["name"].Value);
            Assert.Equal("false", panel.SelectSingleNode("property[@name='View']/property[@name='ShowGroupPanel']").InnerText);
            Assert.Equal("Row", panel.SelectSingleNode("property[@name='SelectionMode']").InnerText);
            // Column merge: the reference binding wins, the user's own index and visibility are kept.
            XmlNode item2 = panel.SelectSingleNode("property[@name='Columns']/property[@name='Item2']");
            Assert.Equal("LastPrice", item2.SelectSingleNode("property[@name='FieldName']").InnerText);
            Assert.Equal("0", item2.SelectSingleNode("property[@name='VisibleIndex']").InnerText);
            Assert.Equal("false", item2.SelectSingleNode("property[@name='Visible']").InnerText);
            // The user sorted on Ltp; once Item2 is rebound to LastPrice, the sort entry names the
            // new field too.
            Assert.Equal("LastPrice", panel.SelectSingleNode("property[@name='SortInfo']/property/property[@name='FieldName']").InnerText);

            // The pattern matches names that start with user.xml and have more before a final
            // .xml, which leaves out user.xml itself; exactly one such backup must exist and hold
            // the 1.0 file.
            string backup = Assert.Single(Directory.GetFiles(dir, "user.xml?*.xml"));
            Assert.Equal("1.0", Load(backup).SelectSingleNode("/XtraSerializer/property[@name='#LayoutVersion']").InnerText);

            var colours = JsonSerializer.Deserialize<Dictionary<string, SettingsItem>>(File.ReadAllText(json));
            // Ordinal ordering keeps the expected key order fixed under any culture.
            Assert.Equal(new[] { "COLOR_VIX2", "COLOR_VIX2_Isdefault", "OTHER" }, colours.Keys.OrderBy(k => k, StringComparer.Ordinal));
            Assert.Equal("#FF0000", colours["COLOR_VIX2"].Value);
        }

        [Fact]
        public void Main_ExpressionColumnTakingAPlainBackupColumn_LosesItsExpressionAndMergeGoesOn()
        {
            string refFile = Write("ref.xml", Layout("2.0", "UFTDockManager$MW2",
                Column("Item1", "Symbol", "Symbol", "<property name=\"AllowUnboundExpressionEditor\">true</property>")
                + Column("Item2", "LastPrice", "LTP")));
            string userFile = Write("user.xml", Layout("1.0", "UFTDockManager$MW1",
                Column("Item1", "Calc", "Calc", "<property name=\"VisibleIndex\">1</property><property name=\"AllowUnboundExpressionEditor\">true</property>")
                + Column("Item2", "Sym", "Symbol", "<property name=\"VisibleIndex\">0</property>")));
            string json = Write("colours.json", "{}");

            Run(refFile, userFile, json);

            XmlNode columns = Load(userFile).SelectSingleNode("/XtraSerializer/property[@value='UFTDockManager$MW2']/property[@name='Columns']");
            XmlNode item1 = columns.SelectSingleNode("property[@name='Item1']");
            // Item1 gets the header Symbol and index 0 of the user's Sym column, whose header
            // matches the reference's Item1; the expression-editor flag does not survive.
            Assert.Null(item1.SelectSingleNode("property[@name='AllowUnboundExpressionEditor']"));
            Assert.Equal("Symbol", item1.SelectSingleNode("property[@name='Header']").InnerText);
            Assert.Equal("0", item1.SelectSingleNode("property[@name='VisibleIndex']").InnerText);
            Assert.Equal("LastPrice", columns.SelectSingleNode("property[@name='Item2']/property[@name='FieldName']").InnerText);
            Assert.Equal("LTP", columns.SelectSingleNode("property[@name='Item2']/property[@name='Header']").InnerText);
        }

        [Fact]
        public void Main_W_Entry_HeaderlessBackupColumnIsFoundByTheReferenceFieldName()
        {
            string refFile = Write("ref.xml", Layout("2.0", "UFTDockManager$MW2_W_0",
                Column("Item1", "Symbol", "Symbol") + Column("Item2", "LastPrice", "LTP")));
            // These user columns have no Header, so the user's Symbol column (Item2, index 0) can
            // only be matched to reference Item1 by its field name.
            string userFile = Write("user.xml", Layout("1.0", "UFTDockManager$MW1_W_0",
                Column("Item1", "LastPrice", null, "<property name=\"VisibleIndex\">1</property>")
                + Column("Item2", "Symbol", null, "<property name=\"VisibleIndex\">0</property>")));

            Run(refFile, userFile, Write("colours.json", "{}"));

            XmlNode item1 = Load(userFile).SelectSingleNode("/XtraSerializer/property[@value='UFTDockManager$MW2_W_0']/property[@name='Columns']/property[@name='Item1']");
            Assert.Equal("Symbol", item1.SelectSingleNode("property[@name='FieldName']").InnerText);
            Assert.Equal("0", item1.SelectSingleNode("property[@name='VisibleIndex']").InnerText);
        }

        private static void Run(params string[] args)
        {
            // Main keeps its maps in static members, so without clearing them a run would still
            // see the entries of the previous test's run.
            Program.PropertyList.Clear();
            Program.UserPropertyListMap.Clear();
            Program.InputFilePropertyListMap.Clear();
            Program.Main(args);
        }

        private static string Layout(string version, string panel, string columns, string view = null, string extra = "", string sortField = null)
        {
            // With view null, no View property is written at all.
            string viewXml = view == null ? "" : "<property name=\"View\"><property name=\"ShowGroupPanel\">" + view + "</property></property>";
            // With no sort field the SortInfo is empty (value 0); otherwise it holds one
            // descending entry on that field.
            string sortXml = sortField == null
                ? "<property name=\"SortInfo\" iskey=\"true\" value=\"0\" />"
                : "<property name=\"SortInfo\" iskey=\"true\" value=\"1\"><property name=\"Item1\" isnull=\"true\" iskey=\"true\"><property name=\"FieldName\">" + sortField + "</property><property name=\"SortOrder\">Descending</property></property></property>";
            // The Columns count value is fixed at 2, matching the two columns every test passes.
            return "<XtraSerializer version=\"1.0\" application=\"DockLayoutManager\">"
                + "<property name=\"#LayoutVersion\">" + version + "</property>"
                + "<property name=\"$" + panel + "\" iskey=\"true\" value=\"" + panel + "\">" + viewXml + extra
                + "<property name=\"Columns\" iskey=\"true\" value=\"2\">" + columns + "</property>" + sortXml
                + "</property></XtraSerializer>";
        }

        /// <summary>
        /// A null header leaves out the Header property; more is placed inside the column element
        /// after it.
        /// </summary>
        private static string Column(string item, string field, string header, string more = "") =>
            "<property name=\"" + item + "\" isnull=\"true\" iskey=\"true\"><property name=\"FieldName\">" + field + "</property>"
            + (header == null ? "" : "<property name=\"Header\" type=\"System.String\">" + header + "</property>") + more + "</property>";

        private string Write(string name, string content)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, content);
            // The full path is returned so the same file can be handed to Main and loaded again
            // once Main has rewritten it.
            return path;
        }

        private static XmlDocument Load(string path)
        {
            var doc = new XmlDocument();
            // The file is read back from disk, so the asserts see what Main saved, not the string
            // the test wrote.
            doc.Load(path);
            return doc;
        }
    }
}
