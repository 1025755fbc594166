/*
 * Picks DevExpress grid cell templates: cells with row data get one shared resource template, and
 * everything else falls back to the default selection.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using SyvaDex.UTF_Helper;

namespace SyvaDex
{
    public class CellTemplateSelector : DataTemplateSelector
    {
        static DataTemplate comboValueTemp;
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            EditGridCellData cellData = item as EditGridCellData;
            if (cellData != null)
            {
                if (cellData.RowData == null)
                    return base.SelectTemplate(item, container);

                // Cached statically on first lookup, so every selector instance reuses the
                // template the first container resolved.
                if (comboValueTemp == null)
                    comboValueTemp = (DataTemplate)((FrameworkElement)container).FindResource("CmbValTemplOrdType");
                return comboValueTemp;
            }
            return base.SelectTemplate(item, container);
        }               
    }
}
