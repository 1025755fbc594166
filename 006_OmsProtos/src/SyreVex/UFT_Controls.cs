using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.PropertyGrid;
using DevExpress.Xpf.Ribbon;

namespace SyreVex
{
    /// <summary>
    /// The terminal's main and log-in windows.
    /// </summary>
    public class UFT_Window : Window
    {
    }

    /// <summary>
    /// The pages of the log-in window.
    /// </summary>
    public class UFT_Page : Page
    {
    }

    /// <summary>
    /// The frame the log-in window shows its pages in.
    /// </summary>
    public class UFT_Frame : Frame
    {
    }

    /// <summary>
    /// A book shown as a document tab inside a book window.
    /// </summary>
    public class UFT_DocumentPanel : DocumentPanel
    {
    }

    public class UFT_DockLayoutManager : DockLayoutManager
    {
    }

    public class UFT_LayoutGroup : LayoutGroup
    {
    }

    public class UFT_DocumentGroup : DocumentGroup
    {
    }

    public class UFT_DgTableView : TableView
    {
    }

    public class UFT_DgCardView : CardView
    {
    }

    public class UFT_DgColumn : GridColumn
    {
    }

    public class UFT_DgDColumn : GridColumn
    {
    }

    public class UFT_DgTextColumn : GridColumn
    {
    }

    public class UFT_TreeGrid : TreeListControl
    {
    }

    public class UFT_TgListView : TreeListView
    {
    }

    public class UFT_Button : Button
    {
    }

    public class UFT_TextBox : TextEdit
    {
    }

    public class UFT_PasswordBox : PasswordBoxEdit
    {
    }

    /// <summary>
    /// The main window's ribbon; plug-in buttons are added to its pages at log-in.
    /// </summary>
    public class UFT_Ribbon : RibbonControl
    {
    }

    public class UFT_RibbonPage : RibbonPage
    {
    }

    public class UFT_RibbonPageGroup : RibbonPageGroup
    {
    }

    public class UFT_PopupMenu : PopupMenu
    {
    }

    public class UFT_StsBar : StatusBar
    {
    }

    public class UFT_TabControl : DevExpress.Xpf.Core.DXTabControl
    {
    }

    public class UFT_TabItem : DevExpress.Xpf.Core.DXTabItem
    {
    }

    public class UFT_PropGrid : PropertyGridControl
    {
    }

    /// <summary>
    /// A key gesture bound to a command on a book window (DevExpress KeyToCommand).
    /// </summary>
    public class NorenKTC : KeyToCommand
    {
    }

    /// <summary>
    /// A price or quantity box of the plug-in order windows.
    /// </summary>
    public class NPEditBox : TextEdit
    {
    }
}
