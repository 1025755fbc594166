/*
 * Drives a bindable caps-lock warning flag for a WPF content control. ShowMessage becomes true
 * only when ShowCapsWarning is enabled, keyboard focus is inside the control and Caps Lock is on.
 * It is recomputed whenever focus enters or leaves the control and on every key press and release.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SyvaDex.CustomControls
{
    public sealed class ContentCtrl : ContentControl
    {
        public static readonly DependencyProperty ShowMessageProperty;
        public static readonly DependencyProperty ShowCapsWarningProperty;

        public ContentCtrl()
        {
            // Fires when focus enters or leaves any descendant, so the message also clears when
            // focus moves elsewhere.
            IsKeyboardFocusWithinChanged += new DependencyPropertyChangedEventHandler(OnGotKeyboardFocus);
            // Preview events are raised before child elements such as a text box handle the key,
            // so a Caps Lock toggle is seen even while a child has focus.
            PreviewKeyDown += new KeyEventHandler(OnGotKeyboardFocus);
            PreviewKeyUp += new KeyEventHandler(OnKeyUp);
        }
        static ContentCtrl()
        {
            ShowMessageProperty = DependencyProperty.Register(n.cor(-184368963), typeof(bool), typeof(ContentCtrl), new PropertyMetadata(false));
            ShowCapsWarningProperty = DependencyProperty.Register(n.cor(-184369073), typeof(bool), typeof(ContentCtrl), new PropertyMetadata(false));
            // Makes the control take its template from a style keyed by its own type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ContentCtrl), new FrameworkPropertyMetadata(typeof(ContentCtrl)));
        }

        public bool ShowMessage {
            get {
                return (bool)GetValue(ShowMessageProperty);
            }
            set { SetValue(ShowMessageProperty, value); }
        }
        public bool ShowCapsWarning {
            get {
                return (bool)GetValue(ShowCapsWarningProperty);
            }
            set { SetValue(ShowCapsWarningProperty, value); }
        }

        void UpdateShowMessage()
        {
            // Changing ShowCapsWarning does not re-evaluate the flag by itself, so a shown message
            // stays visible until the next focus or key event clears it.
            if (!ShowCapsWarning)
            {
                ShowMessage = false;
                return;
            }
            // For example, with focus inside and Caps Lock on this is true, and pressing Caps Lock
            // again turns it false on that key's events.
            ShowMessage = IsKeyboardFocusWithin && Console.CapsLock;
        }
        void OnGotKeyboardFocus(object o, DependencyPropertyChangedEventArgs e)
        {
            UpdateShowMessage();
        }
        void OnGotKeyboardFocus(object o, KeyEventArgs e)
        {
            UpdateShowMessage();
        }
        void OnKeyUp(object o, KeyEventArgs e)
        {
            UpdateShowMessage();
        }
    }
}
