using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using SyreVex;
using DevExpress.Xpf.Grid;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for UserColorCustomize.xaml
    /// </summary>
    public sealed class UserColorCustomize : SyreVex.WindowBase, System.Windows.Markup.IComponentConnector
    {
        internal System.Windows.Controls.ListBox grid;
        internal System.Windows.Controls.StackPanel SaveChanges;
        bool contentLoaded;
        public UserColorCustomize()
        {
            InitializeComponent();
            if (NorenStores.rbv == null)
                NorenStores.rbv = new BluColorCustViewModel();
            DataContext = NorenStores.rbv;
            NorenStores.rbv.hbo(this);
        }


        public override void OnShowWindow(params object[] args)
        {
            base.OnShowWindow(args);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0001:Simplify Names", Justification = "<Pending>")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Formatting", "IDE1006:Naming Styles", Justification = "<Pending>")]
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.8.0")]
        public void InitializeComponent()
        {
            if (contentLoaded) return;
            contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("SyvaDexApps;component/usercolorcustomize.xaml", System.UriKind.Relative));
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0001:Simplify Names", Justification = "<Pending>")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Formatting", "IDE1006:Naming Styles", Justification = "<Pending>")]
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.8.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    this.grid = (System.Windows.Controls.ListBox)(target);
                    return;
                case 2:
                    this.SaveChanges = (System.Windows.Controls.StackPanel)(target);
                    return;
            }
            this.contentLoaded = true;
        }
    }
}
