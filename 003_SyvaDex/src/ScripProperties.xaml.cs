using SyreVex;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

#nullable disable
namespace SyvaDex
{
  public sealed class ScripProperties : WindowBase, IComponentConnector
  {
    internal ScripProperties scrip_properties;
    internal TabControl property_host;
    private bool _contentLoaded;

    public ScripProperties()
    {
      this.InitializeComponent();
      NorenStores.mobj_scripPropertyVm = new ScripPropertiesViewModel();
      NorenStores.mobj_scripPropertyVm.set_ScripPropertiesWin(this);
      NorenStores.mobj_scripPropertyVm.resetData();
      this.DataContext = (object) NorenStores.mobj_scripPropertyVm;
    }

    public override void OnShowWindow(object[] args)
    {
      base.OnShowWindow(args);
      ((Selector) this.property_host).SelectedIndex = 0;
      this.Dispatcher.BeginInvoke((Action) (() => NorenStores.mobj_scripPropertyVm.updateSelectedWindow()));
    }

    [GeneratedCode("PresentationBuildTasks", "10.0.8.0")]
    [DebuggerNonUserCode]
    public void InitializeComponent()
    {
      if (this._contentLoaded)
        return;
      this._contentLoaded = true;
      Application.LoadComponent((object) this, new Uri("ScripProperties/ScripProperties.xaml", UriKind.Relative));
    }

    [GeneratedCode("PresentationBuildTasks", "10.0.8.0")]
    [DebuggerNonUserCode]
    [EditorBrowsable(EditorBrowsableState.Never)]
    void IComponentConnector.Connect(int connectionId, object target)
    {
      switch (connectionId)
      {
        case 1:
          this.scrip_properties = (ScripProperties) target;
          break;
        case 2:
          this.property_host = (TabControl) target;
          break;
        default:
          this._contentLoaded = true;
          break;
      }
    }
  }
}
