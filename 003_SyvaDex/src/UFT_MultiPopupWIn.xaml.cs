/*
 * Shows categorised messages from MultiPopUpViewModel in a window that centres itself on an owner
 * window and focuses its Cancel button when shown.
 */
using MilaBex;
using SyreVex;
using System;
using System.Windows;
namespace SyvaDex
{
    public sealed partial class UFT_MultiPopupWIn : WindowBase
    {
        private MultiPopUpViewModel vm;
        public UFT_MultiPopupWIn() : base()
        {
            InitializeComponent();
            vm = new MultiPopUpViewModel(this);
            this.DataContext = vm;
            this.Icon = NorenStores.GetAppIcon();
        }

        public void SetMsgText(Window owner, NorenConstants.MultiPopUpCategory popUpCategory, string msg, NorenConstants.IconType iconType)
        {
            try
            {
                // Messages over 600 characters are dropped silently, and any exception in this
                // method is swallowed.
                if (msg.Length > 600) //just avoid a huge message in here.
                    return;

                vm.AddPopUpMsg(popUpCategory, msg);
                this.Icon = NorenStores.GetAppIcon();
                if (owner != null)
                {
                    // Owner Left 100, Width 800 and ActualWidth 400 give Left 100 + (800 - 400) /
                    // 2 = 300.
                    this.Left = owner.Left + (owner.Width - this.ActualWidth) / 2;
                    this.Top = owner.Top + (owner.Height - this.ActualHeight) / 2;
                }
                if (!this.IsVisible)
                {
                    // When the window is hidden, RelaxCloseSequence is scheduled through
                    // RunOnStaThreadWhenReady with the argument 150; a visible window only gets
                    // the new message.
                    UFT_Helper.RunOnStaThreadWhenReady.Invoke(150, () =>
                    {
                        UFT_Invoker.RelaxCloseSequence();
                    });
                }
            }
            catch (Exception) { }
        }

        public override void OnShowWindow(Object[] args)
        {
            base.OnShowWindow(args);
            this.btn_Cancel.Focus();
        }
    }
}
