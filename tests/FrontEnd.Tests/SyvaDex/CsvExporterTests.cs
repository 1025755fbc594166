/*
 * Checks that a CSV field containing the splitter is written quoted, so the exported first line
 * still holds two columns.
 */
using System.IO;
using SyvaDex.UFT_Stores;

namespace FrontEnd.Tests.SyvaDex
{
    /// <summary>
    /// CsvExporter: the rows of the positions exports (PositionsViewModel).
    /// </summary>
    public class CsvExporterTests
    {
        [Fact]
        public void A_field_holding_the_splitter_stays_one_column()
        {
            var csv = new CsvExporter(",");
            csv.Append("TATA STEEL, LTD", "{0}");
            csv.Append("ACC1", "{0}");
            // The expected line ends at ACC1 with no splitter after it.
            csv.RemoveTailSplitter();

            string path = Path.GetTempFileName();
            try
            {
                csv.Export(path);
                Assert.Equal("\"TATA STEEL, LTD\",ACC1", File.ReadAllLines(path)[0]);
            }
            finally
            {
                // Runs in finally, so the temp file is removed even when the assertion fails.
                File.Delete(path);
            }
        }
    }
}
