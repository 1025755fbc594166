/*
 * Hosts the scrip property tabs. Each new window replaces the view model in NorenStores with a new
 * one, registers itself, builds the tabs and only then binds.
 */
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
  public sealed partial class ScripProperties : WindowBase, IComponentConnector
  {

    public ScripProperties()
    {
      this.InitializeComponent();
      NorenStores.scripPropertiesViewModel = new ScripPropertiesViewModel();
      NorenStores.scripPropertiesViewModel.updtScripPropWndwHndl(this);
      NorenStores.scripPropertiesViewModel.createScripTabs();
      this.DataContext = (object) NorenStores.scripPropertiesViewModel;
    }

    public override void OnShowWindow(object[] args)
    {
      base.OnShowWindow(args);
      ((Selector) this.property_host).SelectedIndex = 0;
      // BeginInvoke queues this re-registration to run after OnShowWindow returns, so this window
      // becomes the view model's handle once showing finishes.
      this.Dispatcher.BeginInvoke((Action) (() => NorenStores.scripPropertiesViewModel.updtScripPropWndwHndl(this)));
    }
  }
}
