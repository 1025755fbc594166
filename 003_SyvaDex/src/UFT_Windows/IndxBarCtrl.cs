using System.Collections.Generic;
using System.Windows.Controls;

namespace SyvaDex.UFT_Windows
{
    /// <summary>
    /// The index bar of the main window (placed in its top panel when the main window is built).
    /// </summary>
    public sealed class IndxBarCtrl : UserControl
    {
        /// <summary>
        /// Fills the bar with the indices saved for the spot rates ("token|name|exchange" entries
        /// under UFTConstants.SpotRatesList), one name each, when the main window has loaded.
        /// </summary>
        public void LoadIndices()
        {
            List<string> saved = null;
            string savedList = NorenStores.settingsStore.GetValue(UFTConstants.SpotRatesList, string.Empty);
            if (!string.IsNullOrEmpty(savedList))
                UFT_Helper.TryDeserailizeString(savedList, ref saved);

            StackPanel bar = new StackPanel { Orientation = Orientation.Horizontal };
            foreach (string entry in saved ?? new List<string>())
            {
                string[] keys = entry.Split('|');
                if (keys.Length >= 3)
                    bar.Children.Add(new TextBlock { Text = keys[1], Margin = new System.Windows.Thickness(6, 0, 6, 0), ToolTip = keys[2] + " " + keys[0] });
            }
            Content = bar;
        }
    }
}
