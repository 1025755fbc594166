// Stand-in for DevExpress: DevExpress.Xpf.Docking, .Docking.Base and .Layout.Core types (dock manager, its groups and
// panels, their states and event arguments) as the program uses them, on WPF's Control and ContentControl.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using DevExpress.Xpf.Docking.Base;
using DevExpress.Xpf.Layout.Core;

namespace DevExpress.Xpf.Docking
{
    /// <summary>Where a dock item stands: docked, floating, auto-hidden, closed ...</summary>
    public enum DockItemState
    {
        Undefined,
        Docked,
        Floating,
        AutoHidden,
        Closed,
        Hidden,
        Undocked,
        DockedAsTabbedDocument,
        Document,
        Float
    }

    public enum ClosingBehavior
    {
        Default,
        HideToClosedPanelsCollection,
        ImmediatelyRemove
    }

    public enum CaptionLocation
    {
        Default,
        Left,
        Top,
        Right,
        Bottom
    }

    /// <summary>Common base of the dock items: a caption over content, with the item's dock state.</summary>
    public abstract class BaseLayoutItem : ContentControl
    {
        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register(nameof(Caption), typeof(object), typeof(BaseLayoutItem));
        public static readonly DependencyProperty CaptionTemplateProperty =
            DependencyProperty.Register(nameof(CaptionTemplate), typeof(DataTemplate), typeof(BaseLayoutItem));
        public static readonly DependencyProperty CaptionLocationProperty =
            DependencyProperty.Register(nameof(CaptionLocation), typeof(CaptionLocation), typeof(BaseLayoutItem));
        public static readonly DependencyProperty ClosingBehaviorProperty =
            DependencyProperty.Register(nameof(ClosingBehavior), typeof(ClosingBehavior), typeof(BaseLayoutItem));
        public static readonly DependencyProperty DockItemStateProperty =
            DependencyProperty.Register(nameof(DockItemState), typeof(DockItemState), typeof(BaseLayoutItem),
                new PropertyMetadata(DockItemState.Undefined));

        public object Caption { get => GetValue(CaptionProperty); set => SetValue(CaptionProperty, value); }
        public DataTemplate CaptionTemplate { get => (DataTemplate)GetValue(CaptionTemplateProperty); set => SetValue(CaptionTemplateProperty, value); }
        public CaptionLocation CaptionLocation { get => (CaptionLocation)GetValue(CaptionLocationProperty); set => SetValue(CaptionLocationProperty, value); }
        public ClosingBehavior ClosingBehavior { get => (ClosingBehavior)GetValue(ClosingBehaviorProperty); set => SetValue(ClosingBehaviorProperty, value); }
        public DockItemState DockItemState { get => (DockItemState)GetValue(DockItemStateProperty); set => SetValue(DockItemStateProperty, value); }

        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.Register(nameof(IsActive), typeof(bool), typeof(BaseLayoutItem),
                new PropertyMetadata(false, (d, e) => ((BaseLayoutItem)d).OnIsActiveChangedCore()));
        public static readonly DependencyProperty AllowDockToCurrentItemProperty =
            DependencyProperty.Register(nameof(AllowDockToCurrentItem), typeof(bool), typeof(BaseLayoutItem), new PropertyMetadata(true));
        public static readonly DependencyProperty AllowDockToDocumentGroupProperty =
            DependencyProperty.Register(nameof(AllowDockToDocumentGroup), typeof(bool), typeof(BaseLayoutItem), new PropertyMetadata(true));

        public static readonly DependencyProperty TabCaptionWidthProperty =
            DependencyProperty.Register(nameof(TabCaptionWidth), typeof(double), typeof(BaseLayoutItem), new PropertyMetadata(double.NaN));
        public static readonly DependencyProperty ShowCaptionProperty =
            DependencyProperty.Register(nameof(ShowCaption), typeof(bool), typeof(BaseLayoutItem), new PropertyMetadata(true));
        public static readonly DependencyProperty AllowFloatProperty =
            DependencyProperty.Register(nameof(AllowFloat), typeof(bool), typeof(BaseLayoutItem), new PropertyMetadata(true));
        public static readonly DependencyProperty FloatSizeProperty =
            DependencyProperty.Register(nameof(FloatSize), typeof(Size), typeof(BaseLayoutItem));
        public static readonly DependencyProperty ItemHeightProperty =
            DependencyProperty.Register(nameof(ItemHeight), typeof(GridLength), typeof(BaseLayoutItem), new PropertyMetadata(new GridLength(1, GridUnitType.Star)));

