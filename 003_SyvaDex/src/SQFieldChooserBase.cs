/*
 * Base view model that adds public state fields to BaseWinViewModel; the constructor only calls
 * the base constructor.
 */
using SyvaDex.Properties;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using DevExpress.XtraRichEdit.Commands;
using System.Runtime.CompilerServices;
using DevExpress.Xpf.Grid;
namespace SyvaDex;

public class SQFieldChooserBase : BaseWinViewModel
{
    public bool UpdatePart;
    public string tableKeyColumn;
    /// <summary>
    /// Not initialized here, so it stays null until a caller assigns it.
    /// </summary>
    public HashSet<string> HMap ;
    public List<System.Windows.Controls.Grid> SF_ListBoxGrid_;
    public SQFieldChooserBase() : base()
    {
    }
}
