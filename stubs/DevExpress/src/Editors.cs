// Stand-in for DevExpress: DevExpress.Xpf.Editors types (text, combo, date, toggle, list, colour and hyperlink
// editors, their event arguments) as the program uses them, on WPF's TextBox, ComboBox, ToggleButton and ListBox.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace DevExpress.Xpf.Editors
{
    public delegate void EditValueChangedEventHandler(object sender, EditValueChangedEventArgs e);

    public class EditValueChangedEventArgs : RoutedEventArgs
    {
        public EditValueChangedEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; }
        public object NewValue { get; }
    }

    /// <summary>A text editor whose value (EditValue) follows its text.</summary>
    public class TextEditBase : TextBox
    {
        public static readonly DependencyProperty EditValueProperty =
            DependencyProperty.Register(nameof(EditValue), typeof(object), typeof(TextEditBase),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnEditValueChanged));
        /// <summary>
        /// Never displayed in this stub; DevExpress shows it while the value is empty.
        /// </summary>
        public static readonly DependencyProperty NullTextProperty =
            DependencyProperty.Register(nameof(NullText), typeof(string), typeof(TextEditBase));
        /// <summary>
        /// Mask, MaskType and MaskUseAsDisplayFormat are stored but never applied in this stub, so
        /// any text is accepted and typed text reaches EditValue as a string; the DevExpress editor
        /// restricts input by the mask and, for numeric masks, gives a number.
        /// </summary>
        public static readonly DependencyProperty MaskProperty =
            DependencyProperty.Register(nameof(Mask), typeof(string), typeof(TextEditBase));
        public static readonly DependencyProperty MaskTypeProperty =
            DependencyProperty.Register(nameof(MaskType), typeof(MaskType), typeof(TextEditBase));
        public static readonly DependencyProperty MaskUseAsDisplayFormatProperty =
            DependencyProperty.Register(nameof(MaskUseAsDisplayFormat), typeof(bool), typeof(TextEditBase));
        public static readonly DependencyProperty AllowNullInputProperty =
            DependencyProperty.Register(nameof(AllowNullInput), typeof(bool), typeof(TextEditBase));

        private bool syncing;

        public object EditValue { get => GetValue(EditValueProperty); set => SetValue(EditValueProperty, value); }
        public string NullText { get => (string)GetValue(NullTextProperty); set => SetValue(NullTextProperty, value); }
        public string Mask { get => (string)GetValue(MaskProperty); set => SetValue(MaskProperty, value); }
        public MaskType MaskType { get => (MaskType)GetValue(MaskTypeProperty); set => SetValue(MaskTypeProperty, value); }
        public bool MaskUseAsDisplayFormat { get => (bool)GetValue(MaskUseAsDisplayFormatProperty); set => SetValue(MaskUseAsDisplayFormatProperty, value); }
        public bool AllowNullInput { get => (bool)GetValue(AllowNullInputProperty); set => SetValue(AllowNullInputProperty, value); }

        public event EditValueChangedEventHandler EditValueChanged;

        /// <summary>Raised by the Up and Down keys, to step the value.</summary>
        public event SpinEventHandler Spin;

        protected override void OnPreviewKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            if (e.Handled || Spin == null || (e.Key != System.Windows.Input.Key.Up && e.Key != System.Windows.Input.Key.Down)) return;
            var args = new SpinEventArgs(e.Key == System.Windows.Input.Key.Up);
            Spin(this, args);
            e.Handled = args.Handled;
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (syncing) return;
            syncing = true;
            try { EditValue = Text; }
            finally { syncing = false; }
        }

        private static void OnEditValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var edit = (TextEditBase)d;
            if (!edit.syncing)
            {
                edit.syncing = true;
                try { edit.Text = Convert.ToString(e.NewValue); }
                finally { edit.syncing = false; }
            }
            edit.OnEditValueChanged(e.OldValue, e.NewValue);
        }

        protected virtual void OnEditValueChanged(object oldValue, object newValue) =>
            EditValueChanged?.Invoke(this, new EditValueChangedEventArgs(oldValue, newValue));
    }

    /// <summary>How a text editor's Mask is read.</summary>
    public enum MaskType
    {
        None,
        Numeric
    }

    public class TextEdit : TextEditBase
    {
    }

    /// <summary>A text editor for a password; Password is its text.</summary>
    public class PasswordBoxEdit : TextEditBase
    {
        /// <summary>
        /// PasswordBoxEdit here is a plain TextBox, so the password is shown as clear text, unlike
        /// DevExpress, which masks it.
        /// </summary>
        public string Password { get => Text; set => Text = value; }
    }

    /// <summary>A text editor that shows a link and asks before following it.</summary>
    public class HyperlinkEdit : TextEdit
    {
        /// <summary>
        /// Never raised in this stub; DevExpress raises it when the link is clicked.
        /// </summary>
        public event HyperlinkEditRequestNavigationEventHandler RequestNavigation;
    }

    public delegate void HyperlinkEditRequestNavigationEventHandler(object sender, HyperlinkEditRequestNavigationEventArgs e);

    public class HyperlinkEditRequestNavigationEventArgs : RoutedEventArgs
    {
        /// <summary>Set to true to keep the link from being followed.</summary>
        public bool Cancel { get; set; }
    }

    /// <summary>
    /// No date picker or parsing here: EditValue from typing is text, whereas the DevExpress
    /// DateEdit holds a DateTime.
    /// </summary>
    public class DateEdit : TextEdit
    {
    }

    /// <summary>A drop-down list editor whose value (EditValue) follows the selected item.</summary>
    public class LookUpEditBase : ComboBox
    {
        public static readonly DependencyProperty EditValueProperty =
            DependencyProperty.Register(nameof(EditValue), typeof(object), typeof(LookUpEditBase),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnEditValueChanged));
        public static readonly DependencyProperty IsTextEditableProperty =
            DependencyProperty.Register(nameof(IsTextEditable), typeof(bool), typeof(LookUpEditBase), new PropertyMetadata(true));
        public static readonly DependencyProperty DisplayMemberProperty =
            DependencyProperty.Register(nameof(DisplayMember), typeof(string), typeof(LookUpEditBase),
                new PropertyMetadata(null, (d, e) => ((LookUpEditBase)d).DisplayMemberPath = (string)e.NewValue));

        private bool syncing;

        public object EditValue { get => GetValue(EditValueProperty); set => SetValue(EditValueProperty, value); }
        public bool IsTextEditable { get => (bool)GetValue(IsTextEditableProperty); set => SetValue(IsTextEditableProperty, value); }
        public string DisplayMember { get => (string)GetValue(DisplayMemberProperty); set => SetValue(DisplayMemberProperty, value); }

        public event EditValueChangedEventHandler EditValueChanged;
        public event RoutedEventHandler SelectedIndexChanged;
        /// <summary>
        /// Never raised, and IsTextEditable is not applied, in this stub.
        /// </summary>
        public event RoutedEventHandler DefaultButtonClick;

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            SelectedIndexChanged?.Invoke(this, new RoutedEventArgs());
            if (syncing) return;
            syncing = true;
            try { EditValue = SelectedItem; }
            finally { syncing = false; }
        }

        private static void OnEditValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var edit = (LookUpEditBase)d;
            if (!edit.syncing)
            {
                edit.syncing = true;
                try { edit.SelectedItem = e.NewValue; }
                finally { edit.syncing = false; }
            }
            edit.EditValueChanged?.Invoke(edit, new EditValueChangedEventArgs(e.OldValue, e.NewValue));
        }
    }

    public class ComboBoxEdit : LookUpEditBase
    {
        public static readonly DependencyProperty StyleSettingsProperty =
            DependencyProperty.Register(nameof(StyleSettings), typeof(BaseEditStyleSettings), typeof(ComboBoxEdit));

        public BaseEditStyleSettings StyleSettings { get => (BaseEditStyleSettings)GetValue(StyleSettingsProperty); set => SetValue(StyleSettingsProperty, value); }

        /// <summary>The checked items when StyleSettings lets several be chosen.</summary>
        public System.Collections.ObjectModel.ObservableCollection<object> SelectedItems { get; } = new System.Collections.ObjectModel.ObservableCollection<object>();

        /// <summary>
        /// SelectedItems here is a plain list the drop-down never fills, so only code adds to it;
        /// with CheckedComboBoxStyleSettings, DevExpress fills it from the checked items.
        /// </summary>
        public void UnselectAllItems() => SelectedItems.Clear();

        public void ShowPopup() => IsDropDownOpen = true;

        public void ClosePopup() => IsDropDownOpen = false;
    }

    public abstract class BaseEditStyleSettings : DependencyObject
    {
    }

    /// <summary>Shows a ComboBoxEdit's items with check boxes, several of which can be chosen.</summary>
    public class CheckedComboBoxStyleSettings : BaseEditStyleSettings
    {
    }

    public class FontEdit : ComboBox
    {
    }

    public class ListBoxEdit : ListBox
    {
        public void UnSelectAll() => UnselectAll();
    }

    public class CheckEdit : CheckBox
    {
    }

    /// <summary>An on/off switch with its own content for each state.</summary>
    public class ToggleSwitch : ToggleButton
    {
        public static readonly DependencyProperty CheckedStateContentProperty =
            DependencyProperty.Register(nameof(CheckedStateContent), typeof(object), typeof(ToggleSwitch));
        public static readonly DependencyProperty UncheckedStateContentProperty =
            DependencyProperty.Register(nameof(UncheckedStateContent), typeof(object), typeof(ToggleSwitch));

        public object CheckedStateContent { get => GetValue(CheckedStateContentProperty); set => SetValue(CheckedStateContentProperty, value); }
        public object UncheckedStateContent { get => GetValue(UncheckedStateContentProperty); set => SetValue(UncheckedStateContentProperty, value); }
    }

    public class ColorEdit : Control
    {
        public static readonly DependencyProperty ColorProperty =
            DependencyProperty.Register(nameof(Color), typeof(Color), typeof(ColorEdit),
                new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }

        /// <summary>The colours picked lately, shown in the editor's recent-colours row.</summary>
        public System.Collections.ObjectModel.ObservableCollection<Color> RecentColors { get; } = new System.Collections.ObjectModel.ObservableCollection<Color>();
    }

    public delegate void SpinEventHandler(object sender, SpinEventArgs e);

    public class SpinEventArgs : RoutedEventArgs
    {
        public SpinEventArgs(bool isSpinUp)
        {
            IsSpinUp = isSpinUp;
        }

        public bool IsSpinUp { get; }
    }
}

namespace DevExpress.Xpf.Editors.ExpressionEditor
{
    /// <summary>An editor for the expression of an unbound column.</summary>
    public class ExpressionEditorControl : Control
    {
    }
}
