using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using DevExpress.Xpf.Docking;

namespace SyvaDex
{
    /// <summary>
    /// Saving and restoring the main window's dock layout (UFT_WorkSpace): every named item of
    /// the layout tree with its caption and dock state, in an XML file.
    /// </summary>
    internal static class DockLayoutXml
    {
        /// <summary>
        /// Writes the named items of the layout with their captions and dock states to path.
        /// </summary>
        public static void SaveLayoutToXml(this DockLayoutManager manager, string path)
        {
            XElement root = new XElement("DockLayout",
                Items(manager.LayoutRoot)
                    .Where(i => !string.IsNullOrEmpty(i.Name))
                    .Select(i => new XElement("Item",
                        new XAttribute("Name", i.Name),
                        new XAttribute("Caption", i.Caption?.ToString() ?? string.Empty),
                        new XAttribute("State", i.DockItemState))));
            root.Save(path);
        }

        /// <summary>
        /// Gives the named items of the layout the dock states the file at path saved; items the
        /// file does not name keep their state.
        /// </summary>
        public static void RestoreLayoutFromXml(this DockLayoutManager manager, string path)
        {
            Dictionary<string, BaseLayoutItem> byName = Items(manager.LayoutRoot)
                .Where(i => !string.IsNullOrEmpty(i.Name))
                .GroupBy(i => i.Name)
                .ToDictionary(g => g.Key, g => g.First());

            foreach (XElement item in XElement.Load(path).Elements("Item"))
            {
                string name = (string)item.Attribute("Name");
                if (name != null && byName.TryGetValue(name, out BaseLayoutItem target)
                    && System.Enum.TryParse((string)item.Attribute("State"), out DockItemState state))
                {
                    target.DockItemState = state;
                }
            }
        }

        private static IEnumerable<BaseLayoutItem> Items(LayoutGroup group)
        {
            if (group == null) yield break;
            foreach (BaseLayoutItem item in group.Items)
            {
                yield return item;
                if (item is LayoutGroup child)
                {
                    foreach (BaseLayoutItem nested in Items(child))
                        yield return nested;
                }
            }
        }
    }
}
