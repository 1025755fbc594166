using System.Windows.Controls;

namespace SyvaDex.UFT_Windows
{
    /// <summary>
    /// The index bar of the main window (placed in its top panel when the main window is built).
    /// </summary>
    public sealed class IndxBarCtrl : UserControl
    {
    }
}
