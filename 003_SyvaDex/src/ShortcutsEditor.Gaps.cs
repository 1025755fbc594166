using System.Windows.Controls;

namespace SyvaDex
{
    public sealed partial class ShortcutsEditor
    {
        /// <summary>
        /// The chosen group's shortcuts go into the grid: the rows Save checks and writes under the
        /// group's name, and Clear empties.
        /// </summary>
        private void GrpCmbBx_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (GrpCmbBx.SelectedItem is string grpName && shrtDict.TryGetValue(grpName, out var shrt))
                DataGridContainer.ItemsSource = shrt;
        }
    }
}
