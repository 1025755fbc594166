/*
 * Content control that drives a ShowMessage flag from focus. When focus arrives, ShowMessage
 * follows the keyboard-focus-within state, but only while ShowToolTip is true and IsToolTipOpen is
 * false; when focus leaves, it is cleared.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace SyvaDex
{
    //Serch Content Invoker...
    public sealed class dbSearchContentCtrl : ContentControl
    {
        static dbSearchContentCtrl()
        {
            // Makes the control look up its default template from a style keyed by its own type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(dbSearchContentCtrl), new FrameworkPropertyMetadata(typeof(dbSearchContentCtrl)));
        }

        public dbSearchContentCtrl()
        {
            LostFocus += dbSearchContentCtrl_LostFocus;
            GotFocus += dbSearchContentCtrl_GotFocus;
            // This binds to the DependencyPropertyChangedEventArgs overload of
            // dbSearchContentCtrl_LostFocus. That overload recalculates ShowMessage instead of
            // clearing it, so it runs on focus gained as well as lost.
            IsKeyboardFocusedChanged += dbSearchContentCtrl_LostFocus;
            LostKeyboardFocus += dbSearchContentCtrl_LostKeyboardFocus;
        }

        public static readonly DependencyProperty ShowMessageProperty =
            DependencyProperty.Register("ShowMessage", typeof(bool), typeof(dbSearchContentCtrl), new PropertyMetadata(false)); 
        public bool ShowMessage
        {
            get { return (bool)GetValue(ShowMessageProperty); }
            set { SetValue(ShowMessageProperty, value); }
        }

        public static readonly DependencyProperty ShowToolTipProperty =
            DependencyProperty.Register("ShowToolTip", typeof(bool), typeof(dbSearchContentCtrl), new PropertyMetadata(false));
        public bool ShowToolTip
        {
            get { return (bool)GetValue(ShowToolTipProperty); }
            set { SetValue(ShowToolTipProperty, value); }
        }

        /// <summary>
        /// A plain field without change notification; while true, it keeps ShowMessage false on the
        /// next focus change.
        /// </summary>
        public bool IsToolTipOpen;

        private void dbSearchContentCtrl_LostKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            ShowMessage = false;
        }

        private void dbSearchContentCtrl_LostFocus(object sender, RoutedEventArgs e)
        {
            ShowMessage = false;
        }

        void _DoShowMessage()
        {
            if (!ShowToolTip || IsToolTipOpen)
            {
                ShowMessage = false;
                return;
            }
            else
            {
                // Mirrors whether focus is inside the control, so focus moving to a child keeps
                // the message shown.
                ShowMessage = IsKeyboardFocusWithin;
            }
        }

        private void dbSearchContentCtrl_GotFocus(object sender, RoutedEventArgs e)
        {
            _DoShowMessage();
        }

        private void dbSearchContentCtrl_LostFocus(object sender, DependencyPropertyChangedEventArgs e)
        {
            _DoShowMessage();
        }
    }
}
