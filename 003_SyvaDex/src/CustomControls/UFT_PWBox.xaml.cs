/*
 * A WPF user control holding a masked password editor and a plain text editor that share one view
 * model, whose show flag picks which editor gets focus and supplies the value. Callers configure
 * it after construction: SetWaterMark sets the watermark, tooltips and length limit, and
 * AllowOnlyNumber or AllowOnlyUpperAlphaNumeric pick an input filter. Text-input handlers drop
 * characters outside the chosen set, and the command handler swallows Copy and Paste, and also Cut
 * when ShowEcuty is set. While a filter is on, the text editor's value is upper-cased.
 */
using DevExpress.Xpf.Editors;
using SyreVex;
using System;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SyvaDex.CustomControls
{
    public sealed partial class UFT_PWBox : UserControl
    {
        private UFT_PWBoxVModel vm;

        /// <summary>
        /// Backs ShowEcuty; when true, Handler also blocks Cut.
        /// </summary>
        private bool cutBlocked;

        private bool numbersOnly;

        private bool upperAlphaNumeric;

        public bool ShowEcuty
        {
            get
            {
                return cutBlocked;
            }
            set
            {
                cutBlocked = value;
            }
        }

        public UFT_PWBox()
        {
            InitializeComponent();
            vm = new UFT_PWBoxVModel(this);
            base.DataContext = vm;
            // Both editors start with the same 20-character limit, which SetWaterMark can replace.
            pwFld.MaxLength = 20;
            txtFld.MaxLength = 20;
        }

        public bool NumbersOnly()
        {
            return numbersOnly;
        }

        public void NumbersOnly(bool b)
        {
            numbersOnly = b;
        }

        public bool UpperAlphaNumeric()
        {
            return upperAlphaNumeric;
        }

        public void UpperAlphaNumeric(bool b)
        {
            upperAlphaNumeric = b;
        }

        internal void InputFocus()
        {
            try
            {
                if (!vm.bShowPw)
                {
                    pwFld.Focus();
                    Keyboard.Focus(pwFld);
                }
                else
                {
                    txtFld.Focus();
                    Keyboard.Focus(txtFld);
                }
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
        }

        internal void Clear()
        {
            pwFld.EditValue = string.Empty;
            txtFld.EditValue = string.Empty;
        }

        internal void SetWaterMark(string nullText, string FieldText, string toolTip, int cx)
        {
            vm.strNullText = nullText;
            // A null or empty tooltip falls back to the watermark text.
            vm.strToolTip = (string.IsNullOrEmpty(toolTip) ? nullText : toolTip);
            vm.eye_tt_show = "Show " + FieldText;
            vm.eye_tt_hide = "Hide " + FieldText;
            vm.strEyeToolTip = vm.eye_tt_show;
            // A cx of 0 keeps the current limits.
            if (cx != 0)
            {
                pwFld.MaxLength = cx;
                txtFld.MaxLength = cx;
            }
        }

        internal void SetWaterMark(string nullText, string FieldText, int cx)
        {
            // The inner call passes 0, so it leaves the limits alone; cx is then applied even when
            // it is 0, unlike in the four-argument form.
            SetWaterMark(nullText, FieldText, string.Empty, 0);
            pwFld.MaxLength = cx;
            txtFld.MaxLength = cx;
        }

        public string Password()
        {
            if (vm.bShowPw)
            {
                return txtFld.Text;
            }
            // Reads the masked editor's password through a NetworkCredential, which returns it as
            // a plain string.
            return new NetworkCredential(string.Empty, pwFld.Password).Password;
        }

        public string NullText()
        {
            return vm.strNullText;
        }

        public void AllowOnlyNumber()
        {
            NumbersOnly(b: true);
            vm.EnableCapsWarning = false;
        }

        public void Show()
        {
            vm.bShowPw = true;
        }

        public void AllowOnlyUpperAlphaNumeric()
        {
            UpperAlphaNumeric(b: true);
            // Numbers-only is cleared because it wins the regex choice in the input handlers and
            // would otherwise reject letters.
            NumbersOnly(b: false);
            vm.EnableCapsWarning = false;
        }

        private void Handler(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                string a = string.Empty;
                if (!(e.Command is RoutedUICommand value))
                {
                    return;
                }

                a = value.Text;
                // Matches on the command's display text, such as "Paste"; marking the event
                // handled stops the operation.
                if (a == "Paste" || a == "Copy")
                {
                    e.Handled = true;
                }

                if (ShowEcuty && a == "Cut")
                {
                    e.Handled = true;
                }
            }
            catch
            {
            }
        }

        private void pwEditPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (NumbersOnly() || UpperAlphaNumeric())
            {
                // Whitespace-only input, such as a single space, is let through in both modes.
                if (string.IsNullOrWhiteSpace(e.Text))
                {
                    return;
                }

                // The pattern matches any character outside the allowed set. For example, "7" has
                // no match and is kept, while "a" in numbers-only mode matches, sets Handled and
                // is dropped. Lowercase letters pass in upper mode and are upper-cased later.
                Regex regex = (NumbersOnly() ? new Regex("[^0-9]+") : new Regex("[^0-9a-zA-Z ]+"));
                e.Handled = regex.IsMatch(e.Text);
            }
        }

        private void txtEditChanged(object sender, TextCompositionEventArgs e)
        {
            if (NumbersOnly() || UpperAlphaNumeric())
            {
                if (string.IsNullOrWhiteSpace(e.Text))
                {
                    return;
                }

                // Applies the same filter rule as the password editor handler.
                Regex regex = (NumbersOnly() ? new Regex("[^0-9]+") : new Regex("[^0-9a-zA-Z ]+"));
                e.Handled = regex.IsMatch(e.Text);
            }
        }

        private void OnEditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            if (NumbersOnly() || UpperAlphaNumeric())
            {
                if (!(txtFld.EditValue is string text2) || string.IsNullOrEmpty(text2))
                {
                    return;
                }

                // For example, "ab1" becomes "AB1"; a null or empty value returned above
                // unchanged.
                txtFld.EditValue = text2.ToUpper();
            }
        }
    }
}
