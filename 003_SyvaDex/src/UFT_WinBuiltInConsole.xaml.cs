/*
 * Binds the window to a single OrderAuthViewModel kept in NorenStores: the constructor creates it
 * on first use, hands itself over through SetWindow and uses it as DataContext. Showing the window
 * focuses PrimaryButton, and closing stops the model's ueq when its IsEnabled is set.
 */
using System.ComponentModel;
using System.Windows;


namespace SyvaDex
{
  #region OrderAuthWindow
  public sealed partial class OrderAuthWindow : SyreVex.WindowBase
  {
    public OrderAuthWindow()
    {
      this.InitializeComponent();
      if (NorenStores.orderAuthViewModel == null) { NorenStores.orderAuthViewModel = new OrderAuthViewModel(); }
      NorenStores.orderAuthViewModel.SetWindow(this);
      this.DataContext = NorenStores.orderAuthViewModel;
    }

    public static string RoleKey
    {
      get
      {
        return n.cor(-184428334);
      }
    }
    public override void
      OnShowWindow(object[] args)
    {
      base.OnShowWindow(args);
      PrimaryButton.Focus();
      return;
    }

    protected override void
      OnClosing(CancelEventArgs e)
    {
      base.OnClosing(e);
      if (NorenStores.orderAuthViewModel.ueq.IsEnabled)
      {
        NorenStores.orderAuthViewModel.ueq.Stop();
      }
    }
  }
  #endregion
}
