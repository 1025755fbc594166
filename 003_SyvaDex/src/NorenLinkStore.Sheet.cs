using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using NorenRTD;

namespace SyvaDex;

/// <summary>
/// A sheet that NorenLinkStore.FillRowFormulas fills row by row: its cells by row and column
/// (1-based, as the caller numbers them).
/// </summary>
public sealed class an
{
    public SheetCells ahzn { get; } = new SheetCells();
}

/// <summary>
/// The cells of a sheet: a text or formula per (row, column); an unset cell reads as empty.
/// </summary>
public sealed class SheetCells
{
    private readonly Dictionary<(int Row, int Column), string> cells = new Dictionary<(int Row, int Column), string>();

    public string this[int row, int column]
    {
        get => cells.TryGetValue((row, column), out string value) ? value : string.Empty;
        set => cells[(row, column)] = value;
    }
}

/// <summary>
/// The real-time data server's registration for the current user (NorenLinkStore.CheckUserRegistrationAsync):
/// whether that registration points at this program's server, and re-running the add-in installer when it does not.
/// </summary>
public sealed class RtdServerRegistration
{
    public static readonly RtdServerRegistration Instance = new RtdServerRegistration();

    /// <summary>
    /// True when the current user's registration of the server names this program's server.
    /// </summary>
    public bool IsRegisteredToThisServer()
    {
        return NorenLinkStore.IsComServerNameMatch<Connect>(Microsoft.Win32.Registry.CurrentUser);
    }

    /// <summary>
    /// Starts the add-in installer from the Output folder next to the program (as the market
    /// watch's register command does), so the registration is written again.
    /// </summary>
    public Task RunAddinInstallerAsync()
    {
        return Task.Run(() => FileHelper.OpenFileOrFolder(Path.Combine(Directory.GetParent(Assembly.GetExecutingAssembly().Location).FullName, "Output", "CALVERIX_ExcelAddin.exe"), string.Empty));
    }
}
