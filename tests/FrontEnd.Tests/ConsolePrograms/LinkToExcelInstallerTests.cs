/*
 * Runs the built installer under Mono against a throwaway file registry and checks what it prints
 * and what it leaves in that registry. Each test seeds registry keys as folders holding a
 * values.xml, starts the installer with scripted answers on standard input, and then reads the
 * options key back. Every test gets its own temporary root, so no test sees another's registry.
 * The home and machine folders under that root are handed to the child process through the
 * environment, and Dispose removes the whole root.
 */
using System.Diagnostics;
using System.Xml.Linq;

namespace FrontEnd.Tests.ConsolePrograms
{
    /// <summary>
    /// Runs the built net48 installer (004) under Mono, with HOME and MONO_REGISTRY_PATH pointing at a
    /// temporary Mono registry (HKCU under $HOME/.mono/registry, machine hives under MONO_REGISTRY_PATH).
    /// The test project references 004 without its assembly, so building the tests builds the exe.
    /// </summary>
    public class LinkToExcelInstallerTests : IDisposable
    {
        private const string StaleClsid = "{5fc2ca3d-4386-4e6e-a7c0-3436e2cc797f}";
        /// <summary>
        /// A new root is made for each test class instance, and xUnit makes one instance per test.
        /// The "N" format gives 32 hex digits with no hyphens.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "l2x-" + Guid.NewGuid().ToString("N"));
        private string Home => Path.Combine(root, "home");
        private string Machine => Path.Combine(root, "machine");

        public void Dispose()
        {
            // Clean-up failures are ignored, so a locked or leftover folder never fails a test.
            try { Directory.Delete(root, true); } catch { }
        }

        [Fact]
        public void Install_RemovesStaleClsid_DetectsBitnessFromClickToRun_WritesNextOpenValue()
        {
            // A default value (empty name) gives the stale class key something to hold, so there
            // is a key for the installer to remove.
            SeedKey(Path.Combine(Machine, "ClassesRoot", "clsid", StaleClsid, "inprocserver32"), ("", "old.dll"));
            // The Platform value of x64 is what leads to the "64 bit" line and the x64 add-in file
            // checked below.
            SeedKey(Path.Combine(Machine, "LocalMachine", "software", "microsoft", "office", "clicktorun", "configuration"), ("Platform", "x64"));
            string options = UserOptionsKey("16.0");
            // Another add-in's entry in OPEN must survive, so the new add-in is expected in OPEN1.
            SeedKey(options, ("OPEN", "/opt/other/Other.xll"));

            // "n" declines the clean-up prompt, and the two newlines answer the prompts after it.
            string output = RunInstaller("n\n\n", out string exe);

            // The key is seeded in lower case, but the message reports it in upper case.
            Assert.Contains("Successfully deleted: CLSID\\{5FC2CA3D-4386-4E6E-A7C0-3436E2CC797F}", output);
            Assert.False(Directory.Exists(Path.Combine(Machine, "ClassesRoot", "clsid", StaleClsid)));
            Assert.Contains("Excel is 64 bit", output);
            // regasm is absent here: the COM registration fails and the installer goes on.
            Assert.Contains("Registering using 32-bit regasm.exe", output);
            var values = ReadValues(options);
            Assert.Equal("/opt/other/Other.xll", values["OPEN"]);
            // The expected path is the AddIns folder beside the exe, with the x64 file name.
            Assert.Equal(Path.Combine(Path.GetDirectoryName(exe), "AddIns", "EvleriaLink-x64.xll"), values["OPEN1"]);
        }

        [Fact]
        public void Install_OverAnEarlierEntryInANumberedSlot_RewritesThatSlotAndKeepsTheOtherAddIn()
        {
            SeedKey(Path.Combine(Machine, "LocalMachine", "software", "microsoft", "office", "clicktorun", "configuration"), ("Platform", "x64"));
            string options = UserOptionsKey("16.0");
            // OPEN1 already names the same add-in file in another folder. It is rewritten in
            // place, and the count of 2 shows that no OPEN2 was added.
            SeedKey(options, ("OPEN", "/opt/other/Other.xll"), ("OPEN1", "/opt/old/AddIns/EvleriaLink-x64.xll"));

            RunInstaller("n\n\n", out string exe);

            var values = ReadValues(options);
            Assert.Equal("/opt/other/Other.xll", values["OPEN"]);
            Assert.Equal(Path.Combine(Path.GetDirectoryName(exe), "AddIns", "EvleriaLink-x64.xll"), values["OPEN1"]);
            Assert.Equal(2, values.Count);
        }