        public bool IsActive { get => (bool)GetValue(IsActiveProperty); set => SetValue(IsActiveProperty, value); }
        public bool ShowCaption { get => (bool)GetValue(ShowCaptionProperty); set => SetValue(ShowCaptionProperty, value); }
        public bool AllowFloat { get => (bool)GetValue(AllowFloatProperty); set => SetValue(AllowFloatProperty, value); }
        /// <summary>The size of the item when it floats.</summary>
        public Size FloatSize { get => (Size)GetValue(FloatSizeProperty); set => SetValue(FloatSizeProperty, value); }
        /// <summary>The width of the item's tab caption.</summary>
        public double TabCaptionWidth { get => (double)GetValue(TabCaptionWidthProperty); set => SetValue(TabCaptionWidthProperty, value); }
        /// <summary>The item's height within its group.</summary>
        public GridLength ItemHeight { get => (GridLength)GetValue(ItemHeightProperty); set => SetValue(ItemHeightProperty, value); }
        public bool AllowDockToCurrentItem { get => (bool)GetValue(AllowDockToCurrentItemProperty); set => SetValue(AllowDockToCurrentItemProperty, value); }
        public bool AllowDockToDocumentGroup { get => (bool)GetValue(AllowDockToDocumentGroupProperty); set => SetValue(AllowDockToDocumentGroupProperty, value); }

        public bool IsFloating => DockItemState == DockItemState.Floating;
        public bool IsClosed => DockItemState == DockItemState.Closed;

        public static readonly DependencyProperty ClosedProperty =
            DependencyProperty.Register(nameof(Closed), typeof(bool), typeof(BaseLayoutItem),
                new PropertyMetadata(false, (d, e) =>
                {
                    if ((bool)e.NewValue)
                        ((BaseLayoutItem)d).DockItemState = DockItemState.Closed;
                }));

        /// <summary>Whether the item is closed; setting it to true closes the item.</summary>
        public bool Closed { get => (bool)GetValue(ClosedProperty); set => SetValue(ClosedProperty, value); }

        /// <summary>Called when IsActive changes.</summary>
        protected virtual void OnIsActiveChangedCore() { }

        /// <summary>Called before the item closes; setting e.Cancel keeps it open.</summary>
        protected internal virtual void OnClosing(System.ComponentModel.CancelEventArgs e) { }
    }

    public abstract class ContentItem : BaseLayoutItem
    {
    }

    public class LayoutPanel : ContentItem
    {
        public static readonly DependencyProperty AutoHideExpandStateProperty =
            DependencyProperty.Register(nameof(AutoHideExpandState), typeof(AutoHideExpandState), typeof(LayoutPanel));

        public AutoHideExpandState AutoHideExpandState { get => (AutoHideExpandState)GetValue(AutoHideExpandStateProperty); set => SetValue(AutoHideExpandStateProperty, value); }

        /// <summary>Whether the panel is auto-hidden at the edge of its dock manager.</summary>
        public bool AutoHidden
        {
            get => DockItemState == DockItemState.AutoHidden;
            set => DockItemState = value ? DockItemState.AutoHidden : DockItemState.Docked;
        }
    }

    public class DocumentPanel : LayoutPanel
    {
    }

    /// <summary>A group of dock items laid out side by side.</summary>
    [ContentProperty(nameof(Items))]
    public class LayoutGroup : BaseLayoutItem
    {
        public LayoutGroup()
        {
            Items = new ObservableCollection<BaseLayoutItem>();
        }

        public ObservableCollection<BaseLayoutItem> Items { get; }

        /// <summary>The item shown on top (the selected tab of a tabbed group).</summary>
        public BaseLayoutItem SelectedItem { get; set; }
    }

    public class TabbedGroup : LayoutGroup
    {
    }

    public class DocumentGroup : TabbedGroup
    {
        public static readonly DependencyProperty ControlBoxContentProperty =
            DependencyProperty.Register(nameof(ControlBoxContent), typeof(object), typeof(DocumentGroup));
        public static readonly DependencyProperty ControlBoxContentTemplateProperty =
            DependencyProperty.Register(nameof(ControlBoxContentTemplate), typeof(DataTemplate), typeof(DocumentGroup));

        public object ControlBoxContent { get => GetValue(ControlBoxContentProperty); set => SetValue(ControlBoxContentProperty, value); }
        public DataTemplate ControlBoxContentTemplate { get => (DataTemplate)GetValue(ControlBoxContentTemplateProperty); set => SetValue(ControlBoxContentTemplateProperty, value); }
    }

    /// <summary>The group of a floating item: where it floats (its size is FloatSize).</summary>
    public class FloatGroup : LayoutGroup
    {
        public Point FloatLocation { get; set; }
    }

    /// <summary>Hosts the dock items of one layout root and moves them between groups.</summary>
    [ContentProperty(nameof(LayoutRoot))]
    public class DockLayoutManager : Control
    {
        public static readonly DependencyProperty LayoutRootProperty =
            DependencyProperty.Register(nameof(LayoutRoot), typeof(LayoutGroup), typeof(DockLayoutManager));

        public DockLayoutManager()
        {
            DockController = new DockController(this);
        }

        public LayoutGroup LayoutRoot { get => (LayoutGroup)GetValue(LayoutRootProperty); set => SetValue(LayoutRootProperty, value); }

        public IDockController DockController { get; }

        public IMDIController MDIController => (IMDIController)DockController;

        public bool ShowFloatWindowsInTaskbar { get; set; }
        public bool OwnsFloatWindows { get; set; }
        public bool EnableWin32Compatibility { get; set; }

