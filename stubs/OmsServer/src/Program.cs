// Stand-in for the trading servers (stubs/OmsServer): the command that starts it.
//   dotnet OmsServer.dll [port] [dataDir]
// The port comes from the argument, else from data/server.settings (Port=); it listens on
// 127.0.0.1 (Host= in the settings) until Enter or Ctrl+C. Own code.
using System.Globalization;

namespace OmsServer
{
    /// <summary>
    /// Builds a TradingServer from arguments and a case-insensitive key=value settings file, blocks
    /// until Enter or Ctrl+C sets an event, then stops it; a non-numeric port argument returns exit
    /// code 2 instead.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string dataDir = args.Length > 1 ? args[1] : TradingServer.DefaultDataDir;
            var settings = ReadSettings(Path.Combine(dataDir, "server.settings"));
            int port = 0;
            if (args.Length > 0 && !int.TryParse(args[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out port))
            {
                Console.Error.WriteLine("usage: OmsServer [port] [dataDir]");
                return 2;
            }
            if (args.Length == 0 && settings.TryGetValue("Port", out string p))
                int.TryParse(p, NumberStyles.Integer, CultureInfo.InvariantCulture, out port);
            settings.TryGetValue("Host", out string host);

            var server = new TradingServer(dataDir, string.IsNullOrEmpty(host) ? "127.0.0.1" : host);
            server.Log = Console.WriteLine;
            server.Start(port);
            Console.WriteLine("OmsServer (stand-in for the trading servers) listening on " + server.EndPoint + "; Enter or Ctrl+C stops it.");

            var stop = new ManualResetEventSlim(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            new Thread(() => { if (Console.In.ReadLine() != null) stop.Set(); }) { IsBackground = true }.Start();
            stop.Wait();
            server.Stop();
            return 0;
        }

        /// <summary>key=value lines; '#' starts a comment line.</summary>
        static Dictionary<string, string> ReadSettings(string path)
        {
            var settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (!File.Exists(path))
                return settings;
            foreach (string line in File.ReadAllLines(path))
            {
                string text = line.Trim();
                int eq = text.IndexOf('=');
                if (text.StartsWith("#") || eq <= 0)
                    continue;
                settings[text.Substring(0, eq).Trim()] = text.Substring(eq + 1).Trim();
            }
            return settings;
        }
    }
}