        [Fact]
        public void AnsweringY_RemovesEarlierAddInEntry()
        {
            // No Office bitness keys: only the clean-up prompt runs.
            string options = UserOptionsKey("15.0");
            // Only OPEN names the earlier add-in; "Other" is a control value that must be kept.
            SeedKey(options, ("OPEN", "C:\\Program Files\\Evleria\\EvleriaLink-AddIn.xll"), ("Other", "kept"));

            // "y" accepts the clean-up prompt this time.
            string output = RunInstaller("y\n\n", out _);

            Assert.Contains("Deleting previous Excel-AddIn File Path", output);
            var values = ReadValues(options);
            Assert.False(values.ContainsKey("OPEN"));
            Assert.Equal("kept", values["Other"]);
        }

        private string UserOptionsKey(string version) =>
            Path.Combine(Home, ".mono", "registry", "CurrentUser", "software", "microsoft", "office", version, "excel", "options");

        /// <summary>Writes one key of Mono's file registry: a folder with a values.xml of string values.</summary>
        private static void SeedKey(string keyDir, params (string Name, string Value)[] values)
        {
            // CreateDirectory also makes any missing parent folders, so a deep key path can be
            // seeded in one call.
            Directory.CreateDirectory(keyDir);
            // Every value is written with type "string", and an existing values.xml is
            // overwritten.
            new XElement("values", values.Select(v => new XElement("value", new XAttribute("name", v.Name), new XAttribute("type", "string"), v.Value)))
                .Save(Path.Combine(keyDir, "values.xml"));
        }

        private static Dictionary<string, string> ReadValues(string keyDir)
        {
            string file = Path.Combine(keyDir, "values.xml");
            // A key with no values.xml gives an empty dictionary, so ContainsKey is false and
            // indexing throws.
            if (!File.Exists(file))
            {
                return new Dictionary<string, string>();
            }
            // ToDictionary throws if a value name appears twice.
            return XDocument.Load(file).Root.Elements("value").ToDictionary(v => (string)v.Attribute("name"), v => v.Value);
        }

        private string RunInstaller(string answers, out string exe)
        {
            exe = FindInstaller();
            var psi = new ProcessStartInfo("mono", "\"" + exe + "\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                WorkingDirectory = root,
            };
            // These two variables move the current-user and machine hives into the temporary root.
            psi.Environment["HOME"] = Home;
            psi.Environment["MONO_REGISTRY_PATH"] = Machine;
            // Both folders are created even when a test seeds nothing in them.
            Directory.CreateDirectory(Home);
            Directory.CreateDirectory(Machine);
            using (var proc = Process.Start(psi))
            {
                // All answers are written at once, and closing stdin turns any extra prompt into
                // end of input instead of a hang.
                proc.StandardInput.Write(answers);
                proc.StandardInput.Close();
                // Standard error is drained asynchronously while standard output is read. Reading
                // the two streams one after the other could deadlock once the child fills the
                // stderr pipe.
                var stderr = proc.StandardError.ReadToEndAsync();
                string output = proc.StandardOutput.ReadToEnd();
                // The 60000 ms limit is 60 seconds.
                Assert.True(proc.WaitForExit(60000), "installer did not exit");
                // On failure, the message carries both streams; stderr.Result waits for that read
                // to finish.
                Assert.True(proc.ExitCode == 0, "installer exit code " + proc.ExitCode + "\n" + output + stderr.Result);
                return output;
            }
        }

        /// <summary>The newest LinkToExcelInstaller.exe under 004's bin folder (any configuration).</summary>
        private static string FindInstaller()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            // Walks up from the test output folder to the first ancestor that holds the installer
            // project; the loop ends at null once it passes the file-system root.
            while (dir != null && !Directory.Exists(Path.Combine(dir.FullName, "004_LinkToExcelInstaller")))
            {
                dir = dir.Parent;
            }
            Assert.True(dir != null, "repository root not found above " + AppContext.BaseDirectory);
            string bin = Path.Combine(dir.FullName, "004_LinkToExcelInstaller", "bin");
            var exe = Directory.Exists(bin)
                ? new DirectoryInfo(bin).GetFiles("LinkToExcelInstaller.exe", SearchOption.AllDirectories).OrderByDescending(f => f.LastWriteTimeUtc).FirstOrDefault()
                : null;
            Assert.True(exe != null, "LinkToExcelInstaller.exe not built under " + bin);
            return exe.FullName;
        }
    }
}
