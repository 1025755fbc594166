/*
 * A DevExpress text editor that blanks its text whenever it gains keyboard focus and puts the
 * previous text back if focus leaves with nothing typed. _savedText holds the text to restore and
 * txtStatus records whether the field was blanked because its window had become inactive (1) or
 * not (0); the focus handlers and CloseContextMenu share both. Right-click and the context-menu
 * key are swallowed in preview events, and an empty ContextMenu replaces the default.
 */
#region Using Directives
using SyreVex;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
#endregion. 
namespace SyvaDex
{
    public sealed class UFT_MaskedEdit : DevExpress.Xpf.Editors.TextEdit
    {
        /// <summary>
        /// Text to restore when focus leaves with blank input.
        /// </summary>
        private string _savedText;
        /// <summary>
        /// Becomes 1 after CloseContextMenu blanks the field for an inactive window, which skips
        /// the restore in Txt_LostFocus until the next focus gain resets it to 0.
        /// </summary>
        private int txtStatus;
        public UFT_MaskedEdit()
        {
            this.ContextMenu = new ContextMenu();
            this.GotKeyboardFocus += new KeyboardFocusChangedEventHandler(Txt_GotFocus);
            this.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(Txt_LostFocus);
            this.PreviewMouseRightButtonDown += new MouseButtonEventHandler(Txt_PreviewMouseRightButtonDown);
            this.PreviewMouseRightButtonUp += new MouseButtonEventHandler(Txt_PreviewMouseRightButtonUp);
            this.PreviewKeyDown += new KeyEventHandler(Txt_PreviewKeyDown);
            this.PreviewKeyUp += new KeyEventHandler(Txt_PreviewKeyUp);
        }
        private void Txt_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Apps)
            {
                e.Handled = true; // Prevent the context menu key from opening a popup
            }
        }
        private void Txt_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Apps)
            {
                e.Handled = true; // Prevent the context menu key from opening a popup
            }
        }
        private void Txt_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true; // Prevent right-click popup
        }
        private void Txt_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true; // Prevent right-click popup
        }
        private void Txt_GotFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Restoring first makes text stashed while the window was inactive become _savedText
            // again, instead of the blank field being saved over it.
            if (txtStatus == 1)
            {
                this.Text = _savedText;
                txtStatus = 0;
            }
            _savedText = this.Text;
            this.Text = string.Empty;
        }
        private void Txt_LostFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            CloseContextMenu(sender);
            if (txtStatus == 0)
            {
                // Whitespace-only input counts as nothing typed, so the earlier value comes back.
                if (string.IsNullOrEmpty(this.Text) || string.IsNullOrWhiteSpace(this.Text))
                {
                    this.Text = _savedText;
                }
            }
        }
        private void CloseContextMenu(object obj)
        {
            try
            {
                // Any exception here, for example when the sender is not a UFT_MaskedEdit, is
                // swallowed by the empty catch.
                object o = Window.GetWindow(obj as UFT_MaskedEdit);
                if (o == null)
                    return;

                if (o is WindowBase w)
                {
                    // Focus moving within an active window leaves the text for Txt_LostFocus to
                    // handle.
                    if (w.IsActive)
                        return;
                    if (!string.IsNullOrWhiteSpace(this.Text))
                        _savedText = this.Text;
                    this.Text = string.Empty;
                    txtStatus = 1;
                    return;
                }

                if (o is UFT_DockWindow d)
                {
                    if (d.IsActive)
                        return;
                    if (!string.IsNullOrWhiteSpace(this.Text))
                        _savedText = this.Text;
                    this.Text = string.Empty;
                    txtStatus = 1;
                }
            }
            catch { } //supress
            return;
        }
    }
}