        /// <summary>Shows the given item above the others.</summary>
        public void BringToFront(BaseLayoutItem item) => DockController.Activate(item, false);

        /// <summary>
        /// Never raised in this stub; DevExpress raises it when the user starts dragging an item to
        /// dock it.
        /// </summary>
        public event DockItemCancelEventHandler DockItemStartDocking;
    }

    /// <summary>Finds the dock manager of a dock item.</summary>
    public static class LayoutItemsHelper
    {
        /// <summary>The nearest DockLayoutManager above the element (logical tree first, then visual tree); null when there is none.</summary>
        public static DockLayoutManager GetDockLayoutManager(DependencyObject element)
        {
            DependencyObject current = element;
            while (current != null)
            {
                if (current is DockLayoutManager manager)
                    return manager;
                current = LogicalTreeHelper.GetParent(current)
                    ?? (current is System.Windows.Media.Visual ? System.Windows.Media.VisualTreeHelper.GetParent(current) : null);
            }
            return null;
        }
    }

    /// <summary>Activates an item among those it owns.</summary>
    public interface IActiveItemOwner
    {
        void Activate(BaseLayoutItem item);
        void Activate(BaseLayoutItem item, bool focus);
    }

    public interface IDockController : IActiveItemOwner
    {
        new bool Activate(BaseLayoutItem item, bool focus);
        bool Dock(BaseLayoutItem item, BaseLayoutItem target, DockType type);
        FloatGroup Float(BaseLayoutItem item);
        bool Restore(BaseLayoutItem item);
        bool RemovePanel(LayoutPanel panel);
    }

    public interface IMDIController : IActiveItemOwner
    {
        bool Restore(BaseLayoutItem item);
    }

    /// <summary>Moves the items of one DockLayoutManager.</summary>
    public class DockController : IDockController, IMDIController
    {
        private readonly DockLayoutManager manager;

        public DockController(DockLayoutManager manager)
        {
            this.manager = manager;
        }

        /// <summary>
        /// Activation here only moves keyboard focus when focus is true and returns that result
        /// (true without focus); IsActive is never set, unlike DevExpress, which makes the item the
        /// active one.
        /// </summary>
        public bool Activate(BaseLayoutItem item, bool focus)
        {
            if (item == null) return false;
            return !focus || item.Focus();
        }

        /// <summary>
        /// The DockType is ignored in this stub, and a target that is not a group makes the call
        /// fail. The item is appended to the group's Items without leaving its old group, whereas
        /// DevExpress places it beside or inside the target at the given side.
        /// </summary>
        public bool Dock(BaseLayoutItem item, BaseLayoutItem target, DockType type)
        {
            if (item == null || target is not LayoutGroup group) return false;
            if (!group.Items.Contains(item)) group.Items.Add(item);
            item.DockItemState = DockItemState.Docked;
            return true;
        }

        void IActiveItemOwner.Activate(BaseLayoutItem item) => Activate(item, true);

        void IActiveItemOwner.Activate(BaseLayoutItem item, bool focus) => Activate(item, focus);

        /// <summary>
        /// Makes a FloatGroup that is not added to the manager and shows no window, and leaves the
        /// item in its old group; DevExpress moves the item into a floating window.
        /// </summary>
        public FloatGroup Float(BaseLayoutItem item)
        {
            if (item == null) return null;
            var group = new FloatGroup();
            group.Items.Add(item);
            item.DockItemState = DockItemState.Floating;
            return group;
        }

        /// <summary>Brings a closed or hidden item back to where it stood.</summary>
        public bool Restore(BaseLayoutItem item)
        {
            // Only the state changes here; the item is not put back into any group, as DevExpress
            // does when it restores a closed panel.
            if (item == null) return false;
            if (item.DockItemState == DockItemState.Closed || item.DockItemState == DockItemState.Hidden || item.DockItemState == DockItemState.Undefined)
                item.DockItemState = DockItemState.Docked;
            return true;
        }

        /// <summary>
        /// This stub marks the panel Closed once OnClosing allows it and keeps it in its group;
        /// DevExpress removes the panel from the layout.
        /// </summary>
        public bool RemovePanel(LayoutPanel panel)
        {
            if (panel == null) return false;
            var e = new System.ComponentModel.CancelEventArgs();
            panel.OnClosing(e);
            if (e.Cancel) return false;
            panel.DockItemState = DockItemState.Closed;
            return true;
        }
    }

    public delegate void DockItemCancelEventHandler(object sender, ItemCancelEventArgs e);
}

namespace DevExpress.Xpf.Docking.Base
{
    public enum AutoHideExpandState
    {
        Hidden,
        Visible,
        Expanded
    }

    public class ItemCancelEventArgs : System.ComponentModel.CancelEventArgs
    {
        public ItemCancelEventArgs(DevExpress.Xpf.Docking.BaseLayoutItem item)
        {
            Item = item;
        }

        public DevExpress.Xpf.Docking.BaseLayoutItem Item { get; }
    }
}

namespace DevExpress.Xpf.Layout.Core
{
    public enum DockType
    {
        None,
        Left,
        Top,
        Right,
        Bottom,
        Fill
    }
}
