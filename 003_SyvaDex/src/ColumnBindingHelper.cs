/*
 * Defines Column, an observable wrapper around a fixed field name. It also defines the attached
 * BindingPath property, which sets a DevExpress GridColumn's Binding from the XAML-supplied path
 * string.
 */
using DevExpress.Data;
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using System.Windows;
using System.Windows.Data;

namespace SyvaDex
{

    public sealed class Column : ObservableObject
    {
        private readonly string fieldName;

        public Column(string fieldName)
        {
            this.fieldName = fieldName;
        }

        public string FieldName => fieldName;
    }

    public sealed class ColumnBindingHelper
    {
        public ColumnBindingHelper()
        {

        }
        /// <summary>
        /// Defaults to null and calls OnBindingPathChanged whenever the value changes.
        /// </summary>
        public static readonly DependencyProperty BindingPathProperty =
    DependencyProperty.RegisterAttached("BindingPath", typeof(string), typeof(ColumnBindingHelper),
        new PropertyMetadata(null, OnBindingPathChanged));


        public static string GetBindingPath(DependencyObject element)
        {
            return (string)element.GetValue(BindingPathProperty);
        }

        public static void SetBindingPath(DependencyObject element, string value)
        {
            element.SetValue(BindingPathProperty, value);
        }
        private static void OnBindingPathChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var column = d as DevExpress.Xpf.Grid.GridColumn;
            // Targets that are not GridColumn, and null paths, are ignored, leaving any existing
            // Binding untouched.
            if (column == null || e.NewValue == null) return;

            // A path such as "Price" becomes new Binding("Price"), replacing the column's previous
            // Binding.
            column.Binding = new Binding(e.NewValue.ToString());
        }


    }
}
